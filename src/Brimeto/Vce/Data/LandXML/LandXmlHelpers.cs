/*
 * Helpers for the LandXML import. They move a point between two coordinate system definitions,
 * read CAD display properties stored in LandXML Feature elements, map a line style name to a
 * project serial number, and resolve coordinate system names found in a file. TransformCoordinate
 * goes through CoordType.LLHITRF, so the two definitions only need to share that type.
 * ParseCadProperties works on ref arguments that the caller has already filled, and it merges the
 * file's values into them. The coordinate system lookup holds a static table from definition keys
 * of the form "group|name" to file names, and it inverts that table on each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;
using Brimeto.Vce.Coordinates;
using System.Drawing;
using Brimeto.Vce.Coordinates.CoordinateSystemDefinition;
using Brimeto.Vce.Data.LandXML.CadastralSurvey;


namespace Brimeto.Vce.Data.LandXML
{
	/// <summary>
	/// Holds no state; all its methods are static.
	/// </summary>
	public class LandXmlHelpers
	{
		/// <summary>
		/// Converts x, y and z in place from fromCsd to toCsd. It returns false when x or y is NaN
		/// or when either transformer throws, and in those cases x and y are left untouched. Both
		/// definitions must have a working ITransformer.
		/// </summary>
		public static bool TransformCoordinate(ref double x, ref double y, ref double z, 
			CSDefinition fromCsd, CSDefinition toCsd)
		{
			try
			{
				if (double.IsNaN(x) || double.IsNaN(y))
					return false;

				// A NaN height is replaced by 0.0 only so the transformers get a number. At the
				// end NaN is written back instead of the computed height, so a point without
				// height stays without one.
				bool validZ = !double.IsNaN(z);
				if (validZ == false)
					z = 0.0;
				// vce easting northing means native GIS northing easting
				ResultCoordinate resultCoord = new ResultCoordinate(CoordSystem.NativeGIS, y, x, 
					CoordQuality.Fixed, z, CoordQuality.Fixed, CoordComponentType.Horizontal |CoordComponentType.Vertical);
				// The source definition converts to CoordType.LLHITRF first, and the target
				// definition then converts that result to CoordType.GridNEE. No direct path
				// between the two grids is used.
				ResultCoordinate llCoord = fromCsd.ITransformer.Transform(resultCoord, CoordType.LLHITRF);
				resultCoord = toCsd.ITransformer.Transform(llCoord, CoordType.GridNEE);
				x = resultCoord.Position.X;
				y = resultCoord.Position.Y;
				if (validZ == true)
					z = resultCoord.Position.Z;
				else
					z = Double.NaN;

				return true;
			}
			catch { return false; }
		}

		/// <summary>
		/// Reads every Property of each Feature under parentElem whose code is
		/// "brimetoCADProperties", then merges what it finds into the four ref values. Those values
		/// must hold the caller's current settings on entry. Returns true when a layer, a valid
		/// color or a parsable line weight was found; a line style on its own leaves the result
		/// false. If a property appears more than once, across Features or within one, the last one
		/// read wins.
		/// </summary>
		public static bool ParseCadProperties(XElement parentElem, ref string layer, ref Color? color, ref string lineStyleName, ref int? lineWeight)
		{
			// Return values
			bool foundCAD = false;
			// Found values are staged here so that the ref arguments change only through the merge
			// rules after the loop.
			string tempLayer = null;
			Color? tempColor = null;
			string tempLineStyleName = null;
			int? tempLineWeight = null;
			
			List<XElement> featureElements = LandXmlEntityImporter.SelectNodes(parentElem, "Feature");
			if (featureElements != null)
			{
				foreach(XElement feature in featureElements)
				{
					// Only Features whose code attribute matches exactly, with case counted, are
					// read; all others are skipped.
					string code = LandXmlEntityImporter.ReadTextAttribute(feature, "code", false);

					// Find CAD property list.
					if (code == "brimetoCADProperties")
					{
						List<XElement> propertyElements = LandXmlEntityImporter.SelectNodes(feature, "Property");
						foreach(XElement property in propertyElements)
						{
							string name = LandXmlEntityImporter.ReadTextAttribute(property, "label", false);
							string valueString = LandXmlEntityImporter.ReadTextAttribute(property, "value", false);
							
							// Ignore blank values.
							if( !string.IsNullOrWhiteSpace(valueString) && 
								(valueString.Trim().ToUpperInvariant().Equals("BYLAYER") == false) &&
								(valueString.Trim().ToUpperInvariant().Equals("BYBLOCK") == false))	// Ignore blocks.
							{
								// Labels are trimmed and lowered before the switch, so " Layer "
								// and "LAYERNAME" both reach the layer case. Labels that match no
								// case are ignored. The value itself is stored untrimmed.
								string propName = name.Trim().ToLowerInvariant();
								switch (propName)
								{
									case "layer":
                                    case "layername":
										foundCAD = true;
										tempLayer = valueString;
										break;
									case "color":
										{
											try
											{
												// Expects "r,g,b" with exactly three integer parts,
												// each from 0 to 255. For example, "255, 128,0"
												// gives Color.FromArgb(255,128,0) with full alpha,
												// because int.TryParse accepts the spaces around a
												// part. "255,128" or "300,0,0" leave the staged
												// color unset.
												string[] colorParts = valueString.Split(",".ToCharArray());
												int r;
												int g;
												int b;
												if (colorParts.Length == 3 &&
													int.TryParse(colorParts[0], out r) == true &&
													int.TryParse(colorParts[1], out g) == true &&
													int.TryParse(colorParts[2], out b) == true &&
													r < 256 && g < 256 && b < 256 &&
													r > -1 && g > -1 && b > -1)
												{
													foundCAD = true;
													tempColor = Color.FromArgb(r, g, b);
												}
											}
											catch (Exception){}
										} break;
									case "linestyle":
                                    case "linestylename":
										tempLineStyleName = valueString;
										break;
									case "lineweight":
										{
											int weight;
											// Any text that int.TryParse accepts is taken as the
											// weight.
											if (int.TryParse(valueString, out weight) == true)
											{
												foundCAD = true;
												tempLineWeight = weight;
											}
										} break;
								}
							}
						}
					}
				}
			}
			
			// Make sure we don't override a valid 'layer'.
			if (string.IsNullOrWhiteSpace(tempLayer) == false &&
				string.IsNullOrWhiteSpace(layer) == false &&
				tempLayer.Trim().ToUpperInvariant() == layer.Trim().ToUpperInvariant())
			{
				// When the staged layer names the caller's layer (trimmed, case ignored), clearing
				// it sends the merge into the first branch, so only the properties actually found
				// are updated. Example: layer "Roads", file layer "ROADS" and color "0,0,255" keep
				// layer "Roads", set the color, and leave line style and weight as they were.
				tempLayer = "";
			}
			
			if (string.IsNullOrWhiteSpace(tempLayer) == true)
			{
				// Only update if we found CAD values, otherwise preserver what the
				// creator sent with the object, or default 'layer'.
				if (tempColor != null)
					color = tempColor;
				if (tempLineStyleName != null)
					lineStyleName = tempLineStyleName;
				if (tempLineWeight != null)
					lineWeight = tempLineWeight;
			}
			else
			{
				// Layer is a top level object (not preserved by object creator) for some
				// reason, so always update it.
				layer = tempLayer;
				// In all cases, just update the CAD values regardless.
				color = tempColor;
				// With a new layer every CAD value is replaced, so a property missing from the
				// file becomes null. For example, file layer "Kerbs" with no lineweight sets layer
				// to "Kerbs" and lineWeight to null.
				lineStyleName = tempLineStyleName;
				lineWeight = tempLineWeight;
			}

			// This can be true even when the found layer matched the caller's and was cleared
			// above.
			return foundCAD;
		}

		/// <summary>
		/// Serial number of the project's line style of this name (case ignored), or the default line style 7.
		/// </summary>
		public static uint LineStyleSerialNumber(Brimeto.Vce.Core.Components.Project project, string lineStyleName)
		{
			// Searches the project's MASTER_LINE_STYLE_COLLECTION container.
			var lineStyles = project.GetMemberContainer(Brimeto.Vce.Interfaces.Client.MandatoryContainers.MASTER_LINE_STYLE_COLLECTION);
			foreach (var item in lineStyles)
			{
				// Members that are not a LineStyle are passed over.
				var lineStyle = item as Brimeto.Vce.Core.Components.LineStyle;
				// Only the requested name is trimmed; stored names are compared as they are,
				// ordinal and case-insensitive. The first match wins, and a null lineStyleName
				// never matches, so it falls through to 7.
				if (lineStyle != null && lineStyleName != null && string.Equals(lineStyle.Name, lineStyleName.Trim(), StringComparison.OrdinalIgnoreCase))
					return lineStyle.SerialNumber;
			}
			return 7;
		}
	}

	namespace CadastralSurvey
	{
		/// <summary>
		/// Maps coordinate system names used in cadastral survey LandXML files back to the
		/// program's definitions. The static table is keyed by "group|name", with the file's name
		/// held in each value's Name, so a lookup from a file name has to invert the table.
		/// </summary>
		public static class CadastralSurveyLandXmlCoordinateSystem
		{
			// Prototype Map
			static Dictionary<string, CoordinateSystem> coordinateSystemKeyToLINZLandXmlCoordinateSystemMap = new Dictionary<string, CoordinateSystem> 
			{
				{"New Zealand/NZGD1949 (LC)|Amuri", new CoordinateSystem { Name ="AMURTM1949", Desc = "Amuri 1949 Isolated Hill"}},
				{"New Zealand/NZGD1949 (LC)|Bay of Plenty", new CoordinateSystem { Name ="PLENTM1949", Desc = "Bay of Plenty 1949 F Maketu"}},
				{"New Zealand/NZGD1949 (LC)|Bluff", new CoordinateSystem { Name ="BLUFTM1949", Desc = "Bluff 1949 Observation Spot No 2"}},
				{"New Zealand/NZGD1949 (LC)|Buller", new CoordinateSystem { Name ="BULLTM1949", Desc = "Buller 1949 Buller Initial"}},
				{"New Zealand/NZGD1949 (LC)|Collingwood", new CoordinateSystem { Name ="COLLTM1949", Desc = "Collingwood 1949 Collingwood Initial"}},
				{"New Zealand/NZGD1949 (LC)|Gawler", new CoordinateSystem { Name ="GAWLTM1949", Desc = "Gawler 1949 A Gawler Downs"}},
				{"New Zealand/NZGD1949 (LC)|Grey", new CoordinateSystem { Name ="GREYTM1949", Desc = "Grey 1949 Grey Initial"}},
				{"New Zealand/NZGD1949 (LC)|Hawkes Bay", new CoordinateSystem { Name ="HAWKTM1949", Desc = "Hawkes Bay 1949 A Hawkes Bay"}},
				{"New Zealand/NZGD1949 (LC)|Hokitika", new CoordinateSystem { Name ="HOKITM1949", Desc = "Hokitika 1949 Hokitika Initial"}},
				{"New Zealand/NZGD1949 (LC)|Jacksons Bay", new CoordinateSystem { Name ="JACKTM1949", Desc = "Jacksons Bay 1949 Jacksons Bay Initial"}},
				{"New Zealand/NZGD1949 (LC)|Karamea", new CoordinateSystem { Name ="KARATM1949", Desc = "Karamea 1949 Karamea"}},
				{"New Zealand/NZGD1949 (LC)|Lindis Peak", new CoordinateSystem { Name ="LINDTM1949", Desc = "Lindis Peak 1949 Lindis Peak Initial"}},
				{"New Zealand/NZGD1949 (LC)|Marlborough", new CoordinateSystem { Name ="MARLTM1949", Desc = "Marlborough 1949 Goulter Hill"}},
				{"New Zealand/NZGD1949 (LC)|Mt Eden", new CoordinateSystem { Name ="EDENTM1949", Desc = "Mount Eden 1949 16 Mt Eden"}},
				{"New Zealand/NZGD1949 (LC)|Mt Nicholas", new CoordinateSystem { Name ="NICHTM1949", Desc = "Mount Nicholas 1949 Mt Nicholas"}},
				{"New Zealand/NZGD1949 (LC)|Mt Pleasant", new CoordinateSystem { Name ="PLEATM1949", Desc = "Mount Pleasant 1949 Mt Pleasant"}},
				{"New Zealand/NZGD1949 (LC)|Mt York", new CoordinateSystem { Name ="YORKTM1949", Desc = "Mount York 1949 Mt York"}},
				{"New Zealand/NZGD1949 (LC)|Nelson", new CoordinateSystem { Name ="NELSTM1949", Desc = "Nelson 1949 BH Botanical Hill"}},
				{"New Zealand/NZGD1949 (LC)|North Taieri", new CoordinateSystem { Name ="TAIETM1949", Desc = "North Taieri 1949 A North Taieri"}},
				{"New Zealand/NZGD1949 (LC)|Observation Point", new CoordinateSystem { Name ="OBSETM1949", Desc = "Observation Point 1949 Observation Pt Initial"}},
				{"New Zealand/NZGD1949 (LC)|Okarito", new CoordinateSystem { Name ="OKARTM1949", Desc = "Okarito 1949 Okarito Initial"}},
				{"New Zealand/NZGD1949 (LC)|Poverty Bay", new CoordinateSystem { Name ="POVETM1949", Desc = "Poverty Bay 1949 Poverty Bay Initial"}},
				{"New Zealand/NZGD1949 (LC)|Taranaki", new CoordinateSystem { Name ="TARATM1949", Desc = "Taranaki 1949 A Huirangi"}},
				{"New Zealand/NZGD1949 (LC)|Timaru", new CoordinateSystem { Name ="TIMATM1949", Desc = "Timaru 1949 A(68) Mt Horrible"}},
				{"New Zealand/NZGD1949 (LC)|Tuhirangi", new CoordinateSystem { Name ="TUHITM1949", Desc = "Tuhirangi 1949 18 Tuhirangi"}},
				{"New Zealand/NZGD1949 (LC)|Wairarapa", new CoordinateSystem { Name ="WAIRTM1949", Desc = "Wairarapa 1949 Opaki"}},
				{"New Zealand/NZGD1949 (LC)|Wanganui", new CoordinateSystem { Name ="WANGTM1949", Desc = "Wanganui 1949 Mt Stewart"}},
				{"New Zealand/NZGD1949 (LC)|Wellington", new CoordinateSystem { Name ="WELLTM1949", Desc = "Wellington 1949 Mt Cook"}},
				{"New Zealand/NZGD2000|Amuri 2000", new CoordinateSystem { Name ="AMURTM2000", Desc = "Amuri 2000"}},
				{"New Zealand/NZGD2000|Bay of Plenty 2000", new CoordinateSystem { Name ="PLENTM2000", Desc = "Bay of Plenty 2000"}},
				{"New Zealand/NZGD2000|Bluff 2000", new CoordinateSystem { Name ="BLUFTM2000", Desc = "Bluff 2000"}},
				{"New Zealand/NZGD2000|Buller 2000", new CoordinateSystem { Name ="BULLTM2000", Desc = "Buller 2000"}},
				{"New Zealand/NZGD2000|Collingwood 2000", new CoordinateSystem { Name ="COLLTM2000", Desc = "Collingwood 2000"}},
				{"New Zealand/NZGD2000|Gawler 2000", new CoordinateSystem { Name ="GAWLTM2000", Desc = "Gawler 2000"}},
				{"New Zealand/NZGD2000|Grey 2000", new CoordinateSystem { Name ="GREYTM2000", Desc = "Grey 2000"}},
				{"New Zealand/NZGD2000|Hawkes Bay 2000", new CoordinateSystem { Name ="HAWKTM2000", Desc = "Hawkes Bay 2000"}},
				{"New Zealand/NZGD2000|Hokitika 2000", new CoordinateSystem { Name ="HOKITM2000", Desc = "Hokitika 2000"}},
				{"New Zealand/NZGD2000|Jacksons Bay 2000", new CoordinateSystem { Name ="JACKTM2000", Desc = "Jacksons Bay 2000"}},
				{"New Zealand/NZGD2000|Karamea 2000", new CoordinateSystem { Name ="KARATM2000", Desc = "Karamea 2000"}},
				{"New Zealand/NZGD2000|Lindis Peak 2000", new CoordinateSystem { Name ="LINDTM2000", Desc = "Lindis Peak 2000"}},
				{"New Zealand/NZGD2000|Marlborough 2000", new CoordinateSystem { Name ="MARLTM2000", Desc = "Marlborough 2000"}},
				{"New Zealand/NZGD2000|Mount Eden 2000", new CoordinateSystem { Name ="EDENTM2000", Desc = "Mount Eden 2000"}},
				{"New Zealand/NZGD2000|Mount Nicholas 2000", new CoordinateSystem { Name ="NICHTM2000", Desc = "Mount Nicholas 2000"}},
				{"New Zealand/NZGD2000|Mount Pleasant 2000", new CoordinateSystem { Name ="PLEATM2000", Desc = "Mount Pleasant 2000"}},
				{"New Zealand/NZGD2000|Mount York 2000", new CoordinateSystem { Name ="YORKTM2000", Desc = "Mount York 2000"}},
				{"New Zealand/NZGD2000|Nelson 2000", new CoordinateSystem { Name ="NELSTM2000", Desc = "Nelson 2000"}},
				{"New Zealand/NZGD2000|North Taieri 2000", new CoordinateSystem { Name ="TAIETM2000", Desc = "North Taieri 2000"}},
				{"New Zealand/NZGD2000|Observation Point 2000", new CoordinateSystem { Name ="OBSETM2000", Desc = "Observation Point 2000"}},
				{"New Zealand/NZGD2000|Okarito 2000", new CoordinateSystem { Name ="OKARTM2000", Desc = "Okarito 2000"}},
				{"New Zealand/NZGD2000|Poverty Bay 2000", new CoordinateSystem { Name ="POVETM2000", Desc = "Poverty Bay 2000"}},
				{"New Zealand/NZGD2000|Taranaki 2000", new CoordinateSystem { Name ="TARATM2000", Desc = "Taranaki 2000"}},
				{"New Zealand/NZGD2000|Timaru 2000", new CoordinateSystem { Name ="TIMATM2000", Desc = "Timaru 2000"}},
				{"New Zealand/NZGD2000|Tuhirangi 2000", new CoordinateSystem { Name ="TUHITM2000", Desc = "Tuhirangi 2000"}},
				{"New Zealand/NZGD2000|Wairarapa 2000", new CoordinateSystem { Name ="WAIRTM2000", Desc = "Wairarapa 2000"}},
				{"New Zealand/NZGD2000|Wanganui 2000", new CoordinateSystem { Name ="WANGTM2000", Desc = "Wanganui 2000"}},
				{"New Zealand/NZGD2000|Wellington 2000", new CoordinateSystem { Name ="WELLTM2000", Desc = "Wellington 2000"}},
				{"New Zealand/NZGD2000|New Zealand Transverse Mercator (NZTM)", new CoordinateSystem { Name ="NZTM", Desc = "New Zealand Transverse Mercator"}}, 
				{"New Zealand/New Zealand Map Grid|New Zealand", new CoordinateSystem { Name ="NZMG", Desc = "New Zealand Map Grid"}}, 	
				{"New Zealand/NYG|North Is", new CoordinateSystem { Name ="NNAT", Desc = "North Island National Grid"}}, 
				{"New Zealand/NYG|South Is", new CoordinateSystem { Name ="SNAT", Desc = "South Island National Grid"}}, 


			};

			/// <summary>
			/// Rebuilds the inverted map, from Name to key, on every call; ToDictionary requires
			/// every Name in the table to be unique. The found key is split at '|' into a group and
			/// a name for CSDataBase.FindCSD. Example: "NZTM" finds key "New Zealand/NZGD2000|New
			/// Zealand Transverse Mercator (NZTM)", so FindCSD("New Zealand/NZGD2000", "New Zealand
			/// Transverse Mercator (NZTM)") is called. The match is case-sensitive; an unknown or
			/// differently cased name returns null without a database lookup.
			/// </summary>
			public static CSDefinition ConvertLandXmlCSDToCSD(string linzLandXmlCoordinateSystemName)
			{
				var convertLINZLandXmlCoordinateSystemKeyToCSDKey = coordinateSystemKeyToLINZLandXmlCoordinateSystemMap.ToDictionary(keyValuePair => keyValuePair.Value.Name, keyValuePair => keyValuePair.Key);
				if (convertLINZLandXmlCoordinateSystemKeyToCSDKey.ContainsKey(linzLandXmlCoordinateSystemName))
				{
					var splitKeys = convertLINZLandXmlCoordinateSystemKeyToCSDKey[linzLandXmlCoordinateSystemName].Split('|');
					return new CSDataBase().FindCSD(splitKeys[0], splitKeys[1]);
				}

				return null;
			}

		}

		/// <summary>
		/// Value type of the table. Of its two properties, only Name takes part in lookups, as the
		/// key of the inverted map.
		/// </summary>
		class CoordinateSystem
		{
			// Note, apparently can't compare attributes in dictionaries,
			// so catered for a quick look-up by Name
			public String Desc { get; set; }
			public String Name { get; set; }
		}
	}

}
