/*
 * Reads LandXML alignments into the project in two stages. PreProcess walks every Alignments group
 * and registers one block per Alignment, carrying layer, color, line style and weight taken from
 * the group and overridden by the alignment. It also registers a block for each Feature coded as a
 * stringline layer. Process builds a ProfileView for each alignment block and fills in horizontal
 * geometry, station equations, vertical profiles and cross sections, in that order. It removes the
 * view again when the geometry cannot be read, then turns stringline features into Model3D
 * surfaces made from imported objects whose names match.
 */
using Brimeto.Data.Interface;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Core;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Data.Construction;
using Brimeto.Vce.ForeignCad;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Geometry.PolySeg.Node;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Interfaces.Units;
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Point3D = Brimeto.Vce.Geometry.Point3D;
using Brimeto.Vce.Geometry.PolySeg;

namespace Brimeto.Vce.Data.LandXML
{
    /// <summary>
    /// Class LandXmlAlignmentsImporter import alignments in LandXml file
    /// </summary>
    [LandXmlEntityImporter]
    [Guid("152f8a3a-3da8-4f3e-b0b3-746af740a239")]
    public class LandXmlAlignmentsImporter : LandXmlEntityImporter
    {
        //Tolerance for stitching alignments together
        private const double KSquareTolerance = 0.000004;

        /// <summary>
        /// Static scratch points shared by every reader method and every instance. ReadCoordinates
        /// writes into them by ref, so each read overwrites whatever the previous element left
        /// there, and a value must be used before the next coordinate read. startPoint also feeds
        /// ReadAlignmentAttributes and InitializationSanity. centerPoint is filled only by
        /// ReadCurve, and piPoint only by ReadSpiral.
        /// </summary>
        private static Point3D startPoint = new Point3D();
        private static Point3D centerPoint = new Point3D();
        private static Point3D endPoint = new Point3D();
        private static Point3D piPoint = new Point3D();

        /// <see cref="LandXmlEntityImporter.PreProcess"/>
        public override void PreProcess(LandXmlPreProcessedImport preProcImport)
        {
            // The blocks added to this file info are the same collection that Process iterates
            // later.
            LandXmlFileInfo<ILandXmlBlock> fileInfo = preProcImport.FileInfo;

            // Each Alignments group is handled on its own, so the CAD defaults read below apply
            // only to that group's Alignment and Feature children.
            foreach (XElement element in LandXmlEntityImporter.SelectNodes(fileInfo.LandXmlNode, "Alignments"))
            {
                List<XElement> alignmentsList = SelectNodes(element, "Alignment");

                // A null result from SelectNodes leaves the whole method, so later groups are not
                // scanned either. An empty list still lets the Feature loop below run.
                if (alignmentsList == null)
                {
                    return;
                }

                // Group-level defaults start as null and are passed by ref, so ParseCadProperties
                // can fill them from the Alignments element itself.
                string layerName = null;
                Color? defaultColor = null;
                string defaultLineStyle = null;
                int? defaultLineWeight = null;

                LandXmlHelpers.ParseCadProperties(element, ref layerName, ref defaultColor, ref defaultLineStyle, ref defaultLineWeight);

                foreach (XElement alignmentNode in alignmentsList)
                {
                    // Each alignment gets fresh copies, so the overrides read from one Alignment
                    // element go into these locals and never change the defaults used for its
                    // siblings.
                    string tmpLayer = layerName;
                    Color? tmpColor = defaultColor;
                    string tmpLineStyle = defaultLineStyle;
                    int? tmpLinWeight = defaultLineWeight;

                    LandXmlHelpers.ParseCadProperties(alignmentNode, ref tmpLayer, ref tmpColor, ref tmpLineStyle, ref tmpLinWeight);

                    // The block keeps the XML node together with the resolved CAD properties.
                    // Process applies those properties once the geometry has been read.
                    fileInfo.Add(new LandXmlAlignmentBlock(alignmentNode, tmpLayer, tmpColor, tmpLineStyle, tmpLinWeight));
                }

                // Feature elements directly under the group are registered as separate blocks;
                // Process uses them in its second pass to build surfaces.
                foreach( XElement featureNode in SelectNodes(element, "Feature"))  
                {
                    if (featureNode.Attributes().Count() > 0)
                    {
                        // Only the attribute named code matters. Its value must start with the
                        // stringline prefix (compared case-insensitively), or with the InfraModel
                        // prefix when the file is an InfraModel file. An element cannot repeat an
                        // attribute name, so a feature is added at most once.
                        for (int k = 0; k < featureNode.Attributes().Count(); k++)
                        {
                            XAttribute att = featureNode.Attributes().ToList()[k];
                            if (att.Name == "code")
                            {
                                if (att.Value.StartsWith("RR Stringline Layer", StringComparison.OrdinalIgnoreCase) ||
                                    (fileInfo.IsInfraModel &&
                                    att.Value.StartsWith("IM_stringlineLayer", StringComparison.OrdinalIgnoreCase)))
                                {
                                    fileInfo.Add(new LandXmlAlignmentFeatureBlock(featureNode));
                                }
                            }
                        }              
                    }
                }
            }
            return;
        }

        /// <see cref="LandXmlEntityImporter.Process"/>
        public override LandXmlProcessedInfo Process(
            LandXmlFileInfo<ILandXmlBlock> fileInfo)
        {
            // Collects the log messages of both passes below and is returned at the end.
            LandXmlProcessedInfo processedInfo = new LandXmlProcessedInfo(fileInfo.Project);

            // The units are read once. Every reader converts LandXML lengths and angles from these
            // into the project unit system.
            LinearType landXmlLinearUnit = fileInfo.LinearUnit;
            AngularType landXmlAngularUnit = fileInfo.AngularUnit;
            IUnits projectUnitsystem = fileInfo.Project.Units;

            // The first pass handles only alignment blocks. Feature blocks wait for the second
            // pass because they need the objects created here.
            foreach (ILandXmlBlock landXmlBlock in fileInfo)
            {
                if (landXmlBlock is LandXmlAlignmentBlock)
                {
                    // The view is added to the world view before anything is read, so the readers
                    // can attach vertical alignments and cross sections to it. Every failure path
                    // below removes it again by serial number.
                    ProfileView alignment = fileInfo.Project.GetMemberContainer(MandatoryContainers.WorldView).Add(typeof(ProfileView)) as ProfileView;

                    // The raw data block's RelatedObjects lists what this import created, and the
                    // second pass searches it for stringline matches. The Contains check keeps a
                    // serial number from being added twice.
                    if (!fileInfo.AssociatedRawDataBlock.RelatedObjects.Contains(alignment.SerialNumber))
                    {
                        fileInfo.AssociatedRawDataBlock.RelatedObjects.Add(alignment.SerialNumber);
                    }

                    // This alignment's warnings are kept apart from processedInfo, so the summary
                    // message chosen below comes before them in the log.
                    MessageList<LogMessage> alignmentWarningMessages = new MessageList<LogMessage>();

                    try
                    {
                        // Order matters. The name read here appears in every later message, and
                        // ReferenceStation and ReferenceLocation must be set before the geometry
                        // readers append segments. Station equations, profiles and cross sections
                        // all work on the horizontal geometry, so they run after ReadCoordGeom.
                        ReadAlignmentAttributes(alignment, landXmlBlock.Node, landXmlLinearUnit, projectUnitsystem);

                        // A false result means no usable horizontal alignment was built: either an
                        // error was already logged, or the only content became a breakline or
                        // sloping line. The view is dropped and the loop moves on to the next
                        // block.
                        if (!ReadCoordGeom(alignment, landXmlBlock.Node, landXmlLinearUnit, landXmlAngularUnit, 
                            projectUnitsystem, fileInfo.AssociatedRawDataBlock, processedInfo.Messages))
                        {
                            fileInfo.Project.GetMemberContainer(MandatoryContainers.WorldView).Remove(alignment.SerialNumber);
                            alignment = null;
                            continue;
                        }
                        ReadStaEquations(alignment, landXmlBlock.Node, landXmlLinearUnit, projectUnitsystem, alignmentWarningMessages);
                        ReadProfiles(alignment, landXmlBlock.Node, landXmlLinearUnit, projectUnitsystem, fileInfo.AssociatedRawDataBlock, alignmentWarningMessages);
                        ReadCrossSect(
                            fileInfo.Project as Project,
                            alignment, landXmlBlock.Node, landXmlLinearUnit, projectUnitsystem, 
                            fileInfo.AssociatedRawDataBlock, alignmentWarningMessages);
                    }
                    catch (LandXmlReadingException)
                    {
                        // A format error anywhere in this alignment discards it as a whole. One
                        // error naming the alignment is logged and the loop continues with the
                        // next block.
                        string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidFormat");
                        warning = String.Format(warning, alignment.HorizontalAlignment.Name);
                        processedInfo.Messages.Add(new LogMessage(
                            LogMessage.ReportMessageType.Error, warning, 0));

                        fileInfo.Project.GetMemberContainer(MandatoryContainers.WorldView).Remove(alignment.SerialNumber);
                        alignment = null;
                        continue;
                    }
                    catch (Exception)
                    {
                        // Any other exception also removes the half-built view and is then
                        // rethrown, so the caller sees it.
                        fileInfo.Project.GetMemberContainer(MandatoryContainers.WorldView).Remove(alignment.SerialNumber);
                        alignment = null;
                        throw;
                    }

                    // This cast always succeeds, because the type check at the top of this branch
                    // already selected the block.
                    LandXmlAlignmentBlock alignmentBlock = landXmlBlock as LandXmlAlignmentBlock;

                    // Each CAD property is applied only when the file supplied it; otherwise the
                    // view keeps its own default. Color and layer go on the view, while line
                    // weight and line style go on its horizontal alignment.
                    if (alignmentBlock.DefaultColor != null)
                    {
                        alignment.Color = alignmentBlock.DefaultColor.Value;                        
                    } 
                    
                    if (!string.IsNullOrEmpty(alignmentBlock.DefaultLayer))
                    {
                        alignment.Layer = LandXmlEntityImporter.GetLayerID(alignmentBlock.DefaultLayer, fileInfo.Project as Project);
                    }

                    if (alignmentBlock.DefaultLineWeight != null)
                    {
                        alignment.HorizontalAlignment.Weight = alignmentBlock.DefaultLineWeight.Value;
                    }

                    if (!string.IsNullOrEmpty(alignmentBlock.DefaultLineStyle))
                    {
                        alignment.HorizontalAlignment.LineStyle = LandXmlHelpers.LineStyleSerialNumber(fileInfo.Project as Project, alignmentBlock.DefaultLineStyle);        
                    }

                    string alignmentName = alignment.HorizontalAlignment.Name;
                    // The block is marked processed only after its alignment has survived every
                    // reader.
                    landXmlBlock.SetProcessed();

                    // With no warnings, a single info line is logged. Otherwise a warning summary
                    // is logged, followed by each collected warning, all tied to the alignment's
                    // serial number.
                    if (alignmentWarningMessages.Count == 0)
                    {
                        string message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.FullyLoaded");

                        message = String.Format(message, alignmentName);
                        processedInfo.Messages.Add(new LogMessage(
                            LogMessage.ReportMessageType.Info, message, alignment.SerialNumber));
                    }
                    else
                    {
                        string message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.IncompletelyLoaded");

                        message = String.Format(message, alignmentName);
                        processedInfo.Messages.Add(new LogMessage(
                            LogMessage.ReportMessageType.Warning, message, alignment.SerialNumber));

                        processedInfo.Messages.AddRange(alignmentWarningMessages);
                    }
                }
            }

            //Second run, after profile views have been made, so they are available for sloping line frames, 
            //and surface model generation.
            foreach (ILandXmlBlock landXmlBlock in fileInfo)    //Second run loop through all
            {
                // The second pass handles only the stringline feature blocks registered by
                // PreProcess.
                if (landXmlBlock is LandXmlAlignmentFeatureBlock)
                {
                    // This loop runs exactly once, over the block's own node.
                    foreach (XElement featureCodeNode in new[] { landXmlBlock.Node })
                    {
                        string featureAttName;
                        string featureAttValue;
                        // The first output of GetAttribute for code is compared for exact equality
                        // with the two stringline labels. PreProcess only required a
                        // case-insensitive prefix match.
                        if (GetAttribute(featureCodeNode, "code", out featureAttName, out featureAttValue))
                        {
                            if (featureAttName == "RR Stringline Layer" ||
                                (fileInfo.IsInfraModel && featureAttName == "IM_stringlineLayer"))
                            {
                                // This default model name is replaced by the value of a Property
                                // labelled name, when one is present.
                                string modelName = "RR Surface";
                                string exclusion = null;
                                string referenceSurfaceName = null; //The reference surface of the resulting model.
                                List<string> stringlines = null;

                                // The Property children carry the optional model name and the
                                // optional excluded stringline.
                                List<XElement> propertyNode = SelectFeatureNodes(featureCodeNode, "Property");

                                // Only non-InfraModel files are parsed here. The trimmed text is
                                // split on commas, tabs and newlines with empty pieces dropped, so
                                // "CL,EL\tER" gives CL, EL and ER. Spaces are not separators: "CL,
                                // EL" yields " EL" with its leading space. For InfraModel files
                                // stringlines stays null, so no model is built.
                                if (!fileInfo.IsInfraModel)
                                {
                                    stringlines = new List<string>(featureCodeNode.Value.Trim().Split(",\t\n".ToCharArray(),
                                      StringSplitOptions.RemoveEmptyEntries));
                                    foreach (XElement propertyCodeNode in propertyNode)
                                    {
                                        // For each Property, the output of GetAttribute for label
                                        // selects which setting the value fills. A later property
                                        // with the same label overwrites an earlier one.
                                        if (GetAttribute(propertyCodeNode, "label", out featureAttName, out featureAttValue))
                                        {
                                            if (featureAttName == "name") modelName = featureAttValue;
                                            if (featureAttName == "excluded") exclusion = featureAttValue;
                                        }
                                    }
                                }

                                // Only the first occurrence of the excluded name is removed from
                                // the list.
                                if (exclusion != null && stringlines.Contains(exclusion))
                                {
                                    stringlines.Remove(exclusion);
                                }

                                // A surface needs at least two stringline names here, and at least
                                // two matching objects further below.
                                if (stringlines != null && stringlines.Count > 1)
                                {
                                    WorldView worldView = fileInfo.Project.GetMemberContainer(MandatoryContainers.WorldView) as WorldView;
                                    List<ISnapIn> influences = new List<ISnapIn>();

                                    // The candidates are objects registered by this import that
                                    // are still in the world view. Alignments removed after a
                                    // failed read are therefore left out.
                                    foreach (ISnapIn vceObject in fileInfo.AssociatedRawDataBlock.RelatedObjects)
                                    {
                                        if (worldView.Contains(vceObject.SerialNumber))
                                        {
                                            string name = null;

                                            // Alignments match by their horizontal alignment name,
                                            // breaklines and sloping lines by their own name. Any
                                            // other object type never matches.
                                            if (vceObject is ProfileView)
                                            {
                                                name = (vceObject as ProfileView).HorizontalAlignment.Name;
                                            }
                                            else if (vceObject is Breakline)
                                            {
                                                name = (vceObject as Breakline).Name;
                                            }
                                            else if (vceObject is SlopingLine)
                                            {
                                                name = (vceObject as SlopingLine).Name;
                                            }

                                            if (name != null)
                                            {
                                                string displayName = name;

                                                // Matching is exact and case-sensitive through
                                                // List.Contains. Every object carrying a listed name
                                                // is taken, so two objects that share a name both
                                                // become influences.
                                                if (stringlines.Contains(displayName))
                                                {
                                                    influences.Add(vceObject);
                                                }

                                                if ((vceObject is ProfileView) && (referenceSurfaceName != null) &&
                                                    displayName.Equals(referenceSurfaceName))
                                                {
                                                    long referenceViewSN = vceObject.SerialNumber;
                                                }
                                            }
                                        }
                                    }

                                    // Example: stringlines CL, EL and ER with only CL and EL found
                                    // give two influences and one model. With only CL found,
                                    // nothing is created.
                                    if (influences.Count > 1)
                                    {
                                        ICollectionOfEntities influenceList =
                                          new SelectionCollection(new List<ISnapIn>(influences));
          
                                       
                                        // The model is added to the world view and given a unique
                                        // name based on modelName. It receives the matched objects
                                        // as influences and is registered with the raw data block
                                        // like the other imported objects.
                                        Model3D model = worldView.Add(typeof(Model3D)) as Model3D;
                                        model.Name = Model3D.GetUniqueName(modelName, null, worldView);
                                        model.AddInfluences(influenceList);
                                       
                                        fileInfo.AssociatedRawDataBlock.RelatedObjects.Add(model.SerialNumber);

                                        // An info message reports the new surface by its final,
                                        // unique name.
                                        string message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.SurfaceCreated");
                                        message = String.Format(message, model.Name);
                                        processedInfo.Messages.Add(new LogMessage(
                                            LogMessage.ReportMessageType.Info, message, model.SerialNumber));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return processedInfo;
        }

        /// <summary>
        /// Reads the profiles.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="alignmentNode">The alignment node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="warningMessages">The warning messages.</param>
        private void ReadProfiles(
            ProfileView alignment, XElement alignmentNode,
            LinearType landXmlUnit, IUnits projectUnits, RawDataBlock dataBlock, MessageList<LogMessage> warningMessages)
        {
            if (alignmentNode == null)
            {
                return;
            }

            // Each ProfAlign under each Profile element becomes one VerticalAlignment child of the
            // view.
            foreach (XElement profileNode in LandXmlEntityImporter.SelectNodes(alignmentNode, "Profile"))
            {
                foreach (XElement profAlignNode in LandXmlEntityImporter.SelectNodes(profileNode, "ProfAlign"))
                {
                    String name = null;
                    try
                    {
                        // The name is required. When it is missing, a warning is logged and only
                        // this ProfAlign is skipped.
                        name = LandXmlEntityImporter.ReadTextAttribute(profAlignNode, "name", true);
                    }
                    catch (LandXmlReadingException)
                    {
                        string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidProfileFormat_NoProfileName");
                        warning = String.Format(warning, alignment.HorizontalAlignment.Name);
                        warningMessages.Add(new LogMessage(
                            LogMessage.ReportMessageType.Warning, warning, alignment.SerialNumber));
                        continue;
                    }

                    // The first child must be a PVI, which supplies the beginning station and
                    // elevation through ReadPob. Any other first element logs a warning and
                    // creates nothing; an empty ProfAlign is skipped without a message.
                    XElement line = profAlignNode.Elements().FirstOrDefault();
                    if (line != null)
                    {
                        if (line.Name.LocalName != "PVI")
                        {
                            string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidProfileFormat");
                            warning = String.Format(warning, name, alignment.HorizontalAlignment.Name);
                            warningMessages.Add(new LogMessage(
                                LogMessage.ReportMessageType.Warning, warning, alignment.SerialNumber));
                        }
                        else
                        {
                            // The vertical alignment is created before parsing and registered in
                            // the raw data block. Every failure path below removes it from the
                            // view again.
                            VerticalAlignment vAlignment = alignment.Add(typeof(VerticalAlignment)) as VerticalAlignment;
                            if (!dataBlock.RelatedObjects.Contains(vAlignment.SerialNumber))
                            {
                                dataBlock.RelatedObjects.Add(vAlignment.SerialNumber);
                            }

                            try
                            {
                                vAlignment.Name = name;
                                ReadPob(vAlignment, line, landXmlUnit, projectUnits);
                                // The remaining siblings are walked in document order, and each
                                // one appends its own vertex type to the vertical alignment.
                                line = line.ElementsAfterSelf().FirstOrDefault();

                                while (line != null)
                                {
                                    switch (line.Name.LocalName)
                                    {
                                        case "Feature":
                                            break;
                                        case "#comment":
                                            break;
                                        case "PVI":
                                            ReadPvi(vAlignment, line, landXmlUnit, projectUnits);
                                            break;
                                        case "ParaCurve":
                                            ReadParaCurve(vAlignment, line, landXmlUnit, projectUnits);
                                            break;
                                        case "UnsymParaCurve":
                                            ReadUnsymParaCurve(vAlignment, line, landXmlUnit, projectUnits);
                                            break;
                                        case "CircCurve":
                                            ReadCircCurve(vAlignment, line, landXmlUnit, projectUnits);
                                            break;
                                        default:
                                            // An unknown element drops the whole vertical
                                            // alignment without a warning. Pointing line at the
                                            // last child makes the advance that follows end the
                                            // loop, and the null vAlignment makes the cleanup
                                            // below skip.
                                            alignment.Remove(vAlignment.SerialNumber);
                                            vAlignment = null;
                                            line = profAlignNode.Elements().Last();
                                            break;
                                    }
                                    line = line.ElementsAfterSelf().FirstOrDefault();
                                }
                            }
                            catch (LandXmlReadingException)
                            {
                                // A reading error in any vertex removes the vertical alignment and
                                // logs a warning naming the profile and the alignment. Reading
                                // then moves on to the next ProfAlign.
                                if (vAlignment != null)
                                {
                                    alignment.Remove(vAlignment.SerialNumber);
                                }

                                string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidProfileFormat");
                                warning = String.Format(warning, name, alignment.HorizontalAlignment.Name);
                                warningMessages.Add(new LogMessage(
                                    LogMessage.ReportMessageType.Warning, warning, alignment.SerialNumber));
                                continue;
                            }

                            // Removing in second pass unnecessary VPI, when:
                            // - they are adjacent to the PVC
                            // - They are colinear with their surrounding VPIs.
                            double count = 0; 
                            // count stays 0 when no vertical alignment survived, so the cleanup
                            // loop starts at -2 and never runs.
                            if(vAlignment != null)
                            {
                                count = vAlignment.Segments.Count;
                            }
                            // The loop walks backwards from the second-to-last segment, so
                            // removing a segment never shifts one still to be visited; the last
                            // segment is never tested. For segment i, the neighbours are segment
                            // i-1 (or the beginning station and elevation when i is 0) and segment
                            // i+1.
                            for (int i = Convert.ToInt32(count) - 2; i >= 0; i--)
                            {
                                bool removeTangent = false;
                                bool nextIsCurve = false;
                                Point3D scPrev;
                                Point3D thisPoint;
                                Point3D scNext;

                                // is PVI to remove a point of inflection between two curves or between a curve and the beginning/end station
                                if (i > 0) //if iterator is at least first element
                                {
                                    VerticalPoint vpScPrev =
                                        vAlignment.Segments[i - 1] as
                                        VerticalPoint;
                                    // removeTangent is true when the previous segment is any type
                                    // other than plain VerticalPoint, judged by exact type name.
                                    // At i = 0 it stays false, so only the next segment can
                                    // qualify the point for removal.
                                    removeTangent = (vAlignment.Segments[i - 1]).GetType().Name != "VerticalPoint";
                                    scPrev = new Point3D(vpScPrev.Distance, vpScPrev.VerticalPointElevation);
                                }
                                else    //At first element 
                                {
                                    scPrev = new Point3D(vAlignment.BeginningStation, vAlignment.BeginningElevation);
                                }

                                VerticalPoint vpThis =
                                    vAlignment.Segments[i] as
                                    VerticalPoint;
                                thisPoint = new Point3D(vpThis.Distance, vpThis.VerticalPointElevation);
                                VerticalPoint vpScNext =
                                    vAlignment.Segments[i + 1] as
                                    VerticalPoint;
                                    nextIsCurve = (vAlignment.Segments[i + 1]).GetType().Name != "VerticalPoint";
                                scNext = new Point3D(vpScNext.Distance, vpScNext.VerticalPointElevation);
                                // A point is dropped when it lies on the line through its
                                // neighbours within 1E-8 and at least one neighbour is a curve.
                                // Example: with neighbours at (0, 100) and (100, 102), a point at
                                // (50, 101) is collinear. It is removed only if segment i-1 or i+1
                                // is a curve, so three plain points in a row are kept.
                                if (Math.Abs(Line2D.Offset2ToPoint(ref scPrev, ref scNext, ref thisPoint)) < 1E-8
                                    && (removeTangent || nextIsCurve))
                                {
                                    vAlignment.RemoveElementAt(i);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the circ curve.
        /// </summary>
        /// <param name="vAlignment">The v alignment.</param>
        /// <param name="circCurveNode">The circ curve node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        private void ReadCircCurve(VerticalAlignment vAlignment, XElement circCurveNode,
               LinearType landXmlUnit, IUnits projectUnits)
        {
            // The x output is used as the vertex station and the y output as its elevation.
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            String cogoRef = null;

            ReadCoordinates(circCurveNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);
            double landXMLRadius = ReadLengthAttribute(circCurveNode, "radius", landXmlUnit, projectUnits, 0);

            // Vertical curves are not signed, so the absolute radius is used.
            landXMLRadius = Math.Abs(landXMLRadius);
            // AppendPIVA takes the vertex and a circular-curve radius. Because the sign has
            // already been dropped, radii of -500 and 500 give the same curve.
            vAlignment.AppendPIVA(x, y, landXMLRadius);
        }


        /// <summary>
        /// Reads the unsym para curve.
        /// </summary>
        /// <param name="vAlignment">The v alignment.</param>
        /// <param name="unsymParaCurveNode">The unsym para curve node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        private void ReadUnsymParaCurve(VerticalAlignment vAlignment, XElement unsymParaCurveNode,
            LinearType landXmlUnit, IUnits projectUnits)
        {
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            String cogoRef = null;

            // An asymmetric parabola is given by the vertex plus separate lengths before and after
            // it, both in project units, and these go to the four-argument AppendPIVC.
            ReadCoordinates(unsymParaCurveNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);
            double lengthIn = ReadLengthAttribute(unsymParaCurveNode, "lengthIn", landXmlUnit, projectUnits, 0);
            double lengthOut = ReadLengthAttribute(unsymParaCurveNode, "lengthOut", landXmlUnit, projectUnits, 0);

            vAlignment.AppendPIVC(x, y, lengthIn, lengthOut);
        }

        /// <summary>
        /// Reads the para curve.
        /// </summary>
        /// <param name="vAlignment">The v alignment.</param>
        /// <param name="paraCurveNode">The para curve node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        private void ReadParaCurve(VerticalAlignment vAlignment, XElement paraCurveNode,
            LinearType landXmlUnit, IUnits projectUnits)
        {
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            String cogoRef = null;

            // A symmetric parabola has a single length, passed to the three-argument AppendPIVC
            // overload.
            ReadCoordinates(paraCurveNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);
            double length = ReadLengthAttribute(paraCurveNode, "length", landXmlUnit, projectUnits, 0);

            vAlignment.AppendPIVC(x, y, length);
        }

        /// <summary>
        /// Reads the pvi.
        /// </summary>
        /// <param name="vAlignment">The v alignment.</param>
        /// <param name="pviNode">The PVI node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        private void ReadPvi(VerticalAlignment vAlignment, XElement pviNode,
            LinearType landXmlUnit, IUnits projectUnits)
        {
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            String cogoRef = null;

            // A plain vertex with no curve, so only its station and elevation are appended.
            ReadCoordinates(pviNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);

            vAlignment.AppendVPI(x, y);
        }

        /// <summary>
        /// Reads the first PVI of a ProfAlign as the start of the vertical alignment. Its x becomes
        /// the beginning station and its y the beginning elevation, and no vertex is appended for
        /// it.
        /// </summary>
        private void ReadPob(VerticalAlignment vAlignment, XElement pviNode,
            LinearType landXmlUnit, IUnits projectUnits)
        {
            double x = double.NaN;
            double y = double.NaN;
            double z = double.NaN;
            String cogoRef = null;

            ReadCoordinates(pviNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);

            vAlignment.BeginningStation = x;
            vAlignment.BeginningElevation = y;
        }

        /// <summary>
        /// Reads the sta equations.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="alignmentNode">The alignment node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="warningMessages">The warning messages.</param>
        //Sta is for station. So no confusion with real distance.
        private void ReadStaEquations(
            ProfileView alignment, XElement alignmentNode, LinearType landXmlUnit, IUnits projectUnits, MessageList<LogMessage> warningMessages)
        {
            if (alignmentNode == null)
            {
                return;
            }

            HorizontalAlignment horizontalAlignment = alignment.HorizontalAlignment;
            // Equations are processed in document order. Each one must have a larger staInternal
            // than the last one accepted.
            List<XElement> staEquations = LandXmlEntityImporter.SelectNodes(alignmentNode, "StaEquation");
            double backStAhead;
            double internalSt;           
            // Starting at negative infinity lets the first equation pass the order test whatever
            // its staInternal.
            double currInternalSt = double.NegativeInfinity;
            double newCumDist;
            double cumDistInto;
            StationEquationTable table = horizontalAlignment.StationTable;
            int outOfOrderCount = 0;
            foreach (XElement staEqNode in staEquations)
            {
                double prevInternalSt = currInternalSt;
                backStAhead = ReadLengthAttribute(staEqNode, "staAhead", landXmlUnit, projectUnits, 0);// the station distance with equation
                currInternalSt = ReadLengthAttribute(staEqNode, "staInternal", landXmlUnit, projectUnits, 0); //the cumulative distance                
                bool isStaBackDefined;
                // A missing staBack becomes positive infinity, which makes the first branch below
                // always choose internalSt.
                cumDistInto = ReadLengthAttribute(staEqNode, "staBack", landXmlUnit, projectUnits, 0, out isStaBackDefined);
                if (!isStaBackDefined) cumDistInto = double.PositiveInfinity;

                if (currInternalSt <= prevInternalSt)
                {
                    // Station equations out of order are skipped.
                    currInternalSt = prevInternalSt;
                    // Restoring the previous distance makes the next equation compare against the
                    // last accepted one. The skip is counted for the warning at the end.
                    outOfOrderCount++;
                }
                else
                {
                    // internalSt is the station the table currently gives at this distance, using
                    // the equations appended so far.
                    internalSt = table.DistanceToStation(currInternalSt).Value;
                    // The back station is normally internalSt. The other formula applies only when
                    // staBack is present and internalSt minus staBack reaches the distance since
                    // the previous equation. Example: previous 100, current 200, internalSt 250,
                    // staBack 120 gives 130 >= 100, so the back station becomes 250 - 2 × 100 =
                    // 50. For the first equation the gap is infinite, so internalSt is always
                    // used.
                    if (internalSt - cumDistInto < currInternalSt - prevInternalSt)
                    {
                        cumDistInto = internalSt;
                    }
                    else
                    {
                        cumDistInto = internalSt - 2 * (currInternalSt - prevInternalSt);

                    }
                    // When the back and ahead stations agree within 0.0001, nothing is appended,
                    // and the case is counted together with the out-of-order ones. Example: with
                    // no earlier equations and internalSt 500, a staAhead of 500 adds nothing,
                    // while a staAhead of 1500 appends (500, 1500).
                    if (Math.Abs(cumDistInto - backStAhead) < 0.0001)
                    {
                        //Not a real station equation (or at least an extremely small one).
                        outOfOrderCount++;
                    }
                    else
                    {
                        table.AppendStationEquation(cumDistInto, backStAhead);
                    }
                }
            }
            // One skipped equation gives a singular message; several give a plural message that
            // includes the count.
            if (outOfOrderCount == 1)
            {
                string message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.OutOfOrderStationEquation");
                message = String.Format(message, horizontalAlignment.Name);
                warningMessages.Add(new LogMessage(
                    LogMessage.ReportMessageType.Warning, message, alignment.SerialNumber));
            }
            else if (outOfOrderCount > 1)
            {
                string message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.OutOfOrderStationEquations");
                message = String.Format(message, outOfOrderCount, horizontalAlignment.Name);
                warningMessages.Add(new LogMessage(
                    LogMessage.ReportMessageType.Warning, message, alignment.SerialNumber));
            }
        }

        /// <summary>
        /// Reads the alignment attributes.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="alignmentNode">The alignment node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        private void ReadAlignmentAttributes(ProfileView alignment, XElement alignmentNode,
            LinearType landXmlUnit, IUnits projectUnits)
        {
            if (alignmentNode == null)
            {
                return;
            }

            // The name is required. A missing name throws LandXmlReadingException, which Process
            // turns into discarding the alignment.
            HorizontalAlignment hAlignment = alignment.HorizontalAlignment;
            hAlignment.Name = LandXmlEntityImporter.ReadTextAttribute(alignmentNode, "name", true);
            // staStart becomes the reference station, the station at which the alignment begins.
            hAlignment.ReferenceStation = ReadLengthAttribute(alignmentNode, "staStart", landXmlUnit, projectUnits, 0);

            string cogoRef = string.Empty;
            // The Start element is optional here. Only return codes 2 and 3 supply a reference
            // location; any other result stores an all-NaN point. InitializationSanity replaces
            // that point with the start of the first segment.
            int errorCode = ReadCoordinates(alignmentNode, "Start",
                landXmlUnit, projectUnits, ref startPoint, ref cogoRef, false);
            if (errorCode == 2 || errorCode == 3)
            {
                hAlignment.ReferenceLocation = startPoint;
            }
            else
            {
                hAlignment.ReferenceLocation = new Point3D(double.NaN, double.NaN, double.NaN);
            }
        }

        /// <summary>
        /// Reads the coord geom.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="alignmentNode">The alignment node.</param>
        /// <param name="landXmlLinearUnit">The land XML linear unit.</param>
        /// <param name="landXmlAngularUnit">The land XML angular unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="messages">The messages.</param>
        /// <returns>Alignment has real geometry</returns>
        private bool ReadCoordGeom(ProfileView alignment, XElement alignmentNode,
            LinearType landXmlLinearUnit, AngularType landXmlAngularUnit,
            IUnits projectUnits, RawDataBlock dataBlock, MessageList<LogMessage> messages)
        {
            // true means the alignment has geometry of its own; false tells Process to drop the
            // view.
            bool result = true;
            if (alignmentNode == null)
            {
                return result;
            }

            HorizontalAlignment hAlignment = alignment.HorizontalAlignment;

            bool allowImport = true;
            // Every alignment needs at least one CoordGeom. Having none throws, and Process then
            // logs an invalid-format error.
            List<XElement> coordGeoms = LandXmlEntityImporter.SelectNodes(alignmentNode, "CoordGeom");

            if (coordGeoms == null || coordGeoms.Count == 0)
            {
                throw new LandXmlReadingException();
            }

            foreach (XElement coordGeom in coordGeoms)
            {
                // This first scan covers the CoordGeom's children. An IrregularLine marks the
                // whole CoordGeom irregular and stops the scan. A Curve for which
                // ReadCurveCrvTypeAttribute returns true switches the alignment to the chord
                // degree-of-curve type.
                XElement element = coordGeom.Elements().FirstOrDefault();

                bool isIrregular = false;
                bool isSpiral = false;
                while (element != null)
                {
                    if (element.Name.LocalName == "IrregularLine")
                    {
                        isIrregular = true;
                        break;
                    }
                    if (element.Name.LocalName == "Curve")
                    {
                        if (ReadCurveCrvTypeAttribute(element))
                        {
                            isSpiral = true;
                        }
                        element = element.ElementsAfterSelf().FirstOrDefault();
                    }
                    else
                    {
                        element = element.ElementsAfterSelf().FirstOrDefault();
                    }
                }

                // The curve type switch is made before the second scan appends any segment.
                if (isSpiral)
                {
                    hAlignment.CurveType = DegreeOfCurveType.Chord;
                }

                // The second scan dispatches each child by name. The two serial numbers record the
                // last breakline and the last sloping line created in this CoordGeom.
                element = coordGeom.Elements().FirstOrDefault();
                bool state;
                uint breaklineSerialNumber = 0;
                uint slopeLineSerialNumber = 0;
                string message = string.Empty;
                while (element != null)
                {
                    switch (element.Name.LocalName)
                    {
                        case  "Line":
                            // In an irregular CoordGeom, plain Line elements are also read as
                            // irregular lines. They become breaklines or sloping lines rather than
                            // alignment segments.
                            if (isIrregular)
                            {
                                state = ReadIrregularLine(alignmentNode, alignment,
                                    hAlignment, element,
                                    landXmlLinearUnit, projectUnits, dataBlock, out message,
                                    ref breaklineSerialNumber, ref slopeLineSerialNumber, messages); 
                            }
                            else if (allowImport)
                            {
                                // Ordinary Line, Curve and Spiral elements are accepted only in
                                // the first CoordGeom. allowImport turns false after it, so any of
                                // them in a later CoordGeom throws and the whole alignment is
                                // discarded. IrregularLine is accepted in every CoordGeom.
                                state = ReadLine(hAlignment, element,
                                    landXmlLinearUnit, projectUnits, out message);
                            }
                            else
                            {
                                throw new LandXmlReadingException();
                            }
                            break;

                        case "IrregularLine":
                            state = ReadIrregularLine(alignmentNode, alignment,
                                    hAlignment, element,
                                    landXmlLinearUnit, projectUnits, dataBlock, out message,
                                    ref breaklineSerialNumber, ref slopeLineSerialNumber, messages);
                            break;

                        case "Curve":
                            if (allowImport)
                            {
                                state = ReadCurve(hAlignment, element,
                                    landXmlLinearUnit, landXmlAngularUnit, projectUnits, out message);
                            }
                            else
                            {
                                //Curves in further CoordGeoms might compromise the import as a whole, hence the whole
                                //alignment is discarded
                                throw new LandXmlReadingException();
                            }
                            break;

                        case "Spiral":
                            if (allowImport)
                            {
                                state = ReadSpiral(alignment, element, landXmlLinearUnit,
                                          projectUnits, out message, messages);
                            }
                            else
                            {
                                //Spirals in further CoordGeoms might compromise the import as a whole, hence the whole
                                //alignment is discarded
                                throw new LandXmlReadingException();
                            }
                            break;

                        // Chain elements are reported as unsupported COGO, which ends the read.
                        case "Chain":
                            message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                            state = false;
                            break;

                        // Feature and comment children are passed over without effect.
                        case "Feature":
                            state = true;
                            break;

                        case "#comment":
                            state = true;
                            break;

                        // Any other element name throws, which discards the alignment.
                        default:
                            throw new LandXmlReadingException();
                    }

                    // A failed element stops reading. Its resource message is formatted with the
                    // alignment name and logged as an error tied to no object (serial 0), and
                    // false makes Process remove the view. Breaklines or sloping lines created
                    // earlier stay in the world view.
                    if (!state)
                    {
                        string warning = message;
                        warning = String.Format(warning, hAlignment.Name);
                        messages.Add(new LogMessage(
                            LogMessage.ReportMessageType.Error, warning, 0));
                        return false;
                    }

                    element = element.ElementsAfterSelf().FirstOrDefault();
                }

                // This case covers a CoordGeom that created a breakline or sloping line while the
                // horizontal alignment still has no segments: the alignment was only irregular
                // geometry. Info messages point to the new objects, and the result becomes false
                // so Process removes the empty view.
                if (breaklineSerialNumber > 0 || slopeLineSerialNumber > 0)
                {
                    if (hAlignment.Segments.Count == 0) // irregularLine was first segment of current coordGeom
                    {
                        if (breaklineSerialNumber > 0)
                        {
                            message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.ReadAsBreakLine");
                            message = String.Format(message, hAlignment.Name);
                            messages.Add(new LogMessage(
                                LogMessage.ReportMessageType.Info, message, breaklineSerialNumber));
                        }

                        if (slopeLineSerialNumber > 0)
                        {
                            message = AssemblyContext.GetResourceString("LandXml.Import.Alignment.ReadAsSlopingLine");
                            message = String.Format(message, hAlignment.Name);
                            messages.Add(new LogMessage(
                                LogMessage.ReportMessageType.Info, message, slopeLineSerialNumber));
                        }

                        result = false;
                    }
                }

                // After the first CoordGeom, only irregular lines may follow.
                allowImport = false;
            }
            return result;
        }

        /// <summary>
        /// Turns an irregular line into a world-view object instead of an alignment segment. The
        /// result is a Breakline when the data are 3D, and otherwise a SlopingLine whose elevations
        /// come from a matching profile. The new object's serial number is returned through
        /// sn3DString or snSlopeLine. false, with the unsupported-COGO message, means Start or End
        /// could not be read.
        /// </summary>
        private bool ReadIrregularLine(
            XElement alignmentNode,
            ProfileView pView,
            HorizontalAlignment hAlignment,
            XElement irregularLineNode,
            LinearType landXmlUnit,
            IUnits projectUnits,
            RawDataBlock dataBlock,
            out string ressourceMessage,
            ref uint sn3DString,
            ref uint snSlopeLine,
            MessageList<LogMessage> warningMessages)
        {
            ressourceMessage = string.Empty;

            string cogoRef = string.Empty;
            // Start and End are both required, and a return code of 0 from ReadCoordinates counts
            // as missing.
            if (ReadCoordinates(irregularLineNode, "Start", landXmlUnit, projectUnits, ref startPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            if (ReadCoordinates(irregularLineNode, "End", landXmlUnit, projectUnits, ref endPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            //Trying to retrieve the whole polyline.
            Point3D[] points2D = ReadPntList2D(irregularLineNode, landXmlUnit, projectUnits, false);
            bool isDtmCompatible = false;
            // Remembers that a 2D list was found. Such a list always leads to a sloping line, even
            // when Start is 3D.
            bool readLineNodeList2D = points2D != null;
            if (points2D == null)
            {
                // Compatible with DTM is important for vertical geometry, i.e. on profiles.
                points2D = ReadPntList3D(irregularLineNode, landXmlUnit, projectUnits, false);
                isDtmCompatible = points2D != null;
            }
            // If no list is found, it might just be a straight line,
            // which is 3D if the start point is 3D.
            if (readLineNodeList2D == false && isDtmCompatible == false && startPoint.Is3D)
            {
                isDtmCompatible = true;
            }

            // Example of the choice: a PntList3D, or no list with a 3D Start, gives a Breakline. A
            // PntList2D, or no list with a 2D Start, gives a SlopingLine.
            if(isDtmCompatible)
            {
                // Points go in as start, then the list points, then end, so Start and End bracket
                // the list. Name and layer are copied from the horizontal alignment, and smoothing
                // is turned off.
                Breakline frameLine = (pView.GetSite() as WorldView).Add(typeof(Breakline)) as Breakline;
                frameLine.Append(startPoint);
                frameLine.Name = hAlignment.Name;
                frameLine.Layer = hAlignment.Layer;
                frameLine.Sharpness = DTMSharpness.NotSmoothed;
                if (points2D != null)
                {
                    for (int i = 0; i < points2D.Length; i++)
                    {
                        frameLine.Append(points2D[i]);
                    }
                }
                frameLine.Append(endPoint);

                // Registering the object lets the second pass in Process match it to stringlines.
                if (!dataBlock.RelatedObjects.Contains(frameLine.SerialNumber))
                {
                    dataBlock.RelatedObjects.Add(frameLine.SerialNumber);
                }

                sn3DString = frameLine.SerialNumber;
            }
            else
            {
                SlopingLine frameLine = (pView.GetSite() as WorldView).Add(typeof(SlopingLine)) as SlopingLine;
                // A single node object is reused: its X and Y are set and AddNode is called for
                // the start, each list point and the end. Only the plan position is stored at this
                // stage.
                PolyLineBase.PolyLineNode node = new PolyLineBase.PolyLineNode();
                node.X = startPoint.X;
                node.Y = startPoint.Y;
                frameLine.AddNode(node);

                frameLine.Name = hAlignment.Name;
                frameLine.Layer = hAlignment.Layer;
                frameLine.Sharpness = DTMSharpness.NotSmoothed;
                if (points2D != null)
                {
                    for (int i = 0; i < points2D.Length; i++)
                    {
                        node.X = points2D[i].X;
                        node.Y = points2D[i].Y;
                        frameLine.AddNode(node);
                    }
                }
                node.X = endPoint.X;
                node.Y = endPoint.Y;
                frameLine.AddNode(node);

                // staStart places the line on the profile stations, since ReadSlopingLineProfiles
                // subtracts it from each PVI station.
                double staStart = ReadLengthAttribute(irregularLineNode, "staStart", landXmlUnit, projectUnits, 0);

                ReadSlopingLineProfiles(alignmentNode, landXmlUnit, projectUnits, staStart, frameLine, warningMessages);

                if (!dataBlock.RelatedObjects.Contains(frameLine.SerialNumber))
                {
                    dataBlock.RelatedObjects.Add(frameLine.SerialNumber);
                }

                snSlopeLine = frameLine.SerialNumber;                
            }

            return true;
        }

        /// <summary>
        /// Reads the sloping line profiles.
        /// </summary>
        /// <param name="alignmentNode">The alignment node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="staStart">The sta start.</param>
        /// <param name="sl">The sl.</param>
        /// <param name="warningMessages">The warning messages.</param>
        private void ReadSlopingLineProfiles(
            XElement alignmentNode,
            LinearType landXmlUnit,
            IUnits projectUnits,
            double staStart,
            SlopingLine sl,
            MessageList<LogMessage> warningMessages)
        {
            // Among every ProfAlign of the alignment whose first child is a PVI, this picks the
            // one that starts latest at or before staStart, with a tolerance of 0.001. Example:
            // profiles starting at 0, 95 and 120 with staStart 100 give the one at 95.
            // firstStation starts at -1e20, so any candidate beats it.
            List<XElement> profiles = LandXmlEntityImporter.SelectNodes(alignmentNode, "Profile");
            XElement profileNode = null;
            double firstStation = -1e20;
            foreach (XElement profile in profiles)
            {
                foreach (XElement profAlign in LandXmlEntityImporter.SelectNodes(profile, "ProfAlign"))
                {
                    XElement firstNode = profAlign.Elements().FirstOrDefault();
                    try
                    {
                        double x = double.NaN;
                        double y = double.NaN;
                        double z = double.NaN;
                        string cogoRef = null;

                        if (firstNode != null && firstNode.Name.LocalName == "PVI")
                        {
                            // A first PVI that cannot be read drops that ProfAlign from the search
                            // without a message.
                            ReadCoordinates(firstNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);

                            if ((x <= staStart + 0.001) && x > firstStation)
                            {
                                profileNode = firstNode;
                                firstStation = x;
                            }
                        }
                    }
                    catch (LandXmlReadingException)
                    {
                    }
                }
            }

            // Without a matching profile, the sloping line gets no elevations and no warning is
            // logged.
            if (profileNode != null)
            {
                XElement featureNode = profileNode;
                try
                {
                    double x = double.NaN;
                    double y = double.NaN;
                    double z = double.NaN;
                    string cogoRef = null;

                    // Every sibling from the chosen PVI onwards is read. Each PVI adds a point
                    // whose station is relative to the line's start; example: staStart 100 and a
                    // PVI at station 130, elevation 42, give (30, 42).
                    while (featureNode != null)
                    {
                        switch (featureNode.Name.LocalName)
                        {
                            case  "Feature":
                                break;
                            case "PVI":
                                ReadCoordinates(featureNode, landXmlUnit, projectUnits, out x, out y, out z, ref cogoRef);
                                sl.AddStationElevation(x - staStart, y);
                                break;
                            default:

                                // Any other element, such as a curve, cannot be represented here.
                                // A warning is logged for each such element and reading continues
                                // with the next sibling.
                                string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidSlopingLineProfile");
                                warning = String.Format(warning, sl.Name);
                                warningMessages.Add(new LogMessage(
                                    LogMessage.ReportMessageType.Warning, warning, sl.SerialNumber));
                                break;
                        }
                        featureNode = featureNode.ElementsAfterSelf().FirstOrDefault();
                    }
                }
                catch (LandXmlReadingException)
                {
                    // A reading error stops the walk, and the points already added remain on the
                    // line.
                    string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidSlopingLineProfile");
                    warning = String.Format(warning, sl.Name);
                    warningMessages.Add(new LogMessage(
                        LogMessage.ReportMessageType.Warning, warning, sl.SerialNumber));
                }
            }
        }
        /// <summary>
        /// Reads the line.
        /// </summary>
        /// <param name="hAlignment">The horizontal alignment.</param>
        /// <param name="lineNode">The line node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="ressourceMessage">The ressource message key.</param>
        /// <returns>Valid geometry or not</returns>
        private bool ReadLine(HorizontalAlignment hAlignment, XElement lineNode,
            LinearType landXmlUnit, IUnits projectUnits, out string ressourceMessage)
        {
            string cogoRef = string.Empty;
            // Start and End are both required. A return code of 0 yields the unsupported-COGO
            // message.
            if (ReadCoordinates(lineNode, "Start", landXmlUnit, projectUnits, ref startPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            // This is the end of the geometry built so far, or null before the first segment.
            Brimeto.Vce.Geometry.PolySeg.Node.Node lastNode = hAlignment.ComputePolySeg().LastNode;
            Distance lineLength;
            // Snap the start point to the end of the previous element when it is very close.
            if (lastNode != null)
            {
                Point3D lastPoint = lastNode.Point;
                // A plan gap below 0.005 is closed by taking the previous end exactly, so small
                // rounding in the file does not reach the continuity check in
                // InitializationSanity.
                if (Line2D.Length(ref startPoint, ref lastPoint) < 0.005) // Not sure it should be set in each different defaultUnits, but works for m, feet.
                {
                    startPoint = lastPoint;
                }
            }
            if (ReadCoordinates(lineNode, "End", landXmlUnit, projectUnits, ref endPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            // Lines of length 1E-8 or less are skipped silently, and the method still reports
            // success.
            lineLength = Line2D.Length2(ref startPoint, ref endPoint);

            if (lineLength > 1E-8)
            {
                // InitializationSanity either makes this point the reference location for the
                // first segment, or checks it against the previous end and returns that end.
                // Either way the new line starts exactly where the geometry stops.
                startPoint = InitializationSanity(hAlignment, startPoint);
                Vector3D lineVector = new Vector3D(ref startPoint, ref endPoint);
                lineLength = lineVector.Length2D;
                // The bearing comes from the azimuth of the start-to-end vector, and the length is
                // its plan length, so any Z difference is ignored.
                double northAzimuth = lineVector.Azimuth;
                hAlignment.AppendLine(Bearing.FromNorthAzimuth(northAzimuth), lineLength);
            }

            ressourceMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Reads the curve.
        /// </summary>
        /// <param name="hAlignment">The horizontal alignment.</param>
        /// <param name="curveNode">The curve node.</param>
        /// <param name="landXmlLinearUnit">The land XML linear unit.</param>
        /// <param name="landXmlAngularUnit">The land XML angular unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="ressourceMessage">The ressource message key.</param>
        /// <returns>Valid geometry or not</returns>
        private bool ReadCurve(
            HorizontalAlignment hAlignment,
            XElement curveNode,
            LinearType landXmlLinearUnit,
            AngularType landXmlAngularUnit,
            IUnits projectUnits, out string ressourceMessage)
        {
            // rot gives the turn side; any value other than left is treated as right.
            Direction direction = ToDirection(ReadDirectionAttribute(curveNode, "rot"));

            string cogoRef = string.Empty;
            if (ReadCoordinates(curveNode, "Start", landXmlLinearUnit, projectUnits, ref startPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            if (ReadCoordinates(curveNode, "Center", landXmlLinearUnit, projectUnits, ref centerPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            if (ReadCoordinates(curveNode, "End", landXmlLinearUnit, projectUnits, ref endPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            // v and w run from the center to the start and to the end, and the radius is the plan
            // length of v.
            Vector3D v = new Vector3D(ref centerPoint, ref startPoint);
            Vector3D w = new Vector3D(ref centerPoint, ref endPoint);

            // Rotating the radius vector 90° toward the turn side gives the tangent direction at
            // the start. Its azimuth becomes the arc's starting bearing.
            Vector3D init = new Vector3D(v.X, v.Y, v.Z);
            init.Rotate90(direction == Direction.Right ? Side.Right : Side.Left);
            double northAzimuth = init.Azimuth;

            ArcRadius vceArcRadius = v.Length2D;
            ArcDelta vceArcDelta;
            // When start and end coincide, the arc is either empty or a full circle. A radius of 0
            // gives an empty arc; otherwise delta decides, with an absolute value below π giving 0
            // and anything else 2π. Without delta, length is compared with the circumference:
            // radius 10 and length 40 (below 62.83) give 0, while length 63 gives 2π. With neither
            // attribute, a full circle is assumed.
            if (Point3D.IsDuplicate2D(ref startPoint, ref endPoint))
            {
                try
                {
                    if (vceArcRadius.Value == 0)
                    {
                        vceArcDelta = 0;
                    }
                    else
                    {
                        double angleXml = ReadAngleAttribute(curveNode, "delta", landXmlAngularUnit, projectUnits);
                        vceArcDelta = (Math.Abs(angleXml) < Math.PI) ? 0 : 2 * Math.PI;
                    }
                }
                catch (LandXmlReadingException)
                {
                    try
                    {
                        double length = ReadLengthAttribute(curveNode, "length", landXmlLinearUnit, projectUnits, 0);
                        vceArcDelta = (length < (2 * Math.PI * vceArcRadius.Value)) ? 0 : 2 * Math.PI;
                    }
                    catch (LandXmlReadingException)
                    {
                        vceArcDelta = 2 * Math.PI;
                    }
                }
            }
            else
            {
                // Otherwise delta is the included angle between v and w for a right turn, and its
                // complement to 2π for a left turn. Example: an included angle of 1.0 gives 1.0 to
                // the right and 2π - 1.0 ≈ 5.283 to the left.
                vceArcDelta = (direction == Direction.Right) ?
                                                 Vector3D.IncludedAngle(v, w) :
                                                 2 * Math.PI - Vector3D.IncludedAngle(v, w);
            }

            // A zero delta appends nothing but still counts as success. Before any arc is
            // appended, InitializationSanity checks that it joins the previous end and throws if
            // it does not.
            if (vceArcDelta.Value != 0)
            {
                InitializationSanity(hAlignment, startPoint);
                hAlignment.AppendArc(Bearing.FromNorthAzimuth(northAzimuth), vceArcRadius, vceArcDelta, direction);
            }

            ressourceMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Reads the spiral.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="spiralNode">The spiral node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="ressourceMessage">The ressource message key.</param>
        /// <returns>Valid geometry or not</returns>
        private bool ReadSpiral(
            ProfileView alignment,
            XElement spiralNode,
            LinearType landXmlUnit, IUnits projectUnits, out string ressourceMessage,
            MessageList<LogMessage> messages)
        {
            HorizontalAlignment hAlignment = alignment.HorizontalAlignment;
            SpiralSubType type;
            // An unreadable or unsupported spiType ends the read with the unsupported-spiral
            // message. The type is stored on the whole horizontal alignment, so the last spiral
            // read decides it.
            if (!ReadSpiralTypeAttribute(spiralNode, "spiType", out type))
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedSpiral");
                return false;
            }
            hAlignment.SpiralType = type;

            // The radii and length are converted to project units, and rot gives the turn side as
            // in ReadCurve.
            ArcRadius vceRadiusIn = ReadRadiusAttribute(spiralNode, "radiusStart", landXmlUnit, projectUnits);
            ArcRadius vceRadiusOut = ReadRadiusAttribute(spiralNode, "radiusEnd", landXmlUnit, projectUnits);
            Distance vceLength = ReadLengthAttribute(spiralNode, "length", landXmlUnit, projectUnits, 0);
            Direction vceDirection = ToDirection(ReadDirectionAttribute(spiralNode, "rot"));

            string cogoRef = string.Empty;
            // Start, PI and End are all required. The start tangent points from Start to PI, so
            // its azimuth is the initial bearing.
            if (ReadCoordinates(spiralNode, "Start", landXmlUnit, projectUnits, ref startPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            if (ReadCoordinates(spiralNode, "PI", landXmlUnit, projectUnits, ref piPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            if (ReadCoordinates(spiralNode, "End", landXmlUnit, projectUnits, ref endPoint, ref cogoRef, true) == 0)
            {
                ressourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                return false;
            }

            Vector3D v = new Vector3D(ref startPoint, ref piPoint);
            double northAzimuth = v.Azimuth;

            double testRelevant;
            Point3D testPoint = new Point3D();
            DegreeOfCurveProperties prop = hAlignment.CurveProperties;
            // PositionOnSpiral computes, in the spiral's own frame, the point reached after the
            // full length. Its distance from the origin is the chord these parameters produce.
            // testRelevant is a further output, used below when the end radius is infinite.
            Spiral.PositionOnSpiral(prop, type,
                             vceRadiusIn, vceRadiusOut, vceLength, vceLength,
                             out testRelevant, ref testPoint);

            // The chord actually given by the file. The parameters count as consistent when the
            // two chords agree within 0.0001.
            double minCorrectRadius = Line2D.Length(ref startPoint, ref endPoint);
            double testRadius = Math.Sqrt((testPoint.X * testPoint.X) + (testPoint.Y * testPoint.Y));

            //use scientific method until right, add friendly warning
            if (Math.Abs(minCorrectRadius - testRadius) > 0.0001)
            {
                // Otherwise the parameters are corrected by trial. adjuster is one five-hundredth
                // of the smaller radius: negative when the computed chord is too long, positive
                // and three times larger when it is too short. Example: radii 500 and infinity
                // give a step of -1, or +3 when the chord falls short. An infinite radius stays
                // infinite when the step is added.
                double minTestIn = vceRadiusIn;
                double minTestOut = vceRadiusOut;
                double length = vceLength;
                double adjuster = -Math.Min(minTestIn, minTestOut) / 500;
                if (testRadius < minCorrectRadius)
                {
                    adjuster = (-adjuster) * 3;
                }

                // At most 400 tries are made. The first 20 change the length by 0.0001 toward the
                // target chord, rechecking the direction each time; the rest shift both radii by
                // the fixed step. The chord is recomputed after every change.
                for (int adjAttempt = 0; adjAttempt < 400; adjAttempt++)
                {
                    if (adjAttempt < 20)
                    {
                        if (testRadius < minCorrectRadius)
                        {
                            length = length + 0.0001;
                        }
                        else //testRadius > minCorrectRadius
                        {
                            length = length - 0.0001;
                        }
                    }
                    else
                    {
                        minTestIn = minTestIn + adjuster;
                        minTestOut = minTestOut + adjuster;
                    }
                    Spiral.PositionOnSpiral(prop, type, minTestIn, minTestOut, length, length,
                    out testRelevant, ref testPoint);
                    testRadius = Math.Sqrt((testPoint.X * testPoint.X) + (testPoint.Y * testPoint.Y));
                    // On a match, a warning names the alignment and the station where this spiral
                    // starts (the current end, or 0 if empty). The corrected radii and length then
                    // replace the file's values.
                    if (Math.Abs(testRadius - minCorrectRadius) < 0.0001)
                    {
                        double station = 0;
                        Node lastNode =  hAlignment.ComputePolySeg().LastNode;
                        if (lastNode != null) station = lastNode.Station;
                        string stationStr = alignment.CoordinateSystemDefinition.FormatXDistance(station);
                        string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidSpiralGeometry");
                        warning = String.Format(warning, hAlignment.Name, stationStr);
                        messages.Add(new LogMessage(
                        LogMessage.ReportMessageType.Warning, warning, hAlignment.SerialNumber));
                        vceRadiusIn = minTestIn;
                        vceRadiusOut = minTestOut;
                        vceLength = length;

                        // The bearing is rebuilt from the file chord: the azimuth of Start to End
                        // plus the angle of the computed end point in the spiral frame, subtracted
                        // for a right turn and added for a left one. With an infinite end radius,
                        // that angle is first taken relative to testRelevant. If no try matches,
                        // the file values and the Start-to-PI bearing are kept, with no warning.
                        Vector3D v1 = new Vector3D(ref startPoint, ref endPoint);
                        Vector3D v0 = new Vector3D(testPoint.X, testPoint.Y);
                        double ang0 = v0.Angle;
                        if (Double.IsInfinity(minTestOut))
                        {
                            ang0 = testRelevant - ang0;
                        }
                        northAzimuth = v1.Azimuth + ang0 * (vceDirection == Direction.Right ? -1 : 1);
                        break;
                    }
                }
            }
            // Continuity with the previous segment is checked before appending. A spiral of length
            // 0.0001 or less appends nothing.
            InitializationSanity(hAlignment, startPoint);

            if (vceLength > 0.0001)
            {
                hAlignment.AppendSpiral(Bearing.FromNorthAzimuth(northAzimuth), vceLength,
                                        vceRadiusIn, vceRadiusOut, vceDirection);
            }

            ressourceMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Initialization sanity check
        /// </summary>
        /// <param name="hAlignment">The horizontal alignment.</param>
        /// <param name="startPoint">The start point.</param>
        private Point3D InitializationSanity(HorizontalAlignment hAlignment, Point3D startPoint)
        {
            // Before the first segment there is no last node. The start point then becomes the
            // alignment's reference location, taking Z from the current reference location when
            // the start is only 2D, and is returned unchanged.
            Brimeto.Vce.Geometry.PolySeg.Node.Node lastNode = hAlignment.ComputePolySeg().LastNode;
            Point3D p1, p2;
            if (lastNode == null)
            {
                p1 = startPoint;
                if (p1.Is2D)
                {
                    p2 = hAlignment.ReferenceLocation;
                    p1.Z = p2.Z;
                }
                hAlignment.ReferenceLocation = p1;
                return startPoint;
            }
            // Otherwise the start is compared with the end of the previous element, using
            // vector.Length2 against KSquareTolerance (0.000004, the square of 0.002). A larger
            // gap throws LandXmlReadingException, and Process then discards the whole alignment.
            Point3D pTo = lastNode.EndPoint;

            // The new element must start where the previous one ends.
            Vector3D vector = new Vector3D(ref startPoint, ref pTo);
            if (vector.Length2 > KSquareTolerance)
                throw new LandXmlReadingException();

            // Returning the previous end lets callers continue exactly from it, rather than from
            // the file's slightly different start.
            return pTo;
        }

        /// <summary>
        /// To the direction.
        /// </summary>
        /// <param name="dir">The dir.</param>
        /// <returns>The sign.</returns>
        private Direction ToDirection(DeflectionDir dir)
        {
            // Only Left maps to Left; every other value maps to Right.
            return dir == DeflectionDir.Left ? Direction.Left : Direction.Right;
        }

        /// <summary>
        /// Reads the coordinates.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="pointCode">The point code.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="point">The point.</param>
        /// <param name="cogoRef">The cogo ref.</param>
        /// <returns>The error code: 0 - No coordinate, 1 - 3D, 2 - 2D, 3 - Northing + Easting, 4 - Azimuth + Distance.</returns>
        private int ReadCoordinates(XElement node, String pointCode,
            LinearType landXmlUnit, IUnits projectUnits,
            ref Point3D point, ref String cogoRef, bool isRequired)
        {
            double y, x, z;
            // Delegates to the overload with separate outputs and copies them into the point
            // passed by ref. The caller's point, often one of the static scratch points, is
            // therefore overwritten even when the return code reports no coordinate.
            int errorCode = ReadCoordinates(node, pointCode, landXmlUnit, projectUnits, out y, out x, out z, ref cogoRef, isRequired);

            point.Y = y;
            point.X = x;
            point.Z = z;

            return errorCode;
        }

        /// <summary>
        /// Reads the cross sect.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="alignmentNode">The alignment node.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="dataBlock">The data block.</param>
        /// <param name="warningMessages">The warning messages.</param>
        private void ReadCrossSect(Project project,
            ProfileView alignment, XElement alignmentNode,
            LinearType landXmlUnit, IUnits projectUnits, RawDataBlock dataBlock, MessageList<LogMessage> warningMessages)
        {
            if (alignmentNode == null)
            {
                return;
            }

            // Every CrossSects element of the alignment contributes. One cross-section view and
            // one saved-data table serve all of them.
            List<XElement> crossSectSegmentsList = LandXmlEntityImporter.SelectNodes(alignmentNode, "CrossSects");

            bool first = true;
            Brimeto.Vce.Alignment.CrossSectionView csv = null;
            // savedData gathers, per layer ID, the stored sections that will form one surface
            // each. It is sorted by layer ID, which sets the order in which surfaces are created
            // below.
            SortedList<uint, LayersUsed> savedData = new SortedList<uint, LayersUsed>();

            // ************************************************************************************
            // SEARCH THROUGH CROSS SECTION SURFACES
            // ************************************************************************************
            foreach (XElement crossSectSegments in crossSectSegmentsList)
            {
                if (crossSectSegments.Name.LocalName == "CrossSects")
                {
                    // The view is created lazily on the first CrossSects, so alignments without
                    // cross sections get none. If creation fails, nothing is read at all.
                    if (first)
                    {
                        csv = alignment.Create_XS_View();
                        if (csv == null)
                        {
                            return;
                        }
                        first = false;
                        // Pause until everything loaded (performance boost)
                        csv.PauseGraphicsCache(true);
                    }
                    foreach (XElement csNode in LandXmlEntityImporter.SelectNodes(crossSectSegments, "CrossSect"))
                    {
                        // AdjustStation snaps the station to the alignment end when the two are
                        // within 0.001.
                        double station = ReadLengthAttribute(csNode, "sta", landXmlUnit, projectUnits, 0);

                        AdjustStation(alignment, ref station);

                        // remember layers of CrossSectionSurfaces
                        List<string> csLayers = new List<string>();

                        // iterator for CrossSectionSurfaces and DesignCrossSectionSurfaces
                        List<XElement> crossSectSurfs = csNode.Elements().ToList();
                        // Children are read in order, and both readers return true to stop. They
                        // stop on a reading error, or for design surfaces when there is no section
                        // to merge into; a CrossSectSurf read without error moves on to the next
                        // child. csLayers is fresh for each CrossSect, so Version1_1 can tell a
                        // repeated design-surface name at this station from the first. Other
                        // children are ignored.
                        foreach (XElement crossSectSurf in crossSectSurfs)
                        {
                            if (crossSectSurf.Name.LocalName == "CrossSectSurf")
                            {
                                if (!ReadCrossSection_Version1_0(
                                    project, alignment, 
                                    landXmlUnit, projectUnits, dataBlock, warningMessages, 
                                    csv, crossSectSurf, station, savedData))
                                {
                                    continue;
                                }
                                break;
                            }

                            // other nodes within CrossSect tag are skipped
                            if (crossSectSurf.Name.LocalName == "DesignCrossSectSurf" &&
                                ReadCrossSection_Version1_1(
                                    project, alignment,
                                    landXmlUnit, projectUnits, dataBlock, warningMessages, 
                                    csv, crossSectSurf, station, savedData, csLayers))
                            {
                                break;
                            }
                        }
                    } // end foreach CrossSect
                }
            } // end foreach crosssectSegments


            if (csv != null)
            {
                // resume display after loading
                csv.PauseGraphicsCache(false);
            }

            // ************************************************************************************
            // ADD SURFACES TO WORLDVIEW
            // ************************************************************************************
            var surfaceCount = savedData.Values.Count;
            // One Model3D is created per layer gathered above. Its classification follows the
            // state attribute (existing or proposed; any other value leaves the default). Its name
            // is the layer name made unique, and it takes the layer's stored sections as
            // influences.
            for (int i = 0; i < surfaceCount; i++)
            {
                // unpack saved data
                LayersUsed cs = savedData.Values.ToList()[i];

                // Create New Model
                WorldView worldView = alignment.GetSite() as WorldView;
                Model3D surface = worldView.Add(typeof(Model3D)) as Model3D;

                if (cs.State == "existing")
                {
                    surface.Classification = SurfaceClassification.Existing;
                }
                else if (cs.State == "proposed")
                {
                    surface.Classification = SurfaceClassification.Rehabilitate;
                }

                string surfaceName = cs.LayerName;

                //check for empty names
                if (surfaceName.Length == 0)
                {
                    surfaceName = "Surface";
                }

                dataBlock.RelatedObjects.Add(surface.SerialNumber);

                surface.Name = Model3D.GetUniqueName(surfaceName, surface, worldView);

                // For performance reasons, only associate alignment for small enough cross sections
                if ((alignment.HorizontalAlignment.Segments.Count < 200) && (cs.CrossSectionsSerialNos.Count < 500))
                {
                    // Example: 150 horizontal segments and 600 sections leave the surface unlinked
                    // from the alignment.
                    surface.AlignmentSerialNumber = alignment.SerialNumber;
                }

                // Append cross sections to model
                ICollectionOfEntities influenceList =
                  new SelectionCollection(new List<ISnapIn>(cs.CrossSectionsSerialNos));

                surface.AddInfluences(influenceList);

                // Each surface also gets a SurfaceCrossSection in the view that displays it. csv
                // is non-null here, because savedData only gains entries through readers that run
                // after the view was created.
                SurfaceCrossSection surfaceCrossSection = csv.Add(typeof(SurfaceCrossSection)) as SurfaceCrossSection;
                surfaceCrossSection.SurfaceSerialNumber = surface.SerialNumber;
                dataBlock.RelatedObjects.Add(surfaceCrossSection.SerialNumber);
            }
        }

        /// <summary>
        /// One CrossSectPnt with its raw coordinates, its code (empty when absent), its reference,
        /// and the derived offset and elevation. The constructor advances the caller's running
        /// offset and elevation, so points must be created in file order.
        /// </summary>
        class CrossSectPntData
        {
            public XElement pntNode;
            public string pntCode;
            public double coord1;
            public double coord2;
            public string refPnt;
            public CrossSectPntData(
                Project project, XElement _pntNode, double _coord1, double _coord2, string _refPnt, ref double _cumulativeOffset, ref double _cumulativeElevation)
            {
                this.pntNode = _pntNode;
                this.pntCode = LandXmlEntityImporter.ReadTextAttribute(pntNode, "code", false) ?? String.Empty;
                this.coord1 = _coord1;
                this.coord2 = _coord2;
                this.refPnt = _refPnt;

                // In slope-distance format, coord1 is a grade in percent, converted to an angle,
                // and coord2 is a distance along that grade from the previous point. Example:
                // previous point (2, 50), a grade giving 0.5 rad and distance 10 give offset 2 +
                // 8.776 = 10.776 and elevation 50 + 4.794 = 54.794. A distance of -10 moves the
                // offset to -6.776, but through Math.Abs it still raises elevation by 4.794.
                if (LandXmlEntityImporter.ReadTextAttribute(pntNode, "dataFormat", false) ==  "Slope Distance")
                {
                    double slopeAzimuth = (project.Units.VerticalAngle as Brimeto.Vce.Units.VerticalAngle).Convert(
                            VerticalAngleType.Percent, this.coord1, VerticalAngleType.Angle);
                    offset = Math.Cos(slopeAzimuth) * this.coord2 + _cumulativeOffset;
                    elevation = Math.Sin(slopeAzimuth) * Math.Abs(this.coord2) + _cumulativeElevation;
                    _cumulativeOffset = offset;
                    _cumulativeElevation = elevation;
                }
                else
                {
                    // Otherwise coord1 and coord2 are the offset and elevation directly. They also
                    // become the new base for a following slope-distance point.
                    this.offset = this.coord1;
                    this.elevation = this.coord2;
                    _cumulativeOffset = this.offset;
                    _cumulativeElevation = this.elevation;
                }
            }
                public double offset;
                public double elevation;
        }

        /// <summary>
        /// for internal saving in surface-factory "ReadCrossSect"
        /// </summary>
        private class LayersUsed
        {
            /// <summary>
            /// LayerName names the surface and State sets its classification.
            /// CrossSectionsSerialNos holds the StoredCrossSection objects themselves, which are
            /// later passed as the surface's influences. The design flag and the necessity and
            /// visibility flags are set by the two readers.
            /// </summary>
            public string LayerName { get; set; }
            public string State { get; set; }
            public bool byDesignSurf { get; set; }
            public bool SurfaceNecessity { get; set; }
            public bool SurfaceVisibility { get; set; }
            public List<ISnapIn> CrossSectionsSerialNos { get; set; }
        }

        /// <summary>
        /// Common processor for CrossSectSurf and DesignCrossSect
        /// </summary>
        private bool ReadCrossSection_Version1_0(
            Project project, ProfileView alignment, 
            LinearType landXmlUnit, IUnits projectUnits, 
            RawDataBlock dataBlock, MessageList<LogMessage> warningMessages, CrossSectionView csv, 
            XElement surf, double station, 
            SortedList<uint, LayersUsed> savedData)
        {
            // Returns true to make the caller stop reading further surfaces in this CrossSect,
            // which happens on a missing name or a reading error. Returns false after a normal
            // read.
            String name = null;
            try
            {
                name = LandXmlEntityImporter.ReadTextAttribute(surf, "name", true);
            }
            catch (LandXmlReadingException)
            {
                // A missing name logs the profile-name warning and stops.
                string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidProfileFormat_NoProfileName");
                warning = String.Format(warning, alignment.HorizontalAlignment.Name);
                warningMessages.Add(new LogMessage(
                    LogMessage.ReportMessageType.Warning, warning, alignment.SerialNumber));
                return true;
            }
            
            // unknown layer "0"
            if (name == null || name.Length == 0)
            {
                name = "LandXML";
            }

            // has the Layer been used already?
            uint layerID = LandXmlEntityImporter.GetLayerID(name, project);
            // need to make a new surface?
            StoredCrossSection csParent;
            // First time this layer is seen: a new native-elevation section is created at this
            // station, along with a new LayersUsed entry keyed by the layer ID.
            if (!savedData.ContainsKey(layerID))
            {
                csParent = csv.Add(typeof(StoredCrossSection)) as StoredCrossSection;
                csParent.Station = station;
                csParent.Layer = LandXmlEntityImporter.GetLayerID(name, project);
                csParent.ElevationType = StoredCrossSection.TypeOfElevation.Native;
                LayersUsed parentData = new LayersUsed();

                parentData.LayerName = name;
                parentData.State = LandXmlEntityImporter.ReadTextAttribute(surf, "state", false);
                parentData.byDesignSurf = false;
                parentData.SurfaceNecessity = true;
                parentData.SurfaceVisibility = true;
                parentData.CrossSectionsSerialNos = new List<ISnapIn>();
                savedData.Add(csParent.Layer, parentData);
                parentData.CrossSectionsSerialNos.Add(csParent);
            }
            else
            {
                // For a layer seen before, its last section is reused when that section's station
                // is within 0.0002, so several surfaces of one layer at one station join a single
                // section. Otherwise a new section is added to the layer.
                int layerIndex = savedData.Keys.ToList().IndexOf(layerID);
                LayersUsed parentData = savedData.Values.ToList()[layerIndex];
                // find last node and check if its station is the same?
                int csCounter = parentData.CrossSectionsSerialNos.Count;
                if (csCounter > 0 && 
                    Math.Abs(((StoredCrossSection)parentData.CrossSectionsSerialNos[csCounter - 1]).Station - station) < 0.0002)
                {
                    csParent = (StoredCrossSection)parentData.CrossSectionsSerialNos[csCounter - 1];
                }
                else
                {
                    // add a new CrossSection to an existing surface
                    csParent = csv.Add(typeof(StoredCrossSection)) as StoredCrossSection;
                    csParent.Station = station;
                    try
                    {
                        csParent.Layer = LandXmlEntityImporter.GetLayerID(name, project);
                    }
                    catch (Exception)
                    {
                    }

                    csParent.ElevationType = StoredCrossSection.TypeOfElevation.Native;
                    parentData.CrossSectionsSerialNos.Add(csParent);
                }
            }

            // mark cs parent that it is part of the import
            if (!dataBlock.RelatedObjects.Contains(csParent.SerialNumber))
            {
                dataBlock.RelatedObjects.Add(csParent.SerialNumber);
            }

            // Children are read in order. Because X and Y are swapped below, a file point (a, b)
            // is stored as X = b, Y = a.
            XElement element = surf.Elements().FirstOrDefault();
            try
            {
                while (element != null)
                {
                    switch (element.Name.LocalName)
                    {
                        case "PntList2D":
                            // create a collection of  points
                            Point3D[] pnts = this.ReadPntList2DNode(
                                element, landXmlUnit, projectUnits, true);

                            // New points continue after the section's existing nodes. A closing
                            // point equal to the first point is dropped when the list has more
                            // than two points.
                            int startNode = csParent.Count;
                            int endNode = pnts.Length;
                            //remove duplicate last element created by landxml (equal to first) (LandXML standards pp.48)
                            if (endNode > 2 && Point3D.IsDuplicate2D(ref pnts[0], ref pnts[endNode - 1]))
                            {
                                endNode--;
                            }

                            for (int i = 0; i < endNode; i++)
                            {
                                StoredCrossSection.CrossSectionNode crossSectNode = new StoredCrossSection.CrossSectionNode();

                                //XY are stored in opposite order in a cross section
                                crossSectNode.X = pnts[i].Y; 
                                crossSectNode.Y = pnts[i].X;
                                
                                // When appending to a section that already has nodes, the first
                                // new point either overwrites an equal last node (startNode moves
                                // back one) or is hidden to break the line between the two runs.
                                // lastPnt is swapped back so it compares in file orientation.
                                // Example: 4 existing nodes and a first new point equal to node 3
                                // mean writing starts at index 3, with the rest following at 4, 5
                                // and so on.
                                if (i == 0 && startNode != 0)
                                {
                                    Point3D lastPnt = new Point3D(csParent[startNode - 1].Y, csParent[startNode - 1].X);
                                    if (Point3D.IsDuplicate2D(ref pnts[0], ref lastPnt))
                                    {
                                        //mark last and overwrite
                                        startNode--;
                                    }
                                    else
                                    {
                                        //create a break point that is not stored in the xs, so invisible.
                                        crossSectNode.Hidden = true;
                                    }
                                }

                                csParent[i + startNode] = crossSectNode;
                            } //endfor storing of nodes to XSection
                            break;

                        case "Feature":
                            if (element.Attributes().Count() > 0)
                            {
                                for (int k = 0; k < element.Attributes().Count(); k++)
                                {
                                    XAttribute att = element.Attributes().ToList()[k];
                                    // RR Vertex Name: names from the comma list are given to nodes
                                    // 0, 1, and so on, in order, as far as both counts reach.
                                    // Surplus names or surplus nodes are left alone.
                                    if (att.Name == "code" && att.Value == "RR Vertex Name")
                                    {
                                        // combine every value of the NODE together to Names
                                        string[] allNames = element.Value.Trim().Split(",".ToCharArray(),
                                            StringSplitOptions.RemoveEmptyEntries);
                                        int nameCount = Math.Min(csParent.Count, allNames.Length);
                                        for (int j = 0; j < nameCount; j++)
                                        {
                                            var pnt = csParent[j];
                                            pnt.Name = allNames[j];
                                            csParent[j] = pnt;
                                        }
                                    }
                                    else if (att.Name == "code" && 
                                        String.Compare(att.Value, "PointCode", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        // read all nodes of PNTCodes  -> saved within name
                                        XElement pntFeature = element.Elements().FirstOrDefault();
                                        // PointCode: each Property with exactly two attributes,
                                        // label "feature" and then value, names the next node.
                                        // Once the nodes run out, every further name lands on the
                                        // last node.
                                        int csCounter = 0;
                                        while (pntFeature != null)
                                        {
                                            if (pntFeature.Name.LocalName != "Property" || pntFeature.Attributes().Count() != 2)
                                            {
                                                pntFeature = pntFeature.ElementsAfterSelf().FirstOrDefault();
                                            }
                                            else
                                            {
                                                XAttribute pntAtt0 = pntFeature.Attributes().ToList()[0];
                                                XAttribute pntAtt1 = pntFeature.Attributes().ToList()[1];
                                                if (pntAtt0.Name == "label" && 
                                                    String.Compare(pntAtt0.Value, "feature", StringComparison.OrdinalIgnoreCase) == 0
                                                    && pntAtt1.Name == "value")
                                                {
                                                    int nodeIndex = Math.Min(csCounter, csParent.Count - 1);
                                                    var pnt = csParent[nodeIndex];
                                                    pnt.Name = pntAtt1.Value;
                                                    csParent[nodeIndex] = pnt;
                                                    csCounter++;
                                                }
                                                pntFeature = pntFeature.ElementsAfterSelf().FirstOrDefault();
                                            }
                                        }
                                    }
                                }
                            }
                            //Standards (page 48, 14. dec 2008) allows possibility to code a point within a text description
                            //If this text description is available, we try to parse it.
                            else
                            {
                                // A Feature without attributes may list names as comma-separated
                                // text. They are applied only when their count equals the node
                                // count, so "A,B,C" names three nodes but does nothing on four.
                                string val = element.Value;
                                if (val != null && val.Length > 0)
                                {
                                    string[] words = val.Trim().Split(",".ToCharArray(), 
                                        StringSplitOptions.RemoveEmptyEntries);
                                    int nodeCount = csParent.Count;
                                    if (nodeCount == words.Length)
                                    {
                                        for (int k = 0; k < nodeCount; k++)
                                        {
                                            var pnt = csParent[k];
                                            pnt.Name = words[k];
                                            csParent[k] = pnt;
                                        }
                                    }
                                }
                            }
                            break;

                        default:
                            // unsupported element: stop reading this surface
                            element = surf.Elements().Last();
                            break;
                    }
                    element = element.ElementsAfterSelf().FirstOrDefault();
                }
            }
            catch (LandXmlEntityImporter.LandXmlReadingException)
            {
                // A reading error logs a warning with the surface name, the formatted station and
                // the alignment name, then returns true to stop the caller.
                string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidCrossSectionFormat");
                string stationStr = alignment.CoordinateSystemDefinition.FormatXDistance(station);
                warning = String.Format(warning, name, stationStr, alignment.HorizontalAlignment.Name);
                warningMessages.Add(new LogMessage(
                    LogMessage.ReportMessageType.Warning, warning, alignment.SerialNumber));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the cross sectional points coordinate data.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="surf">The surface</param>
        /// <param name="cumulativeOffset">The cumulative offset.</param>
        /// <returns>Array of cross section points coordinat data</returns>
        private CrossSectPntData[] GetCrossSectPntData(
            Project project, LinearType landXmlUnit, IUnits projectUnits,
            XElement surf, ref double cumulativeOffset)
        {
            // Only CrossSectPnt children are read, in order, and only those for which
            // ReadCoordinates returns 2; others are skipped silently. Elevation accumulation
            // restarts at 0 for each surface, while the offset total is shared with the caller
            // through ref.
            List<CrossSectPntData> result = new List<CrossSectPntData>();
            double cumulativeElevation = 0;
            XElement element = surf.Elements().FirstOrDefault();

            while (element != null)
            {
                if (element.Name.LocalName != "CrossSectPnt")
                {
                    element = element.ElementsAfterSelf().FirstOrDefault();
                    continue;
                }

                double x, y, z;
                string cogo = null;
                if (this.ReadCoordinates(element, landXmlUnit, projectUnits, out x, out y, out z, ref cogo) != 2)
                {
                    element = element.ElementsAfterSelf().FirstOrDefault();
                    continue;
                }

                result.Add(new CrossSectPntData(project, element, x, y, cogo, ref cumulativeOffset, ref cumulativeElevation));
                element = element.ElementsAfterSelf().FirstOrDefault();
            }

            return result.ToArray();
        }

        /// <summary>
        /// Adjust the station so that it exactly matches the last node of the horizontal alignment, if is is pretty darn close.
        /// </summary>
        /// <param name="alignment">The alignment</param>
        /// <param name="station">The station.</param>
        private void AdjustStation(ProfileView alignment, ref double station)
        {
            if (alignment == null)
            {
                return;
            }

            Brimeto.Vce.Geometry.PolySeg.PolySeg polySeg = alignment.HorizontalAlignment.ComputePolySeg();
            if (polySeg == null || polySeg.LastNode == null)
            {
                return;
            }

            // Example: an alignment ending at 1250.000 and a section at 1249.9995 gives 1250.000,
            // while 1249.998 stays as read.
            double stationLimit = polySeg.LastNode.Station;

            if (Math.Abs(stationLimit - station) < 0.001)
            {
                station = stationLimit;
            }
        }

        /// <summary>
        /// Processes the cross section.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="landXmlUnit">The land XML unit.</param>
        /// <param name="projectUnits">The project units.</param>
        /// <param name="dataBlock">The data block.</param>
        /// <param name="warningMessages">The warning messages.</param>
        /// <param name="csv">The cross section view.</param>
        /// <param name="surf">The surface.</param>
        /// <param name="station">The station.</param>
        /// <param name="savedData">The saved data.</param>
        /// <param name="csLayers">The cross section layers.</param>
        private bool ReadCrossSection_Version1_1(
            Project project, ProfileView alignment,
            LinearType landXmlUnit, IUnits projectUnits, RawDataBlock dataBlock, MessageList<LogMessage> warningMessages,
            CrossSectionView csv,
            XElement surf,
            double station,
            SortedList<uint, LayersUsed> savedData, List<String> csLayers)
        {
            // Unlike Version1_0, the name is optional here and defaults to LandXML.
            String name = LandXmlEntityImporter.ReadTextAttribute(surf, "name", false);

            // unknown layer "0"
            if (name == null || name.Length == 0)
            {
                name = "LandXML";
            }

            String sideAttribute = LandXmlEntityImporter.ReadTextAttribute(surf, "side", false);
            // side="left" mirrors positive offsets to the left and makes points go in at the front
            // of the section. Any other or missing value keeps them on the right.
            bool hasNonNegativeOffset = true;
            if (sideAttribute == "left")
            {
                hasNonNegativeOffset = false;
            }

            var layerID = LandXmlEntityImporter.GetLayerID(name, project);

            bool clone = false;
            StoredCrossSection csParent;
            //check if there is a cross section with layerID@station
            if (csLayers.Contains(name))
            {
                // other surface with this name attribute using the same layerId
                csParent = null;
                // A name already met in this CrossSect merges into the section in the view with
                // the same layer and a station within 0.0001. If there is none, the method returns
                // true without a warning and the caller stops.
                foreach (ISnapIn entity in csv)
                {
                    StoredCrossSection candidate = entity as StoredCrossSection;
                    if (candidate != null && candidate.Layer == layerID
                        && Math.Abs(station - candidate.Station) < 0.0001)
                    {
                        csParent = candidate;
                        break;
                    }
                }

                if (csParent == null)
                {
                    return true;
                }

                clone = true;
            }
            else
            {
                // must be first surface with this name attribute and layerId
                csLayers.Add(name);

                // A first occurrence in this CrossSect always creates a new datum-elevation
                // section, even if the layer already has one from another CrossSect. The section
                // joins the layer's list in savedData, and a newly created layer entry gets
                // SurfaceVisibility false.
                csParent = csv.Add(typeof(StoredCrossSection)) as StoredCrossSection;
                csParent.Station = station;
                try
                {
                    csParent.Layer = LandXmlEntityImporter.GetLayerID(name, project);
                }
                catch (Exception)
                {
                }

                csParent.ElevationType = StoredCrossSection.TypeOfElevation.Datum;

                LayersUsed parentData;
                if (!savedData.ContainsKey(csParent.Layer))
                {
                    parentData = new LayersUsed();
                    parentData.LayerName = name;
                    parentData.byDesignSurf = true;
                    parentData.State = LandXmlEntityImporter.ReadTextAttribute(surf, "state", false);
                    parentData.CrossSectionsSerialNos = new List<ISnapIn>();
                    parentData.SurfaceNecessity = true;
                    parentData.SurfaceVisibility = false;

                    savedData.Add(csParent.Layer, parentData);
                }
                else
                {
                    int layerIndex = savedData.Keys.ToList().IndexOf(csParent.Layer);
                    parentData = savedData.Values.ToList()[layerIndex];
                }

                parentData.CrossSectionsSerialNos.Add(csParent);

                if (!dataBlock.RelatedObjects.Contains(csParent.SerialNumber))
                {
                    dataBlock.RelatedObjects.Add(csParent.SerialNumber);
                }
            }



            //Next pass parsing of the section
            try
            {
                // Point offsets accumulate from 0 for this surface.
                double cumulativeOffset = 0;
                var pntData = this.GetCrossSectPntData(project, landXmlUnit, projectUnits, surf, ref cumulativeOffset);

                bool isFirst = true;
                bool insertAtFrontOfList = !hasNonNegativeOffset;
                foreach (CrossSectPntData pnt in pntData)
                {
                    StoredCrossSection.CrossSectionNode pntElement = new StoredCrossSection.CrossSectionNode();
              
                    // Positive offsets are negated on the left side; zero and negative ones are
                    // kept as they are. Example on the left: 1, 2 and 3 become -1, -2 and -3, and
                    // since each is inserted at index 0 they end up ordered -3, -2, -1.
                    if (pnt.offset > 0)
                    {
                        pntElement.X = hasNonNegativeOffset ? pnt.offset : -pnt.offset;
                    }
                    else
                    {
                        pntElement.X = pnt.offset;
                    }
                    pntElement.Y = pnt.elevation;
                    pntElement.Name = pnt.pntCode;

                    int count = csParent.Count;

                    // check continuity
                    if (clone && count > 0 && isFirst)
                    {
                        // Only the first point of a merged surface is checked against the existing
                        // section. If it equals the first node within 0.0001, it is skipped and
                        // later points go in at the front. If it equals the last node, it is
                        // skipped, lending its code when that node has no name, and later points
                        // keep the side's order. Otherwise a hidden node breaks the line: the old
                        // first node when inserting at the front, or the new point when appending.
                        isFirst = false;
                        const double DoubleTolerance = 0.0001; //1/10th of a millimeter is (hopefully) enough range for coordinate rounding

                        //breaking point @ begin of block
                        if (Math.Abs((pntElement.X - csParent[0].X)) < DoubleTolerance
                            && Math.Abs((pntElement.Y - csParent[0].Y)) < DoubleTolerance)
                        {
                            insertAtFrontOfList = true;
                            continue;
                        }

                        //breaking point @ end of block - just overwrite name - could be first/last point of CrossSect Node
                        else if (Math.Abs(pntElement.X - csParent[count - 1].X) < DoubleTolerance
                            && Math.Abs(pntElement.Y - csParent[count - 1].Y) < DoubleTolerance)
                        {
                            if (String.IsNullOrEmpty(csParent[count - 1].Name) && !String.IsNullOrEmpty(pnt.pntCode))
                            {
                                csParent[count - 1].Name = pntElement.Name;
                            }
                            continue;
                        }

                        //if not ... we need to create a break point
                        else
                        {
                            if (insertAtFrontOfList)
                            {
                                csParent[0].Hidden = true; //set previous storage Item as invisible
                            }
                            else
                            {
                                pntElement.Hidden = true;
                            }

                            if (insertAtFrontOfList)
                            {
                                csParent.InsertNode(pntElement, 0);
                            }
                            else
                            {
                                csParent.AddNode(pntElement);
                            }

                        }
                    }
                    else
                    {
                        // Every other point goes in at the front or at the back, according to
                        // insertAtFrontOfList.
                        if (insertAtFrontOfList)
                        {
                            csParent.InsertNode(pntElement, 0);
                        }
                        else
                        {
                            csParent.AddNode(pntElement);
                        }
                    }
                } //end foreach pntdata
            }

            catch (LandXmlEntityImporter.LandXmlReadingException)
            {
                // A reading error logs a warning with the station formatted by the world view's
                // coordinate definition, then returns true to stop the caller.
                string warning = AssemblyContext.GetResourceString("LandXml.Import.Alignment.InvalidCrossSectionFormat");
                string stationStr = ((WorldView.CoordinateDefinition)(project.GetMemberContainer(MandatoryContainers.WorldView) as WorldView).CoordinateSystemDefinition).FormatStation(station, alignment);
                warning = String.Format(warning, name, stationStr, alignment.HorizontalAlignment.Name);
                warningMessages.Add(new LogMessage(
                    LogMessage.ReportMessageType.Warning, warning, alignment.SerialNumber));
                return true;
            }
            return false;
        }
    }
}
