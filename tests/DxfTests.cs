/*
 * Feeds small DXF drawings through the DXF importer into a fresh project and checks what lands in
 * it. The drawings are written with '|' in place of line breaks. WriteFile turns the text into a
 * temporary .dxf, Convert runs the importer on it and deletes the file afterwards, and LayerName
 * resolves an entity's layer key through the project. The tests check layer names, entity kinds
 * and scaling to metres, that a header-only file returns false, and that a non-DXF file throws.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Brimeto.Data.Common.WPF;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.Dxf.WPF;
using Brimeto.Vce.ForeignCad;
using Brimeto.Vce.Interfaces.Client;
using Xunit;

namespace FileFlipper.Tests
{
    public class DxfTests
    {
        // Two layers (one with a ':' the layer-name rules replace), then LINE, LWPOLYLINE with a bulge,
        // 3D POLYLINE, ARC, CIRCLE, POINT and TEXT.
        internal const string Drawing =
            "0|SECTION|2|HEADER|9|$DIMSCALE|40|1.0|0|ENDSEC|" +
            "0|SECTION|2|TABLES|0|TABLE|2|LAYER|70|2|" +
            "0|LAYER|2|ROAD:EDGE|70|0|62|1|6|CONTINUOUS|0|LAYER|2|Marks|70|0|62|3|6|CONTINUOUS|0|ENDTAB|0|ENDSEC|" +
            "0|SECTION|2|ENTITIES|" +
            "0|LINE|8|ROAD:EDGE|10|0|20|0|30|10|11|100|21|0|31|12|" +
            "0|LWPOLYLINE|8|ROAD:EDGE|90|2|70|0|38|5|10|0|20|10|42|1|10|20|20|10|" +
            "0|POLYLINE|8|ROAD:EDGE|66|1|70|8|10|0|20|0|30|0|" +
            "0|VERTEX|8|ROAD:EDGE|10|0|20|0|30|1|70|32|0|VERTEX|8|ROAD:EDGE|10|10|20|0|30|2|70|32|" +
            "0|VERTEX|8|ROAD:EDGE|10|10|20|10|30|3|70|32|0|SEQEND|8|ROAD:EDGE|" +
            "0|ARC|8|ROAD:EDGE|10|50|20|50|30|0|40|10|50|0|51|90|" +
            "0|CIRCLE|8|Marks|10|5|20|5|30|1|40|2|" +
            "0|POINT|8|Marks|10|1|20|2|30|3|" +
            "0|TEXT|8|Marks|10|1|20|2|30|3|40|2|1|A1|" +
            "0|ENDSEC|0|EOF|";

        // INSERT of the POINT block, a LEADER left out (redimension), SPLINE with its first control point
        // at the origin, MLINE, MTEXT, and TEXT with fit and with aligned justification.
        private const string CadDrawing =
            "0|SECTION|2|ENTITIES|" +
            "0|INSERT|8|Marks|2|POINT|10|5|20|6|30|7|" +
            "0|LEADER|8|Marks|73|3|10|0|20|0|30|0|10|5|20|5|30|0|" +
            "0|SPLINE|8|Marks|70|8|71|1|40|0|40|0|40|1|40|2|40|2|10|0|20|0|30|0|10|100|20|0|30|0|10|100|20|100|30|0|" +
            "0|MLINE|8|Marks|2|STANDARD|10|100|20|200|30|3|72|2|11|100|21|200|31|3|11|300|21|200|31|3|" +
            "0|MTEXT|8|Marks|100|AcDbMText|10|10|20|20|30|0|40|2|42|300|43|50|48|120|1|Box|" +
            "0|TEXT|8|Marks|10|0|20|0|30|0|40|2|1|Fit|72|5|11|400|21|0|31|0|" +
            "0|TEXT|8|Marks|10|0|20|10|30|0|40|2|1|Aligned|72|3|11|400|21|10|31|0|" +
            "0|ENDSEC|0|EOF|";

        /// <summary>
        /// Each DXF group code and each value sits on its own line, so every '|' becomes '\n'. The
        /// GUID in the name keeps repeated runs from sharing a file.
        /// </summary>
        private static string WriteFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "dxf-" + Guid.NewGuid().ToString("N") + ".dxf");
            File.WriteAllText(path, text.Replace('|', '\n'));
            return path;
        }

        /// <summary>
        /// Returns the importer's result and hands back the project of the initialized importer.
        /// The temporary file is deleted in finally, so it goes even when the conversion throws, as
        /// the non-DXF test expects.
        /// </summary>
        private static bool Convert(string text, DxfInputUnits units, out Project project)
        {
            string path = WriteFile(text);
            try
            {
                var importer = new DxfToSnapIn();
                importer.Initialize();
                // The project is read only after Initialize has run.
                project = importer.Project;
                return new DxfToSnapIn().ConvertDxfFileToSnapIn(path, project, units);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static string LayerName(Project project, ViewableEntity entity)
        {
            // entity.Layer holds a key that project.Lookup resolves to the layer object, which is
            // cast to Layer to get its name.
            return ((Layer)project.Lookup(entity.Layer)).Name;
        }

        /// <summary>
        /// The same drawing is read as metres and as international feet. f is metres per input
        /// unit, so each expected coordinate is its DXF value times f: the LINE's end X of 100
        /// becomes 30.48 in feet mode.
        /// </summary>
        [Theory]
        [InlineData(DxfInputUnits.Meters, 1.0)]
        [InlineData(DxfInputUnits.InternationalFeet, 0.3048)]
        public void ConvertsLineworkOnItsLayersInMetres(DxfInputUnits units, double f)
        {
            Assert.True(Convert(Drawing, units, out Project project));

            var layers = ((LayerCollection)project.GetMemberContainer(MandatoryContainers.Layers)).Cast<Layer>().ToList();
            // ROAD:EDGE comes back as ROAD_EDGE, and the layers keep the order of the layer table.
            Assert.Equal(new[] { "ROAD_EDGE", "Marks" }, layers.Select(l => l.Name));
            var entities = ((WorldView)project.GetMemberContainer(MandatoryContainers.WorldView)).Cast<ViewableEntity>().ToList();
            // There are seven entities because the three VERTEX records and the SEQEND fold into
            // their one POLYLINE.
            Assert.Equal(7, entities.Count);
            // The first entity is the LINE on ROAD:EDGE, whose layer colour 1 (group 62) is read
            // as red.
            Assert.Equal(Color.Red.ToArgb(), entities[0].Color.ToArgb());

            var line = entities.OfType<Line>().Single();
            Assert.Equal("ROAD_EDGE", LayerName(project, line));
            Assert.Equal(100 * f, line.V2.X, 9);
            Assert.Equal(12 * f, line.V2.Z, 9);

            var lw = entities.OfType<LwPolyLine>().Single();
            Assert.Equal("ROAD_EDGE", LayerName(project, lw));
            // Group 38 gives the LWPOLYLINE elevation 5, which is scaled like the coordinates.
            Assert.Equal(5 * f, lw.Data.m_Elevation, 9);
            Assert.Equal(new[] { 0, 20 * f }, lw.Data.m_VertexList.Select(v => v.X));
            // The bulge (group 42) is a ratio, not a length, so it stays 1 in either unit.
            Assert.Equal(1.0, lw.Data.m_VertexList[0].Bulge);

            var poly = entities.OfType<PolyLine>().Single();
            // Each VERTEX keeps its own Z of 1, 2 or 3 from group 30, and the POLYLINE header's Z
            // of 0 does not replace them.
            Assert.Equal(new[] { 1 * f, 2 * f, 3 * f }, poly.Nodes.Select(n => n.Z));
            Assert.Equal(10 * f, poly.Nodes[2].Y, 9);

            var arc = entities.OfType<Arc>().Single();
            Assert.Equal(10 * f, arc.Radius, 9);
            Assert.Equal(50 * f, arc.CenterPoint.Y, 9);
            // Angles take no unit scaling: the end angle of 90 degrees in group 51 comes out as
            // pi/2 radians.
            Assert.Equal(Math.PI / 2, arc.EndAngle, 9);

            var circle = entities.OfType<Circle>().Single();
            Assert.Equal("Marks", LayerName(project, circle));
            Assert.Equal(2 * f, circle.Radius, 9);

            var point = entities.OfType<Brimeto.Vce.ForeignCad.Point>().Single();
            Assert.Equal("Marks", LayerName(project, point));
            Assert.Equal(3 * f, point.Point0.Z, 9);

            var text = entities.OfType<Text>().Single();
            Assert.Equal("A1", text.Data.m_TextString);
            Assert.Equal(2 * f, text.Data.m_Point0.Y, 9);

            // With a 3D POLYLINE (group 70 flag 8) in the drawing, the project reports a 3D
            // linestring.
            Assert.True(ProjectUtil.Has3dLinestring(project));
        }

        [Fact]
        public void ConvertsTextMultilineSplineAndPointBlockInMetres()
        {
            // Millimetres scale by 0.001, so the INSERT's Z of 7 lands at 0.007 m.
            const double f = 0.001;
            Assert.True(Convert(CadDrawing, DxfInputUnits.Millimeters, out Project project));
            // The import must leave no transaction mark open.
            Assert.Equal(0, ((TransactionManager)project.TransactionManager).OpenMarks);
            var entities = ((WorldView)project.GetMemberContainer(MandatoryContainers.WorldView)).Cast<ViewableEntity>().ToList();

            var point = entities.OfType<Brimeto.Vce.ForeignCad.Point>().Single();
            // The INSERT of block POINT becomes a Point entity at the insertion point.
            Assert.Equal(7 * f, point.Point0.Z, 9);

            var nurbs = entities.OfType<Spline>().Single().Data.NurbsData;
            Assert.Equal(new[] { 0, 100 * f, 100 * f }, nurbs.ControlPoints.Select(p => p.X));
            // Five knots and three control points satisfy knots = points + degree + 1 only with
            // degree 1, the value group 71 gives: 5 = 3 + 1 + 1.
            Assert.Equal(nurbs.Knots.Length, nurbs.ControlPoints.Length + nurbs.Degree + 1);

            var mline = entities.OfType<MLine>().Single().Data;
            Assert.Equal(new[] { 100 * f, 200 * f, 3 * f }, new[] { mline.m_BasePoint.X, mline.m_BasePoint.Y, mline.m_BasePoint.Z });
            // The first multiline vertex shares the base point's Y of 200 mm, which is 0.2 m.
            Assert.Equal(mline.m_VertexList[0].Y, mline.m_BasePoint.Y);

            var mtext = entities.OfType<MText>().Single().Data;
            // Box width (42), box height (43) and group 48 all scale from millimetres: 300 becomes
            // 0.3.
            Assert.Equal(new[] { 300 * f, 50 * f, 120 * f }, new[] { mtext.m_BoxWidth, mtext.m_BoxHeight, mtext.m_LineWidth });
            Assert.Equal(2 * f, mtext.m_Height, 9);

            var texts = entities.OfType<Text>().Select(t => t.Data).ToList();
            Assert.Equal(new[] { "Fit", "Aligned" }, texts.Select(t => t.m_TextString));
            // Fit text (72=5) and aligned text (72=3) both keep their second alignment point from
            // groups 11 and 21, scaled from 400 mm to 0.4 m.
            Assert.Equal(new[] { 400 * f, 400 * f }, texts.Select(t => t.m_AlignmentPoint.X));
            Assert.Equal(10 * f, texts[1].m_AlignmentPoint.Y, 9);
        }

        [Fact]
        public void HeaderOnlyFileAddsNothing()
        {
            // A file with only a HEADER section has no entities, so the conversion returns false
            // instead of throwing.
            Assert.False(Convert("0|SECTION|2|HEADER|9|$DIMSCALE|40|1.0|0|ENDSEC|0|EOF|", DxfInputUnits.Meters, out Project project));
        }

        [Fact]
        public void FileThatIsNotDxfThrowsTheReadersException()
        {
            // The reader throws InvalidDataException on text that is not DXF. Convert lets it
            // propagate after deleting the temporary file.
            Assert.Throws<InvalidDataException>(() => Convert("<LandXML>|</LandXML>|", DxfInputUnits.Meters, out Project project));
        }
    }
}
