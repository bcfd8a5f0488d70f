/*
 * Describes one keyed piece of versioned content that can copy itself and flag dynamic links.
 */
namespace Telerik.Versioning
{
    public interface IVersionData
    {
        // Members
        string Key { get; set; }
        object Data { get; set; }
        
        // Methods
        IVersionData Copy();

        // Properties
        bool HasDynamicLinks { get; }
    }
}
