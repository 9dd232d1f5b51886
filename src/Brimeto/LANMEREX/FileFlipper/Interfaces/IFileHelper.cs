namespace Brimeto.LANMEREX.FileFlipper.Interfaces
{
    /// <summary>
    /// Redirected file access from Common\Utilities (non-Platform specific) API
    /// </summary>
    public interface IFileHelper
    {
    }
}
