using Autodesk.Revit.DB;
using System;
using System.IO;

namespace zalrator.ConduitMaterial.Services
{
    // Revit SharedParameter Service: definition and binding
    public partial class SharedParameterService
    {
        /// <summary>
        /// Creates the shared parameter definition in a temporary shared parameter file and binds it
        /// to the categories, as an instance or a type parameter, in the group. Nothing is created
        /// when the document already holds a shared parameter of that guid; returns whether it bound.
        /// </summary>
        public bool CreateSharedParameter(
            Document document,
            string name, ParameterType type, BuiltInParameterGroup group, CategorySet categorySet, string description, bool isInstance, bool visible, Guid guid)
        {
            if (SelectSharedParameter(document, guid) != null)
                return false;

            var application = document.Application;
            var sharedParametersFilename = application.SharedParametersFilename;
            var temporaryFilename = Path.GetTempFileName();
            try
            {
                // The user's shared parameter file is left untouched: the definition goes into a
                // temporary file, and the original file name is restored afterwards.
                application.SharedParametersFilename = temporaryFilename;
                var definitionGroup = application.OpenSharedParameterFile().Groups.Create(group.ToString());

                var options = new ExternalDefinitionCreationOptions(name, type)
                {
                    Description = description,
                    Visible = visible,
                };
                if (guid != Guid.Empty)
                    options.GUID = guid;
                var definition = definitionGroup.Definitions.Create(options);

                Binding binding = isInstance
                    ? (Binding)application.Create.NewInstanceBinding(categorySet)
                    : application.Create.NewTypeBinding(categorySet);
                return document.ParameterBindings.Insert(definition, binding, group);
            }
            finally
            {
                application.SharedParametersFilename = sharedParametersFilename;
                File.Delete(temporaryFilename);
            }
        }
    }
}
