namespace Evretec.Mvc.V9.Messaging
{
    /// <summary>
    /// The <see cref="IMessageService"/> of message boxes.
    /// </summary>
    public class MessageBoxService : IMessageService
    {
    }
}
