/*
 * Imports LandXML designs and one DXF drawing into projects, exports them through
 * MachineDesignExporter to SVD and SVL files, and reads those files back with the NFF reader. The
 * read-back checks names, triangles, linework and heights. The Head, Surface, Alignment,
 * PlanFeature and Tail strings are joined into a whole LandXML document in each test and are
 * shared with FileFlipperTests. Each test instance gets its own temp folder, created in the
 * constructor and deleted with its contents in Dispose. Surfaces are compared through Triangles,
 * which turns a mesh into a set of rounded vertex strings that ignores order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Data.Common.WPF;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.Dxf.WPF;
using Brimeto.Vce.Data.LandXML;
using Brimeto.Vce.Data.MCWriter;
using SVxConverter.NFF;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using TTMLib;
using TTMLib.TriStore;
using Xunit;

namespace FileFlipper.Tests
{
    public class ExporterTests : IDisposable
    {
        /// <summary>
        /// Declares metres and decimal degrees for every document built from these parts.
        /// </summary>
        internal const string Head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\" version=\"1.2\">\n"
            + "<Units><Metric linearUnit=\"meter\" angularUnit=\"decimal degrees\"/></Units>\n";
        internal const string Tail = "</LandXML>\n";
        /// <summary>
        /// Five points and three faces, where point 5 is used only by the third face.
        /// </summary>
        internal const string Surface = @"<Surfaces><Surface name=""Ground""><Definition surfType=""TIN"">
  <Pnts><P id=""1"">990 480 99.5</P><P id=""2"">990 720 100.5</P><P id=""3"">1300 720 104.0</P><P id=""4"">1300 480 103.0</P><P id=""5"">1150 400 101.0</P></Pnts>
  <Faces><F>1 2 3</F><F>1 3 4</F><F>5 1 4</F></Faces></Definition></Surface></Surfaces>
";
        /// <summary>
        /// A 100 m line, a 60 m clockwise clothoid from straight to radius 200 and a 100 m arc make
        /// up the 260 m length. The profile rises from 100.0 at station 0 to a VPI of 104.0 at
        /// station 130, then falls to 101.0 at station 260, with an 80 m parabola around the VPI.
        /// </summary>
        internal const string Alignment = @"<Alignments name=""Roads""><Alignment name=""CL1"" length=""260"" staStart=""0""><CoordGeom>
  <Line><Start>1000.0000 500.0000</Start><End>1100.0000 500.0000</End></Line>
  <Spiral length=""60"" radiusStart=""INF"" radiusEnd=""200"" rot=""cw"" spiType=""clothoid"">
    <Start>1100.0000 500.0000</Start><PI>1140.04724 500.0000</PI><End>1159.86514 502.99518</End></Spiral>
  <Curve rot=""cw"" radius=""200"" length=""100"" crvType=""arc"">
    <Start>1159.86514 502.99518</Start><Center>1129.97748 700.74939</Center><End>1251.01477 541.53264</End></Curve>
  </CoordGeom>
  <Profile name=""CL1-Profile""><ProfAlign name=""FG""><PVI>0 100.0</PVI><ParaCurve length=""80"">130 104.0</ParaCurve><PVI>260 101.0</PVI></ProfAlign></Profile>
</Alignment></Alignments>
";
        /// <summary>
        /// Two 3D lines meet at the shared point 1050 505 101.60, each rising 1.5 m over 50 m.
        /// </summary>
        internal const string PlanFeature = @"<PlanFeatures name=""Kerbs""><PlanFeature name=""Kerb1""><CoordGeom>
  <Line><Start>1000.0 505.0 100.10</Start><End>1050.0 505.0 101.60</End></Line>
  <Line><Start>1050.0 505.0 101.60</Start><End>1100.0 505.0 103.10</End></Line>
</CoordGeom></PlanFeature></PlanFeatures>
";

        /// <summary>
        /// Unique per test instance, so fixed names such as design.svd do not collide between
        /// tests.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "ExporterTests" + Guid.NewGuid().ToString("N"));
        readonly MachineDesignExporter exporter = new MachineDesignExporter();

        public ExporterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The stream opener handed to the NFF loaders; it opens each named file for reading.
        /// </summary>
        static Stream Open(string name, bool readOnly)
        {
            return File.OpenRead(name);
        }

        // The calls ConversionUtils.ValidateLandXml makes; the project ConvertModelType exports
        Project Import(string text)
        {
            // The source always has the same name in the folder, so each call overwrites the last
            // one.
            string file = Path.Combine(folder, "design.xml");
            File.WriteAllText(file, text);
            LandXMLImporter importer = new LandXMLImporter();
            // The importer is called in this order: Initialize, then FilePath, ValidateLandXML and
            // StartProcessing. Only after that is the project read from its VCL server.
            Assert.True(importer.Initialize());
            importer.FilePath = file;
            Assert.True(importer.ValidateLandXML());
            importer.StartProcessing();
            return importer.VCLServer.Project;
        }

        static HashSet<string> Triangles(TTriangleMesh mesh)
        {
            // Each triangle becomes its three vertices, formatted to three decimals, sorted and
            // joined by ';'. The set therefore ignores vertex order and winding, and differences
            // below a millimetre.
            return new HashSet<string>(mesh.Triangles.Select(t => string.Join(";", Enumerable.Range(0, 3)
                .Select(k => string.Format("{0:F3},{1:F3},{2:F3}", t.GetVertex(k).X, t.GetVertex(k).Y, t.GetVertex(k).Z)).OrderBy(s => s))));
        }

        static HashSet<string> SurfaceTriangles(TNFFFile file)
        {
            // Rebuilds a TIN model from the loaded file's surface and grids, so it can be compared
            // through Triangles.
            TBrimetoTINModel back = TBrimetoTINModel.Create();
            file.ConvertSurfaceToTTM(file.Grids, file.Surfaces.Single(), back);
            return Triangles(back);
        }

        [Fact]
        public void LandXmlSurfaceExportsAsAValidSvdWithItsFaces()
        {
            Project project = Import(Head + Surface + Tail);

            // false asks for no background linework, so exactly one path comes back.
            IList<string> paths = exporter.ExportSurface(project, ProjectUtil.GetSurfaceList(project).Single(), folder, "design", false, MachineExportType.SVD, null);

            Assert.Equal(new[] { Path.Combine(folder, "design.svd") }, paths);
            Assert.True(exporter.ValidateSVD(paths[0]));
            TNFFFile loaded = TNFFFile.CreateFromFile(paths[0], TNFFFileType.detail, Open);
            Assert.Equal("Ground", loaded.Surfaces.Single().Name);
            // LandXML lists northing first, so X is easting and Y is northing here. Point 1, given
            // as '990 480 99.5', appears as 480.000,990.000,99.500 in the sorted vertex strings.
            Assert.Equal(new HashSet<string> { "480.000,990.000,99.500;720.000,1300.000,104.000;720.000,990.000,100.500",
                "480.000,1300.000,103.000;480.000,990.000,99.500;720.000,1300.000,104.000",
                "400.000,1150.000,101.000;480.000,1300.000,103.000;480.000,990.000,99.500" }, SurfaceTriangles(loaded));
        }

        [Fact]
        public void LandXmlAlignmentExportsAsTheMainGuidanceAlignmentOfAnSvd()
        {
            Project project = Import(Head + Surface + Alignment + Tail);

            // The arguments are the project, the ground surface, CL1's profile view, the output
            // folder, a base name, no background linework and the SVD type.
            IList<string> paths = exporter.ExportAlignment(project, ProjectUtil.GetSurfaceList(project).Single(), ProjectUtil.GetProfileViewList(project).Single(), folder, "road", false, MachineExportType.SVD, null);

            Assert.True(exporter.ValidateSVD(paths.Single()));
            // The roading SVD is loaded through TNFFSVDRoadingFile, whose NamedGuidanceIDs carry
            // the alignment.
            TNFFFile loaded = TNFFSVDRoadingFile.Create();
            Assert.True(loaded.LoadFromFile(paths[0], Open));
            Assert.Equal("Ground", loaded.Surfaces.Single().Name);
            TNFFNamedGuidanceID named = loaded.NamedGuidanceIDs.Single();
            Assert.Equal("CL1", named.Name);
            Assert.Equal(TTMGuidanceAlignmentType.MainGuidanceAlignment, named.GuidanceAlignmentType);
            List<TNFFLineWorkEntity> entities = named.GuidanceAlignment.Entities;
            Assert.All(entities, e => Assert.True(e.Is3D));
            // line (split where the vertical curve starts), spiral as a polyline, arc; heights from the profile
            TNFFLineworkLineEntity line = (TNFFLineworkLineEntity)entities[0];
            // The line runs from station 0 at height 100 to station 90, where the 80 m vertical
            // curve around 130 begins. The grade is 4 m over 130 m, so Z2 = 100 + 90 × 4/130 ≈
            // 102.769.
            Assert.Equal(new[] { 500, 1000, 100, 500, 1090, Math.Round(100 + 90 * 4.0 / 130, 3) }, new[] { line.X1, line.Y1, line.Z1.Value, line.X2, line.Y2, line.Z2.Value }.Select(v => Math.Round(v, 3)));
            TNFFLineworkPolyLineVertexEntity spiralEnd = entities.OfType<TNFFLineworkPolyLineEntity>().Single().Vertices.Last();
            // The spiral is written as a chorded polyline, so its last vertex must reach the
            // LandXML end point within 2 mm.
            Assert.Equal(502.99518, spiralEnd.X, 0.002);
            Assert.Equal(1159.86514, spiralEnd.Y, 0.002);
            TNFFLineworkArcEntity arc = (TNFFLineworkArcEntity)entities.Last();
            Assert.True(arc.WasClockWise);
            // Centre and end are rounded to the millimetre. The end height is the profile's last
            // PVI, 101.0 at station 260.
            Assert.Equal(new[] { 700.749, 1129.977, 541.533, 1251.015, 101.0 }, new[] { arc.CX, arc.CY, arc.X2, arc.Y2, arc.Z2.Value }.Select(v => Math.Round(v, 3)));
            // the spiral's vertex at station 130 (every 5 m from station 100) is on the vertical curve, below its VPI
            Assert.Equal(104.0 - 40 * 40 * (7.0 / 130) / 160, entities.OfType<TNFFLineworkPolyLineEntity>().Single().Vertices[6].Z.Value, 3);
        }

        [Fact]
        public void LandXmlPlanFeatureExportsAsThe3DLinestringOfAValidSvl()
        {
            Project project = Import(Head + PlanFeature + Tail);

            // Export3DLinestring takes no surface, and the plan feature's two lines come out as
            // one 3D polyline.
            IList<string> paths = exporter.Export3DLinestring(project, folder, "kerbs", false, MachineExportType.SVL, null);

            Assert.Equal(new[] { Path.Combine(folder, "kerbs.svl") }, paths);
            Assert.True(exporter.ValidateSVL(paths[0]));
            TNFFFile loaded = TNFFFile.CreateFromFile(paths[0], TNFFFileType.background, Open);
            TNFFLineworkPolyLineEntity kerb = (TNFFLineworkPolyLineEntity)loaded.ThreeDLineDesignGridFile.Entities.Single();
            // There are three vertices at easting 505 and northings 1000, 1050 and 1100, so the
            // shared point at 1050 appears once.
            Assert.Equal(new double?[] { 505, 1000, 100.1, 505, 1050, 101.6, 505, 1100, 103.1 }, kerb.Vertices.SelectMany(v => new[] { v.X, v.Y, v.Z }));
        }

        [Fact]
        public void BackgroundLineworkAskedForIsTheSecondFileIn2D()
        {
            Project project = Import(Head + Surface + PlanFeature + Tail);

            // true adds background linework beside the surface, written as a second file whose
            // name ends in _linework.
            IList<string> paths = exporter.ExportSurface(project, ProjectUtil.GetSurfaceList(project).Single(), folder, "design", true, MachineExportType.SVD, null);

            Assert.Equal(new[] { "design.svd", "design_linework.svl" }, paths.Select(Path.GetFileName));
            Assert.True(exporter.ValidateSVL(paths[1]));
            TNFFFile loaded = TNFFFile.CreateFromFile(paths[1], TNFFFileType.background, Open);
            // As background the kerb goes into the grid linework, not into the 3D line design
            // file.
            Assert.Empty(loaded.ThreeDLineDesignGridFile.Entities);
            // The kerb is picked among the grid entities by its easting of 505, and it comes back
            // without heights.
            TNFFLineworkPolyLineEntity kerb = loaded.Grids.SelectMany(g => g.LineWorkGridFile.Entities).OfType<TNFFLineworkPolyLineEntity>().Single(p => p.Vertices[0].X == 505);
            Assert.False(kerb.Is3D);
            Assert.Equal(new[] { 1000.0, 1050, 1100 }, kerb.Vertices.Select(v => v.Y));
        }

        [Fact]
        public void TtmExportsOverTheEmptySvdWithItsTrianglesAndAnUnreadableTtmGivesNoPath()
        {
            // A 60 m square split along its a–c diagonal into two triangles, with heights from 10
            // to 13.
            TBrimetoTINModel tin = TBrimetoTINModel.Create();
            TTriVertex a = tin.Vertices.AddPoint(100, 200, 10), b = tin.Vertices.AddPoint(160, 200, 11), c = tin.Vertices.AddPoint(160, 260, 12), d = tin.Vertices.AddPoint(100, 260, 13);
            tin.Triangles.AddTriangle(a, b, c);
            tin.Triangles.AddTriangle(a, c, d);
            string ttm = Path.Combine(folder, "pad.ttm");
            using (Stream stream = File.Create(ttm))
            {
                tin.SaveToFile(stream);
            }
            // An empty pad.svd already sits where the export writes, and the export must replace
            // it with a valid file.
            File.Create(Path.Combine(folder, "pad.svd")).Close();

            // The output takes the TTM's base name with .svd in the given folder.
            string svd = exporter.ExportTTMSurface(ttm, folder);

            Assert.Equal(Path.Combine(folder, "pad.svd"), svd);
            Assert.True(exporter.ValidateSVD(svd));
            Assert.Equal(Triangles(tin), SurfaceTriangles(TNFFFile.CreateFromFile(svd, TNFFFileType.detail, Open)));
            // Once the TTM is unreadable, the exporter returns an empty string instead of a path.
            File.WriteAllText(ttm, "not a TIN");
            Assert.Equal(string.Empty, exporter.ExportTTMSurface(ttm, folder));
        }

        /// <summary>
        /// The validators judge content. A linestring file fails ValidateSVD under either
        /// extension, a surface file saved as .svl fails ValidateSVL, and plain text fails both.
        /// </summary>
        [Theory]
        [InlineData("text", ".svd", true)]
        [InlineData("text", ".svl", false)]
        [InlineData("lines", ".svl", true)]
        [InlineData("lines", ".svd", true)]
        [InlineData("surface", ".svl", false)]
        public void FilesNotOfTheKindAskedForDoNotValidate(string content, string extension, bool asSvd)
        {
            string path = Path.Combine(folder, "given" + extension);
            if (content == "text")
            {
                File.WriteAllText(path, "0,0,0\n1,1,1\n");
            }
            else
            {
                Project project = Import(Head + Surface + PlanFeature + Tail);
                // Exports into the same folder, then copies the result under the name and
                // extension the case asks for.
                File.Copy(content == "lines" ? exporter.Export3DLinestring(project, folder, "lines", false, MachineExportType.SVL, null)[0]
                    : exporter.ExportSurface(project, ProjectUtil.GetSurfaceList(project).Single(), folder, "surface", false, MachineExportType.SVD, null)[0], path);
            }

            Assert.False(asSvd ? exporter.ValidateSVD(path) : exporter.ValidateSVL(path));
        }

        [Fact]
        public void FailuresCarryTheirErrorIdAndMessageArguments()
        {
            Project project = Import(Head + PlanFeature + Tail);

            // With only a plan feature the project has no surface, so SingleOrDefault passes null
            // and the export throws DesignIsEmptyErr.
            MachineWriterException empty = Assert.Throws<MachineWriterException>(() => exporter.ExportSurface(project, ProjectUtil.GetSurfaceList(project).SingleOrDefault(), folder, "design", false, MachineExportType.SVD, null));
            Assert.Equal(ErrorCode.DesignIsEmptyErr, empty.ErrorId);
            Assert.Equal("Design contains no data for export.", empty.Message);

            string path = Path.Combine(folder, "missing", "kerbs.svl");
            // The subfolder 'missing' is never created, so saving fails. Arguments[0] holds the
            // full path and Arguments[1] the underlying reason, and both are formatted into
            // Message.
            MachineWriterException unwritable = Assert.Throws<MachineWriterException>(() => exporter.Export3DLinestring(project, Path.GetDirectoryName(path), "kerbs", false, MachineExportType.SVL, null));
            Assert.Equal(ErrorCode.FailedToSaveFile, unwritable.ErrorId);
            Assert.Equal(path, unwritable.Arguments[0]);
            Assert.Equal(string.Format("Failed to save file '{0}' - '{1}'.", path, unwritable.Arguments[1]), unwritable.Message);
        }

        [Fact]
        public void DxfLineworkExportsAsOneSvlThatLoadsBack()
        {
            string dxf = Path.Combine(folder, "site.dxf");
            // One layer, EDGE, with colour 1 and six entities; the pipes become line breaks as in
            // the DXF tests.
            File.WriteAllText(dxf, ("0|SECTION|2|TABLES|0|TABLE|2|LAYER|70|1|0|LAYER|2|EDGE|70|0|62|1|6|CONTINUOUS|0|ENDTAB|0|ENDSEC|0|SECTION|2|ENTITIES|"
                + "0|LINE|8|EDGE|10|0|20|0|30|10|11|100|21|0|31|12|"
                + "0|LWPOLYLINE|8|EDGE|90|2|70|0|38|5|10|0|20|10|42|1|10|20|20|10|"
                + "0|ARC|8|EDGE|10|50|20|50|30|0|40|10|50|0|51|90|"
                + "0|CIRCLE|8|EDGE|10|5|20|5|30|1|40|2|"
                + "0|POINT|8|EDGE|10|1|20|2|30|3|"
                + "0|TEXT|8|EDGE|10|1|20|2|30|3|40|2|1|A1|0|ENDSEC|0|EOF|").Replace('|', '\n'));
            // as ConversionUtils.ValidateDxf and ConvertDxf
            DxfToSnapIn importer = new DxfToSnapIn();
            importer.Initialize();
            // Converts into the first importer's project, which the export then reads.
            Assert.True(new DxfToSnapIn().ConvertDxfFileToSnapIn(dxf, importer.Project, DxfInputUnits.Meters));

            // Although background linework is asked for, one SVL comes back. Inside it, solid
            // entities go to the 3D line design file and points and text go to the grids.
            IList<string> paths = exporter.Export3DLinestring(importer.Project, folder, "site", true, MachineExportType.SVL, null);

            Assert.True(exporter.ValidateSVL(paths.Single()));
            TNFFFile loaded = TNFFFile.CreateFromFile(paths[0], TNFFFileType.background, Open);
            List<TNFFLineWorkEntity> solid = loaded.ThreeDLineDesignGridFile.Entities;
            Assert.Equal(new[] { typeof(TNFFLineworkLineEntity), typeof(TNFFLineworkPolyLineEntity), typeof(TNFFLineworkArcEntity), typeof(TNFFLineworkCircleEntity) }, solid.Select(e => e.GetType()));
            // Layer colour 1 is written as colour 12 in the SVL.
            Assert.All(solid, e => Assert.Equal(12, e.Colour));
            TNFFLineworkLineEntity line = (TNFFLineworkLineEntity)solid[0];
            Assert.Equal(new double?[] { 0, 0, 10, 100, 0, 12 }, new[] { line.X1, line.Y1, line.Z1, line.X2, line.Y2, line.Z2 });
            // the bulge of 1 is a half circle below the chord, broken into chords
            TNFFLineworkPolyLineEntity polyLine = (TNFFLineworkPolyLineEntity)solid[1];
            // The chord runs from X 0 to X 20 at Y 10, so a radius of 10 puts the lowest vertex at
            // Y 0.
            Assert.Equal(0, polyLine.Vertices.Min(v => v.Y), 6);
            Assert.Equal(new double?[] { 0, 10, 5, 20, 10, 5 }, new[] { polyLine.Vertices[0], polyLine.Vertices.Last() }.SelectMany(v => new double?[] { v.X, v.Y, v.Z }));
            TNFFLineworkArcEntity arc = (TNFFLineworkArcEntity)solid[2];
            // The arc from 0° to 90° around 50,50 with radius 10 runs from 60,50 to 50,60.
            Assert.Equal(new[] { 60.0, 50, 50, 60, 50, 50 }, new[] { arc.X1, arc.Y1, arc.X2, arc.Y2, arc.CX, arc.CY }.Select(v => Math.Round(v, 6)));
            List<TNFFLineWorkEntity> flat = loaded.Grids.SelectMany(g => g.LineWorkGridFile.Entities).ToList();
            // The point keeps X 1 and Y 2 and drops its height in the grid.
            Assert.Equal(new double?[] { 1, 2 }, flat.OfType<TNFFLineworkPointEntity>().Select(p => new[] { p.X, p.Y }).Single());
            Assert.Equal("A1", flat.OfType<TNFFLineworkTextEntity>().Single().Text);
        }
    }
}
