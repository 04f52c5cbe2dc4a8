// Stands in for StructureMap 2.x's InstanceScope (CacheBy); NuGet serves only StructureMap 4.x,
// which dropped this API.
namespace StructureMap.Attributes
{
    public enum InstanceScope
    {
        Singleton
    }
}
