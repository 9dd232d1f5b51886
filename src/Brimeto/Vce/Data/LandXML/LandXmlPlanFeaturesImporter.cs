/*
 * Imports LandXML PlanFeatures as Linestring objects in the project's Alignments container, and
 * resolves referenced point names against the stations of the associated raw data block.
 * PreProcess runs first. It wraps each PlanFeatures node that has PlanFeature children in a
 * LandXmlPlanFeaturesBlock and adds it to the file info. Process then builds a name-to-point
 * lookup from the raw data and creates one Linestring per PlanFeature. ReadCoordGeom walks that
 * feature's CoordGeom children in document order and hands Line, Curve and IrregularLine elements
 * to readers that append segments. A LandXmlReadingException thrown while reading a feature
 * discards that Linestring and logs an error, other exceptions propagate, and a summary count
 * message ends the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Brimeto.Data.Interface;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Coordinates;
using Brimeto.Vce.Coordinates.CoordinateSystemDefinition;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Interfaces.Units;

namespace Brimeto.Vce.Data.LandXML
{
    /// <summary>
    /// Process only handles blocks that PreProcess added to the file info, so PreProcess must run
    /// before Process.
    /// </summary>
    [Guid("0E31CA60-5F34-44AC-9911-6102A0B833B5")]
    [LandXmlEntityImporter]
    public class LandXmlPlanFeaturesImporter : LandXmlEntityImporter
    {
        /// <summary>
        /// Returns true unconditionally, because Process reads stations and points from
        /// fileInfo.AssociatedRawDataBlock.
        /// </summary>
        public override bool ProcessAfterRawData
        {
            get
            {
                return true;
            }
        }
        public override void PreProcess(LandXmlPreProcessedImport preProcImport)
        {
            var fileInfo = preProcImport.FileInfo;
            // Looks up PlanFeatures nodes under the root LandXML node; a null result means nothing
            // is queued.
            var planFeatures = SelectNodes(fileInfo.LandXmlNode, "PlanFeatures");
            if (planFeatures == null)
            {
                return;
            }

            foreach(var planFeature in planFeatures)
            {
                // PlanFeatures nodes without any PlanFeature child are skipped, so this method
                // never queues an empty block.
                if(HasNodes(planFeature, "PlanFeature"))
                {
                    fileInfo.Add(new LandXmlPlanFeaturesBlock(planFeature));
                }
            }
        }

        /// <summary>
        /// Implements ILandXmlEntityImporter::Process().
        /// </summary>
        public override LandXmlProcessedInfo Process(LandXmlFileInfo<ILandXmlBlock> fileInfo)
        {
            // The concrete Project is needed for GetMemberContainer and for the Project parameters
            // of the readers below.
            Project project = (Project)fileInfo.Project;
            LandXmlProcessedInfo processedInfo = new LandXmlProcessedInfo(project);
            // Counts stations whose PointID repeats an earlier one; only the first station with a
            // given name enters the lookup.
            int duplicateFlagCount = 0;

            // gather all point names (and indexes to PObjects) known from the raw data for later comparison
            Dictionary<string, PointData> pointNames = new Dictionary<string, PointData>();
            // Fills the lookup from the raw data stations.
            foreach(ISnapIn item in fileInfo.AssociatedRawDataBlock.Stations)
            {
                // Only RDStationBase stations supply a PointID; other snap-ins in Stations are
                // ignored.
                if(item is RDStationBase)
                {
                    string name = ((RDStationBase)item).PointID;
                    if (pointNames.ContainsKey(name))
                    {
                        duplicateFlagCount++;
                        continue;
                    }
                    // Each entry keeps the point's position, which curve centers and named ends
                    // use, and its serial number, which IPointIdLocation.LocationSerialNumber
                    // uses.
                    Point p = fileInfo.AssociatedRawDataBlock.Container.FindPoint(item as RDStationBase);
                    pointNames.Add(name, new PointData(p.Position, ((SnapInTransact)p).SerialNumber));
                }
            }

            LinearType landXmlLinearUnit = fileInfo.LinearUnit;
            IUnits projectUnits = fileInfo.Project.Units;

            bool readSomePlanFeatures = false;
            int importedPlanFeatures = 0;
            int notImportedPlanFeatures = 0;
            // Iterates every block in the file, but only LandXmlPlanFeaturesBlock instances are
            // handled; blocks of other kinds pass through untouched.
            foreach (ILandXmlBlock block in fileInfo)
            {
                if(block is LandXmlPlanFeaturesBlock)
                {
                    readSomePlanFeatures = true;
                    List<XElement> planFeatures = SelectNodes(block.Node, "PlanFeature");

                    if (planFeatures != null)
                    {
                        foreach (XElement planFeature in planFeatures)
                        {
                            //Create Linestring
                            ISnapIn container = project.GetMemberContainer(MandatoryContainers.Alignments);
                            // Each PlanFeature gets its own Linestring, added to the Alignments
                            // container before reading, so that a failed read can remove it again
                            // by serial number.
                            ISnapIn snapIn = container.Add(typeof(Linestring));
                            Linestring lnstr = (Linestring)snapIn;

                            // The new serial is recorded as related to the raw data block unless
                            // it is already listed.
                            if (!fileInfo.AssociatedRawDataBlock.RelatedObjects.Contains(snapIn.SerialNumber))
                            {
                                fileInfo.AssociatedRawDataBlock.RelatedObjects.Add(snapIn.SerialNumber);
                            }
                            // Readers set resourceMessage just before throwing, so the catch block
                            // can put a specific reason into the error text; it stays null when a
                            // failure sets none.
                            string resourceMessage = null;
                            try
                            {
                                //If has name store value
                                string name = ReadTextAttribute(planFeature, "name", false);
                                // The name attribute is optional; without it the Linestring keeps
                                // the name it was created with.
                                if (name != null)
                                {
                                    lnstr.Name = name;
                                }

                                //Read Coord Geom
                                ReadCoordGeom(lnstr, planFeature, landXmlLinearUnit, project, projectUnits, fileInfo, pointNames, ref resourceMessage);
                                // This also counts a feature as imported when ReadCoordGeom
                                // returned early because there was no CoordGeom, which leaves an
                                // empty Linestring.
                                importedPlanFeatures++;
                            }
                            catch (Exception e)
                            {
                                notImportedPlanFeatures++;
                                // The name is captured first because the Linestring is removed
                                // from the container on the next line.
                                string lineName = lnstr.Name;
                                container.Remove(snapIn.SerialNumber);
                                snapIn = null;

                                // Only LandXmlReadingException counts as a per-feature failure. It
                                // is logged as an error naming the Linestring, and the loop moves
                                // to the next PlanFeature. Any other exception is rethrown after
                                // the Linestring was removed, and that ends the whole Process
                                // call.
                                if(e is LandXmlReadingException)
                                {
                                    // Combines the exception, the InvalidFormat text with the
                                    // Linestring name as its argument, and the reader's
                                    // resourceMessage.
                                    var message = FormatExceptionMessage(e as LandXmlReadingException, AssemblyContext.GetResourceString("LandXml.Import.PlanFeature.InvalidFormat"), resourceMessage, new object[] { lineName, });
                                    processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            } 
                        }
                    }
                    // The block is marked processed once all its PlanFeatures were attempted,
                    // whether or not some failed.
                    block.SetProcessed();
                }
            }
            // The summary is logged only if at least one PlanFeatures block existed. For example,
            // 4 imported and 1 failed gives the ImportedCount text for 4, a space, then the
            // NotImportedCount text for 1. With 0 failures the second part is left out.
            if (readSomePlanFeatures)
            {
                string message = string.Format(AssemblyContext.GetResourceString("LandXml.Import.PlanFeature.ImportedCount"), importedPlanFeatures);
                if (notImportedPlanFeatures > 0)
                    message += " " + string.Format(AssemblyContext.GetResourceString("LandXml.Import.PlanFeature.NotImportedCount"), notImportedPlanFeatures);
                processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, message, 0));
            }

            return processedInfo;
        }

        /// <summary>
        /// A utility function to create a Linestring based on CoordGeom.
        /// </summary>
        private void ReadCoordGeom(Linestring line, XElement planFeatureNode, LinearType landXmlLinearUnit, Project project, IUnits projectUnits, LandXmlFileInfo<ILandXmlBlock> fileInfo, Dictionary<string, PointData> pointNames, ref string resourceMessage)
        {
           // A PlanFeature without CoordGeom returns here without adding elements and without an
           // error.
           List<XElement> coordGeom = SelectNodes(planFeatureNode, "CoordGeom");
           if (coordGeom == null || coordGeom.Count == 0)
           {
                return;
           }

           foreach(XElement currentCoordGeom in coordGeom)
           {
                // Walks the CoordGeom's child elements one sibling at a time in document order, so
                // segments are appended in the order they appear.
                XElement element = currentCoordGeom.Elements().FirstOrDefault();
                element = currentCoordGeom.Elements().FirstOrDefault();

                while (element != null)
                {
                    switch (element.Name.LocalName)
                    {
                        // Feature groupings carry no geometry here and are skipped.
                        case "Feature": // Description of an abstract grouping of points, lines or curves.           										
                            break;
                        case "#comment":
                            break;
                        case "Line":
                            ReadLine(line, element, fileInfo, landXmlLinearUnit, project, projectUnits, pointNames, ref resourceMessage);
                            break;
                        case "Curve":
                            ReadCurve(line, element, fileInfo, landXmlLinearUnit, project, projectUnits, pointNames, ref resourceMessage);
                            break;
                        case "IrregularLine":
                            ReadIrregularLine(line, element, fileInfo, landXmlLinearUnit, project, projectUnits, pointNames, ref resourceMessage);
                            break;
                        // Any other child element name aborts the whole PlanFeature with the
                        // unsupported COGO message.
                        default:
                            resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Parcel.UnsupportedCOGO");
                            throw new LandXmlReadingException();
                    }
                    element = element.ElementsAfterSelf().FirstOrDefault();
                }

                // if no elements were created, throw an exception  
                if (line.GetElements().Count == 0)
                {
                    // The count covers elements appended by earlier CoordGeom nodes too. Only an
                    // empty Linestring at this point fails, so a later CoordGeom that adds nothing
                    // does not throw once an earlier one added elements.
                    resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Parcel.UnsupportedCOGO");
                    throw new LandXmlReadingException();
                }
            }
        }

        /// <summary>
        /// Reads a curvature.
        /// </summary>
        private void ReadCurve(Linestring line, XElement curveNode, LandXmlFileInfo<ILandXmlBlock> fileInfo, LinearType landXmlLinearUnit, Project project, IUnits projectUnits, Dictionary<string, PointData> pointNames, ref string resourceMessage)
        {
            // Only Left maps to a left arc below; every other value of rot becomes Right.
            DeflectionDir rot = ReadDirectionAttribute(curveNode, "rot");
            string PointId = string.Empty;
            IElement element;
            Point3D end = new Point3D();
            Point3D start = new Point3D();
            Point3D center = new Point3D();

            // Start
            if (line.GetElements().Count == 0)
            {
                // Start is read only for the first piece of the Linestring; later curves skip it.
                // A return of 0 is treated as a point given by name in PointId, and any other
                // value as coordinates in start. Either way the start becomes a straight segment
                // element.
                if(ReadCoordinates(curveNode, "Start", fileInfo, project, landXmlLinearUnit, projectUnits, ref start, ref PointId, true) == 0)
                {
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                    if (pointNames.ContainsKey(PointId))
                    {
                        ((IPointIdLocation)element).LocationSerialNumber = pointNames[PointId].Serial;
                    }
                    else
                    {
                        resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Parcel.UnsupportedCOGO");
                        throw new LandXmlReadingException();
                    }
                }               
                else // XY available
                {
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                    ((IXYZLocation)element).Position = start;
                }
                line.AppendElement(element);
            }

            // Center
            center = new Point3D();
            // The center is never appended as an element; it only feeds the radius. A named center
            // takes its position from the raw data lookup, and an unknown name fails the feature.
            if(ReadCoordinates(curveNode, "Center", fileInfo, project, landXmlLinearUnit, projectUnits, ref center, ref PointId, true) == 0)
            {
                if(pointNames.ContainsKey(PointId))
                {
                    center = pointNames[PointId].PLoc;
                }
                else
                {
                    resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                    throw new LandXmlReadingException();
                }
            }

            // End
            PointId = string.Empty;
            // The arc element sits at the end point. For a named end, end is overwritten with the
            // looked-up position so the radius uses actual coordinates.
            if(ReadCoordinates(curveNode, "End", fileInfo, project, landXmlLinearUnit, projectUnits, ref end, ref PointId, true) == 0)
            {
                element = ElementFactory.Create(typeof(IArcSegment), typeof(IPointIdLocation));
                if(pointNames.ContainsKey(PointId))
                {
                    ((IPointIdLocation)element).LocationSerialNumber = pointNames[PointId].Serial;
                    end = pointNames[PointId].PLoc;
                }
                else
                {
                    resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                    throw new LandXmlReadingException();
                }
            }               
            else // XY available
            {
                element = ElementFactory.Create(typeof(IArcSegment), typeof(IXYZLocation));
                ((IXYZLocation)element).Position = end;
            }

            // calculate radius and set direction
            double radius = Line2D.Length(ref center, ref end);
            ((IArcSegment)element).Radius = radius;
            // The radius set above is the Line2D.Length distance from center to end. For example,
            // center X 100 Y 200 and end X 103 Y 204 at equal elevation give 5. The start point is
            // never compared with it.
            if (rot == DeflectionDir.Left)
            {
                ((IArcSegment)element).LeftRight = Direction.Left;
            }
            else
            {
                ((IArcSegment)element).LeftRight = Direction.Right;
            }

            line.AppendElement(element);
        }

        /// <summary>
        /// Reads a Line.
        /// </summary>
        private void ReadLine(Linestring line, XElement lineNode, LandXmlFileInfo<ILandXmlBlock> fileInfo, LinearType landXmlLinearUnit, Project project, IUnits projectUnits, Dictionary<string, PointData> pointNames, ref string resourceMessage)
        {
            // Line pieces are straight segments: Start is read only for the first piece, End
            // always.
            string PointId = string.Empty;
            IElement element;
            // point is reused; it holds the start and is then overwritten by End.
            Point3D point = new Point3D();

            // Start
            if (line.GetElements().Count == 0)
            {
                // A return of 0 means a named point, which must exist in the lookup or the whole
                // feature fails.
                if(ReadCoordinates(lineNode, "Start", fileInfo, project, landXmlLinearUnit, projectUnits, ref point, ref PointId, true) == 0)
                {
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                    if (pointNames.ContainsKey(PointId)) // Existing Point
                    {
                        ((IPointIdLocation)element).LocationSerialNumber = pointNames[PointId].Serial;
                    }
                    else
                    {
                        resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                        throw new LandXmlReadingException();
                    }
                }                                                 
                else // XY available
                {
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                    ((IXYZLocation)element).Position = point;
                }
                line.AppendElement(element);
            } 

            // End
            if(ReadCoordinates(lineNode, "End", fileInfo, project, landXmlLinearUnit, projectUnits, ref point, ref PointId, true) == 0)
            {
                // End is always appended as a straight segment; a named end must be found in the
                // lookup, otherwise the feature fails.
                element = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                if (pointNames.ContainsKey(PointId)) // Existing Point
                {
                    ((IPointIdLocation)element).LocationSerialNumber = pointNames[PointId].Serial;
                }
                else
                {
                    resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                    throw new LandXmlReadingException();
                }
            }                  
            else // XY available
            {
                element = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                ((IXYZLocation)element).Position = point;
            }
            line.AppendElement(element);
        }

        /// <summary>
        /// Appends an IrregularLine as a chain of straight segments: Start for the first piece
        /// only, then one segment per listed point, then End.
        /// </summary>
        private void ReadIrregularLine(Linestring line, XElement irregularLineNode, LandXmlFileInfo<ILandXmlBlock> fileInfo, LinearType landXmlLinearUnit, Project project, IUnits projectUnits, Dictionary<string, PointData> pointNames, ref string resourceMessage)
        {
            string PointId = string.Empty;
            IElement element;
            Point3D point = new Point3D();

            // Start
            if (line.GetElements().Count == 0)
            {
                // Same Start rule as ReadLine: named points must be known, otherwise the feature
                // fails.
                if(ReadCoordinates(irregularLineNode, "Start", fileInfo, project, landXmlLinearUnit, projectUnits, ref point, ref PointId, true) == 0)
                {
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                    if (pointNames.ContainsKey(PointId))
                    {
                        ((IPointIdLocation)element).LocationSerialNumber = pointNames[PointId].Serial;
                    }
                    else
                    {
                        resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                        throw new LandXmlReadingException();
                    }
                }
                else
                {
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                    ((IXYZLocation)element).Position = point;
                }
                line.AppendElement(element);
            }

            // List of Coords in between Start and End
            var csdContainer = CSDContainer.ProvideCSDContainer(project);
            CSDefinition csd = csdContainer.CSD;
            // Intermediate points come from a 2D point list, or from a 3D list when no 2D list was
            // read. Both calls get the file's and the project's coordinate system definitions and
            // units.
            Point3D[] array = ReadPntList2D(irregularLineNode, fileInfo.CSDefinition, landXmlLinearUnit, csd, projectUnits, false);
            if (array == null)
            {
                array = ReadPntList3D(irregularLineNode, fileInfo.CSDefinition, landXmlLinearUnit, csd, projectUnits, false);
            }
            // With neither list present, the irregular line reduces to its Start and End.
            if (array != null)
            {
                foreach (Point3D item in array)
                {
                    // Listed points are always placed by coordinates, never as named point
                    // references.
                    element = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                    ((IXYZLocation)element).Position = item;
                    line.AppendElement(element);
                }
            }

            // End
            if(ReadCoordinates(irregularLineNode, "End", fileInfo, project, landXmlLinearUnit, projectUnits, ref point, ref PointId, true) == 0)
            {
                // End follows the same rule as in ReadLine: a named point must exist in the
                // lookup, otherwise the whole PlanFeature fails.
                element = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                if (pointNames.ContainsKey(PointId))
                {
                    ((IPointIdLocation)element).LocationSerialNumber = pointNames[PointId].Serial;
                }
                else
                {
                    resourceMessage = AssemblyContext.GetResourceString("LandXml.Import.Alignment.UnsupportedCOGO");
                    throw new LandXmlReadingException();
                }
            }
            else
            {
                element = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                ((IXYZLocation)element).Position = point;
            }
            line.AppendElement(element);
        }

        /// <summary>
        /// One entry of the raw data lookup: PLoc is the point's position, and Serial is the
        /// snap-in serial number used for point-id locations.
        /// </summary>
        private struct PointData
        {
            /// <summary>
            /// Chains to this() so the auto-properties may be assigned inside the struct
            /// constructor under the language's definite-assignment rules.
            /// </summary>
            public PointData(Point3D p3d, uint serial) : this()
            {
                PLoc = p3d;
                Serial = serial;
            }

            public Point3D PLoc
            {
                get;
                set;
            }

            public  uint Serial
            {
                get;
                set;
            }
        }
        /// <summary>
        /// Wraps the north/east/elevation overload and maps north to Y, east to X and elevation to
        /// Z. For example, north 5000, east 2000 and elevation 30 give X 2000, Y 5000, Z 30. The
        /// return value passes through unchanged, and callers treat 0 as a point given by name in
        /// cogoRef.
        /// </summary>
        private int ReadCoordinates(XElement node, string pointCode, LandXmlFileInfo<ILandXmlBlock> fileInfo, Project project, LinearType landXmlUnit, IUnits projectUnits, ref Point3D point, ref string cogoRef, bool isRequired)
        {
            double north;
            double east;
            double elevation;
            var returnVal = ReadCoordinates(node, pointCode, fileInfo, landXmlUnit, project, projectUnits, out north, out east, out elevation, ref cogoRef, isRequired);
            // point is written even when the overload returns 0; in that case callers use the name
            // instead of these values.
            point.Y = north;
            point.X = east;
            point.Z = elevation;
            return returnVal;
        }

    }
}
