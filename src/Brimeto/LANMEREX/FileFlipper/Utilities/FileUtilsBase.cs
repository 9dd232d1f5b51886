namespace Brimeto.LANMEREX.FileFlipper.Utilities
{
    using System.IO;
    using System.Text.RegularExpressions;
    using System;
    using Brimeto.LANMEREX.FileFlipper.Interfaces;

    /// <summary>
    /// Enumeration of type of file needed to be imported
    /// </summary>
    public enum FileType
    {
        None,
        /// <summary>
        /// All Design Files E.g. .svd, .svl, .dsz, .xml and others.
        /// </summary>
        DesignFiles,

        /// <summary>
        /// Calibration File for GCS900
        /// </summary>
        CalibrationForGCS900,

        /// <summary>
        /// Calibration File for NextGen
        /// </summary>
        CalibrationForNextGen,

        /// <summary>
        /// Geoiod File
        /// </summary>
        Geoid,

        /// <summary>
        /// Project, like None, gets no extensions from GetRequiredFileTypes.
        /// </summary>
        Project
    }

    /// <summary>
    /// Tofu class to import and export designs using handheld android and USB.
    /// </summary>
    public class FileUtilsBase
    {
        /// Protected Constructor //  
        protected FileUtilsBase()
        {
        }

        /// <summary>
        /// Method will validate the given file name.
        /// </summary>
        /// <param name="fileName">file name to be validated.</param>
        public static bool ValidateFileName(string fileName)
        {
            // Null, empty and whitespace-only names are rejected before the regex runs.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }            

            string invalidFileNameCharacters = "?:\"*|/\\<>";

            // Regex.Escape keeps the backslash and the other special characters literal inside the
            // character class. Example: "road.dsz" passes, while "a/b" and "road." fail.
            Regex regex = new Regex("[" + Regex.Escape(invalidFileNameCharacters) + "]");
            if (regex.IsMatch(fileName) || fileName.EndsWith("."))
            {
                return false;
            }

            return true;
        }

        protected static void CopyStream(Stream input, Stream output)
        {
            // Only n bytes are written each pass, so a short last read is not padded. The loop
            // ends when Read returns 0.
            byte[] buffer = new byte[4096];
            int n;
            while ((n = input.Read(buffer, 0, 4096)) != 0)
            {
                output.Write(buffer, 0, n);
            }
            input.Flush();  // It empties the temporary buffers in the files making sure they're not left holding data.
            output.Flush();
        }



        /// <summary>
        /// Extensions are lowercase with a leading dot. None and Project get a one-element array
        /// holding an empty string, never null.
        /// </summary>
        public static string[] GetRequiredFileTypes(FileType fileType)     
        {
            string[] types = null;
            switch (fileType)
            {
                case FileType.CalibrationForGCS900:
                    types = new string[] { ".cal", ".cfg", ".dc" };
                    break;
                case FileType.CalibrationForNextGen:
                    types = new string[] { ".cal", ".dc" };
                    break;
                case FileType.Geoid:
                    types = new string[] { ".ggf" };
                    break;
                case FileType.DesignFiles:
                    types = new string[] { ".svd", ".svl", ".dsz" , ".xml", ".ttm", ".vcl", ".dxf"};
                    break;
                default:
                    types = new string[]{string.Empty};
                    break;
            }

            return types;
        }

    }
}
