namespace Brimeto.CsdManagementWrapper
{
    
    /// Ordinal values for the pieces that make up a CoordinateSystem. Used to identify specific aspects of a CoordinateSystem.
    public enum csmCoordinateSystemPart
    {
        /// CompoundCS
        cspCompoundCS = 1,
        /// HorizontalCS
        cspHorizontalCS,
        /// ProjectedCS
        cspProjectedCS,
        /// LocalGeographicCS
        cspLocalGeographicCS,
        /// LocalGeocentricCS
        cspLocalGeocentricCS,
        /// LocalDatum
        cspLocalDatum,
        /// LocalEllipsoid
        cspLocalEllipsoid,
        /// DatumTransformation between Local Datum and Global Datum
        cspDatumTransformation,
        /// GlobalGeographicCS
        cspGlobalGeographicCS,
        /// GlobalGeocentricCS
        cspGlobalGeocentricCS,
        /// GlobalDatum
        cspGlobalDatum,
        /// GlobalEllipsoid
        cspGlobalEllipsoid,
        /// VerticalCS
        cspVerticalCS,
        /// VerticalDatum
        cspVerticalDatum,
    }
    
    /// An enumeration of all the possible CoordinateTypes
    public enum csmCoordinateTypes
    {
        /// Unknown or unsupported                                                                Coordinate Type = 0 
        ctUnknownOrUnsupported = 0,
        /// Grid, Northing, Easting                                                               Coordinate Type = 1 
        ctGL = 1,
        /// Local, Northing, Easting                                                              Coordinate Type = 2 
        ctLG = 2,
        /// Easting, Northing                                                                     Coordinate Type = 3 
        ctEN = 3,
        /// Northing, Easting                                                                     Coordinate Type = 4 
        ctNE = 4,
        /// Westing, Southing                                                                     Coordinate Type = 5 
        ctWS = 5,
        /// Southing, Westing                                                                     Coordinate Type = 6 
        ctSW = 6,
        /// Northing, Westing                                                                     Coordinate Type = 7 
        ctNW = 7,
        /// Westing, Northing                                                                     Coordinate Type = 8 
        ctWN = 8,
        /// Grid, Northing, Easting, Height                                                       Coordinate Type = 17 
        ctGLH = 17,
        /// Local, Northing, Easting, Height                                                      Coordinate Type = 18 
        ctLGH = 18,
        /// Easting, Northing, Height                                                             Coordinate Type = 19 
        ctENH = 19,
        /// Northing, Easting, Height                                                             Coordinate Type = 20 
        ctNEH = 20,
        /// Westing, Southing, Height                                                             Coordinate Type = 21 
        ctWSH = 21,
        /// Southing, Westing, Height                                                             Coordinate Type = 22 
        ctSWH = 22,
        /// Northing, Westing, Height                                                             Coordinate Type = 23 
        ctNWH = 23,
        /// Westing, Northing, Height                                                             Coordinate Type = 24 
        ctWNH = 24,
        /// Grid, Northing, Easting, Elevation                                                    Coordinate Type = 33 
        ctGLE = 33,
        /// Local, Northing, Easting, Elevation                                                   Coordinate Type = 34 
        ctLGE = 34,
        /// Easting, Northing, Elevation                                                          Coordinate Type = 35 
        ctENE = 35,
        /// Northing, Easting, Elevation                                                          Coordinate Type = 36 
        ctNEE = 36,
        /// Westing, Southing, Elevation                                                          Coordinate Type = 37 
        ctWSE = 37,
        /// Southing, Westing, Elevation                                                          Coordinate Type = 38 
        ctSWE = 38,
        /// Northing, Westing, Elevation                                                          Coordinate Type = 39 
        ctNWE = 39,
        /// Westing, Northing, Elevation                                                          Coordinate Type = 40 
        ctWNE = 40,
        /// Planar across, Planar down, Vertical                                                  Coordinate Type = 49 
        ctXYZ = 49,
    }
    
    /// Values indicating what Datum Types are supported.
    public enum csmDatumTypes
    {
        /// Unknown type
        cdtUnknown = -1,
        /// Wgs84Type = 0
        cdtWgs84 = 0,
        /// Standard Molodensky
        cdtMolodensky = 1,
        /// Multiple Regression
        cdtMultipleRegression = 2,
        /// Seven parameter transformation
        cdtSevenParameter = 3,
        /// Grid datum
        cdtGridDatum = 4,
        /// <summary>
        /// Every member here has an explicit value, so removing this one would not renumber
        /// cdtRtcmDatum, but 5 would then have no name: casting 5 to csmDatumTypes would still
        /// succeed, Enum.IsDefined would return false, and ToString would give "5". Keep this
        /// member so 5 stays distinct from the named datum types.
        /// </summary>
        cdtIRecordWgs84TypeUnusedHere = 5,
        /// RtcmDatum
        cdtRtcmDatum = 6,
    }
    
    /// English names for Denmark's coordinate zones.
    public enum csmDenmarkSystem
    {
        /// Unknown system.
        cdsUnknown = 0,
        /// Jutland coordinate system.
        cdsJutland,
        /// Zeeland coordinate system.
        cdsZeeland,
        /// Bornholm coordinate system.
        cdsBornholm,
    }
    
    /// An enumeration of all possible return value that can be returned by CSDManager functions.
    public enum csmErrorCode
    {
        /// Success, no error
        lanmerexSuccess = 0,
        /// Unspecified Error
        lanmerexUnspecifiedError = 1,
        /// CSD Manager DLL has not been inited.
        lanmerexCSDNotInited = 2,
        /// Bad arguments have been passed in.
        lanmerexBadArguments = 3,
        /// An invalid length was passed in
        lanmerexInvalidLengthPassed = 4,
        /// An unconvertable system has been passed in
        lanmerexNoFunctionForEmbeddedData = 5,
        /// A system has been passed in that is not yet supported
        lanmerexNotImplemented = 6,
        /// A function could not allocate enough memory for it's needs.
        lanmerexOutOfMemory = 7,
        /// No line feed at end of the line.
        lanmerexDCParseLineNotEndingWithLF = 8,
        /// Record is too long.
        lanmerexDCParseRecordTooLong = 9,
        /// Record Type 00 is not long enough.
        lanmerexDCParseRecord00TooShort = 10,
        /// Record converts angles in an unknown way.
        lanmerexDCParseUnknownAngleConversion = 11,
        /// Record converts distances in an unknown way.
        lanmerexDCParseUnknownDistanceConversion = 12,
        /// The record isn't Record 10 as it should be
        lanmerexDCParseSecondLineIsNotRecord10 = 13,
        /// The parameters passed to this function vioated one of the constraints
        lanmerexDCParseRecord49InvalidParameters = 14,
        /// The projection of the system is unknown.
        lanmerexDCParseRecord64UnsupportedProjection = 15,
        /// An invalid COGO type specified in the CSD record.
        lanmerexDCParseRecord78UnsupportedCogoType = 16,
        /// The vertical adjustment of the system is not supported.
        lanmerexDCParseRecord81UnsupportedVerticalAdjustment = 17,
        /// The projection has only one scaling parameter.
        lanmerexDCParseRecord64UnsupportedScaleOnlyProjection = 18,
        /// The specified element could not be found in the CSD.
        lanmerexDCProcessCannotFindElementInCSD = 19,
        /// The datum grid file could not be found.
        lanmerexDCProcessGridFileNotFound = 20,
        /// An unknown error occurred.
        lanmerexDCUnknownError = 21,
        /// The form of the coordinate system is unknown.
        lanmerexCSIBCreationLengthNotDetermined = 22,
        /// The coordinate system is not recognized.
        lanmerexCSIBCreationDataNotDetermined = 23,
        /// Coordinate system definition not found
        lanmerexCSDSelectionRecordNotFound = 24,
        /// The coordinate system is not recognized.
        lanmerexJXLFailedToFindCoordSys = 25,
        /// A CSDManager has hit an error that should never occur.
        lanmerexINTERNALShouldNotReach = 26,
        /// Coordinate system is not calibrated
        lanmerexCSIB_NO_CALIB = -1,
        /// Coordinate system does not have a projection
        lanmerexCSIB_NO_PRJ = -2,
        /// Coordinate system does not have a horizontal adjustment
        lanmerexCSIB_NO_HP = -3,
        /// Coordinate system does not have a vertical adjustment
        lanmerexCSIB_NO_VP = -4,
        /// Bad input file
        lanmerexCSIB_INVALID_CSIB = -5,
        /// Invalid version
        lanmerexCSIB_INVALID_VERSION = -6,
        /// Coordinate system uses a datum conversion model that is not supported
        lanmerexCSIB_DCMS_NOT_SUPPORTED = -7,
        /// Coordinate system uses a datum conversion model that in unrecognized
        lanmerexCSIB_UNSUPPORTED_DCM = -8,
        /// Coordinate system uses a projection model that is not supported
        lanmerexCSIB_PRJS_NOT_SUPPORTED = -9,
        /// Coordinate system uses a projection model that in unrecognized
        lanmerexCSIB_UNSUPPORTED_PRJ = -10,
        /// Coordinate system uses a geoid model that is not supported
        lanmerexCSIB_GCMS_NOT_SUPPORTED = -11,
        /// Coordinate system uses a geoid model that in unrecognized
        lanmerexCSIB_UNSUPPORTED_GCM = -12,
        /// Coordinate system uses a horizontal adjustment that is not supported
        lanmerexCSIB_HP_NOT_SUPPORTED = -13,
        /// Coordinate system uses a vertical adjustment that is not supported
        lanmerexCSIB_VP_NOT_SUPPORTED = -14,
        /// Coordinate system uses a calibration model that is not supported
        lanmerexCSIB_CALIB_NOT_SUPPORTED = -15,
        /// Coordinate system parameters are out of range
        lanmerexCSIB_OUT_OF_RANGE = -16,
        /// A requested file path is too long for system
        lanmerexCSIB_PATH_TOO_LONG = -17,
        /// A value is outside the legal range of values
        lanmerexCSIB_ILLEGAL_VALUE = -18,
        /// Coordinate system does not support correction for scale factors
        lanmerexCSIB_SCALE_FACTOR_NOT_AVAILABLE = -19,
        /// Coordinate system does support correction for scale factors, but the correction is not defined at the point of interest
        lanmerexCSIB_SCALE_FACTOR_NOT_DEFINED = -20,
        /// Coordinate system does not support correction for convergence
        lanmerexCSIB_CONVERGENCE_NOT_AVAILABLE = -21,
        /// Coordinate system does support correction for convergence, but the correction is not defined at the point of interest
        lanmerexCSIB_CONVERGENCE_NOT_DEFINED = -22,
        /// Coordinate system does not support correction for both scale factor and convergence
        lanmerexCSIB_COMBINED_FACTOR_NOT_AVAILABLE = -23,
        /// No altitude is available
        lanmerexCSIB_NO_ALTITUDE = -24,
        /// A height calculation requested both height and elevation above the geoid as input
        lanmerexCSIB_HEIGHT_AND_ELEVATION_NOT_VALID = -25,
        /// CSIB dll could not be instantiated because system is out of memory
        lanmerexCSIB_OUT_OF_MEMORY = -26,
        /// Computation did not converge
        lanmerexCSIB_DID_NOT_CONVERGE = -27,
        /// Latitude not in range (-pi/2, pi/2)
        lanmerexCSIB_LATITUDE_OUT_OF_RANGE = -28,
        /// Iterative algorithm exceeded the maximum number of iterations
        lanmerexCSIB_EXCEEDED_MAX_ITERATIONS = -29,
        /// Coordinate transformation can not be inverted
        lanmerexCSIB_NOT_INVERTIBLE = -30,
        /// Coordinate computation did not converge iteratively
        lanmerexCSIB_NO_CONVERGENCE = -31,
        /// Applying the geometric scale factor produced a zero value
        lanmerexCSIB_NO_SCALE_FACTOR = -32,
        /// Trying to compute height above geoid, but there is no geoid correction
        lanmerexCSIB_NO_GCM = -33,
        /// Albers' method did not converge on an answer
        lanmerexCSIB_EXCEEDED_ALBERS_MAX_ITERATIONS = -34,
        /// CSIB does not currently support grid error correction
        lanmerexCSIB_SHIFTGRID_NOT_SUPPORTED = -35,
        /// The function can not process the request because the same function has already been called.
        lanmerexCSIB_SUSPEND_ALREADY_IN_PROGRESS = -36,
        /// Geodata file had been suspended, but was not restored
        lanmerexCSIB_GEODATA_FILE_SUSPENDED = -37,
        /// Coordinate system uses a grid error correction model, but no shift grid was assigned
        lanmerexCSIB_NO_SHIFTGRID = -38,
        /// Cannot compute a shift grid coordinate because the snakegrid DLL is not registered
        lanmerexCSIB_NO_SNAKEGRID_DLL = -39,
        /// Snake grid returned out of range value
        lanmerexCSIB_SNAKEGRIDOUTOFRANGE = -40,
        /// No coordinate transformation available from snake grid
        lanmerexCSIB_SNAKEGRIDFAIL = -41,
        /// Cannot open file
        lanmerexGRID_FILE_OPEN_ERROR = -101,
        /// Error reading from grid file
        lanmerexGRID_FILE_READ_ERROR = -102,
        /// Error seeking to new location in grid file
        lanmerexGRID_FILE_SEEK_ERROR = -103,
        /// Unrecognized channel
        lanmerexGRID_BAD_FILE_ID = -104,
        /// Unrecognized interpolation method
        lanmerexGRID_UNKNOWN_METHOD = -105,
        /// Unrecognized grid file format
        lanmerexGRID_UNKNOWN_FORMAT = -106,
        /// No memory available to accommodate request
        lanmerexGRID_OUT_OF_MEMORY = -107,
        /// Requested point is outside grid area
        lanmerexGRID_OUT_OF_RANGE = -108,
        /// No data located at requested grid point
        lanmerexGRID_MISSING = -109,
        /// This grid format does not support minimum and maximum values
        lanmerexGRID_MINMAX_NOT_AVAILABLE = -110,
        /// Grid size exceeds format limitations.  Must be no larger than 32767 x 32767
        lanmerexGRID_GRID_TOO_BIG = -111,
        /// File name argument is NULL
        lanmerexGRID_NO_FILE_NAME = -112,
        /// Grid size is less than 3 x 3
        lanmerexGRID_GRID_TOO_SMALL = -113,
        /// Error writing file
        lanmerexGRID_FILE_WRITE_ERROR = -114,
    }
    
    /// Values indicating what Geodata File types are supported.
    public enum csmGeodataFileType
    {
        /// Geoid Grid
        cgfGeoidGrid = 0,
        /// Datum Grid
        cgfDatumGrid = 1,
        /// RTD Datum Grid
        cgfRTDDatumGrid = 2,
        /// Projection Grid
        cgfProjectionGrid = 3,
        /// UK Zone Grid
        cgfUKZoneGrid = 4,
        /// Shift Grid
        cgfShiftGrid = 5,
        /// Snake Grid
        cgfSnakeGrid = 6,
    }
    
    /// Values indicating what Geoid Datum types are supported.
    public enum csmGeoidTypes
    {
        /// Constant offset from the ellipsoid.
        cgtConstantOffset = 0,
        /// Site specific.
        cgtSiteGeoid = 1,
        /// Grid type.
        cgtGeoidGrid = 2,
    }
    
    /// Values that indicate what type of azimuth is contained in mercator angle oblique projection parameters.
    public enum csmMercAngleAzimuthType
    {
        /// Indicates azimuth is unknown.
        cmaAzimuthUnknown = -1,
        /// Indicates azimuth is at the centre of projection.
        cmaAzimuthAtCentreOfProjection = 0,
        /// Indicates azimuth is at the equator.
        cmaAzimuthAtEquator = 1,
        /// Indicates azimuth is calculated between two points.
        cmaAzimuthBetweenTwoPoints = 2,
    }
    
    /// Values to indicate what type of origin is present in the mercator angle oblique parameters.
    public enum csmMercAngleOriginType
    {
        /// Indicates the origin is unknown.
        cmaOriginUnknown = -1,
        /// Indicates the origin is at the equator.
        cmaOriginAtEquator = 0,
        /// Indicates the origin is at the center of projection.
        cmaOriginAtCentreOfProjection = 1,
    }
    
    /// The formatting style of a coordinate system's Well Known Text (WKT).
    public enum csmWellKnownTextStyle
    {
        /// ESRI style WKT.
        wktESRI = 1,
        /// Ashtech style WKT.
        wktAshtech = 2,
        /// GDAL style WKT.
        wktGDAL = 3,
    }
    
    /// Values indicating what Zone Types are supported.
    public enum csmZoneTypes
    {
        /// Unknown or unsupported zone type.
        cztUnknown = -1,
        /// A normal zone.
        cztZone = 0,
        /// An Albers equal area conic zone.
        cztAlbersEqualAreaConicZone = 1,
        /// A Cassini zone.
        cztCassiniZone = 2,
        /// A Krovak zone.
        cztKrovakZone = 3,
        /// A Lambert conformal conic zone.
        cztLambertConformalConic = 4,
        /// A Mercator zone.
        cztMercatorZone = 5,
        /// A New Zealand map grid zone.
        cztNewZealandMapGridZone = 6,
        /// An oblique conformal conic zone.
        cztObliqueConformalConicZone = 7,
        /// An oblique Mercator azimuth zone.
        cztObliqueMercatorAzimuthZone = 8,
        /// An oblique stereographic zone.
        cztObliqueStereographicZone = 9,
        /// A plane zone.
        cztPlaneZone = 10,
        /// A polar stereographic zone.
        cztPolarStereographicZone = 11,
        /// A stereographic zone for the Netherlands.
        cztRDStereographicZone = 12,
        /// Used for calibrations.
        cztSite = 13,
        /// A transverse Mercator zone.
        cztTransverseMercatorZone = 14,
        /// A zone for the UK, no user defined values.
        cztUnitedKingdomNationalGridZone = 15,
        /// A zone for Denmark.
        cztDenmarkZone = 16,
        /// A Hungarian EOV zone.
        cztHungarianEOVZone = 17,
        /// A double stereographic zone.
        cztDoubleStereographicZone = 18,
        /// A user-defined grid.
        cztGridZone = 19,
        /// SNAKEGRIDZONE -- row/col based grid model that provides direct coordinate transform
        cztSnakeGrid = 20,
    }
}
