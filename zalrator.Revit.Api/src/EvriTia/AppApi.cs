/*
 * Abstract base type with only a protected constructor, so only subclasses can create instances.
 */
using zalrator.Revit.Api.EvriTia.Extensions.Factorys;

namespace zalrator.Revit.Api.EvriTia
{
    public abstract class AppApi
    {
        protected AppApi()
        {
        }
    }
}
