using System.Linq;
using Brimeto.Data.Common;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.LandXML;

namespace Brimeto.Vce.Data.VCL.WPF
{
    /// <summary>
    /// Imports a VCL file into the project of its own VCL server.
    /// </summary>
    public class VclImporter
    {
        /// <summary>
        /// Null until Initialize runs; the importer must be initialized before any other member is
        /// used.
        /// </summary>
        VCLServer m_VclServer;
        ImportInformation m_ImportInformation;

        public string FilePath { get; set; }

        public VCLServer VCLServer
        {
            get { return m_VclServer; }
        }

        /// <summary>
        /// Number of error messages generated during import of the VCL file
        /// </summary>
        public int ErrorMessageCount
        {
            // Throws NullReferenceException if Initialize has not succeeded, because
            // m_ImportInformation is still null.
            get { return m_ImportInformation.MessageList.Count(x => x.Type == LogMessage.ReportMessageType.Error); }
        }

        /// <summary>
        /// Initialize the importer.
        /// </summary>
        /// <returns>
        /// True if successful, else False.
        /// </returns>
        public bool Initialize()
        {
            m_VclServer = new VCLServer();
            if (m_VclServer.Initialize() == false)
                return false;

            // The project is refreshed first, because the import information below is taken from
            // it.
            if (m_VclServer.Project == null)
                m_VclServer.RefreshProject();

            // Messages of this import land in the project's import information, which comes from
            // LandXMLImporter.
            m_ImportInformation = LandXMLImporter.GetImportInformation(m_VclServer.Project);
            return true;
        }

        /// <summary>
        /// True if FilePath is a VCL file.
        /// </summary>
        public bool ValidateVcl()
        {
            return FileReader.CanImport(FilePath) != null;
        }

        /// <summary>
        /// Imports the VCL file into the project; the messages go to the project's import information.
        /// </summary>
        public void StartProcessing(string vclFilePath)
        {
            // Uses the vclFilePath argument, not FilePath, and requires Initialize to have
            // returned true.
            Project project = m_VclServer.Project;
            FileReader reader = new FileReader(project, vclFilePath) { ImportInformation = m_ImportInformation };
            reader.Import(project, vclFilePath, m_ImportInformation, 0);
        }
    }
}
