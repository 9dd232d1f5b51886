/*
 * Reads the HorizontalAlignment part of an RXL alignment element and builds one of two things: a
 * horizontal-only alignment on a profile view, or, when the element's Type is "Polyline", a
 * linestring whose vertices may refer to points already imported into the same raw data block.
 * Execute picks the mode, checks the spiralType attribute, then walks the HorizontalAlignment
 * children in document order. It hands each StartPoint, Straight, Arc, EntrySpiral or ExitSpiral
 * child to the matching Add method for that mode. Each Add method reads the child's values, passes
 * every sub-element through RememberEndCoordinate, and appends one piece to m_Linestring or
 * m_ProfileView. Once all children are appended, the last EndCoordinate seen is compared with the
 * end of the computed geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Schema;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Coordinates;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Data;
using Brimeto.Vce.Data.Import;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Gem.CodeModules;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Geometry.PolySeg;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Interfaces.Units;
using Brimeto.Vce.Units;
using Brimeto.Vce.Core;
using Brimeto.Data.Interface;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Brimeto.Vce.Data.RXL
{
    /// <summary>
    /// The importer of the HorizontalAlignment element of the RXL file.
    /// </summary>
    [RXLEntityImporter()]
    [Guid("7ABD0E1A-85B3-4492-98D0-6E97BD3847B4")]
    public class HorizontalAlignmentImporter : RXLEntityImporter    
    {
        /// <summary>
        /// Northing of the most recent EndCoordinate element seen by any Add method, across all
        /// segments of the run; it stays NaN until one is read, and Execute compares it with the
        /// last node of the built geometry.
        /// </summary>
        private double m_dblEndCoordinateNorth = double.NaN;
        /// <summary>
        /// Easting partner of m_dblEndCoordinateNorth, set by the same RememberEndCoordinate call;
        /// Execute pairs the two as (east, north) for the end point check.
        /// </summary>
        private double m_dblEndCoordinateEast = double.NaN;

        /// <summary>
        /// The overriden constructor.
        /// </summary>
        public HorizontalAlignmentImporter()
        {
            Rank = 10;
        }

        /// <summary>
        /// Counts the number of HorizontalAlignment element in root object.  Return 0 if none, 1 if only one.
        /// </summary>
        /// <param name="root">The root RXL object</param>
        /// <returns>Number of HorizontalAlignent objects.</returns>
        public override int Count(XElement root)
        {
            // Determines how many elements called HorizontalAlignment are present in the Alignments element.  ( there can be 0 or 1)
            if ((from t in root.Elements()
                    where t.Name.LocalName == "HorizontalAlignment"
                        select t).FirstOrDefault() != null)
                if ((from t in root.Elements()
                    where t.Name.LocalName == "HorizontalAlignment"
                        select t).First().HasElements == true)
                    return (from t in (from t in root.Elements()
                        where t.Name.LocalName == "HorizontalAlignment"
                            select t).First().Elements()
                                select t).Count();
            // Only the first HorizontalAlignment child of root is looked at, and the result is how
            // many child elements it has; StartPoint, Straight and Arc children give 3. This zero
            // covers both a missing element and one with no children, and Execute stops early on
            // it.
            return 0;
        }

        /// <summary>
        /// The overriden method for creation of C3D entities.
        /// </summary>
        /// <param name="root">The root RXL object</param>
        /// <param name="iProject">The c3d entities owner</param>
        /// <param name="rawDataBlock">The object, holds raw data and on it's bases - the c3d objects</param>
        /// <param name="importInformation">Holds the progress of importer</param>
        public override void Execute(XElement root, IProject iProject, RawDataBlock rawDataBlock, ImportInformation importInformation, RXLmporter.RxlImportSettings settings)
        {
            // The base Execute runs before the Count check, so it happens even for an element that
            // has no horizontal alignment.
            base.Execute(root, iProject, rawDataBlock, importInformation, settings);
            if (Count(root) == 0)  //no horizontal alignment in this RXL file
                return;
            // Polyline mode needs a child named Type whose text compares equal to "Polyline"; a
            // missing Type or any other text selects profile view mode.
            bool polylineAlignment = false;
            if ((from t in root.Elements()
                where t.Name.LocalName == "Type"
                            select t).FirstOrDefault() != null)
                polylineAlignment = (from t in root.Elements()
                                     where t.Name.LocalName == "Type"
                                        select t).First().Value.CompareTo("Polyline") == 0;

            // Maps point IDs to serial numbers so that linestring vertices can refer to existing
            // points instead of copying their coordinates; in profile view mode it stays empty and
            // is never read.
            Dictionary<string, uint> pointList = new Dictionary<string, uint>();
            if (polylineAlignment)
            {
                // The linestring Add calls in the loop below append to m_Linestring, so it has to
                // exist before the loop starts.
                CreateLinestring(root, iProject, rawDataBlock);
                //gather the points previosly loaded
                foreach (ISnapIn iSnapIn in rawDataBlock.RelatedObjects)
                {
                    // Only Point objects with a non-empty PointID are collected; for a repeated ID
                    // the first serial number met is kept and later ones are skipped.
                    if (iSnapIn is Point)
                    {
                        Point point = (Point)iSnapIn;
                        if (!string.IsNullOrEmpty(point.PointID))
                        {
                            if (!pointList.ContainsKey(point.PointID))
                                pointList.Add(point.PointID, point.SerialNumber);
                        }
                    }
                }
            }
            else
            {
                // In this mode the Add methods append to m_ProfileView.HorizontalAlignment, which
                // the next line also uses, so the profile view must be created first.
                CreateProfileView(root, iProject, rawDataBlock);
                //default creation of Alignment in Horizontal Only Profile View has no alignment.  
                m_ProfileView.HorizontalAlignment.GeometryType = AlignmentGeometryType.HorizontalOnly;
            }
            // Count returned non-zero above, so at this point the first HorizontalAlignment child
            // exists and has children, and both of these conditions hold.
            if ((from t in root.Elements()
                    where t.Name.LocalName == "HorizontalAlignment"
                        select t).FirstOrDefault() != null)
            {
                if ((from t in root.Elements()
                        where t.Name.LocalName == "HorizontalAlignment"
                            select t).First().HasElements == true)
                {
                    SpiralSubType defaultSpiralSubType;
                    // The spiralType attribute is checked in both modes, so an unsupported value
                    // aborts a polyline import as well, even though only profile view mode stores
                    // the result.
                    if (HorizontalAlignmentImporter.TryGetSpiralType((from t in root.Elements()
                                                          where t.Name.LocalName == "HorizontalAlignment"
                                                                    select t).FirstOrDefault(), out defaultSpiralSubType))
                    {
                        if (!polylineAlignment)
                            m_ProfileView.HorizontalAlignment.SpiralType = defaultSpiralSubType;
                    }
                    else
                    {
                        // The throw comes after the linestring or profile view was created but
                        // before any segment has been appended.
                        throw new Vce.Data.Import.ImportException(StringTable.RXLImporter_Error_UnsupportedSpiral);
                    }

                    // Children are handled in document order, and each Add call appends to the end
                    // of the geometry, so the order in the file becomes the segment order; nothing
                    // here reorders them or checks that StartPoint comes first.
                    foreach (var item in (from t in root.Elements()
                            where t.Name.LocalName == "HorizontalAlignment"
                                        select t).First().Elements())
                    {
                        // Progress advances once per child, including children whose names match
                        // none of the branches below.
                        IncrementProgress();
                        if (item.Name.LocalName == "StartPoint")
                        {
                            if (polylineAlignment)
                                AddStartPoint(item, m_Linestring, pointList);
                            else
                                AddStartPoint(item, m_ProfileView);
                        }
                        else if (item.Name.LocalName == "Straight")
                        {
                            if (polylineAlignment)
                                AddStraight(item, m_Linestring, iProject, pointList);
                            else
                                AddStraight(item, m_ProfileView, iProject);
                        }
                        else if (item.Name.LocalName == "Arc")
                        {
                            if (polylineAlignment)
                                AddArc(item, m_Linestring, iProject, pointList);
                            else
                                AddArc(item, m_ProfileView, iProject);
                        }
                        else if (item.Name.LocalName == "EntrySpiral")
                        {
                            // Spirals are skipped in polyline mode, so a linestring built here
                            // gets only start, straight and arc elements.
                            if (!polylineAlignment)
                                AddEntrySpiral(item, m_ProfileView, iProject);
                        }
                        else if (item.Name.LocalName == "ExitSpiral")
                        {
                            if (!polylineAlignment)
                                AddExitSpiral(item, m_ProfileView, iProject);
                        }
                    }
                }
            }
            // The geometry to check comes from whichever object this run filled.
            PolySeg polySeg = polylineAlignment ? m_Linestring.ComputePolySeg() : m_ProfileView.HorizontalAlignment.ComputePolySeg();
            // Equal first and last nodes are treated as no usable horizontal alignment: a message
            // is logged and the end point check is skipped.
            if (polySeg.FirstNode == polySeg.LastNode)
            {
                AddReportMessage(LogMessage.ReportMessageType.Minimum, StringTable.FileReader_NoHorizontalAlignment, 0);
                return;
            }

            // East goes first, matching how the Add methods build positions from (easting,
            // northing); if no EndCoordinate was read, both values are still NaN.
            Point3D AlignmentEndPoint = new Point3D(m_dblEndCoordinateEast, m_dblEndCoordinateNorth);
            var tempPoint3D = polySeg.LastNode.Point;
            // Both points are held in locals because they are passed by ref; a mismatch in plan
            // position is only reported, and the import still completes.
            if (!Point3D.IsDuplicate2D(ref tempPoint3D, ref AlignmentEndPoint))
                AddReportMessage(LogMessage.ReportMessageType.Minimum, StringTable.FileReader_EndCoordinateNotValid, 0);
        }

        /// <summary>
        /// Convers RXL like spiralType string to the VCE SpinalSubType
        /// </summary>
        /// <param name="alignmentElement">HorizontalAlignment XML element.</param>
        /// <param name="spiralSubType">SpiralSubType if an unsupported type error is thrown.</param>
        /// <returns>true if Alignment element is passed in and attribute is found and that it is supported 
        ///       (no default spiralSubType type, and the type is within our subset of types) otherwise false</returns>
        internal static bool TryGetSpiralType(XElement alignmentElement, out SpiralSubType spiralSubType)
        {
            // Clothoid is the out value on every path that does not set another, including the
            // paths that return false.
            spiralSubType = SpiralSubType.Clothoid;
            // A null element and a missing spiralType attribute both count as the default Clothoid
            // and succeed.
            if (alignmentElement == null)
                return true;  //default spiral exists
            XAttribute spiralTypeAttribute = alignmentElement.Attributes("spiralType").FirstOrDefault();
            if (spiralTypeAttribute == null)
                return true;  //no spiral type attribute exists, so no Horizontal Alignment in RXL or it is a polyline alignment
            string spiralTypeString = spiralTypeAttribute.Value;  
            // Matching is exact and case-sensitive: "Cubic" gives CubicUnsymmetrical and true,
            // while "cubic" falls to the default case and returns false.
            switch (spiralTypeString)
            {
                case "Clothoid":
                    return true;
                case "Cubic":
                    spiralSubType = SpiralSubType.CubicUnsymmetrical;
                    return true;
                case "Bloss":
                    spiralSubType = SpiralSubType.BlossUnsymmetrical;
                    return true;
                // "CubicParabola" is rejected with false, while "NSWCubicParabola" is the text
                // that maps to the CubicParabola subtype.
                case "CubicParabola":
                    return false;
                case "KoreanCubicParabola":
                    spiralSubType = SpiralSubType.Korean;
                    return true;
                case "NSWCubicParabola":
                    spiralSubType = SpiralSubType.CubicParabola;
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Performs special processing for the StartPoint element.
        /// </summary>
        /// <param name="element">XElement having localname of the StartPoint</param>
        /// <param name="profileView">The ProfileView object this function populates.</param>
        private void AddStartPoint(XElement element, ProfileView profileView)
        {
            // Values absent from the element stay NaN and are still written to the alignment; for
            // example, a StartPoint without StartStation sets ReferenceStation to NaN.
            double northing = double.NaN, easting = double.NaN, station = double.NaN; ;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "StartStation")
                        station = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "StartCoordinate")
                    {
                        if (subElement.HasElements)
                        {
                            foreach (var t in subElement.Elements())
                            {
                                // North and East are tested with two separate ifs, so if either
                                // appears twice, the later child overwrites the earlier one.
                                if (t.Name.LocalName == "North")
                                    northing = ParseDouble(t.Value);
                                if (t.Name.LocalName == "East")
                                    easting = ParseDouble(t.Value);
                            }
                        }
                    }
                    // Called for every child, though only an EndCoordinate child changes the
                    // remembered end point.
                    RememberEndCoordinate(subElement);
                }
            }
            profileView.HorizontalAlignment.ReferenceStation = station;
            // The location is built as (easting, northing, 0), so east is X and north is Y, and no
            // elevation is taken from the RXL.
            profileView.HorizontalAlignment.ReferenceLocation = new Point3D(easting, northing, 0);
        }

        /// <summary>
        /// Performs special processing for the StartPoint element on a linestring.
        /// </summary>
        /// <param name="element">XElement having localname of the StartPoint</param>
        /// <param name="linestring">The Linestring object this function populates.</param>
        private void AddStartPoint(XElement element, Linestring linestring, Dictionary<string, uint> pointList)
        {
            // The first vertex is placed either by a point ID or by explicit coordinates;
            // coordinates that are not given remain NaN.
            double northing = double.NaN, easting = double.NaN;
            string startPointPointId = null;
            IElement firstElement;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "StartCoordinatesFromPoint")
                        startPointPointId = subElement.Value;
                    else if (subElement.Name.LocalName == "StartCoordinate")
                    {
                        if (subElement.HasElements)
                        {
                            foreach (var t in subElement.Elements())
                            {
                                if (t.Name.LocalName == "North")
                                    northing = ParseDouble(t.Value);
                                if (t.Name.LocalName == "East")
                                    easting = ParseDouble(t.Value);
                            }
                        }
                    }
                    RememberEndCoordinate(subElement);
                }
            }
            // A point reference is used only when the ID is non-empty and was found among the
            // gathered points; an unknown ID falls back to the StartCoordinate values without any
            // message.
            if (!string.IsNullOrEmpty(startPointPointId) &&  pointList.ContainsKey(startPointPointId) )
            {
                // The first vertex is created as a straight segment element that holds the point's
                // serial number instead of coordinates.
                firstElement = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                ((IPointIdLocation)firstElement).LocationSerialNumber = pointList[startPointPointId];
                linestring.AppendElement(firstElement);
            }
            else
            {
                firstElement = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                ((IXYZLocation)firstElement).Position = new Point3D(easting, northing, 0);
                linestring.AppendElement(firstElement);
            }
        }


        /// <summary>
        /// Performs special processing for the Straight element.
        /// </summary>
        /// <param name="element">XElement having localname of the Straight</param>
        /// <param name="profileView">The ProfileView object this function populates.</param>
        private void AddStraight(XElement element, ProfileView profileView, IProject iProject)
        {
            // Only StartAzimuth and Length are used to build the line; an EndCoordinate child is
            // only remembered for the final end check.
            double startAzimuth = double.NaN, length = double.NaN;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements() )
                {
                    if (subElement.Name.LocalName == "StartAzimuth")
                        startAzimuth = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "Length")
                        length = ParseDouble(subElement.Value);
                    RememberEndCoordinate(subElement);
                }
            }
            // Double.Epsilon is the smallest positive double, so in practice only a length of
            // exactly zero is skipped; a missing Length stays NaN, fails this test and is still
            // appended.
            if (Math.Abs(length) < Double.Epsilon)
                return;          //RXL can have some straights that have 0.0 length - page jumps.
            var bearing = new Bearing();
            // The RXL azimuth is converted from AngularBase to WholeCircleBearing through the
            // project's angular units before it is set as the north azimuth.
            bearing.NorthAzimuth = iProject.Units.Angular.Convert(AngularType.AngularBase, startAzimuth, AngularType.WholeCircleBearing);
            profileView.HorizontalAlignment.AppendLine(bearing, new Distance(length));
        }

        /// <summary>
        /// Performs special processing for the Straight element on a linestring.
        /// </summary>
        /// <param name="element">XElement having localname of the Straight</param>
        /// <param name="linestring">The Linestring object this function populates.</param>
        private void AddStraight(XElement element, Linestring linestring, IProject iProject, Dictionary<string, uint> pointList)
        {
            // The segment ends either at a referenced point or at the EndCoordinate values, under
            // the same rule as the linestring AddStartPoint.
            double easting = double.NaN, northing = double.NaN;
            string endPointPointId = null;
            IElement straightElement;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "EndCoordinatesFromPoint")
                        endPointPointId = subElement.Value;
                    else if (subElement.Name.LocalName == "EndCoordinate")
                    {
                        if (subElement.HasElements)
                        {
                            foreach (var t in subElement.Elements())
                            {
                                if (t.Name.LocalName == "North")
                                    northing = ParseDouble(t.Value);
                                if (t.Name.LocalName == "East")
                                    easting = ParseDouble(t.Value);
                            }
                        }
                    }
                    RememberEndCoordinate(subElement);
                }
            }
            // An empty or unknown ID falls back to EndCoordinate, whose parts stay NaN when
            // absent.
            if (!string.IsNullOrEmpty(endPointPointId) && pointList.ContainsKey(endPointPointId) )
            {
                straightElement = ElementFactory.Create(typeof(IStraightSegment), typeof(IPointIdLocation));
                ((IPointIdLocation)straightElement).LocationSerialNumber = pointList[endPointPointId];
                linestring.AppendElement(straightElement);
            }
            else
            {
                straightElement = ElementFactory.Create(typeof(IStraightSegment), typeof(IXYZLocation));
                ((IXYZLocation)straightElement).Position = new Point3D(easting, northing, 0);
                linestring.AppendElement(straightElement);
            }
        }

        /// <summary>
        /// Performs special processing for the Arc element.
        /// </summary>
        /// <param name="element">XElement having localname of the Arc</param>
        /// <param name="profileView">The ProfileView object this function populates.</param>
        private void AddArc(XElement element, ProfileView profileView, IProject iProject)
        {
            // Azimuth, length, radius and direction all default to NaN or Undefined and are passed
            // on as they are if their child elements are missing.
            double startAzimuth = double.NaN, length = double.NaN;
            double radius = double.NaN;
            // Direction stays Undefined unless the text is exactly "Left", giving
            // counter-clockwise, or "Right", giving clockwise.
            Direction direction = Direction.Undefined;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "StartAzimuth")
                        startAzimuth = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "Direction")
                    {
                        if (subElement.Value == "Left")
                            direction = Direction.CCW;
                        else if (subElement.Value == "Right")
                            direction = Direction.CW;
                    }
                    else if (subElement.Name.LocalName == "Length")
                        length = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "Radius")
                        radius = ParseDouble(subElement.Value);
                    RememberEndCoordinate(subElement);
                }
            }
            var bearing = new Bearing();
            bearing.NorthAzimuth = iProject.Units.Angular.Convert(AngularType.AngularBase, startAzimuth, AngularType.WholeCircleBearing);
            // Unlike AddStraight, no zero length check is made here, so every Arc element is
            // appended.
            profileView.HorizontalAlignment.AppendArc(bearing, new Distance(length), new ArcRadius(radius), direction);
        }


        /// <summary>
        /// Performs special processing for the Arc element.
        /// </summary>
        /// <param name="element">XElement having localname of the Arc</param>
        /// <param name="linestring">The Linestring object this function populates.</param>
        private void AddArc(XElement element, Linestring linestring, IProject iProject, Dictionary<string, uint> pointList)
        {
            // The arc is fixed by its end vertex, radius, turn direction and large or small
            // choice; StartAzimuth and Length are read, but their values are not kept.
            double radius = double.NaN;
            Direction direction = Vce.Alignment.Parameters.Direction.Undefined;
            string endPointPointId = null;
            double endNorthing = double.NaN, endEasting = double.NaN;
            // Small is the default; only the exact text "true" in LargeArc switches it to Large,
            // so "True" or "1" keep Small.
            ArcLargeSmall largeSmall = ArcLargeSmall.Small;
            IElement arcElement;         
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "EndCoordinatesFromPoint")
                        endPointPointId = subElement.Value;
                    else if (subElement.Name.LocalName == "EndCoordinate")
                    {
                        if (subElement.HasElements)
                        {
                            foreach (var t in subElement.Elements())
                            {
                                if (t.Name.LocalName == "North")
                                    endNorthing = ParseDouble(t.Value);
                                if (t.Name.LocalName == "East")
                                    endEasting = ParseDouble(t.Value);
                            }
                        }
                    }
                    else if (subElement.Name.LocalName == "StartAzimuth")
                        ParseDouble(subElement.Value);   //We ignore this for now.  Tangent association takes precedence. (it is optional in schema](rxl)
                    else if (subElement.Name.LocalName == "Direction")
                    {
                        if (subElement.Value == "Left")
                            direction = Vce.Alignment.Parameters.Direction.CCW;
                        else if (subElement.Value == "Right")
                            direction = Vce.Alignment.Parameters.Direction.CW;
                    }
                    else if (subElement.Name.LocalName == "Length")  //We ignore this for now.  Tangent association takes precedence. (it is optional in schema](rxl)
                        ParseDouble(subElement.Value);  
                    else if (subElement.Name.LocalName == "Radius")
                        radius = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "LargeArc")
                    {
                        if (subElement.Value == "true")  //large arc relative to other objects is true or false inRXL we are interested in large arcs.
                            largeSmall = ArcLargeSmall.Large;
                    }
                    RememberEndCoordinate(subElement);
                }
            }
            // Both branches set radius, direction and large or small in the same way; they differ
            // only in how the arc's end vertex is located.
            if (!string.IsNullOrEmpty(endPointPointId) && pointList.ContainsKey(endPointPointId))
            {
                arcElement = ElementFactory.Create(typeof(IArcSegment), typeof(IPointIdLocation));
                ((IArcSegment)arcElement).Radius = radius;
                ((IArcSegment)arcElement).LeftRight = direction;
                ((IArcSegment)arcElement).LargeSmall = largeSmall;
                ((IPointIdLocation)arcElement).LocationSerialNumber = pointList[endPointPointId];
                linestring.AppendElement(arcElement);
            }
            else
            {
                arcElement = ElementFactory.Create(typeof(IArcSegment), typeof(IXYZLocation));
                ((IXYZLocation)arcElement).Position = new Point3D(endEasting, endNorthing, 0);
                ((IArcSegment)arcElement).Radius = radius;
                ((IArcSegment)arcElement).LeftRight = direction;
                ((IArcSegment)arcElement).LargeSmall = largeSmall;
                linestring.AppendElement(arcElement);
            }
        }

        /// <summary>
        /// Performs special processing for the EntrySpiral element.
        /// </summary>
        /// <param name="element">XElement having localname of the EntrySpiral</param>
        /// <param name="profileView">The ProfileView object this function populates.</param>
        private void AddEntrySpiral(XElement element, ProfileView profileView, IProject iProject)
        {
            double startAzimuth = double.NaN, length = double.NaN;
            // A StartRadius or EndRadius whose parsed value is NaN becomes positive infinity, an
            // uncurved end; if the child is absent, the radius stays NaN.
            double radiusStart = double.NaN;
            double radiusEnd = double.NaN;
            Direction direction = Vce.Alignment.Parameters.Direction.Undefined;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "StartAzimuth")
                        startAzimuth = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "Direction")
                    {
                        if (subElement.Value == "Left")
                            direction = Vce.Alignment.Parameters.Direction.CCW;
                        else if (subElement.Value == "Right")
                            direction = Vce.Alignment.Parameters.Direction.CW;
                    }
                    else if (subElement.Name.LocalName == "Length")
                        length = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "StartRadius")
                    {
                        radiusStart = ParseDouble(subElement.Value);
                        if ( double.IsNaN(radiusStart) )
                            radiusStart = double.PositiveInfinity;  //RXL considers nan to mean infinity.
                    }
                    else if (subElement.Name.LocalName == "EndRadius")
                    {
                        radiusEnd = ParseDouble(subElement.Value);
                        if ( double.IsNaN(radiusEnd) )
                            radiusEnd = double.PositiveInfinity;
                    }
                    RememberEndCoordinate(subElement);
                }
            }
            var bearing = new Bearing();
            bearing.NorthAzimuth = iProject.Units.Angular.Convert(AngularType.AngularBase, startAzimuth, AngularType.WholeCircleBearing);
            // Entry and exit spirals go through the same append call, and only the radii and
            // direction read from the element tell them apart.
            profileView.HorizontalAlignment.AppendSpiral(bearing, new Distance(length), new ArcRadius(radiusStart), new ArcRadius(radiusEnd), direction);
        }

        /// <summary>
        /// Performs special processing for the ExitSpiral element.
        /// </summary>
        /// <param name="element">XElement having localname of the ExitSpiral</param>
        /// <param name="profileView">The ProfileView object this function populates.</param>
        private void AddExitSpiral(XElement element, ProfileView profileView, IProject iProject)
        {
            // Parsing matches AddEntrySpiral, including the NaN to infinity rule for radii that
            // are present, so a change to one should be mirrored in the other.
            double startAzimuth = double.NaN, length = double.NaN;
            double radiusStart = double.NaN, radiusEnd = double.NaN;
            Direction direction = Vce.Alignment.Parameters.Direction.Undefined;
            if (element.HasElements)
            {
                foreach (var subElement in element.Elements())
                {
                    if (subElement.Name.LocalName == "StartAzimuth")
                        startAzimuth = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "Direction")
                    {
                        if (subElement.Value == "Left")
                            direction = Vce.Alignment.Parameters.Direction.CCW;
                        else if (subElement.Value == "Right")
                            direction = Vce.Alignment.Parameters.Direction.CW;
                    }
                    else if (subElement.Name.LocalName == "Length")
                        length = ParseDouble(subElement.Value);
                    else if (subElement.Name.LocalName == "StartRadius")
                    {
                        radiusStart = ParseDouble(subElement.Value);
                        if (double.IsNaN(radiusStart))
                            radiusStart = double.PositiveInfinity;   //RXL considers nan to mean infinity.
                    }
                    else if (subElement.Name.LocalName == "EndRadius")
                    {
                        radiusEnd = ParseDouble(subElement.Value);
                        if (double.IsNaN(radiusEnd))
                            radiusEnd = double.PositiveInfinity;
                    }
                    RememberEndCoordinate(subElement);
                }
            }
            var bearing = new Bearing();
            bearing.NorthAzimuth = iProject.Units.Angular.Convert(AngularType.AngularBase, startAzimuth, AngularType.WholeCircleBearing);
            // An exit spiral normally runs from the arc radius to infinity, but the radii are
            // passed exactly as read, without checking which end is infinite.
            profileView.HorizontalAlignment.AppendSpiral(bearing, new Distance(length), new ArcRadius(radiusStart), new ArcRadius(radiusEnd), direction);
        }

        /// <summary>
        /// Helper function which checks for endcoordinate and sets member variables accordingly.
        /// </summary>
        /// <param name="element">element to check.</param>
        private void RememberEndCoordinate(XElement element)
        {
            // Only an EndCoordinate element changes the fields; North and East are set
            // independently, so if one part is missing, the value from an earlier EndCoordinate is
            // kept.
            if (element.Name.LocalName == "EndCoordinate")
            {
                if (element.HasElements)
                {
                    foreach (var t in element.Elements())
                    {
                        if (t.Name.LocalName == "North")
                            m_dblEndCoordinateNorth = ParseDouble(t.Value);
                        if (t.Name.LocalName == "East")
                            m_dblEndCoordinateEast = ParseDouble(t.Value);
                    }
                }
            }
        }

    }
}
