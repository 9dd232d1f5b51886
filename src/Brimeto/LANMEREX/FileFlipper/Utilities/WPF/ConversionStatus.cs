/*
 * Lists the outcomes a design validation or conversion can report, from Success through per-format
 * invalid-input and failed-conversion cases to NoValidDesignData.
 */
namespace Brimeto.LANMEREX.FileFlipper.Utilities.WPF
{
    /// <summary>
    /// Status of conversion specific to file flipper
    /// </summary>
    public enum ConversionStatus
    {
        Success,
        TtmFailed,
        DxfFailed,
        InvalidLandXml,
        LandXmlConversionFailed,
        InvalidVcl,
        InvalidRxl,
        InvalidSvl,
        InvalidSvd,
        InvalidDsz,        
        InvalidSvdinDsz,
        InvalidSvlinDsz,  
        VclConversionFailed,
        RxlConversionFailed,
        NoValidDesignData
    }


}
