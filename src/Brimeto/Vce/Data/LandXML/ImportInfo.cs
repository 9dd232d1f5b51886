using System.IO;
using SysPath = System.IO.Path;
using Brimeto.Vce.Data.Interfaces;
using Brimeto.Vce.Core.Components;

namespace Brimeto.Vce.Data.LandXML
{
    public class ImportInfo : IImportFileInfo
    {
        /// <summary>Gets or sets the imported file.</summary>
        /// <value>The imported file.</value>
        public IImportedFile ImportedFile
        {
            get { return importedFile; }
            set { importedFile = value; }
        }

        /// <summary>Gets the rank from importer.</summary>
        /// <value>The rank from importer.</value>
        public uint RankFromImporter
        {
            get { return rank; }
        }

        /// <summary>Gets or sets the importer.</summary>
        /// <value>The importer.</value>
        public IImporter Importer
        {
            get { return importer; }
            set
            {
                importer = value;
                // The rank is read once here and cached, so RankFromImporter keeps that value even
                // if the importer's Rank changes later. A null importer gives rank 0.
                if (importer == null)
                    rank = 0;
                else
                    rank = Importer.Rank;
            }
        }

        /// <summary>Gets or sets the path.</summary>
        /// <value>The path.</value>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>Gets or sets a value indicating whether [skip import].</summary>
        /// <value><c>true</c> if [skip import]; otherwise, <c>false</c>.</value>
        public bool SkipImport
        {
            get { return skip; }
            set { skip = value; }
        }

        /// <summary>Gets the file name.</summary>
        /// <value>The file name.</value>
        public string FileName
        {
            // This is derived on each read. For example, "C:\data\road.xml" gives "road.xml", and
            // a null Path gives null.
            get { return SysPath.GetFileName(Path); }
        }

        /// <summary>Gets or sets the type description.</summary>
        /// <value>The type description.</value>
        public string TypeDescription
        {
            get { return typeDescription; }
            set { typeDescription = value; }
        }

        /// <summary>Initializes a new instance of the ImportInfo class.</summary>
        public ImportInfo(string filePath, IImporter importer, Project project)
        {
            Path = filePath;
            // This goes through the property rather than the field so that the rank is set along
            // with the importer.
            Importer = importer;
            this.project = project;
            SkipImport = false;
        }

        /// <summary>Copies this instance.</summary>
        public ImportInfo Copy()
        {
            // This is a shallow copy. The copy shares the same importer, project and imported file
            // objects, and only the value fields are independent.
            return (ImportInfo)MemberwiseClone();
        }

        private IImportedFile importedFile;
        private Project project;
        private string typeDescription;
        private IImporter importer;
        private uint rank;
        private string path;
        private bool skip;
    }
}
