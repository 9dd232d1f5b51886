/*
 * Turns export failure codes into user-facing message text, and translates NFF writer statuses
 * into that same code set. ConvertTnffErrorCodesToCtctErrorCodes maps a TNFFErrorStatus onto a
 * TxCTCTExportDesignErrorCode. ReturnErrorMessage maps any such code to a string member of
 * StrongTypedStringTable, so an NFF failure can be reported through the same message path as an
 * engine failure. Both methods are plain switches that share no state, so they can be called in
 * any order.
 */
using SVxConverter.NFF.Types;
using SVxConverter.NFF;
using Brimeto.Data.Interface;

namespace Brimeto.Vce.Data.MCWriter
{
  /// <summary>
  /// Static holder with no fields; each method depends only on its argument and on
  /// StrongTypedStringTable members.
  /// </summary>
  internal static class MachineUtilityClass
  {
    /// <summary>
    /// Looks up the message for one export error code with a one-to-one switch. Each listed code
    /// returns its own StrongTypedStringTable member at once, so no case falls through to another.
    /// Codes that are not listed, including eCTCT_NoError, get the fallback message from the
    /// default branch, so a caller that passes eCTCT_NoError receives that text rather than an
    /// empty string.
    /// </summary>
    internal static string ReturnErrorMessage(CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode retCTCTcode)
    {
      // A new engine code needs its own case here; without one it is reported with the fallback
      // message instead of a specific one.
      switch (retCTCTcode)
      {
        // Avoid-zone errors are split: eCTCT_AvoidZoneErr yields the no-data message, while an
        // oversized import, an invalid zone file and invalid zone data each have their own case
        // below.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_AvoidZoneErr:
          return StrongTypedStringTable.MachineExporter_AvoidZoneNoData;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_AvoidZoneImportTooBigErr:
          return StrongTypedStringTable.MachineExporter_AvoidZoneTooLarge;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_CancelledByClient:
          return StrongTypedStringTable.MachineExporter_CanceledByClient;
        // The combined-import code covers design and background files together, separate from the
        // site-map-only size code further down.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_CombinedImportTooBigErr:
          return StrongTypedStringTable.MachineExporter_DesignAndBackgroundFilesTooLarge;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_DesignIsEmptyErr:
          return StrongTypedStringTable.MachineExporter_DesignContainsNoData;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_EngineErr:
          return StrongTypedStringTable.MachineExporter_Error;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FailedToConvert:
          return StrongTypedStringTable.MachineExporter_FailedToConvertFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FailedToLoadFile:
          return StrongTypedStringTable.MachineExporter_FailedToloadFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FailedToSaveFile:
          return StrongTypedStringTable.MachineExporter_FailedToSaveFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FileDoesNotExist:
          return StrongTypedStringTable.MachineExporter_FileDoesNotExist;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FileExists:
          return StrongTypedStringTable.MachineExporter_FileExists;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FileTypeMismatch:
          return StrongTypedStringTable.MachineExporter_FileTypeMismatch;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FileTypeNotSupported:
          return StrongTypedStringTable.MachineExporter_FileTypeNotSupported;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InappropriateFileFormatVersion:
          return StrongTypedStringTable.MachineExporter_InappropriateFileFormatVersion;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidAvoidanceZoneFile:
          return StrongTypedStringTable.MachineExporter_InvalidAvoidanceZoneFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidBackgroundFile:
          return StrongTypedStringTable.MachineExporter_InvalidBackgroundFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidDataAvoidanceZone:
          return StrongTypedStringTable.MachineExporter_InvalidDataAvoidanceZone;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidDataSiteMap:
          return StrongTypedStringTable.MachineExporter_InvalidDataSiteMap;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidDesignGuidanceFile:
          return StrongTypedStringTable.MachineExporter_InvalidDesignGuidanceFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidFileExt:
          return StrongTypedStringTable.MachineExporter_InvalidFileExtension;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidFileFormatVersion:
          return StrongTypedStringTable.MachineExporter_InvalidFileFormatVersion;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_InvalidSiteMapFile:
          return StrongTypedStringTable.MachineExporter_InvalidSiteMapFile;
        // The singular and plural source-file codes are separate values with separate messages.
        // eCTCT_NoSourceFile maps to the nothing-to-convert text and eCTCT_NoSourceFiles maps to
        // the nothing-to-export text.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_NoSourceFile:
          return StrongTypedStringTable.MachineExporter_NothingToConvert;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_NoSourceFiles:
          return StrongTypedStringTable.MachineExporter_NothingToExport;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_PathDoesNotExist:
          return StrongTypedStringTable.MachineExporter_PathDoesNotExist;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_SiteMapIsEmpty:
          return StrongTypedStringTable.MachineExporter_SiteMapContainsNoData;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_SiteMapTooBigErr:
          return StrongTypedStringTable.MachineExporter_SiteMapTooLarge;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_TINTooDenseErr:
          return StrongTypedStringTable.MachineExporter_TINTooDense;
        // Geoid problems are spread over several codes: eCTCT_GeoidErr here, eCTCT_GeoidTooLarge
        // below mapping to CSInvalidForExtents, and the subgridded-geoid codes near the end of the
        // switch.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_GeoidErr:
          return StrongTypedStringTable.MachineExporter_GeoidNotSupported;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_CoordSystemErr:
          return StrongTypedStringTable.MachineExporter_ProblemWithCoordSystem;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_OpenDBErr:
          return StrongTypedStringTable.MachineExporter_ErrorOpeningDB;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ZoneExtentsMismatch:
          return StrongTypedStringTable.MachineExporter_SiteExtentsDontMatchZone;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FileInvalidNorthingEasting:
          return StrongTypedStringTable.MachineExporter_InvalidNorthingEasting;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_SettingTolerance:
          return StrongTypedStringTable.MachineExporter_ErrorSettingTolerance;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ConvertFailed:
          return StrongTypedStringTable.MachineExporter_CouldNotConvert;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ImportFailed:
          return StrongTypedStringTable.MachineExporter_CouldNotImport;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_GeoidTooLarge:
          return StrongTypedStringTable.MachineExporter_CSInvalidForExtents;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_NoProject:
          return StrongTypedStringTable.MachineExporter_InvalidProject;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ImportedCSAdd:
          return StrongTypedStringTable.MachineExporter_FailedAddingImportedCS;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_CSAdd:
          return StrongTypedStringTable.MachineExporter_FailedAddingCS;
        // There are two recalculation codes. This general one maps to
        // MachineExporter_ReduceExtents, and eCTCT_RecalcFailed_SiteMap below maps to its site-map
        // variant.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_RecalcFailed:
          return StrongTypedStringTable.MachineExporter_ReduceExtents;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_SiteNameExists:
          return StrongTypedStringTable.MachineExporter_SiteNameAlreadyExists;
        // The project-exists and project-file codes map to the CS-prefixed messages
        // CSAlreadyExists and CSFileDoesNotExist rather than to project-named ones, so the text
        // shown differs from the code name.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ProjectAlreadyExists:
          return StrongTypedStringTable.MachineExporter_CSAlreadyExists;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ErrorCompareDB:
          return StrongTypedStringTable.MachineExporter_ErrorComparingDB;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ProjectFileDoesNotExist:
          return StrongTypedStringTable.MachineExporter_CSFileDoesNotExist;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_IB_NotCreatedErr:
          return StrongTypedStringTable.MachineExporter_CSIBCouldNotBeCreated;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_CoordToolErr:
          return StrongTypedStringTable.MachineExporter_CToolBoxProblem;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_RecalcFailed_SiteMap:
          return StrongTypedStringTable.MachineExporter_ReduceExtentsSiteMap;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ElevationExtentsBad:
          return StrongTypedStringTable.MachineExporter_ElevationExtentsBad;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_EngineCoordinateSystemErr:
          return StrongTypedStringTable.MachineExporter_UnableToAccessCoordSystem;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ToughNo3DLWError:
          return StrongTypedStringTable.MachineExporter_NoLinework3DSelected;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_failedToExportAlignment:
          return StrongTypedStringTable.MachineExporter_NoGuidanceAlignmentExported;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_UnsupportedCSConventions:
          return StrongTypedStringTable.MachineExporter_UnsupportedCSConventions;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_UnsupportedDatum:
          return StrongTypedStringTable.MachineExporter_UnsupportedDatum;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_UnsupportedProjection:
          return StrongTypedStringTable.MachineExporter_UnsupportedProjection;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_UnsupportedShiftGrid:
          return StrongTypedStringTable.MachineExporter_UnsupportedShiftGrid;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_GeoidModelDoesNotExist:
          return StrongTypedStringTable.MachineExporter_GeoidModelFileDoesNotExist;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ErrorCreatingSubgriddedGeoid:
          return StrongTypedStringTable.MachineExporter_ProblemWithSubgriddingGeoidModel;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_ErrorWritingSubgriddedGeoid:
          return StrongTypedStringTable.MachineExporter_FailedToWriteSubgriddedGeoidFile;
        // The four subgridded-geoid codes cover failing to create, failing to write, an empty
        // output and an oversized output, and each has its own message.
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_OutputSubgriddedGeoidEmpty:
          return StrongTypedStringTable.MachineExporter_EmptyCreatedSubgriddedGeoidFile;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_OutputSubgriddedGeoidTooLarge:
          return StrongTypedStringTable.MachineExporter_CreatedSubgriddedGeoidFileOversized;
        case CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_TSDFileNotSuppplied:
          return StrongTypedStringTable.MachineExporter_TSDFileNotSuppplied;
        // Reached by eCTCT_NoError and by any code without a case, such as a value added to the
        // enum later; all of these share the MachineExporter_IoException message.
        default:
          return StrongTypedStringTable.MachineExporter_IoException;
      }
    }

    /// <summary>
    /// Narrows an NFF writer status to the export engine's code set so the result can be passed to
    /// ReturnErrorMessage. Only four statuses are translated. Any other status, whether success or
    /// an unlisted failure, returns eCTCT_NoError.
    /// </summary>
    internal static CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode ConvertTnffErrorCodesToCtctErrorCodes(TNFFErrorStatus errorStatus)
    {
      // Starts from eCTCT_NoError, so a status without a case leaves this value untouched and the
      // method reports no error for it.
      CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode retErrorCode = CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_NoError;
      // There is no default branch, so an unlisted status produces eCTCT_NoError. If that result
      // is then passed to ReturnErrorMessage, the caller receives the fallback IoException text,
      // not an empty message.
      switch(errorStatus)
      {
        // Example trace: eTnff_InvalidNFFFile sets eCTCT_FailedToSaveFile, which
        // ReturnErrorMessage turns into MachineExporter_FailedToSaveFile. eTnff_InvalidDesignFile
        // likewise ends at MachineExporter_FailedToloadFile.
        case TNFFErrorStatus.eTnff_InvalidNFFFile:
          retErrorCode = CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FailedToSaveFile;
          break;
        case TNFFErrorStatus.eTnff_InvalidDesignFile:
          retErrorCode = CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FailedToLoadFile;
          break;
        case TNFFErrorStatus.eTnff_UnknownError:
          retErrorCode = CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_TINTooDenseErr;
          break;
        // eTnff_FileNotFound becomes eCTCT_FileDoesNotExist, which ReturnErrorMessage resolves to
        // MachineExporter_FileDoesNotExist.
        case TNFFErrorStatus.eTnff_FileNotFound:
          retErrorCode = CTCTSiteVisionFileGeneratorX_Intf.TxCTCTExportDesignErrorCode.eCTCT_FileDoesNotExist;
          break;
      } 
      // Single exit point: the value is either one of the four mapped codes or the initial
      // eCTCT_NoError.
      return retErrorCode;
    
    }

  }
}
