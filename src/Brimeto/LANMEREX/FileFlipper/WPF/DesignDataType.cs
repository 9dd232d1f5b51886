namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// Kind of design data to export from an imported model
    /// </summary>
    public enum DesignDataType
    {
        /// <summary>
        /// Surface has value zero, so it is the default when unset.
        /// </summary>
        Surface,
        Alignment,
        Linestring
    }
}
