/*
 * Declares the enumerations of NFF types: vertex positions, avoidance zones, error statuses, file
 * kinds, file versions, DXF import choices and linework element kinds. Several members are aliases
 * that share another member's value, so they compare equal and cannot be told apart at run time.
 */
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
        nff_aztUndergroundServices,
        /// <summary>
        /// Same value as nff_aztNone (0), so a zone typed CircleOnly equals nff_aztNone.
        /// </summary>
        CircleOnly = nff_aztNone
    };

    public enum TNFFErrorStatus
    {
        nffe_OK,
        nffe_TIN_Too_Dense,
        nffe_FileSysError,
        nffe_InvalidFileExtension,
        nffe_FileCreateError,
        /// <summary>
        /// From here on the aliases reuse values 0 to 4; for example eTnff_InvalidNFFFile and
        /// cOCErrorWritingFile both equal nffe_FileCreateError (4), and ToString on such a value
        /// may yield any of its names.
        /// </summary>
        cOCErrorNoError = nffe_OK,
        None = nffe_OK,
        cOCErrorModelTooLarge = nffe_TIN_Too_Dense,
        cOCErrorWritingFile = nffe_FileCreateError,
        eTnff_InvalidNFFFile = nffe_FileCreateError,
        eTnff_InvalidDesignFile = nffe_FileSysError,
        eTnff_UnknownError = nffe_TIN_Too_Dense,
        eTnff_FileNotFound = nffe_InvalidFileExtension
    };

    public enum TNFFFileType
    {
        nffSVDFile,     // Nff Design file (Design and Background definitions)
        nffSVLFile,     // Nff Layout file (Layout Sheet file definition)
        Alignment,      // Nff guidance alignment file (roading SVD, paving SVL)
        detail = nffSVDFile,
        background = nffSVLFile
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
        nffVer2_000,
        nffVer300,
        ILX_v4_0,
        /// <summary>
        /// Set to 255 so it stays clear of the sequential values 0 to 9 above.
        /// </summary>
        nffVersion_Undefined = 255,
        nffVer1_003 = nffVersion1_3,
        nffVer1_005 = nffVersion1_5,
        nffVer1_006 = nffVersion1_6,
        nffVerUndefined = nffVersion_Undefined,
        Drop53169 = nffVersion1_5,
        Version3_6_5_0 = nffVersion1_2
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

        /// <summary>
        /// Value 8, immediately after the eight element kinds numbered 0 to 7.
        /// </summary>
        kNFFLineworkEndElement,

        Line = kNFFLineWorkLineElement,
        wetPolygon = kNFFLineWorkPolygonElement,
        ewtPoint = kNFFLineWorkPointElement,
        NFFLW_CIRCLE = kNFFLineWorkCircleElement
    };
}
