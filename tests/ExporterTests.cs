using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Data.Common.WPF;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Core.Components;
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
        const string Head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\" version=\"1.2\">\n"
            + "<Units><Metric linearUnit=\"meter\" angularUnit=\"decimal degrees\"/></Units>\n";
        const string Tail = "</LandXML>\n";
        const string Surface = @"<Surfaces><Surface name=""Ground""><Definition surfType=""TIN"">
  <Pnts><P id=""1"">990 480 99.5</P><P id=""2"">990 720 100.5</P><P id=""3"">1300 720 104.0</P><P id=""4"">1300 480 103.0</P><P id=""5"">1150 400 101.0</P></Pnts>
  <Faces><F>1 2 3</F><F>1 3 4</F><F>5 1 4</F></Faces></Definition></Surface></Surfaces>
";
        const string Alignment = @"<Alignments name=""Roads""><Alignment name=""CL1"" length=""260"" staStart=""0""><CoordGeom>
  <Line><Start>1000.0000 500.0000</Start><End>1100.0000 500.0000</End></Line>
  <Spiral length=""60"" radiusStart=""INF"" radiusEnd=""200"" rot=""cw"" spiType=""clothoid"">
    <Start>1100.0000 500.0000</Start><PI>1140.04724 500.0000</PI><End>1159.86514 502.99518</End></Spiral>
  <Curve rot=""cw"" radius=""200"" length=""100"" crvType=""arc"">
    <Start>1159.86514 502.99518</Start><Center>1129.97748 700.74939</Center><End>1251.01477 541.53264</End></Curve>
  </CoordGeom>
  <Profile name=""CL1-Profile""><ProfAlign name=""FG""><PVI>0 100.0</PVI><ParaCurve length=""80"">130 104.0</ParaCurve><PVI>260 101.0</PVI></ProfAlign></Profile>
</Alignment></Alignments>
";
        const string PlanFeature = @"<PlanFeatures name=""Kerbs""><PlanFeature name=""Kerb1""><CoordGeom>
  <Line><Start>1000.0 505.0 100.10</Start><End>1050.0 505.0 101.60</End></Line>
  <Line><Start>1050.0 505.0 101.60</Start><End>1100.0 505.0 103.10</End></Line>
</CoordGeom></PlanFeature></PlanFeatures>
";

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

        static Stream Open(string name, bool readOnly)
        {
            return File.OpenRead(name);
        }

        // The calls ConversionUtils.ValidateLandXml makes; the project ConvertModelType exports
        Project Import(string text)
        {
            string file = Path.Combine(folder, "design.xml");
            File.WriteAllText(file, text);
            LandXMLImporter importer = new LandXMLImporter();
            Assert.True(importer.Initialize());
            importer.FilePath = file;
            Assert.True(importer.ValidateLandXML());
            importer.StartProcessing();
            return importer.VCLServer.Project;
        }

        static HashSet<string> Triangles(TTriangleMesh mesh)
        {
            return new HashSet<string>(mesh.Triangles.Select(t => string.Join(";", Enumerable.Range(0, 3)
                .Select(k => string.Format("{0:F3},{1:F3},{2:F3}", t.GetVertex(k).X, t.GetVertex(k).Y, t.GetVertex(k).Z)).OrderBy(s => s))));
        }

        static HashSet<string> SurfaceTriangles(TNFFFile file)
        {
            TBrimetoTINModel back = TBrimetoTINModel.Create();
            file.ConvertSurfaceToTTM(file.Grids, file.Surfaces.Single(), back);
            return Triangles(back);
        }

        [Fact]
        public void LandXmlSurfaceExportsAsAValidSvdWithItsFaces()
        {
            Project project = Import(Head + Surface + Tail);

            IList<string> paths = exporter.ExportSurface(project, ProjectUtil.GetSurfaceList(project).Single(), folder, "design", false, MachineExportType.SVD, null);

            Assert.Equal(new[] { Path.Combine(folder, "design.svd") }, paths);
            Assert.True(exporter.ValidateSVD(paths[0]));
            TNFFFile loaded = TNFFFile.CreateFromFile(paths[0], TNFFFileType.detail, Open);
            Assert.Equal("Ground", loaded.Surfaces.Single().Name);
            Assert.Equal(new HashSet<string> { "480.000,990.000,99.500;720.000,1300.000,104.000;720.000,990.000,100.500",
                "480.000,1300.000,103.000;480.000,990.000,99.500;720.000,1300.000,104.000",
                "400.000,1150.000,101.000;480.000,1300.000,103.000;480.000,990.000,99.500" }, SurfaceTriangles(loaded));
        }
    }
}
