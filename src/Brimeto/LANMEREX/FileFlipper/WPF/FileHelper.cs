using Brimeto.LANMEREX.FileFlipper.Interfaces;

namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// File access of the WPF platform
    /// </summary>
    public class FileHelper : IFileHelper
    {
    }
}
