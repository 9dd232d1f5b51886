namespace Brimeto.LANMEREX.FileFlipper.Utilities.WPF
{
    /// <summary>
    /// Enum to differentiate zone and coordinatesystem.
    /// </summary>
    public enum CsdType
    {
        /// <summary>
        /// Country has value zero and is the default when unset.
        /// </summary>
        Country,
        Coordinate,
        Zone
    }
}
