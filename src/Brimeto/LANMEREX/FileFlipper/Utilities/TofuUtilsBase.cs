/*
 * Defines the progress and status codes passed between the UI and tofu, and a base class of shared
 * constants and one validation check. The constants cover folder names, file extensions, resource
 * paths and size estimates. The class has only static members and a protected constructor, so
 * callers use it through the type or a derived class.
 */
namespace Brimeto.LANMEREX.FileFlipper.Utilities
{
    using System;
    using System.IO;
    using System.Linq;
    using Brimeto.LANMEREX.FileFlipper.Interfaces;

    /// <summary>
    /// Progress messages.
    /// </summary>
    public enum TofuMessage
    {
        /// <summary>
        /// Members take implicit ordinals from 0 in declaration order, so inserting one renumbers
        /// all later members, and NONE is not 0.
        /// </summary>
        NO_USB,                  
        REGISTER_USB,           
        PROJECT_FOLDER_NOT_ACCESSIBLE,
        DESIGN_EXISTS,

        SAVE_SUCCESS,
        INVALID_FILE,           
        INSUFFICENT_SPACE,      
        UNZIP_ZIP_ERROR,      

        // Used to pass status messages from UI to tofu
        RENAME_FOLDER,
        NONE,
        FILE_CREATION_ERROR,
        PATH_LONG_ERROR
    }

    /// <summary>
    /// Tofu class to import and export designs using handheld android and USB.
    /// </summary>
    public class TofuUtilsBase
    {
        protected static readonly long CSDFilesize = 2500;            // Size of the dummy state file approximately 2.5kb = 2500 bytes

        public static readonly string TofuData = "TofuData";
        public static readonly string VersionPrefix = "V";
        public static readonly string StartTofu = "StartTofu";

        public static readonly long OneKB = 1024;
        /// <summary>
        /// OneKB * 6 gives 6144 bytes.
        /// </summary>
        public static readonly long EmptyDirectoryBuffer = OneKB * 6; // If empty directory space exists, add extra buffer

        /// NextGen USB Folders ///
        public static readonly string NextGenUSBProjectLibrary = "ProjectLibrary";
        public static readonly string NextGenGeodata = "GeoData";
        public static readonly string NextGenProjects = "Projects";
        public static readonly string NextGenOfficeData = "OfficeData";
        public static readonly string NextGenDesigns = "Designs";

        /// File extensions ///
        protected static readonly string DszExtension = ".dsz";
        public static readonly string GgfExtension = ".ggf";

        /// Paths ///
        public static readonly string CoordXMLPath = "Brimeto.LANMEREX.FileFlipper.Utilities.WPF.Assets.CoordSystemDatabase.xml";
        public static readonly string EulaPath = "Brimeto.LANMEREX.FileFlipper.WPF.Assets.EULA.htm";
        protected static readonly string CoordXMLName = "coordsystemdatabase.xml";

        /// Android ///
        public static readonly string CurrentGenAll = "All";
        public static readonly string CurretGenGeodata = "GeoData";
        public static readonly string CurrentGenMCD = "Machine Control Data";
        public static readonly string AndroidSystemFolderName = "Android";


        /// DC file Extensions///
        protected static readonly string DcFileExtension = ".dc";
        protected static readonly string CalibrationFileName = "site.V01.cal";

        /// Protected Constructor // 
        protected TofuUtilsBase()
        {           
        }

        /// <summary>
        /// Returns true only when the info object exists and FinalDesignPath1 is neither null nor
        /// empty. A whitespace-only path still passes, and no other property is checked.
        /// </summary>
        public static bool ValidateToFuInfo(ITofuInfo tofuInfo)
        {
            if (null == tofuInfo)
            {
                return false;
            }

            if (string.IsNullOrEmpty(tofuInfo.FinalDesignPath1))
            {
                return false;
            }

            return true;
        }
    }
}
