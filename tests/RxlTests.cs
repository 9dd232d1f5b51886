/*
 * Tests the RXL road importer end to end. Each test writes an RXL document into a temporary folder
 * and drives RXLmporter through Initialize, FilePath, CanImport and StartProcessing. It then
 * inspects the entities the importer placed in its server's project. Shared XML fragments describe
 * one horizontal alignment, in element form and in PI form, plus a station equation and templates.
 * Tests combine these fragments and compare the results. xUnit builds a new instance for each
 * test, so the constructor and Dispose give every test its own folder and remove it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Data.Common.WPF;
using Brimeto.Data.Interface;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Alignment.Parameters;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Corridor;
using Brimeto.Vce.Data;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;
using Xunit;

namespace FileFlipper.Tests
{
    /// <summary>
    /// IDisposable lets xUnit call Dispose after each test, so the folder and the road.rxl written
    /// into it do not outlive the test.
    /// </summary>
    public class RxlTests : IDisposable
    {
        // StartPoint, Straight, EntrySpiral, Arc, ExitSpiral, Straight; the end coordinate is the alignment's end
        internal const string Elements =
            "<HorizontalAlignment spiralType=\"Clothoid\">" +
            "<StartPoint><StartStation>0</StartStation><StartCoordinate><North>1000</North><East>500</East></StartCoordinate></StartPoint>" +
            "<Straight><StartAzimuth>0</StartAzimuth><Length>100</Length></Straight>" +
            "<EntrySpiral><StartAzimuth>0</StartAzimuth><Length>20</Length><StartRadius/><EndRadius>200</EndRadius><Direction>Right</Direction></EntrySpiral>" +
            "<Arc><StartAzimuth>0.05</StartAzimuth><Length>30</Length><Radius>200</Radius><Direction>Right</Direction></Arc>" +
            "<ExitSpiral><StartAzimuth>0.2</StartAzimuth><Length>20</Length><StartRadius>200</StartRadius><EndRadius/><Direction>Right</Direction></ExitSpiral>" +
            "<Straight><StartAzimuth>0.25</StartAzimuth><Length>50</Length><EndCoordinate><North>1217.6345117</North><East>521.0641375</East></EndCoordinate></Straight>" +
            "</HorizontalAlignment>";

        // The same alignment by its points of intersection
        private const string PIs =
            "<HorizontalAlignmentPIs spiralType=\"Clothoid\">" +
            "<StartPI><StartStation>0</StartStation><PICoordinate><North>1000</North><East>500</East></PICoordinate></StartPI>" +
            "<PI><CurveType>SpiralArcSpiral</CurveType><ArcRadius>200</ArcRadius><SpiralInLength>20</SpiralInLength><SpiralOutLength>20</SpiralOutLength>" +
            "<PICoordinate><North>1135.140664366</North><East>500</East></PICoordinate></PI>" +
            "<PI><CurveType>PI</CurveType><PICoordinate><North>1217.634511663</North><East>521.064137458</East></PICoordinate></PI>" +
            "</HorizontalAlignmentPIs>";

        /// <summary>
        /// Back station 50 maps to ahead station 60. Template T1 is a 3.5 edge-of-pavement offset
        /// at grade -2, a 0.15 vertical curb step and a side slope. T1 is applied on both sides at
        /// station 0 and only on the left at station 100.
        /// </summary>
        internal const string Template =
            "<StationEquations><StationEquation><BackStation>50</BackStation><AheadStation>60</AheadStation></StationEquation></StationEquations>" +
            "<TemplateRecord><Name>T1</Name>" +
            "<DistanceAndGrade><Code>EP</Code><HorizontalDistance>3.5</HorizontalDistance><Grade>-2</Grade></DistanceAndGrade>" +
            "<DistanceAndVerticalDistance><Code>CURB</Code><HorizontalDistance>0</HorizontalDistance><VerticalDistance>0.15</VerticalDistance></DistanceAndVerticalDistance>" +
            "<SideSlope><Code>DAY</Code><CutGrade>50</CutGrade><FillGrade>-33</FillGrade><CutDitchWidth>1</CutDitchWidth></SideSlope></TemplateRecord>" +
            "<TemplatePositioning>" +
            "<ApplyTemplates><Station>0</Station><LeftSide><Type>Template</Type><Name>T1</Name></LeftSide><RightSide><Type>Template</Type><Name>T1</Name></RightSide></ApplyTemplates>" +
            "<ApplyTemplates><Station>100</Station><LeftSide><Type>Template</Type><Name>T1</Name></LeftSide><RightSide><Type>None</Type></RightSide></ApplyTemplates>" +
            "</TemplatePositioning>";

        /// <summary>
        /// A GUID in N format (32 hex digits, no hyphens) keeps the folders of separate test
        /// instances apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "RxlTests" + Guid.NewGuid().ToString("N"));

        public RxlTests()
        {
            // Created before any test body runs, because Import writes road.rxl straight into this
            // folder.
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive flag also removes the files the tests wrote, which a plain Delete
            // would refuse.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every road gets the name Road1, which the alignment, surface and linestring name
        /// assertions expect.
        /// </summary>
        private static string Rxl(string body)
        {
            return "<?xml version=\"1.0\"?><RXL><Name>Road1</Name>" + body + "</RXL>";
        }

        // As ConversionUtils.ValidateRXL drives the importer
        private RXLmporter Import(string text)
        {
            // Every call writes to the same road.rxl, so a second Import in one test overwrites
            // the first document after the first importer has already finished.
            string file = Path.Combine(folder, "road.rxl");
            File.WriteAllText(file, text);
            RXLmporter importer = new RXLmporter();
            // Initialize runs before CanImport, and CanImport is handed
            // importer.VCLServer.Project.
            importer.Initialize();
            importer.FilePath = file;
            // Asserting CanImport makes a refused file fail the test here instead of later inside
            // StartProcessing.
            Assert.True(importer.CanImport(file, importer.VCLServer.Project));
            importer.StartProcessing(file);
            return importer;
        }

        private static List<string> Messages(RXLmporter importer)
        {
            // Single fails the test unless the import left exactly one ImportInformation entity;
            // only the message texts are returned.
            return importer.VCLServer.Project.Entities.OfType<ImportInformation>().Single().MessageList.Select(m => m.Message).ToList();
        }

        [Fact]
        public void AlignmentStationEquationAndTemplatesImport()
        {
            RXLmporter importer = Import(Rxl(Elements + Template));
            Project project = importer.VCLServer.Project;

            // The combined document imports with no errors, but it must still warn that side
            // slopes were not imported.
            Assert.Equal(0, importer.ErrorMessageCount);
            // The end coordinate in the last Straight has to agree with the computed geometry, so
            // the not-valid message must be absent.
            Assert.DoesNotContain(StringTable.FileReader_EndCoordinateNotValid, Messages(importer));
            Assert.Contains(StringTable.SideslopesNotImportedWarning, Messages(importer));
            // The alignment name comes from the RXL Name element, and the one profile view holds
            // it.
            HorizontalAlignment alignment = Assert.Single(ProjectUtil.GetProfileViewList(project)).HorizontalAlignment;
            Assert.Equal("Road1", alignment.Name);
            // StartPoint yields no segment, so the six elements become five segments, with both
            // spirals as HorizontalSpiral.
            Assert.Equal(new[] { typeof(HorizontalLine), typeof(HorizontalSpiral), typeof(HorizontalArc), typeof(HorizontalSpiral), typeof(HorizontalLine) },
                alignment.Segments.Select(s => s.GetType()));
            // ComputePolySeg is called first; the loop then checks tangency: each segment must
            // start on the azimuth the previous one ends on, to 9 decimal places.
            alignment.ComputePolySeg();
            for (int i = 1; i < alignment.Segments.Count; i++)
            {
                Assert.Equal(alignment.Segments[i].StartAzimuth, alignment.Segments[i - 1].EndAzimuth, 9);
            }
            // The equation is kept as a back/ahead pair, 50 to 60.
            Assert.Equal(new KeyValuePair<double, double>(50, 60), Assert.Single(alignment.StationTable.Equations));

            Corridor corridor = Assert.Single(project.Entities.OfType<Corridor>());
            // The corridor refers to the alignment through the serial number of its profile view.
            Assert.Equal(ProjectUtil.GetProfileViewList(project)[0].SerialNumber, corridor.HorizontalAlignmentSerialNumber);
            // Both sides at station 0 give one template named T1T1 with six instructions, three
            // per side. Only the left side at station 100 gives a template named T1 with three.
            Assert.Equal(new[] { "T1T1", "T1" }, corridor.Select(t => t.Name));
            Assert.Equal(new[] { 0.0, 100.0 }, corridor.Select(t => t.StationDistance));
            Assert.Equal(new[] { 6, 3 }, corridor.Select(t => t.Count));
            TemplateBase leftOnly = corridor.Last();
            // The three T1 records keep their order as slope, elevation and side-slope
            // instructions.
            Assert.Equal(new[] { typeof(OffsetSlopeInstruction), typeof(OffsetElevationInstruction), typeof(SideSlopeInstruction) }, leftOnly.Select(i => i.GetType()));
            IManifestedTemplateNode edge = leftOnly.ManifestedTemplate.Lookup(leftOnly[0]);
            // The first node works out as 3.5 across at grade -2, so 3.5 × -0.02 = -0.07 in
            // elevation, with the left side taking the negative offset.
            Assert.Equal(-3.5, edge.Offset, 9);
            Assert.Equal(-0.07, edge.Elevation, 9);
            // The code name EP becomes a Code entity, found by the instruction's serial number,
            // whose TemplateLabel is EP.
            Assert.Equal("EP", project.Entities.OfType<Code>().Single(c => c.SerialNumber == leftOnly[0].Code).TemplateLabel);

            // the corridor surface is what validation finds; the temporary side-slope surface is gone
            Model3D surface = Assert.Single(ProjectUtil.GetSurfaceList(project));
            // The remaining surface must be the corridor's own type, named after the road.
            Assert.IsType<CorridorSurface>(surface);
            Assert.Equal("Road1", surface.Name);
        }

        [Fact]
        public void PIFormGivesTheElementFormGeometry()
        {
            // The element-form import runs first and serves as the reference geometry; the PI
            // import then overwrites road.rxl.
            HorizontalAlignment byElements = ProjectUtil.GetProfileViewList(Import(Rxl(Elements)).VCLServer.Project)[0].HorizontalAlignment;
            RXLmporter importer = Import(Rxl(PIs));
            HorizontalAlignment byPIs = Assert.Single(ProjectUtil.GetProfileViewList(importer.VCLServer.Project)).HorizontalAlignment;

            Assert.Equal(0, importer.ErrorMessageCount);
            // The PI form is stored as ReferenceLine geometry, yet it must give the same segment
            // types and node points.
            Assert.Equal(AlignmentGeometryType.ReferenceLine, byPIs.GeometryType);
            Assert.Equal(byElements.Segments.Select(s => s.GetType()), byPIs.Segments.Select(s => s.GetType()));
            List<Point3D> expected = byElements.ComputePolySeg().Nodes.Select(n => n.Point).ToList();
            List<Point3D> actual = byPIs.ComputePolySeg().Nodes.Select(n => n.Point).ToList();
            // Only X and Y of each expected node are compared, to 6 decimals; elevations are not
            // checked.
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i].X, actual[i].X, 6);
                Assert.Equal(expected[i].Y, actual[i].Y, 6);
            }
        }

        [Fact]
        public void PolylineBecomesALinestring()
        {
            // Type Polyline makes the importer build a linestring instead of an alignment. Its
            // elements give end coordinates only, and the arc is fixed by Radius, Direction and
            // LargeArc.
            RXLmporter importer = Import(Rxl("<Type>Polyline</Type><HorizontalAlignment>" +
                "<StartPoint><StartCoordinate><North>0</North><East>0</East></StartCoordinate></StartPoint>" +
                "<Straight><EndCoordinate><North>10</North><East>0</East></EndCoordinate></Straight>" +
                "<Arc><EndCoordinate><North>20</North><East>10</East></EndCoordinate><Radius>10</Radius><Direction>Right</Direction><LargeArc>false</LargeArc></Arc>" +
                "</HorizontalAlignment>"));
            Project project = importer.VCLServer.Project;

            Assert.Equal(0, importer.ErrorMessageCount);
            // No profile view is made for a polyline road.
            Assert.Empty(ProjectUtil.GetProfileViewList(project));
            Assert.True(ProjectUtil.Has3dLinestring(project));
            Linestring linestring = Assert.Single(project.Entities.OfType<Linestring>());
            Assert.Equal("Road1", linestring.Name);
            // North becomes Y and East becomes X, all at elevation 0: North 10 East 0 is (0, 10,
            // 0) and North 20 East 10 is (10, 20, 0).
            Assert.Equal(new[] { new Point3D(0, 0, 0), new Point3D(0, 10, 0), new Point3D(10, 20, 0) }, linestring.GetPositions());
            // Index 2 is the element that ends at the third position. Right maps to CW and
            // LargeArc false maps to Small.
            IArcSegment arc = Assert.IsAssignableFrom<IArcSegment>(linestring.GetElements()[2]);
            Assert.Equal(10, arc.Radius);
            Assert.Equal(Direction.CW, arc.LeftRight);
            Assert.Equal(ArcLargeSmall.Small, arc.LargeSmall);
        }

        [Fact]
        public void InterpolatedSideKeepsTheSideSlopeAdjuster()
        {
            // Template D is only a side slope with zero ditch width. At station 50 the left side
            // is Interpolate, between the D templates at 0 and 100, while the right side applies D
            // directly.
            RXLmporter importer = Import(Rxl(Elements +
                "<TemplateRecord><Name>D</Name><SideSlope><Code>DAY</Code><CutGrade>50</CutGrade><FillGrade>-33</FillGrade><CutDitchWidth>0</CutDitchWidth></SideSlope></TemplateRecord>" +
                "<TemplatePositioning>" +
                "<ApplyTemplates><Station>0</Station><LeftSide><Type>Template</Type><Name>D</Name></LeftSide><RightSide><Type>Template</Type><Name>D</Name></RightSide></ApplyTemplates>" +
                "<ApplyTemplates><Station>50</Station><LeftSide><Type>Interpolate</Type></LeftSide><RightSide><Type>Template</Type><Name>D</Name></RightSide></ApplyTemplates>" +
                "<ApplyTemplates><Station>100</Station><LeftSide><Type>Template</Type><Name>D</Name></LeftSide><RightSide><Type>Template</Type><Name>D</Name></RightSide></ApplyTemplates>" +
                "</TemplatePositioning>"));

            Assert.Equal(0, importer.ErrorMessageCount);
            // ElementAt(1) is the template placed at station 50.
            TemplateBase interpolated = importer.VCLServer.Project.Entities.OfType<Corridor>().Single().ElementAt(1);
            // After the first node, offsets are rounded to 9 decimals and expected at ±0.0005
            // rather than zero.
            Assert.Equal(new[] { 0.0005, 0.0005, -0.0005, -0.0005 }, interpolated.ManifestedTemplate.Nodes.Skip(1).Select(n => Math.Round(n.Offset, 9)));
            // Index 3 must still be a SideSlopeInstruction, so the interpolated side keeps its
            // side-slope adjuster.
            Assert.IsType<SideSlopeInstruction>(interpolated[3]);
        }

        [Theory]
        [InlineData("<RoadScaleFactor>0.9996</RoadScaleFactor>", "Clothoid", "RXLImporter_Error_RoadScaleFactor")]
        [InlineData("", "CubicParabola", "RXLImporter_Error_UnsupportedSpiral")]
        public void RefusedRoadGivesAnError(string scaleFactor, string spiralType, string key)
        {
            // Clothoid appears only in the spiralType attribute of Elements, so Replace changes
            // just that value. The scale factor goes in front of the alignment.
            RXLmporter importer = Import(Rxl(scaleFactor + Elements.Replace("Clothoid", spiralType)));

            Assert.Equal(1, importer.ErrorMessageCount);
            // The expected text is read from the resource manager by key, the same way the message
            // table resolves it.
            Assert.Contains(StringTable.ResourceManager.GetString(key), Messages(importer));
        }

        [Theory]
        [InlineData("road.xml", "<RXL><Name>Road1</Name></RXL>")]
        [InlineData("road.rxl", "Road1, 0, 100")]
        public void NotRxlCannotBeImported(string name, string text)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, text);
            RXLmporter importer = new RXLmporter();
            // The importer is initialized as in Import, so only the file decides the result.
            importer.Initialize();

            Assert.False(importer.CanImport(file, importer.VCLServer.Project));
        }
    }
}
