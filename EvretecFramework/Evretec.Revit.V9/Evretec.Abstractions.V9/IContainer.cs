namespace Evretec.Abstractions.V9
{
    /// <summary>
    /// An IoC container: registrations plus resolution. A later registration of a contract replaces the earlier one.
    /// </summary>
    public interface IContainer : IContainerResolver
    {
        /// <summary>
        /// Registers <typeparamref name="TImpl"/>, built once on first resolution, for <typeparamref name="TContract"/>.
        /// </summary>
        void AddSingleton<TContract, TImpl>() where TImpl : TContract;

        /// <summary>
        /// Registers the given instance for <typeparamref name="TContract"/>.
        /// </summary>
        void AddSingleton<TContract, TImpl>(TImpl instance) where TImpl : TContract;

        /// <summary>
        /// Registers the given instance for <typeparamref name="T"/>.
        /// </summary>
        void AddSingleton<T>(T instance);

        /// <summary>
        /// Registers <typeparamref name="TImpl"/>, built anew on each resolution, for <typeparamref name="TContract"/>.
        /// </summary>
        void AddTransient<TContract, TImpl>() where TImpl : TContract;
    }
}
