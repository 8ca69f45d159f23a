namespace Evretec.Abstractions.V9
{
    /// <summary>
    /// Gives the objects that an IoC container knows how to build.
    /// </summary>
    public interface IContainerResolver
    {
        /// <summary>
        /// Gives the registered object of <typeparamref name="T"/>, or builds an unregistered concrete class.
        /// </summary>
        T Resolve<T>();
    }
}
