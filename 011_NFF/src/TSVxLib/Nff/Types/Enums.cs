namespace SVxConverter.NFF.Types
{
    public enum TDecompositionVertexLocation
    {
        dvlFirst,
        dvlIntermediate,
        dvlLast,
    };

    public enum TNFFAvoidanceZoneType
    {
        nff_aztNone,
        nff_azt2DZone,
        nff_aztUndergroundServices
    };

    public enum TNFFErrorStatus
    {
        nffe_OK,
        nffe_TIN_Too_Dense,
        nffe_FileSysError,
        nffe_InvalidFileExtension,
        nffe_FileCreateError
    };

    public enum TNFFFileType
    {
        nffSVDFile,     // Nff Design file (Design and Background definitions)
        nffSVLFile      // Nff Layout file (Layout Sheet file definition)
    };

    public enum TNFFFileVersions
    {
        nffVersion1_0,
        nffVersion1_1,
        nffVersion1_2,
        nffVersion1_3,
        nffVersion1_4,
        nffVersion1_5,
        nffVersion1_6,
        nffVersion_Undefined = 255
    };

    public enum TNFFImportDXFOption
    {
        nffBackgroundOnly,
        nffGuidableOnly,
        nffBoth
    };

    public enum TNFFLineWorkElementType
    {
        kNFFLineWorkLineElement,
        kNFFLineWorkPolyLineElement,
        kNFFLineWorkPolygonElement,
        kNFFLineWorkSmoothedPolyLineElement,
        kNFFLineWorkArcElement,
        kNFFLineWorkPointElement,
        kNFFLineWorkTextElement,
        kNFFLineWorkCircleElement,

        kNFFLineworkEndElement
    };
}
