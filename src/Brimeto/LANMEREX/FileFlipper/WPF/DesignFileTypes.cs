namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// Type of design files available to FileFlipper (For internal use only)
    /// </summary>
    public enum DesignFileTypes
    {
        DXF,
        TTM,
        VCL,
        LANDXML, 
        RXL,
        SVD,
        SVL,
        DSZ,
        SVDSVL,
        TTMSVL,
        DXFSVD,
        /// <summary>
        /// None is last; an unset DesignFileTypes defaults to DXF, not None.
        /// </summary>
        None
    }
}
