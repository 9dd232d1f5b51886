namespace SVxConverter.NFF.Types
{
  // -------------------------------------------------------------------------------
  //                              TNFFGlobalConstants
  // -------------------------------------------------------------------------------
  public static class TNFFGlobalConstants
  {
    public const string TNFF_MAGIC_NUM = NFFConstants.kNFFIndexFileMajicNumber;

    // Margin around a triangle within which grid cells are examined when adding a TIN
    public const double TNFF_600_0_FEET = 600.0 * 0.3048;

    // Stream names; the XML and related stream names take a "{0:D4}" suffix
    public const string TNFF_DATA_INDEX_SECTION_NAME = NFFConstants.kNFFCompoundDocumentIndexStream;
    public const string TNFF_SYSTEM_IDENTIFICATION_STREAM_NAME = "SystemIdentification";
    /// <summary>
    /// With the "{0:D4}" suffix, index 7 gives "XMLDataIsland0007".
    /// </summary>
    public const string TNFF_XML_STREAM_NAME = "XMLDataIsland";
    public const string TNFF_RELATED_STREAM_NAME = "RelatedStream";
    public const string TNFF_BRIMETO_GESTALT_STREAM_NAME = "Gestalt";

    // File name extensions
    public const string TNFF_DETAIL_FILE_EXTENSION = NFFConstants.kNFFPagedSurfaceFileExtension;
    public const string TNFF_BACKGROUND_FILE_EXTENSION = NFFConstants.kNFFPagedLineworkFileExtension;
    public const string TNFF_ALTERNATE_BACKGROUND_FILE_EXTENSION = NFFConstants.kNFFLineworkFileExtension;
  }

  public static class Consts
  {
    public const string SS4Lkfile = NFFConstants.kNFFLineworkFileMajicNumber;
    /// <summary>
    /// Unlike kNFFPagedSurfaceFileExtension (".SVD"), this has no leading dot.
    /// </summary>
    public const string LnkFilenameExtension = "SVD";
  }

  public static class CNFFConstants
  {
    public const string KSurfaceNamePrefix = "SURFACE";
  }

  public static class SVxNFFConstants
  {
    // No triangle
    public const int kInvalidNFF = -1;
  }
}
