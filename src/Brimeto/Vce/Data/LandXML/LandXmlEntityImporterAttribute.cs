namespace Brimeto.Vce.Data.LandXML
{
    /// <summary>
    /// Attribute used to declare an entity importer to be used by the LandXML importer
    /// </summary>
    public class LandXmlEntityImporterAttribute : Brimeto.Vce.Core.ExtensibilityAttribute
    {
    }
}
