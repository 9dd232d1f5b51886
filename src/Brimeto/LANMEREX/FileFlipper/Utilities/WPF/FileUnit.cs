namespace Brimeto.LANMEREX.FileFlipper.Utilities.WPF
{
    /// <summary>
    /// Enum to describe file size
    /// </summary>
    public enum FileUnit
    {
        /// <summary>
        /// Declared largest first, so GB is value zero and the default.
        /// </summary>
        GB,
        MB,
        KB,
        B
    }
}
