namespace Brimeto.Vce.Data.RXL
{
    using Brimeto.Vce.Core;

    /// <summary>
    /// Indicates a plugin that targets the RXL import framework.
    /// </summary>
    public class RXLEntityImporterAttribute : ExtensibilityAttribute
    {
        /// <summary>
        /// Constructs a new RXL entity importer attribute.
        /// </summary>
        public RXLEntityImporterAttribute()
        {
        }
    }
}
