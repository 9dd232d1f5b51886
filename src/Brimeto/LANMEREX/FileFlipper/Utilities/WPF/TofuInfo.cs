using Brimeto.LANMEREX.FileFlipper.Interfaces;
using Brimeto.Vce.Data.Dxf.WPF;
using Brimeto.Vce.Data.MCWriter;

namespace Brimeto.LANMEREX.FileFlipper.Utilities.WPF
{
    /// <summary>
    /// The design files selected for conversion, and the result of their validation and conversion.
    /// </summary>
    public class TofuInfo : ITofuInfo
    {
        /// <summary>
        /// First selected design file.
        /// </summary>
        public string DesignFilePath1 { get; set; } = string.Empty;

        /// <summary>
        /// Second selected design file, empty when only one is selected.
        /// </summary>
        public string DesignFilePath2 { get; set; } = string.Empty;

        /// <summary>
        /// Status of the last validation or conversion.
        /// </summary>
        public ConversionStatus ConversionStatus { get; set; }

        /// <summary>
        /// Machine writer error of the last conversion.
        /// </summary>
        public ErrorCode ErrorStatus { get; set; }

        /// <summary>
        /// Message arguments of the machine writer error.
        /// </summary>
        public string[] ErrorArguments { get; set; }

        /// <summary>
        /// Converted design file (SVD or SVL).
        /// </summary>
        public string CachedDesignFileInfo1 { get; set; } = string.Empty;

        /// <summary>
        /// Converted second file (the linework SVL).
        /// </summary>
        public string CachedDesignFileInfo2 { get; set; } = string.Empty;

        /// <summary>
        /// Units of a DXF design file.
        /// </summary>
        public DxfInputUnits DxfUnit { get; set; }

        /// <summary>
        /// Final design file to hand on.
        /// </summary>
        public string FinalDesignPath1 { get; set; } = string.Empty;
    }
}
