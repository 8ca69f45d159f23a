namespace Evretec.Mvc.V9.Messaging
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IMessageService
    {
    }
}
