namespace Brimeto.LANMEREX.FileFlipper.Interfaces
{
    /// <summary>
    /// Platform specific functionalities
    /// </summary>
    public interface IPlatformHelper
    {
        /// <summary>
        /// For redirected file access from Common\Utilities (non-Platform specific) API
        /// </summary>
        IFileHelper FileHelper { get; }

        /// <summary>
        /// Version number.
        /// </summary>
        string VersionNumber { get; set; }

        /// <summary>
        /// Application full name.
        /// </summary>
        string ApplicationFullname { get; }
    }
}
