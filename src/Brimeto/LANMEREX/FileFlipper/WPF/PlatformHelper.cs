using Brimeto.Vce.Data.VCL.WPF;
using Brimeto.Vce.Data.LandXML;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.RXL;

using Brimeto.LANMEREX.FileFlipper.Interfaces;
using Brimeto.LANMEREX.FileFlipper.Utilities.WPF;


namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// PlatformHelper to handle functionalities related to WPF
    /// </summary>
    public class PlatformHelper : IPlatformHelper
    {
        private static PlatformHelper platformHelper;

        /// <summary>
        /// Instance of this class containing a singleton object
        /// </summary>
        public static PlatformHelper Instance
        {
            get
            {
                // Created on first access; every later read returns the same instance.
                if (platformHelper == null)
                {
                    platformHelper = new PlatformHelper();
                }
                return platformHelper;
            }
        }

        /// <summary>
        /// Handle content of the LandXML file.
        /// </summary>
        private LandXMLImporter landXmlImporter;

        private VclImporter vclImporter;

        private RXLmporter rxlImporter;

        /// <summary>
        /// Get a default value of RXL Importer.
        /// </summary>
        public RXLmporter RxlImporter
        {
            get
            {
                // Built and initialized on first read; assigning null makes the next read build a
                // new one.
                if (rxlImporter == null)
                {
                    rxlImporter = new RXLmporter();
                    rxlImporter.Initialize();
                }

                return rxlImporter;
            }
            set
            {
                rxlImporter = value;
            }
        }

        /// <summary>
        /// Get a default value of VCL Importer.
        /// </summary>
        public VclImporter VclImporter
        {
            get
            {
                // Same lazy pattern: a null field is replaced by a freshly initialized importer.
                if (vclImporter == null)
                {
                    vclImporter = new VclImporter();
                    vclImporter.Initialize();
                }

                return vclImporter;
            }
            set
            {
                vclImporter = value;
            }
        }

        /// <summary>
        /// Get/Set the handler to the LandXML file and its content.
        /// </summary>
        public LandXMLImporter LandXmlImporter
        {
            get
            {
                // Same lazy pattern: a null field is replaced by a freshly initialized importer.
                if (landXmlImporter == null)
                {
                    landXmlImporter = new LandXMLImporter();
                    landXmlImporter.Initialize();
                }

                return landXmlImporter;
            }

            set
            {
                landXmlImporter = value;
            }
        }

        /// <summary>
        /// Project imported for validation.
        /// </summary>
        private Project importedProject = null;
        /// <summary>
        /// Never created here; stays null until a caller assigns a project.
        /// </summary>
        public Project ImportedProject
        {
            get
            {
                return importedProject;
            }
            set
            {
                importedProject = value;
            }
        }

        /// <summary>
        /// Project for linework
        /// </summary>
        private Project lineworkProject = null;
        public Project LineworkProject
        {
            get
            {
                if (lineworkProject == null)
                {
                    // Uses a local importer rather than the landXmlImporter field, and keeps only
                    // its VCLServer project.
                    LandXMLImporter landXmlImporter = new LandXMLImporter();
                    landXmlImporter.Initialize();
                    lineworkProject = landXmlImporter.VCLServer.Project;
                }
                return lineworkProject;
            }
            // Only code in this assembly can replace it; setting null makes the next read build a
            // new one.
            internal set
            {
                lineworkProject = value;
            }
        }

        /// <summary>
        /// For redirected file access from Common\Utilities (non-Platform specific) API
        /// </summary>
        public IFileHelper FileHelper
        {
            get
            {
                // Returns a new FileHelper on every read.
                return new FileHelper();
            }
        }

        /// <summary>
        /// Set the value of version number.
        /// </summary>
        private string _versionNumber = string.Empty;
        public string VersionNumber
        {
            get
            {
                return _versionNumber;
            }
            set
            {
                _versionNumber = value;
            }
        }

        /// <summary>
        /// Get FileFlipper Assembly full name
        /// </summary>
        public string ApplicationFullname
        {
            get
            {
                // Fixed display name, not read from the assembly.
                return "File Flipper";
            }
        }

    }//PlatformHelper
}//namespace
