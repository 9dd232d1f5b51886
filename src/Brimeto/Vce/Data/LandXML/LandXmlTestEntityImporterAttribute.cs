namespace Brimeto.Vce.Data.LandXML
{
    using System;

    /// <summary>
    /// Attribute used to declare an entity importer to be used by the test application
    /// </summary>
    public class LandXmlTestEntityImporterAttribute : System.Attribute
    {
    }
}
