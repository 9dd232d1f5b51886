namespace Brimeto.LANMEREX.FileFlipper.Interfaces
{
    /// <summary>
    /// Design file information handed to the Tofu (USB / handheld) utilities.
    /// </summary>
    public interface ITofuInfo
    {
        /// <summary>
        /// Path of the final design file (the DSZ) to hand on.
        /// </summary>
        string FinalDesignPath1 { get; }
    }
}
