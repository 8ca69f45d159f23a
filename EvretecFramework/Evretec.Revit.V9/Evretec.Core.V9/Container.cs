/*
 * Resolves objects by type through a map from contract type to factory. A registered contract runs
 * its factory; any other type is built by reflection, using the public constructor with the most
 * parameters and resolving each parameter the same way. Because building recurses through Resolve,
 * a view taking IRevitAppData gets the RevitAppData singleton, and that singleton gets the
 * registered IRevitContext. Registrations can be added between resolutions, and a later one for
 * the same contract replaces the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Evretec.Abstractions.V9;

namespace Evretec.Core.V9
{
    /// <summary>
    /// The IoC container. An unregistered concrete class is built through its public constructor with the most
    /// parameters; an unregistered interface or abstract class throws <see cref="InvalidOperationException"/>.
    /// </summary>
    public class Container : IContainer
    {
        /// <summary>
        /// Keyed by the exact contract type, with no lookup by base type or interface. Resolving
        /// RevitAppData directly therefore bypasses an IRevitAppData registration and builds a
        /// separate object.
        /// </summary>
        private readonly Dictionary<Type, Func<object>> registrations = new Dictionary<Type, Func<object>>();

        /// <inheritdoc/>
        public void AddSingleton<TContract, TImpl>() where TImpl : TContract
        {
            // Captured anew on each call, so each registration keeps its own instance. It is built
            // on the first resolution and returned on every later one.
            object instance = null;
            Register(typeof(TContract), () => instance ?? (instance = Create(typeof(TImpl))));
        }

        /// <inheritdoc/>
        public void AddSingleton<TContract, TImpl>(TImpl instance) where TImpl : TContract
        {
            Register(typeof(TContract), () => instance);
        }

        /// <inheritdoc/>
        public void AddSingleton<T>(T instance)
        {
            Register(typeof(T), () => instance);
        }

        /// <inheritdoc/>
        public void AddTransient<TContract, TImpl>() where TImpl : TContract
        {
            Register(typeof(TContract), () => Create(typeof(TImpl)));
        }

        /// <inheritdoc/>
        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        private void Register(Type contract, Func<object> factory)
        {
            registrations[contract] = factory;
        }

        private object Resolve(Type type)
        {
            return registrations.TryGetValue(type, out var factory) ? factory() : Create(type);
        }

        private object Create(Type type)
        {
            if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters)
            {
                throw new InvalidOperationException($"{type.FullName} is not registered in the container and cannot be built.");
            }
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException($"{type.FullName} has no public constructor.");
            try
            {
                var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // Rethrows the constructor's own exception with its original stack trace, in place
                // of the reflection wrapper.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
