#define CODE_ANALYSIS

namespace Brimeto.Data.Interface
{
	using System;
#if CODE_ANALYSIS
	using System.Diagnostics.CodeAnalysis;
#endif
	using System.Reflection;

	/// <summary>
	///   Gets the strings.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class StringTable
	{
		#region Fields (2) 

		/// <summary>
		///   Resource manager
		/// </summary>
		static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		///   Resource culture
		/// </summary>
		static global::System.Globalization.CultureInfo resourceCulture;

		#endregion Fields 

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public StringTable()
		{
		}

		#region Properties 

		/// <summary>
		///   Gets the ResourceManager.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((resourceMan == null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brimeto.Data.Interface.StringTable", typeof(StringTable).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Gets the resource culture.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}

			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		///   Gets the 'Alignment' configuration of design model.
		/// </summary>
		public static string DesignModelType_Alignment
		{
			get
			{
				return ResourceManager.GetString("DesignModelType.Alignment", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Linework' configuration of design model.
		/// </summary>
		public static string DesignModelType_Linework3D
		{
			get
			{
				return ResourceManager.GetString("DesignModelType.Linework3D", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'None' configuration of design model.
		/// </summary>
		public static string DesignModelType_None
		{
			get
			{
				return ResourceManager.GetString("DesignModelType.None", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Road Surface' configuration of design model.
		/// </summary>
		public static string DesignModelType_RoadSurface
		{
			get
			{
				return ResourceManager.GetString("DesignModelType.RoadSurface", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface' configuration of design model.
		/// </summary>
		public static string DesignModelType_Surface
		{
			get
			{
				return ResourceManager.GetString("DesignModelType.Surface", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export Excavator Profile' help text.
		/// </summary>
		public static string ExcavatorProfileExporter_Description
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'End Station value must be greater than Begin Station' text.
		/// </summary>
		public static string ExcavatorProfileExporter_EndStationLessThanBeginStation
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.EndStationLessThanBeginStation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File Name must not contain characters {.+/:*~?><|} and end with '.' char' text.
		/// </summary>
		public static string ExcavatorProfileExporter_FileNameContainsUnsupportedCharacters
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.FileNameContainsUnsupportedCharacters", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No Alignment selected' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NoAlignment
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NoAlignment", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No Begin Station has been specified' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NoBeginStation
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NoBeginStation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No End Station has been specified' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NoEndStation
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NoEndStation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No Line(s) selected for export' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NoLines
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NoLines", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No Setup Line selected' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NoSetupLine
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NoSetupLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No Station Interval has been specified' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NoStationInterval
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NoStationInterval", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Line not contained in Setup plan' text.
		/// </summary>
		public static string ExcavatorProfileExporter_NotValidLine
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.NotValidLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Station Interval is greater than the actual distance between Begin and End Stations' text.
		/// </summary>
		public static string ExcavatorProfileExporter_StationIntervalLargerThanStationDifference
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileExporter.StationIntervalLargerThanStationDifference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Could not determine an intersection or the intersection is 2D' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_CouldNotDetermineIntersection
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.CouldNotDetermineIntersection", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the '{0} could not determine an intersection point or intersection is 2D' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_CouldNotDetermineIntersection_SetupLine
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.CouldNotDetermineIntersection.SetupLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Intersections are 2D, therefore having no elevation data' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_IntersectionIs2D
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.IntersectionIs2D", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the '{0} intersection is 2D, therefore having no elevation data' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_IntersectionIs2D_SetupLine
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.IntersectionIs2D.SetupLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'I/O error encountered while writing} file.' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_IoError
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.IoError", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Lines specified to be exported are not in order' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_LinesOutOfOrder
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.LinesOutOfOrder", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Line is not contained in Setup plan' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_NotValidLine
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.NotValidLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the '{0} is not contained in Setup plan' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_NotValidLine_SetupLine
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.NotValidLine.SetupLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Specified station is not associated with the horizontal alignment' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_StationNotOnHal
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.StationNotOnHal", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Too few lines specified for export' text.
		/// </summary>
		public static string ExcavatorProfileFileWriterError_TooFewLines
		{
			get
			{
				return ResourceManager.GetString("ExcavatorProfileFileWriterError.TooFewLines", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXML Files' file description for dialogs
		/// </summary>
		public static string FileDescription
		{
			get
			{
				return ResourceManager.GetString("FileDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXML Infrastructure Files' file description for dialogs.
		/// </summary>
		public static string FileDescriptionInfraModel
		{
			get
			{
				return ResourceManager.GetString("FileDescriptionInfraModel", resourceCulture);
			}
		}

		/// <summary>
		///   Value not in cg points, set spiral out of Alignment, hzTrans is null or invalid.
		/// </summary>
		public static string FileReader_EndCoordinateNotValid
		{
			get
			{
				return ResourceManager.GetString("FileReader_EndCoordinateNotValid", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No horizontal alignment, setting Alignment invalid, invalid station equations?' text.
		/// </summary>
		public static string FileReader_NoHorizontalAlignment
		{
			get
			{
				return ResourceManager.GetString("FileReader_NoHorizontalAlignment", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Unable to parse value' text.
		/// </summary>
		public static string FileReader_UnableToParseValue
		{
			get
			{
				return ResourceManager.GetString("FileReader_UnableToParseValue", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Imports LandXml markup language files, including attributes of surfaces, alignments, parcels, 
		///cogo points and surveys.' text.
		/// </summary>
		public static string ImporterDescription
		{
			get
			{
				return ResourceManager.GetString("ImporterDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the '  Missing observation:' text.
		/// </summary>
		public static string LandXml_Entity_MissingObservation
		{
			get
			{
				return ResourceManager.GetString("LandXml.Entity.MissingObservation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Too many data errors, not reporting others.' text.
		/// </summary>
		public static string LandXml_Entity_TooManyMissingObservations
		{
			get
			{
				return ResourceManager.GetString("LandXml.Entity.TooManyMissingObservations", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Exports LandXml markup language files in different dialects, including attributes of surfaces, 
		///alignments, parcels, cogo points and surveys.' text.
		/// It is used for export tool help text describing features of export to xml files
		/// </summary>
		public static string LandXml_Export_Description
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Exports LandXml markup language files for the Infrastructure Model product, including attributes of
		///surfaces, alignments, parcels, cogo points and surveys.' text.
		/// It is used for export tool help text describing features of export to Infrastructure Model xml files
		/// </summary>
		public static string LandXml_Export_InfraModelDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.InfraModelDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Exports LandXML markup language files of cadastral surveys, points, and COGO entities.' text.
		/// It is used for export tool help text describing features of export to LINZ-compliant LandXML xml files
		/// </summary>
		public static string LandXml_Export_LINZCadastralSurveyDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.LINZCadastralSurveyDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXML export detected some problems that may result in LandXML files that are not validated. Do yo
		///u wish to cancel the export to fix the problems?' text.
		/// </summary>
		public static string LandXml_Export_Message_Confirm
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.Confirm", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXML export detected some problems that may result in LandXML files that are not validated. Do yo
		///u wish to cancel the export to fix the problems?' text.
		/// </summary>
		public static string LandXml_Export_Message_Confirm2
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.Confirm2", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Data integrity error' text.
		/// </summary>
		public static string LandXml_Export_Message_DataIntegrityError
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.DataIntegrityError", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Attribute required by LandXML standard on {0} {1} contains a value that is not recognized: {2}' text.
		/// </summary>
		public static string LandXml_Export_Message_InvalidAttributeValue
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.InvalidAttributeValue", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No grid coordinate system selected or the selected coordinate system must have a unit other than 'Mix
		///ed Feet'' text.
		/// </summary>
		public static string LandXml_Export_Message_InvalidCoordinateSystem
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.InvalidCoordinateSystem", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Attribute required by LandXML standard contains a enumeration value that is not recognized: {0}' text.
		/// </summary>
		public static string LandXml_Export_Message_InvalidEnumerationAttributeValue
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.InvalidEnumerationAttributeValue", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some of the selected objects are not alignments, COGO entities or surfaces. LandXML export is only cap
		///able to export these three object types to LandXML files.' text.
		/// </summary>
		public static string LandXml_Export_Message_InvalidSelection
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.InvalidSelection", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Attribute required by LandXML standard is missing: {}' text.
		/// </summary>
		public static string LandXml_Export_Message_MissingAttributeValue
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.MissingAttributeValue", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Attribute required by LandXML standard is missing a enumeration value: {0}' text.
		/// </summary>
		public static string LandXml_Export_Message_MissingEnumerationAttributeValue
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.MissingEnumerationAttributeValue", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXML requires that parcels are defined either by an alignment or by encapsulating it with a series
		///  of points.' text.
		///
		/// </summary>
		public static string LandXml_Export_Message_MissingParcelPoint
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.MissingParcelPoint", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXML 2.0 standard requires that reduced observations always have a station point. Please assig
		///n ReducedObservation {0} a station point.' text.
		/// </summary>
		public static string LandXml_Export_Message_MissingReducedObservationStationPoint
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.MissingReducedObservationStationPoint", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXML 2.0 standard requires that reduced observations always have a target point. Please assign
		///  ReducedObservation {0} a target point.' text.
		/// </summary>
		public static string LandXml_Export_Message_MissingReducedObservationTargetPoint
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.MissingReducedObservationTargetPoint", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Monument {0}:' text.
		/// </summary>
		public static string LandXml_Export_Message_MonumentReference
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.MonumentReference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No surface generated by the surface clipping is inside the selected boundary. No surface is exported.
		///' text.
		/// </summary>
		public static string LandXml_Export_Message_NoSurfaceInsideBoundary
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.NoSurfaceInsideBoundary", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Automatic surface clipping was specified, but no valid boundary was defined. No surfaces are exported.
		///' text.
		/// </summary>
		public static string LandXml_Export_Message_NoSurfaceToClip
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.NoSurfaceToClip", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No valid alignments selected.' text.
		/// </summary>
		public static string LandXml_Export_Message_NoValidAlignment
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.NoValidAlignment", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No valid cogo points selected.' text.
		/// </summary>
		public static string LandXml_Export_Message_NoValidCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.NoValidCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No valid surfaces selected.' text.
		/// </summary>
		public static string LandXml_Export_Message_NoValidSurface
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.NoValidSurface", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Parcel {0}:' text.
		/// </summary>
		public static string LandXml_Export_Message_ParcelReference
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.ParcelReference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the ' (and {0} more errors)' text.
		/// </summary>
		public static string LandXml_Export_Message_PlusMoreErrors
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.PlusMoreErrors", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'ReducedObservation {0} -> {1}:' text.
		/// </summary>
		public static string LandXml_Export_Message_ReducedObservationReference
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.ReducedObservationReference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some alignments in the selection were not valid and will not be exported.' text.
		/// </summary>
		public static string LandXml_Export_Message_SomeInvalidAlignments
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.SomeInvalidAlignments", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some objects in the selection are not valid for the selected export type. The LandXML export will ign
		///ore them and continue.' text.
		/// </summary>
		public static string LandXml_Export_Message_SomeInvalidObjectsInSelection
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.SomeInvalidObjectsInSelection", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some surfaces in the selection were not valid and will not be exported.' text.
		/// </summary>
		public static string LandXml_Export_Message_SomeInvalidSurfaces
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.SomeInvalidSurfaces", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface Clipping generated surfaces outside of the boundary. The boundary surface data was used to cl
		///ip the generated surfaces to the boundary.' text.
		/// </summary>
		public static string LandXml_Export_Message_SomeSurfacesOutsideBoundary
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.SomeSurfacesOutsideBoundary", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXML can only export reduced observations with the following datums: VERTICAL / HORIZONTAL / SLOWP
		///ULL / STATIC / MECHELECDISTMEAS / AIRLR / MEASUREDHEIGHT. Make sure that your control point measures have those 
		///used as observation datum.' text.
		/// </summary>
		public static string LandXml_Export_Message_UnsupportedReducedObservation
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.Message.UnsupportedReducedObservation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Outer Edge' text.
		/// </summary>
		public static string LandXml_Export_OuterEdge
		{
			get
			{
				return ResourceManager.GetString("LandXml.Export.OuterEdge", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXML file imported matches {0:0.0}% of the structure specified by the LandXML standard.Unexpect
		///ed data was handled appropriately.' text.
		/// </summary>
		public static string LandXML_Export_WrongData
		{
			get
			{
				return ResourceManager.GetString("LandXML.Export.WrongData", resourceCulture);
			}
		}

		public static string LandXml_Import_Alignment_ErrorInTunnel
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.ErrorInTunnel", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} Alignments were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_Alignment_FullyLoaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.FullyLoaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} Alignments were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_Alignment_IncompletelyLoaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.IncompletelyLoaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Slope ratio format for invalid super point on superelevation {0}.'.
		/// </summary>
		public static string LandXml_Import_Alignment_InvalidCrossSectionFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.InvalidCrossSectionFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Alignment format for {0} {1}.'.
		/// </summary>
		public static string LandXml_Import_Alignment_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid DesignProfile format for alignment {0}.'.
		/// </summary>
		public static string LandXml_Import_Alignment_InvalidProfileFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.InvalidProfileFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid DesignProfile(Missing Name) format for vertical curve on alignment {0}.'.
		/// </summary>
		public static string LandXml_Import_Alignment_InvalidProfileFormat_NoProfileName
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.InvalidProfileFormat_NoProfileName", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Sloping Line {0} could not be imported.'.
		/// </summary>
		public static string LandXml_Import_Alignment_InvalidSlopingLineProfile
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.InvalidSlopingLineProfile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Alignment Spiral Geometry on station {0}, clothoid skipped.'.
		/// </summary>
		public static string LandXml_Import_Alignment_InvalidSpiralGeometry
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.InvalidSpiralGeometry", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Alignment {0} station equation is out of order.'.
		/// </summary>
		public static string LandXml_Import_Alignment_OutOfOrderStationEquation
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.OutOfOrderStationEquation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Alignment {0} station equations are out of order.'.
		/// </summary>
		public static string LandXml_Import_Alignment_OutOfOrderStationEquations
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.OutOfOrderStationEquations", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing Alignments... {0}'.
		/// </summary>
		public static string LandXml_Import_Alignment_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Alignment {0} vertical alignment read as Breakline since type not supported.'.
		/// </summary>
		public static string LandXml_Import_Alignment_ReadAsBreakLine
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.ReadAsBreakLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Alignment {0} station {1} totalized slopes changed to match superelevation point(s) slope.'.
		/// </summary>
		public static string LandXml_Import_Alignment_ReadAsSlopingLine
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.ReadAsSlopingLine", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Alignment {0} superelevation point surface was created.'.
		/// </summary>
		public static string LandXml_Import_Alignment_SurfaceCreated
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.SurfaceCreated", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'There is more than one Tunnel Geometric name in Plan ({0}), but they are not the same. The Tunnel Viz
		///eme was not loaded.'.
		/// </summary>
		public static string LandXml_Import_Alignment_Tunnel_DuplicateNameSeparateGeometry
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.Tunnel.DuplicateNameSeparateGeometry", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'There is no tunnel Layer defined in the Linear Features ({0}). The Tunnel Vizeme was not loaded.'.
		/// </summary>
		public static string LandXml_Import_Alignment_Tunnel_MissingLayerInFeature
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.Tunnel.MissingLayerInFeature", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Point Offset is not supported for Alignment Rotation Point. Offset: {0}.'.
		/// </summary>
		public static string LandXml_Import_Alignment_TunnelRotationPointOffsetNotSupported
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.TunnelRotationPointOffsetNotSupported", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXml {0} {1} not use cogo data, data not imported.'.
		/// </summary>
		public static string LandXml_Import_Alignment_UnsupportedCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.UnsupportedCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Alignment {0} has a spital gemotric of type {1}. The Tunnel will 
		///not be loaded due 
		///to  this spital which is unsupport'.
		/// </summary>
		public static string LandXml_Import_Alignment_UnsupportedSpiral
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Alignment.UnsupportedSpiral", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Imported all {0} Cg Points from the LandXml file.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_AllPointsLoaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.AllPointsLoaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Imported all {0} Cg Points from the LandXml file. {1} points were imported multiple times.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_AllPointsLoadedWithRedundancy
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.AllPointsLoadedWithRedundancy", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'None of the {0} Cg Points were imported.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_NoPointLoaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.NoPointLoaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Point {0} was duplicated in the LandXml file.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_OnePointDuplicated
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.OnePointDuplicated", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Point {0} was not imported.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_OnePointIgnored
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.OnePointIgnored", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Imported {0} out of {1} Cg Points from the LandXml file.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_OnePointLoaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.OnePointLoaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing cg points... {0}'.
		/// </summary>
		public static string LandXml_Import_CgPoints_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Points {0} were duplicated in the LandXml file.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_SeveralPointsDuplicated
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.SeveralPointsDuplicated", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Points {0} were not imported.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_SeveralPointsIgnored
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.SeveralPointsIgnored", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Imported {0} out of {1} Cg Points from the LandXml file.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_SomePointsLoaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.SomePointsLoaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Imported {0} out of {1} Cg Points from the LandXml file. {2} points were imported multiple times.'.
		/// </summary>
		public static string LandXml_Import_CgPoints_SomePointsLoadedWithRedundancies
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CgPoints.SomePointsLoadedWithRedundancies", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXml file is corrupted.'.
		/// </summary>
		public static string LandXml_Import_CorruptedFile
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.CorruptedFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The LandXml file has version number {0}, which is unknown.'.
		/// </summary>
		public static string LandXml_Import_FileVersionUnknown
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.FileVersionUnknown", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} Instrument Setups were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_InstrumentSetup_ImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.InstrumentSetup.ImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid InstrumentSetup format: {0}.'.
		/// </summary>
		public static string LandXml_Import_InstrumentSetup_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.InstrumentSetup.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} Instrument Setups were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_InstrumentSetup_NotImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.InstrumentSetup.NotImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Unable to import the LandXml file. This file appears to be corrupted or was created by an unusual scri
		///pt or coding.
		///Error on object: {0}.'.
		/// </summary>
		public static string LandXml_Import_InvalidAttribute
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.InvalidAttribute", resourceCulture);
			}
		}

		public static string LandXml_Import_Message_MixedFeet
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Message.MixedFeet", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No imported entities found..'.
		/// </summary>
		public static string LandXml_Import_Message_NoEntity
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Message.NoEntity", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Attempted to add a duplicate point, ignoring it.'.
		/// </summary>
		public static string LandXml_Import_Monument_DuplicateName
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Monument.DuplicateName", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} Monuments were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_Monument_ImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Monument.ImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid monument format for monument {0}.'.
		/// </summary>
		public static string LandXml_Import_Monument_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Monument.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} Monuments were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_Monument_NotImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Monument.NotImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXml file does not use cogo data, data not imported.'.
		/// </summary>
		public static string LandXml_Import_Monument_UnsupportedCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Monument.UnsupportedCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing monuments... {0}'.
		/// </summary>
		public static string LandXml_Import_Monuments_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Monuments.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} Parcels were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_Parcel_ImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Parcel.ImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Parcel format for parcel {0}.'.
		/// </summary>
		public static string LandXml_Import_Parcel_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Parcel.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXml file does not use cogo data, parcel turned into a breakline.'.
		/// </summary>
		public static string LandXml_Import_Parcel_NoCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Parcel.NoCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} Parcels were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_Parcel_NotImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Parcel.NotImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Parcel {0} could not be imported as it uses more points than can be handled by DC.'.
		/// </summary>
		public static string LandXml_Import_Parcel_UnsupportedCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Parcel.UnsupportedCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing parcels... {0}'.
		/// </summary>
		public static string LandXml_Import_Parcels_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Parcels.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} Plan Features were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_PlanFeature_ImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.PlanFeature.ImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid PlanFeature format for Plan Feature {0}.'.
		/// </summary>
		public static string LandXml_Import_PlanFeature_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.PlanFeature.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXml file does not use cogo data, PlanFeature turned into a breakline.'.
		/// </summary>
		public static string LandXml_Import_PlanFeature_NoCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.PlanFeature.NoCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} Plan Features were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_PlanFeature_NotImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.PlanFeature.NotImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing planfeatures... {0}'.
		/// </summary>
		public static string LandXml_Import_PlanFeature_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.PlanFeature.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Plan Feature {0} could not be imported as it uses more points than can be handled by DC.'.
		/// </summary>
		public static string LandXml_Import_PlanFeature_UnsupportedCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.PlanFeature.UnsupportedCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing surveys, stations, observations etc... {0}'.
		/// </summary>
		public static string LandXml_Import_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Reduced Observation {0} has a bad reference to a station or target point.'.
		/// </summary>
		public static string LandXml_Import_ReducedObservation_BadReference
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ReducedObservation.BadReference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} Reducedobservations were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_ReducedObservation_ImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ReducedObservation.ImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Reducedobservation format for reducedobservation {0} {1}.'.
		/// </summary>
		public static string LandXml_Import_ReducedObservation_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ReducedObservation.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} reducedobservations were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_ReducedObservation_NotImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ReducedObservation.NotImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXml {0} {1} not use cogo data, data not imported.'.
		/// </summary>
		public static string LandXml_Import_ReducedObservation_UnsupportedCOGO
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ReducedObservation.UnsupportedCOGO", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing reducedobservations... {0}'.
		/// </summary>
		public static string LandXml_Import_ReducedObservations_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.ReducedObservations.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Info: {0} Applying boundaries to surfaces in order to obtain the correct surface triangulation.'.
		/// </summary>
		public static string LandXml_Import_Surface_BoudaryCheckSurface
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.BoudaryCheckSurface", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} triangle count does not match number of points. This prevented the definition import.'.
		/// </summary>
		public static string LandXml_Import_Surface_DefinitionExtension
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.DefinitionExtension", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} did not use the attribute 'DefinitionAllowed="true"' and DefinitionType did not match Sour
		///ce Data type.'.
		/// </summary>
		public static string LandXml_Import_Surface_DefinitionNotAllowed
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.DefinitionNotAllowed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} definition used.'.
		/// </summary>
		public static string LandXml_Import_Surface_DefinitionUsed
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.DefinitionUsed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Overwriting the surface that is in the project file.'.
		/// </summary>
		public static string LandXml_Import_Surface_ExistingSurfaceReplaced
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.ExistingSurfaceReplaced", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Surface format for surface {0}.'.
		/// </summary>
		public static string LandXml_Import_Surface_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Surface format, no name given or invalid surface Node.'.
		/// </summary>
		public static string LandXml_Import_Surface_InvalidFormat_NoName
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.InvalidFormat_NoName", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} has invalid geometry, no triangles could be made.'.
		/// </summary>
		public static string LandXml_Import_Surface_InvalidGeometry
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.InvalidGeometry", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid surface name {0}.'.
		/// </summary>
		public static string LandXml_Import_Surface_InvalidSurfaceName
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.InvalidSurfaceName", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} has already been imported.'.
		/// </summary>
		public static string LandXml_Import_Surface_Loaded
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Loaded", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface was named from the name on LandXML'.
		/// </summary>
		public static string LandXml_Import_Surface_NameChanged
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.NameChanged", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXML surface has same name as a dtm already in the DC'.
		/// </summary>
		public static string LandXml_Import_Surface_NameIsDuplicate
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.NameIsDuplicate", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing surfaces... {0}'.
		/// </summary>
		public static string LandXml_Import_Surface_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} did not use the attribute 'DefinitionAllowed="true"' and DefinitionType did not match Sour
		///ce Data type. The source data was used to create the TIN non-metric points are reset to zero.'.
		/// </summary>
		public static string LandXml_Import_Surface_SourceDataAndDefinitionNotAllowed
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.SourceDataAndDefinitionNotAllowed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} did not use the attribute 'DefinitionAllowed="true"' and DefinitionType did not match Sour
		///ce Data type. The source data was used to create the TIN non-metric points are reset to zero.'.
		/// </summary>
		public static string LandXml_Import_Surface_SourceDataNotAllowed
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.SourceDataNotAllowed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} definition is missing data.  The source data was used to create the TIN, non-metric point
		///s reset to 0.'.
		/// </summary>
		public static string LandXml_Import_Surface_SourceDataUsed
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.SourceDataUsed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Info: {0} Removing the continuity lines in order to get the correct triangle count.'.
		/// </summary>
		public static string LandXml_Import_Surface_SquareFacesCheckSurface
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.SquareFacesCheckSurface", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} is {1}: {2}.'.
		/// </summary>
		public static string LandXml_Import_Surface_UnsupportedDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.UnsupportedDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} does not use surface TIN format.'.
		/// </summary>
		public static string LandXml_Import_Surface_UnsupportedFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.UnsupportedFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: Surface {0} has one or more 2D boundaries. DC does not support 2D boundaries on a surface so
		///  these have been discarded. The Surface elevations on these boundaries are retained.'.
		/// </summary>
		public static string LandXml_Import_Surface_Warning_2DBoundariesIgnored
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Warning.2DBoundariesIgnored", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: Surface {0} has a boundary that is 2D (his means that DC will not used surface elevations to 
		///clip this boundary). DC does not support 2D boundaries.'.
		/// </summary>
		public static string LandXml_Import_Surface_Warning_2DBoundaryIgnored
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Warning.2DBoundaryIgnored", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: Surface {0} has one or more 2D Breaklines. DC does not support 2D breaklines on a surface so 
		///these have been discarded from the surface. The discarded breaklines are retained in the DC project file in a ne
		///w folder "DC discarded Breaklines".'.
		/// </summary>
		public static string LandXml_Import_Surface_Warning_2DBreaklinesIgnored
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Warning.2DBreaklinesIgnored", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: Surface {0} has two breaklines that overlap. These have been retained.'.
		/// </summary>
		public static string LandXml_Import_Surface_Warning_BreaklineOnBreakline
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Warning.BreaklineOnBreakline", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: Surface {0} has a point on a breakline. Breakline segment {1}:{2}. Point: [{3:0.000},{4:0.000}
		///,{5:0.000}]).'.
		/// </summary>
		public static string LandXml_Import_Surface_Warning_VertexOnBreakline
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Warning.VertexOnBreakline", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: Surface {0} has two points sharing the same horizontal coordinates. Point 1: [{1:0.000},{2:0.0
		///00},{3:0.000}], Point 2: [{4:0.000},{5:0.000},{6:0.000}].'.
		/// </summary>
		public static string LandXml_Import_Surface_Warning_VertexOnVertex
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.Warning.VertexOnVertex", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface {0} is a Watershed'.
		/// </summary>
		public static string LandXml_Import_Surface_WatershedsNotAllowed
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.Surface.WatershedsNotAllowed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'SurveyMonument {0} has a bad reference to a parcel instance.'.
		/// </summary>
		public static string LandXml_Import_SurveyMonument_BadReference
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.SurveyMonument.BadReference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'All {0} SurveyMonuments were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_SurveyMonument_ImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.SurveyMonument.ImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid SurveyMonument format for monument {0}.'.
		/// </summary>
		public static string LandXml_Import_SurveyMonument_InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.SurveyMonument.InvalidFormat", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Only {0} out of {1} SurveyMonuments were imported from the LandXML file.'.
		/// </summary>
		public static string LandXml_Import_SurveyMonument_NotImportedCount
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.SurveyMonument.NotImportedCount", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Importing surveymonuments... {0}'.
		/// </summary>
		public static string LandXml_Import_SurveyMonuments_ProgressDescription
		{
			get
			{
				return ResourceManager.GetString("LandXml.Import.SurveyMonuments.ProgressDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No machine permission'.
		/// </summary>
		public static string LandXML_NoPermission
		{
			get
			{
				return ResourceManager.GetString("LandXML_NoPermission", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The CoordinateSystem in the LandXml file is not supported by DC and has been defaulted to the local co
		///ordinate system set in the DC options menu.'.
		/// </summary>
		public static string LandXml_Report_ImportFileCoordinateSystemNotSupported
		{
			get
			{
				return ResourceManager.GetString("LandXml.Report.ImportFileCoordinateSystemNotSupported", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The CoordinateSystem in the LandXml file was different than the CoordinateSystem in the DC project fil
		///e. It has been changed to match the DC project file.'.
		/// </summary>
		public static string LandXml_Report_LandXmlCoordinateSystemChanged
		{
			get
			{
				return ResourceManager.GetString("LandXml.Report.LandXmlCoordinateSystemChanged", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The CoordinateSystem in the DC project file has been changed to match the coordinate system in the Lan
		///dXml file.'.
		/// </summary>
		public static string LandXml_Report_ProjectCoordinateSystemChanged
		{
			get
			{
				return ResourceManager.GetString("LandXml.Report.ProjectCoordinateSystemChanged", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export avoidance zones to Machine files. Machine files are determined by the avoidance zone selected f
		///or Machine Type configuration.' text.
		/// </summary>
		public static string MachineAvoidanceExporter_Description
		{
			get
			{
				return ResourceManager.GetString("MachineAvoidanceExporter.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export Machine Design (or Workorder) Files, including geoid model if selected in Configuration.' text
		///.
		/// </summary>
		public static string MachineDesignExporter_Description
		{
			get
			{
				return ResourceManager.GetString("MachineDesignExporter.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the '&lt;auto&gt;' text.
		/// </summary>
		public static string MachineDesignExporter_DesignName_Default
		{
			get
			{
				return ResourceManager.GetString("MachineDesignExporter.DesignName.Default", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No background lineworks in .PROFile.' text.
		/// </summary>
		public static string MachineExport_NoBackgroundLineworksInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExport.NoBackgroundLineworksInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Project file '{0}' contains no layers. No design files to export.' text.
		/// </summary>
		public static string MachineExport_PROFileContainsNoLayers
		{
			get
			{
				return ResourceManager.GetString("MachineExport.PROFileContainsNoLayers", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Avoidance zone contains no data.' text.
		/// </summary>
		public static string MachineExporter_AvoidZoneNoData
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.AvoidZoneNoData", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Avoidance zone too large.' text.
		/// </summary>
		public static string MachineExporter_AvoidZoneTooLarge
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.AvoidZoneTooLarge", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Process cancelled by client.' text.
		/// </summary>
		public static string MachineExporter_CanceledByClient
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CanceledByClient", resourceCulture);
			}
		}

		public static string MachineExporter_CATFileTypeInfoUnspecified
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CATFileTypeInfoUnspecified", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'COM exception caught, file could not be opened.' text.
		/// </summary>
		public static string MachineExporter_ComException
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ComException", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Could not convert '{0}'.' text.
		/// </summary>
		public static string MachineExporter_CouldNotConvert
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CouldNotConvert", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Could not import '{0}'.' text.
		/// </summary>
		public static string MachineExporter_CouldNotImport
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CouldNotImport", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Created Geoid file was larger than the control box memory. Consider reducing the file size.' text.
		/// </summary>
		public static string MachineExporter_CreatedSubgriddedGeoidFileOversized
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CreatedSubgriddedGeoidFileOversized", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Coordinate system '{0}' already exists.' text.
		/// </summary>
		public static string MachineExporter_CSAlreadyExists
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CSAlreadyExists", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Cordinate system file '{0}' does not exist.' text.
		/// </summary>
		public static string MachineExporter_CSFileDoesNotExist
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CSFileDoesNotExist", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Coordinate System Indentification Block file '{0}' could not be created.' text.
		/// </summary>
		public static string MachineExporter_CSIBCouldNotBeCreated
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CSIBCouldNotBeCreated", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Site extents are invalid for import.' text.
		/// </summary>
		public static string MachineExporter_CSInvalidForExtents
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CSInvalidForExtents", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'CToolBox COM interface is not correctly registered on this machine.' text.
		/// </summary>
		public static string MachineExporter_CToolBoxProblem
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.CToolBoxProblem", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to create PRO file from bad file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_BadFileFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_BadFileFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export of DC file to DXF failed' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_DCFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_DCFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export of DC file to DXF failed to load VCE.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_DLLFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_DLLFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export of DC file to DXF failed' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_FunctionFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_FunctionFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to create HAL in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_HALFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_HALFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to write PRO file for negative offset.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_NegativeOffsetWritten
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_NegativeOffsetWritten", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to create VAL in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_NoVAL
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_NoVAL", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to create RoadJob in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_RoadJobFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_RoadJobFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to create VAL in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_VALFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_VALFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to write PRO file while creating layer.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_WriteFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_WriteFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to create XSEC in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_EX_XSECFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_EX_XSECFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem setting design in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_BadName
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_BadName", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem parsing VAL file in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_HALFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_HALFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem reading PRO file - memory failure.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_Memory
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_Memory", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem reading PRO file - file could not be opened.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_NoFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_NoFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem reading PRO file - invalid PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_Parse
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_Parse", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem placing alignment into PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_PlacementFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_PlacementFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem reading PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_ReadFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_ReadFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem setting Road Job in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_RoadJobFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_RoadJobFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem setting design - alignment name already exists in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_RoadNameExists
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_RoadNameExists", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem writing new superelevation in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_SuperFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_SuperFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem reading superelevation into PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_SuperPivotNotCenter
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_SuperPivotNotCenter", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem adding decimal widening PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_TemplateWiden
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_TemplateWiden", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Unknown Machine Control & Guidance error occurred.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_Unknown
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_Unknown", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem setting VAL in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_VALFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_VALFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem setting XSEC in PRO file.' text.
		/// </summary>
		public static string MachineExporter_DCFileIOErr_IM_XSECFailed
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DCFileIOErr_IM_XSECFailed", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Design and background files combine bigger than what can be used by Machine Control & Guidance.' text.
		/// </summary>
		public static string MachineExporter_DesignAndBackgroundFilesTooLarge
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DesignAndBackgroundFilesTooLarge", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Design contains no data for export.' text.
		/// </summary>
		public static string MachineExporter_DesignContainsNoData
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.DesignContainsNoData", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Elevation extents are bad.' text.
		/// </summary>
		public static string MachineExporter_ElevationExtentsBad
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ElevationExtentsBad", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Created Geoid file is empty. Check Geoid model extents are overlapping current coordinate system exten
		///ts and also coordinate system settings (including projection settings).' text.
		/// </summary>
		public static string MachineExporter_EmptyCreatedSubgriddedGeoidFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.EmptyCreatedSubgriddedGeoidFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Error.' text.
		/// </summary>
		public static string MachineExporter_Error
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.Error", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem at station {0}.kg from Region {1} {2} in PRO file {3}.' text.
		/// </summary>
		public static string MachineExporter_ErrorAtStationInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ErrorAtStationInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Error comparing new dynamic database.' text.
		/// </summary>
		public static string MachineExporter_ErrorComparingDB
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ErrorComparingDB", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Error opening the new dynamic database.' text.
		/// </summary>
		public static string MachineExporter_ErrorOpeningDB
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ErrorOpeningDB", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Error setting coordinate system Conventions tolerance in project file.' text.
		/// </summary>
		public static string MachineExporter_ErrorSettingTolerance
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ErrorSettingTolerance", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'DC exception thrown on road import {0} - {1}.' text.
		/// </summary>
		public static string MachineExporter_ExceptionOnRoadImportFromPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ExceptionOnRoadImportFromPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Site extents are too large for machine platform.' text.
		/// </summary>
		public static string MachineExporter_ExtentsTooLarge
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ExtentsTooLarge", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed while adding coordinate system to local database.' text.
		/// </summary>
		public static string MachineExporter_FailedAddingCS
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedAddingCS", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed while adding imported coordinate system.' text.
		/// </summary>
		public static string MachineExporter_FailedAddingImportedCS
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedAddingImportedCS", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to convert file '{0}'.' text.
		/// </summary>
		public static string MachineExporter_FailedToConvertFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToConvertFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to export data from PRO file '{0}' to DXF file '{1}'.' text.
		/// </summary>
		public static string MachineExporter_FailedToExportDataFromPROFileToDXFFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToExportDataFromPROFileToDXFFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to import linework data from PRO file.' text.
		/// </summary>
		public static string MachineExporter_FailedToImportLineworkFromPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToImportLineworkFromPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to import road from PRO file.' text.
		/// </summary>
		public static string MachineExporter_FailedToImportRoadDataFromPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToImportRoadDataFromPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to import surfaces from PRO file.' text.
		/// </summary>
		public static string MachineExporter_FailedToImportSurfacesFromPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToImportSurfacesFromPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to load file '{0}' - '{1}'.' text.
		/// </summary>
		public static string MachineExporter_FailedToloadFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToloadFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to open PRO file for editing.' text.
		/// </summary>
		public static string MachineExporter_FailedToOpenPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToOpenPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to save file '{0}' - '{1}'.' text.
		/// </summary>
		public static string MachineExporter_FailedToSaveFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToSaveFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed writing subgridded Geoid file.' text.
		/// </summary>
		public static string MachineExporter_FailedToWriteSubgriddedGeoidFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FailedToWriteSubgriddedGeoidFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File '{0}' wasn't created on disk by export.' text.
		/// </summary>
		public static string MachineExporter_FileDoesNotExist
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FileDoesNotExist", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File exists, '{0}' do you wish to overwrite?' text.
		/// </summary>
		public static string MachineExporter_FileExists
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FileExists", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File type does not match selected Machine controller type.' text.
		/// </summary>
		public static string MachineExporter_FileTypeMismatch
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FileTypeMismatch", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File type not supported for export.' text.
		/// </summary>
		public static string MachineExporter_FileTypeNotSupported
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.FileTypeNotSupported", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Geoid model file does not exist in current coordinate systems language folder.' text.
		/// </summary>
		public static string MachineExporter_GeoidModelFileDoesNotExist
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.GeoidModelFileDoesNotExist", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Geoid model file type is not supported by Brimeto machine control & guidance technology (e.g. .asc fil
		///es).' text.
		/// </summary>
		public static string MachineExporter_GeoidNotSupported
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.GeoidNotSupported", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The guidance alignment contains station equations %1.' text.
		/// </summary>
		public static string MachineExporter_GuidanceAlignmentHasStationEquations
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.GuidanceAlignmentHasStationEquations", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some guidance alignment segments are below the minimum allowable size.' text.
		/// </summary>
		public static string MachineExporter_GuidanceAlignmentSegmentTooShort
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.GuidanceAlignmentSegmentTooShort", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The guidance alignment is shorter than the minimum allowable size.' text.
		/// </summary>
		public static string MachineExporter_GuidanceAlignmentTooShort
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.GuidanceAlignmentTooShort", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Inappropriate file format version.' text.
		/// </summary>
		public static string MachineExporter_InappropriateFileFormatVersion
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InappropriateFileFormatVersion", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Inconsitent machine specifications for export.' text.
		/// </summary>
		public static string MachineExporter_InconsistentMachineSpecs
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InconsistentMachineSpecs", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Brimeto Machine' text.
		/// </summary>
		public static string MachineExporter_InternalName_Description
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InternalName.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid avoidance zone .CSV file.' text.
		/// </summary>
		public static string MachineExporter_InvalidAvoidanceZoneFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidAvoidanceZoneFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid background.' text.
		/// </summary>
		public static string MachineExporter_InvalidBackgroundFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidBackgroundFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Agviation Avoidance Zone has no data for export.' text.
		/// </summary>
		public static string MachineExporter_InvalidDataAvoidanceZone
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidDataAvoidanceZone", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Site Map has no data for export.' text.
		/// </summary>
		public static string MachineExporter_InvalidDataSiteMap
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidDataSiteMap", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid Machine design and guidance file.' text.
		/// </summary>
		public static string MachineExporter_InvalidDesignGuidanceFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidDesignGuidanceFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File ({0}) is not in recognized format for selected Machine controller.' text.
		/// </summary>
		public static string MachineExporter_InvalidFileExtension
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidFileExtension", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid file format version.' text.
		/// </summary>
		public static string MachineExporter_InvalidFileFormatVersion
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidFileFormatVersion", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid northing/easting combination.' text.
		/// </summary>
		public static string MachineExporter_InvalidNorthingEasting
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidNorthingEasting", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid project file selected.' text.
		/// </summary>
		public static string MachineExporter_InvalidProject
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidProject", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid site map .CSV file.' text.
		/// </summary>
		public static string MachineExporter_InvalidSiteMapFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidSiteMapFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface cannot be writen to machine files.' text.
		/// </summary>
		public static string MachineExporter_InvalidSurface
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.InvalidSurface", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'IO exception caught, file could not be written to..' text.
		/// </summary>
		public static string MachineExporter_IoException
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.IoException", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Missing emulator control library file.' text.
		/// </summary>
		public static string MachineExporter_MissingEmulator
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.MissingEmulator", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Design model type is not supported by selected machine controller.' text.
		/// </summary>
		public static string MachineExporter_ModelTypeNotSupportedByControllerType
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ModelTypeNotSupportedByControllerType", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No design files have been created or found.' text.
		/// </summary>
		public static string MachineExporter_NoDesignFiles
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoDesignFiles", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No guidance alignments exported.' text.
		/// </summary>
		public static string MachineExporter_NoGuidanceAlignmentExported
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoGuidanceAlignmentExported", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'At least one Linework, 3D selection must be selected in Design Configuration to export.' text.
		/// </summary>
		public static string MachineExporter_NoLinework3DSelected
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoLinework3DSelected", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The .PROfile contains no background surfaces that can be loaded.' text.
		/// </summary>
		public static string MachineExporter_NoLoadableSurfacesInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoLoadableSurfacesInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No check information found in project, DC project may not have been saved.' text.
		/// </summary>
		public static string MachineExporter_NoMemCheckInformation
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoMemCheckInformation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No memory detail found for the provided platform type.' text.
		/// </summary>
		public static string MachineExporter_NoMemoryCapAvailable
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoMemoryCapAvailable", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Project File (.PROfile) does not contain units.' text.
		/// </summary>
		public static string MachineExporter_NoPROFileUnitsDefined
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoPROFileUnitsDefined", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No road data was found in the project file.' text.
		/// </summary>
		public static string MachineExporter_NoRoadDataFoundInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoRoadDataFoundInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No road design found for Region {0} in .PROfile.' text.
		/// </summary>
		public static string MachineExporter_NoRoadDesignForRegionInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoRoadDesignForRegionInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No surfaces are selected for the export.' text.
		/// </summary>
		public static string MachineExporter_NoSurfaceSelected
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoSurfaceSelected", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Management Zone cannot be created with no Terrain DTM or with Surface description.' text.
		/// </summary>
		public static string MachineExporter_NoTerrainDtmInSelection
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoTerrainDtmInSelection", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No Surface has been selected for Management Zone, perhaps design or an avoidance zone has only been sel
		///ected. Would you like to select a terrain DTM manually?' text.
		/// </summary>
		public static string MachineExporter_NoTerrainDtmInSelection_Question
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NoTerrainDtmInSelection.Question", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Nothing is selected for export.' text.
		/// </summary>
		public static string MachineExporter_NothingSelected
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NothingSelected", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'There was nothing to convert, original was deemed appropriate for selected Machine type.' text.
		/// </summary>
		public static string MachineExporter_NothingToConvert
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NothingToConvert", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'There was nothing to export.' text.
		/// </summary>
		public static string MachineExporter_NothingToExport
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.NothingToExport", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Path '{0}' does not exist.' text.
		/// </summary>
		public static string MachineExporter_PathDoesNotExist
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.PathDoesNotExist", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem with Coordinate System, check Geoid model extents are overlapping and also coordinate system se
		///ttings (including projection settings).' text.
		/// </summary>
		public static string MachineExporter_ProblemWithCoordSystem
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ProblemWithCoordSystem", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Problem creating the Subgridded Geoid file. (Check Tolerance values are large enough).' text.
		/// </summary>
		public static string MachineExporter_ProblemWithSubgriddingGeoidModel
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ProblemWithSubgriddingGeoidModel", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'The .PROfile contains no triangles that can be loaded.' text.
		/// </summary>
		public static string MachineExporter_PROFileContainsNoTrianges
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.PROFileContainsNoTrianges", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some extent data exceeds what can be handled by Machine Control & Guidance technology. Reduce these to
		///  continue.' text.
		/// </summary>
		public static string MachineExporter_ReduceExtents
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ReduceExtents", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Some sitemap extent data exceeds what can be handled by Machine Control & Guidance technology. Reduce 
		///these to continue.' text.
		/// </summary>
		public static string MachineExporter_ReduceExtentsSiteMap
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.ReduceExtentsSiteMap", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Brimeto Site Map extents do not correspond to the extents of another site map being exported, therefore
		///  the site cannot be generated.' text.
		/// </summary>
		public static string MachineExporter_SiteExtentsDontMatchZone
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.SiteExtentsDontMatchZone", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Brimeto Site Map has no data for export.' text.
		/// </summary>
		public static string MachineExporter_SiteMapContainsNoData
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.SiteMapContainsNoData", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Brimeto Site Map extents are too large for this Brimeto Machine platform and cannot be exported.' text.
		/// </summary>
		public static string MachineExporter_SiteMapTooLarge
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.SiteMapTooLarge", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Site name in use, select a different site name.' text.
		/// </summary>
		public static string MachineExporter_SiteNameAlreadyExists
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.SiteNameAlreadyExists", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface Clipping generated surfaces outside of the boundary. The boundary surface data was used to cl
		///ip the generated surfaces to the boundary.' text.
		/// </summary>
		public static string MachineExporter_SurfaceNotInsideBoundary
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.SurfaceNotInsideBoundary", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface Models are tighter to each other then Brimeto Machine Control & Guidance technology can handle
		///. Please reduce the precision of the surface models.' text.
		/// </summary>
		public static string MachineExporter_TINTooDense
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.TINTooDense", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Site extents are too large.' text.
		/// </summary>
		public static string MachineExporter_TooLarge
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.TooLarge", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Too many design files created.' text.
		/// </summary>
		public static string MachineExporter_TooManyDesignFiles
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.TooManyDesignFiles", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Too many sitemaps created.' text.
		/// </summary>
		public static string MachineExporter_TooManySiteMaps
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.TooManySiteMaps", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Failed to access coordinate system: '{0}'.' text.
		/// </summary>
		public static string MachineExporter_UnableToAccessCoordSystem
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnableToAccessCoordSystem", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Road Data is invalid therefore unable to calculate Geometry distance.' text.
		/// </summary>
		public static string MachineExporter_UnableToCalculateRoadGeometryDistance
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnableToCalculateRoadGeometryDistance", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Centerline contains an unknown segment type.' text.
		/// </summary>
		public static string MachineExporter_UnhandledCenterlineSegmentTypeInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnhandledCenterlineSegmentTypeInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Unknown Machine Control & Guidance error found.' text.
		/// </summary>
		public static string MachineExporter_Unknown
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.Unknown", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Could not identify a valid segment type in .PROfile.' text.
		/// </summary>
		public static string MachineExporter_UnknownCenterlineSegmentTypeInPROFile
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnknownCenterlineSegmentTypeInPROFile", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Selected CAT machine type does not support the export format of projectfile, please convert projectfile
		///  to another supported format to proceed.' text.
		/// </summary>
		public static string MachineExporter_UnsupportedCATDataStorageCombination
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnsupportedCATDataStorageCombination", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Category '{0}' is from unsupported conventions and cannot be imported into system.' text.
		/// </summary>
		public static string MachineExporter_UnsupportedCSConventions
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnsupportedCSConventions", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export not supported by existing controllers for current coordinate system category.' text.
		/// </summary>
		public static string MachineExporter_UnsupportedCSOnControllers
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnsupportedCSOnControllers", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Datum '{0}' is unsupported in Brimeto machine control & guidance technology and cannot be exported.' t
		///ext.
		/// </summary>
		public static string MachineExporter_UnsupportedDatum
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnsupportedDatum", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Name '{0}' is on the unsupported projections list and cannot be exported.' text.
		/// </summary>
		public static string MachineExporter_UnsupportedProjection
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnsupportedProjection", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Custom(shift grid) type not supported in Machine Control & Guidance technology and cannot be exported.
		///' text.
		/// </summary>
		public static string MachineExporter_UnsupportedShiftGrid
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.UnsupportedShiftGrid", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: The CAT D6K MAG Machine Guidance ICD specifications for surface density specification are not
		///  strictly followed on compacted material surface export.' text.
		/// </summary>
		public static string MachineExporter_Warning_CompactedMaterialSurfaceNotDensified
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.Warning.CompactedMaterialSurfaceNotDensified", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Warning: The CAT D6K MAG Machine Guidance ICD specifications for surface density specification are not
		///  strictly followed on surface export.' text.
		/// </summary>
		public static string MachineExporter_Warning_SurfaceNotDensified
		{
			get
			{
				return ResourceManager.GetString("MachineExporter.Warning.SurfaceNotDensified", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export Site Map files for Machine3D, SmartUpgrade or CatGrade3D type machine control and guidance syst
		///ems.' text.
		/// </summary>
		public static string MachineSiteMapExporter_Description
		{
			get
			{
				return ResourceManager.GetString("MachineSiteMapExporter.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Memory Usage'.
		/// </summary>
		public static string MemoryCheckFailure_Message
		{
			get
			{
				return ResourceManager.GetString("MemoryCheckFailure.Message", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'No road scalefactor in the project. Cannot reverse road scalefactor.'.
		/// </summary>
		public static string RXLImporter_Error_RoadScaleFactor
		{
			get
			{
				return ResourceManager.GetString("RXLImporter_Error_RoadScaleFactor", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Road {0} has a spiral geometry {1} code, the spiral will not be loaded due to this spiral which is uns
		///upported yet.' text.
		/// </summary>
		public static string RXLImporter_Error_UnsupportedSpiral
		{
			get
			{
				return ResourceManager.GetString("RXLImporter_Error_UnsupportedSpiral", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Asset {0} has a side slope design. The side slope surface design is not supported in DC and will not b
		///e restored.'.
		/// </summary>
		public static string SideslopesNotImportedWarning
		{
			get
			{
				return ResourceManager.GetString("SideslopesNotImportedWarning", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Svduwork Planning File' file description for dialogs.
		/// </summary>
		public static string SVDImport_FileDescription
		{
			get
			{
				return ResourceManager.GetString("SVDImport.FileDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File does not exist or cannot be accessed: {0}'.
		/// </summary>
		public static string SVDImport_FileNotFound
		{
			get
			{
				return ResourceManager.GetString("SVDImport.FileNotFound", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Import SVDUWork planning files that have a .SVDuWork extension.' text.
		/// </summary>
		public static string SVDImporter_Description
		{
			get
			{
				return ResourceManager.GetString("SVDImporter.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'SVLDU work planning files' file description for dialogs.
		/// </summary>
		public static string SVLImport_AvoidFileDescription
		{
			get
			{
				return ResourceManager.GetString("SVLImport.AvoidFileDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'SVLU work planning files' file description for dialogs.
		/// </summary>
		public static string SVLImport_FileDescription
		{
			get
			{
				return ResourceManager.GetString("SVLImport.FileDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'File does not exist or cannot be accessed: {0}'.
		/// </summary>
		public static string SVLImport_FileNotFound
		{
			get
			{
				return ResourceManager.GetString("SVLImport.FileNotFound", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Import SVLeU work planning files that have a .SVLeU or .SVLDU extension.' text.
		/// </summary>
		public static string SVLImporter_Description
		{
			get
			{
				return ResourceManager.GetString("SVLImporter.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Non-topmost surface geometry could not be inserted into the template.'.
		/// </summary>
		public static string TemplateImporter_InsertError
		{
			get
			{
				return ResourceManager.GetString("TemplateImporter_InsertError", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid interpolation type in quarter station template.' text.
		/// </summary>
		public static string TemplateImporter_InvalidInterpolation
		{
			get
			{
				return ResourceManager.GetString("TemplateImporter_InvalidInterpolation", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Template assembly cannot reference another assembly.' text.
		/// </summary>
		public static string TemplateImporter_InvalidTemplateReference
		{
			get
			{
				return ResourceManager.GetString("TemplateImporter_InvalidTemplateReference", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Unable to perform DeltaElevation op on undefined data.'.
		/// </summary>
		public static string TemplateImporter_UndefinedDeltaElevation
		{
			get
			{
				return ResourceManager.GetString("TemplateImporter_UndefinedDeltaElevation", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyClass_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyClass.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Class' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyClass_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyClass.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyDataset_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyDataset.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Dataset' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyDataset_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyDataset.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyDescription_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyDescription.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Description' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyDescription_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyDescription.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyFinishDate_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyFinishDate.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Finish Date' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyFinishDate_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyFinishDate.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyorReference_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyorReference.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surveyor' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyorReference_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyorReference.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyReferenceNumber_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyReferenceNumber.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Reference Number' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_CadastralSurveyLandXMLExporterSettings_SurveyReferenceNumber_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.CadastralSurveyLandXMLExporterSettings.SurveyReferenceNumber.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Checking' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_ImportSettings_CheckForHolesInSurface_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.ImportSettings.CheckForHolesInSurface.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Enable to check for any holes in the imported surfaces and automatically remove any triangles found to
		///  prevent issues around the hole boundaries and with volume calculations. This setting does not affect the import
		///ing of TIN (triangulated irregular network) surfaces from the LandXML file, which always detect and define holes 
		///correctly.' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_ImportSettings_CheckForHolesInSurface_Description
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.ImportSettings.CheckForHolesInSurface.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Check for holes in surface' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_ImportSettings_CheckForHolesInSurface_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.ImportSettings.CheckForHolesInSurface.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Checking' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_ImportSettings_ExplodeOptions_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.ImportSettings.ExplodeOptions.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Select whether to Explode the surface before applying actions.' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_ImportSettings_ExplodeOptions_Description
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.ImportSettings.ExplodeOptions.Description", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Explode Options' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_ImportSettings_ExplodeOptions_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.ImportSettings.ExplodeOptions.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Parcels' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_BoundarySerialNumber_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.BoundarySerialNumber.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Point IDs' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointIdOption_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointIdOption.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Name or Occupation' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointIdOption_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointIdOption.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Points' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointOption_CheckDuplicate_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointOption.CheckDuplicate.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Check for duplicate points' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointOption_CheckDuplicate_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointOption.CheckDuplicate.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Points' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointOption_ExportAllDuplicate_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointOption.ExportAllDuplicate.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export all points, including duplicates' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointOption_ExportAllDuplicate_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointOption.ExportAllDuplicate.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Points' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointOption_IgnoreAllDuplicate_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointOption.IgnoreAllDuplicate.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Ignore duplicate points' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_PointOption_IgnoreAllDuplicate_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.PointOption.IgnoreAllDuplicate.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surfaces' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceDescription_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceDescription.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Description' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceDescription_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceDescription.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surfaces' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceExportType_Definition_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceExportType.Definition.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export as surface definition' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceExportType_Definition_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceExportType.Definition.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surfaces' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceExportType_DefinitionIfAnyInternalData_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceExportType.DefinitionIfAnyInternalData.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export as surface definition if TIN has holes' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceExportType_DefinitionIfAnyInternalData_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceExportType.DefinitionIfAnyInternalData.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surfaces' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceExportType_SourceData_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceExportType.SourceData.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export as source data' text.
		/// </summary>
		public static string Brimeto_Vce_Data_LandXML_LandXmlExporterSettings_SurfaceExportType_SourceData_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.LandXML.LandXmlExporterSettings.SurfaceExportType.SourceData.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_AvoidanceZoneExporterSettings_ControllerType_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.AvoidanceZoneExporterSettings.ControllerType.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Controller Type' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_AvoidanceZoneExporterSettings_ControllerType_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.AvoidanceZoneExporterSettings.ControllerType.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_Machine_DesignExporterSettings_MS990Compatibility_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.DesignExporterSettings.MS990Compatibility.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'MR760 Compatibility' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_DesignExporterSettings_MS990Compatibility_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.DesignExporterSettings.MS990Compatibility.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_DesignExporterSettings_UseEmbeddedGeoidCS_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.DesignExporterSettings.UseEmbeddedGeoidCS.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Embedded Geoid Grid' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_DesignExporterSettings_UseEmbeddedGeoidCS_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.DesignExporterSettings.UseEmbeddedGeoidCS.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_DesignExporterSettings_UseExtendedCS_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.DesignExporterSettings.UseExtendedCS.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Extended Coordinate System' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_DesignExporterSettings_UseExtendedCS_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.DesignExporterSettings.UseExtendedCS.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Earthwork Surface - Bottom Subgrade' text.
		///
		///Surface type used for design surfaces which are below the main road surface.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPRO_ImportPRORoadSurfaceType_BottomSubgrade_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPRO.ImportPRORoadSurfaceType.BottomSubgrade.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Earthwork Surface - Design Surface' text.
		///
		///Surface type used for the main road surface.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPRO_ImportPRORoadSurfaceType_DesignSurface_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPRO.ImportPRORoadSurfaceType.DesignSurface.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'PRO designs' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPROSettings_Surface_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPROSettings.Surface.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Surface Type' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPROSettings_Surface_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPROSettings.Surface.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'PRO designs' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPROSettings_Tolerance_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPROSettings.Tolerance.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Tolerance' text.
		///
		///Snap the surface triangles vertices to within this distance of the cross sections at the generated intervals.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPROSettings_Tolerance_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPROSettings.Tolerance.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'PRO designs' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPROSettings_XSInterval_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPROSettings.XSInterval.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Interval' text.
		///
		///How often to generate cross sections when creating the surface from the cross sections.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_ImportPROSettings_XSInterval_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.ImportPROSettings.XSInterval.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Export' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_MachineExporterSettings_ControllerType_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.MachineExporterSettings.ControllerType.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Machine Type' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_MachineExporterSettings_ControllerType_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.MachineExporterSettings.ControllerType.Name", resourceCulture);
			}
		}

		public static string Brimeto_Vce_Data_Machine_MachineExporterSettings_SoftwareVersion_Category
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.MachineExporterSettings.SoftwareVersion.Category", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Software Version' text.
		/// </summary>
		public static string Brimeto_Vce_Data_Machine_MachineExporterSettings_SoftwareVersion_Name
		{
			get
			{
				return ResourceManager.GetString("Brimeto.Vce.Data.Machine.MachineExporterSettings.SoftwareVersion.Name", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'LandXML support components' text.
		/// </summary>
		public static string TypeDescription
		{
			get
			{
				return ResourceManager.GetString("TypeDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Attempting to automatically unregister NotifyComSnapIn.DLL..'.
		/// </summary>
		public static string UIPj_TryUnregSnapIn
		{
			get
			{
				return ResourceManager.GetString("UIPj_TryUnregSnapIn", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the text telling that NotifyComSnapIn.DLL was found in the Program Files folder and needs to be
		///unregistered with UnregisterNotifySnapIn.exe before the application is re-run.
		/// </summary>
		public static string UIPj_WhatUnregSnapIn
		{
			get
			{
				return ResourceManager.GetString("UIPj_WhatUnregSnapIn", resourceCulture);
			}
		}

		/// <summary>
		///   Gets the 'Invalid DC installation. Required DC modules are missing, please re-install DC'.
		/// </summary>
		public static string UIProject_MissingComponents
		{
			get
			{
				return ResourceManager.GetString("UIProject_MissingComponents", resourceCulture);
			}
		}

		#endregion Properties 
	}
}
