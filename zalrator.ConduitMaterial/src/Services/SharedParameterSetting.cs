/*
 * Holds the definition of one shared parameter for SharedParameterService.CreateSharedParameter.
 * Categorys lists each category it binds to, and Description starts empty rather than null.
 */
using Autodesk.Revit.DB;
using System;

namespace zalrator.ConduitMaterial.Services
{
    public class SharedParameterSetting
    {
        public string Name { get; set; }
        public ParameterType Type { get; set; }
        public BuiltInParameterGroup Group { get; set; }
        public BuiltInCategory[] Categorys { get; set; }

        public string Description { get; set; } = "";
        public bool IsInstance { get; set; }
        public bool Visible { get; set; }
        public Guid Guid { get; set; }
    }
}
