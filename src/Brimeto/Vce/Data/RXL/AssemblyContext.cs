using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Xml;
using System.Xml.Schema;

namespace Brimeto.Vce.Data.RXL
{
    /// <summary>
    /// Something which calls reflection on the assembly.
    /// </summary>
    internal sealed class AssemblyContext
    {
        /// <summary>
        /// Created on first use by StringResources and then reused for every lookup.
        /// </summary>
        private static ResourceManager m_RM;

        /// <summary>
        /// This is a utility class which should have no public constructors.  
        /// All methods and properties are static to avoid unnecessary instances.
        /// </summary>
        private AssemblyContext()
        {
        } //the constructor.  

        /// <summary>
        /// Gets the string resource manager
        /// </summary>
        public static ResourceManager StringResources
        {
            get
            {
                if (m_RM == null)
                {
                    m_RM = new ResourceManager(StringTableBaseName, typeof(AssemblyContext).Assembly);
                }
                return m_RM;
            }
        } //property StringResources

        /// <summary> a string table name containing resource strings. </summary>
        private static string StringTableBaseName
        {
            get { return "Brimeto.Vce.Data.RXL.StringTable"; }
        }

        /// <summary>
        /// Gets the resource string for the specified key in the current culture.
        /// </summary>
        /// <param name="key">String key for the resource string</param>
        /// <returns>Localized string for the given key</returns>
        public static string GetResourceString(string key)
        {
            // Looks up the key for the current UI culture; the resource manager falls back through
            // parent cultures to the neutral table.
            string resourceString = StringResources.GetString(key, CultureInfo.CurrentUICulture);  // search current culture
            // A missing key yields a readable placeholder instead of null, e.g. key "X" gives
            // "String resource X missing from Brimeto.Vce.Data.RXL.StringTable".
            if (resourceString == null)
            {
                resourceString = String.Format("String resource {0} missing from {1}", key, StringTableBaseName);
            }
            return resourceString;
        }

        /// <summary>
        /// Loads the RXL xsd file into memory
        /// </summary>
        /// <returns>XML schema of RXL format</returns>
        public static XmlSchema GetSchema(string fileName, ValidationEventHandler validationEventHandler)
        {
            using Stream stream = GetResourceStream( fileName );
            // The using declaration disposes the stream once the schema has been read into memory.
            return XmlSchema.Read(stream, validationEventHandler);
        }

        /// <summary>
        /// Loads the RXL xsd file into a XmlReader
        /// </summary>
        /// <returns>XmlReader</returns>
        public static XmlReader GetReader(string fileName)
        {  
            Stream stream = GetResourceStream( fileName );
            // The stream is not disposed here; CloseInput makes disposing the returned reader
            // close it, so the caller owns the reader.
            return XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true });
        }

        //Opens the named embedded resource of this assembly
        private static Stream GetResourceStream(string fileName)
        {
            // Resource names are the namespace prefix plus fileName, e.g. "A.xsd" is looked up as
            // "Brimeto.Vce.Data.RXL.A.xsd".
            Stream stream = typeof(AssemblyContext).Assembly.GetManifestResourceStream( "Brimeto.Vce.Data.RXL." + fileName );
            stream.Position = 0;
            return stream;
        }
    } //class AssemblyContext
} //namespace Brimeto.Vce.Data.RXL
