using System;
using System.Collections.Generic;
using Evretec.Abstractions.V9;

namespace Evretec.Revit.V9.ExtensibleStorage
{
    /// <summary>
    /// Registers an <see cref="IRevitJsonStorage{T}"/> for each configured type.
    /// </summary>
    public class ExtensibleStorageBuilder
    {
        private readonly IContainer container;
        private readonly List<Action> registrations = new List<Action>();

        /// <summary>
        /// Creates a builder registering into the container.
        /// </summary>
        public ExtensibleStorageBuilder(IContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Configures the JSON storage of <typeparamref name="T"/>.
        /// </summary>
        public ExtensibleStorageBuilder ConfigureJsonStorage<T>(Action<RevitSchemaSettings> config)
        {
            var settings = new RevitSchemaSettings();
            config(settings);
            registrations.Add(() => container.AddSingleton<IRevitJsonStorage<T>>(new RevitJsonStorage<T>(settings)));
            return this;
        }

        /// <summary>
        /// Registers the configured storages.
        /// </summary>
        public void Build()
        {
            registrations.ForEach(register => register());
        }
    }
}
