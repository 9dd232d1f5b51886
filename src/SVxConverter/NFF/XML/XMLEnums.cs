/*
 * Lists gestalt data sources; kNFFGestaltUnknown and dtsUnknown share the value of gdtsUnknown,
 * which is 0.
 */
namespace SVxConverter.NFF.XML
{
    public enum TNFFGestaltDataTypeSource
    {
        gdtsUnknown,
        gdtsRoad,
        gdtsTIN,
        gdtsGrid,
        gdtsLinework,
        dsExplicitDataEntry,
        kNFFGestaltUnknown = gdtsUnknown,
        dtsUnknown = gdtsUnknown
    };
}
