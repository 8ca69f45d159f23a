using System;

namespace Evretec.Revit.V9
{
    /// <summary>
    /// Names the guid under which a <see cref="Applications.RevitApp"/> keeps its container for its commands.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ContainerProviderAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute with the container's guid.
        /// </summary>
        public ContainerProviderAttribute(string guid)
        {
            Guid = guid;
        }

        /// <summary>
        /// The guid of the container.
        /// </summary>
        public string Guid { get; }
    }
}
