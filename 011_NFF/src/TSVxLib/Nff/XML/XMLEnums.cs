namespace SVxConverter.NFF.XML
{
    public enum TNFFGestaltDataTypeSource
    {
        gdtsUnknown,
        gdtsRoad,
        gdtsTIN,
        gdtsGrid,
        gdtsLinework
    };
}
