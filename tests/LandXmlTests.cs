/*
 * Runs LandXMLImporter over small LandXML documents built from the string constants below. Write
 * puts each document in its own temporary file, and Dispose deletes those files after each test.
 * Most tests go through Import, which validates and processes the file, then read surfaces,
 * alignments and linestrings back out of the importer's project. Other tests drive the PreProcess
 * and Import pair with an ImportInformation that collects files and log messages. The tests cover
 * validation failures, unit conversion, unreadable XML, saving to a project file, and how
 * surfaces, stringlines and cross-sections are built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Data.Common.WPF;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data;
using Brimeto.Vce.Data.Interfaces;
using Brimeto.Vce.Data.LandXML;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Geometry;
using Xunit;

namespace FileFlipper.Tests
{
    public class LandXmlTests : IDisposable
    {
        /// <summary>
        /// Root element in the LandXML 1.2 namespace. Head, Units and Tail are kept apart so a test
        /// can leave out the units or swap the root, as the validation theory does.
        /// </summary>
        const string Head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\" version=\"1.2\" date=\"2024-01-15\" time=\"10:00:00\">\n";
        const string Units = "<Units><Metric linearUnit=\"meter\" angularUnit=\"decimal degrees\"/></Units>\n";
        const string Tail = "</LandXML>\n";

        /// <summary>
        /// Four points with 1-based ids and two faces that index them. The import test expects
        /// faces 1 2 3 and 1 3 4 as zero-based triangles {0,1,2} and {0,2,3}. It also expects the
        /// first point, 990 480 99.5, as X 480 and Y 990, so the first two values are read in
        /// reverse order.
        /// </summary>
        const string Surface = @"<Surfaces><Surface name=""DesignTIN""><Definition surfType=""TIN"">
  <Pnts><P id=""1"">990 480 99.5</P><P id=""2"">990 720 100.5</P><P id=""3"">1300 720 104.0</P><P id=""4"">1300 480 103.0</P></Pnts>
  <Faces><F>1 2 3</F><F>1 3 4</F></Faces></Definition></Surface></Surfaces>
";
        /// <summary>
        /// A 100 m line, a 60 m spiral and a 100 m arc of radius 200 make up the 260 m length, so
        /// the arc's expected Delta is 100 / 200 = 0.5 rad. The profile starts with a PVI at
        /// station 0, elevation 100, then has an 80 m parabolic curve at 130 and ends at 260. The
        /// XML comment is a marker that a later test replaces.
        /// </summary>
        const string Alignment = @"<Alignments name=""Roads""><Alignment name=""CL1"" length=""260"" staStart=""0""><CoordGeom>
  <Line><Start>1000.0000 500.0000</Start><End>1100.0000 500.0000</End></Line>
  <!-- transition -->
  <Spiral length=""60"" radiusStart=""INF"" radiusEnd=""200"" rot=""cw"" spiType=""clothoid"">
    <Start>1100.0000 500.0000</Start><PI>1140.04724 500.0000</PI><End>1159.86514 502.99518</End></Spiral>
  <Curve rot=""cw"" radius=""200"" length=""100"" crvType=""arc"">
    <Start>1159.86514 502.99518</Start><Center>1129.97748 700.74939</Center><End>1251.01477 541.53264</End></Curve>
  </CoordGeom>
  <Profile name=""CL1-Profile""><ProfAlign name=""FG""><PVI>0 100.0</PVI><ParaCurve length=""80"">130 104.0</ParaCurve><PVI>260 101.0</PVI></ProfAlign></Profile>
</Alignment></Alignments>
";
        /// <summary>
        /// Two joined 3D lines whose shared vertex is expected only once, giving a linestring with
        /// heights 100.10, 101.60 and 103.10. A later test appends a second plan feature after the
        /// closing tag.
        /// </summary>
        const string PlanFeature = @"<PlanFeatures name=""Kerbs""><PlanFeature name=""Kerb1""><CoordGeom>
  <Line><Start>1000.0 505.0 100.10</Start><End>1050.0 505.0 101.60</End></Line>
  <Line><Start>1050.0 505.0 101.60</Start><End>1100.0 505.0 103.10</End></Line>
</CoordGeom></PlanFeature></PlanFeatures>
";

        /// <summary>
        /// Every path written by this test instance, deleted in Dispose.
        /// </summary>
        readonly List<string> files = new List<string>();

        public void Dispose()
        {
            foreach (string file in files)
            {
                File.Delete(file);
            }
        }

        string Write(string text, string extension = ".xml")
        {
            // A GUID in the name keeps files from different tests apart. The extension matters
            // because CanImport refuses a .txt file.
            string file = Path.Combine(Path.GetTempPath(), "landxml-" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(file, text);
            files.Add(file);
            return file;
        }

        // The calls ConversionUtils.ValidateLandXml makes.
        LandXMLImporter Import(string text)
        {
            LandXMLImporter importer = new LandXMLImporter();
            Assert.True(importer.Initialize());
            importer.FilePath = Write(text);
            Assert.True(importer.ValidateLandXML());
            // Processing fills importer.VCLServer.Project, which the tests read back. It runs only
            // after validation has been asserted to pass.
            importer.StartProcessing();
            return importer;
        }

        static List<T> Entities<T>(Project project)
        {
            // The project's member container is cast to WorldView and filtered to T in container
            // order. Tests use this to find profile views and linestrings.
            return ((WorldView)project.GetMemberContainer()).OfType<T>().ToList();
        }

        [Fact]
        public void ImportsSurfaceAlignmentAndPlanFeatureIntoTheProject()
        {
            LandXMLImporter importer = Import(Head + Units + Surface + Alignment + PlanFeature + Tail);
            Project project = importer.VCLServer.Project;

            // Three messages, none of them an error, for a file holding one surface, one alignment
            // and one plan feature.
            Assert.Equal(3, importer.AllMessagesCount);
            Assert.Equal(0, importer.ErrorMessageCount);
            Assert.Equal(3, importer.MessageCount);

            Model3D surface = Assert.Single(ProjectUtil.GetSurfaceList(project));
            Assert.Equal("DesignTIN", surface.Name);
            Assert.Equal(4, surface.Vertices.Count);
            Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } }, surface.Triangles);
            Assert.Equal(new Point3D(480, 990, 99.5), surface.Vertices[0]);

            HorizontalAlignment horizontal = Assert.Single(Entities<ProfileView>(project)).HorizontalAlignment;
            Assert.Equal("CL1", horizontal.Name);
            Assert.Equal(new[] { typeof(HorizontalLine), typeof(HorizontalSpiral), typeof(HorizontalArc) }, horizontal.Segments.Select(s => s.GetType()));
            // The last node of the computed polyline is the arc end. The file gives it as
            // 1251.01477 541.53264, and the test expects the two values swapped, each within
            // 0.002.
            Point3D end = horizontal.ComputePolySeg().LastNode.Point;
            Assert.Equal(541.53264, end.X, 0.002);
            Assert.Equal(1251.01477, end.Y, 0.002);
            Assert.Equal(0.5, ((HorizontalArc)horizontal.Segments[2]).Delta, 1e-4);

            // The vertical alignment is a member of the profile view. Its segment distances are
            // the stations 130 and 260 of the parabolic curve and the last PVI.
            VerticalAlignment vertical = Assert.Single(Entities<ProfileView>(project)[0].Cast<VerticalAlignment>());
            Assert.Equal(new[] { 0.0, 100.0 }, new[] { vertical.BeginningStation, vertical.BeginningElevation });
            Assert.Equal(80.0, ((VerticalParabolicCurve)vertical.Segments[0]).Length);
            Assert.Equal(new[] { 130.0, 260.0 }, vertical.Segments.Select(s => s.Distance));

            Linestring kerb = Assert.Single(Entities<Linestring>(project));
            Assert.Equal("Kerb1", kerb.Name);
            Assert.Equal(new[] { 100.10, 101.60, 103.10 }, kerb.GetPositions().Select(p => p.Z));
            Assert.True(ProjectUtil.Has3dLinestring(project));
        }

        /// <summary>
        /// Cases in order: no Units element, a root other than LandXML, only COGO points and so no
        /// design data, and a valid file with a comment before the surfaces. ValidateLandXML is
        /// called here without Initialize.
        /// </summary>
        [Theory]
        [InlineData(Head + Surface + Tail, false)]
        [InlineData("<?xml version=\"1.0\"?><Design>" + Units + Surface + "</Design>", false)]
        [InlineData(Head + Units + "<CgPoints><CgPoint name=\"1\">10 20 30</CgPoint></CgPoints>" + Tail, false)]
        [InlineData(Head + Units + "<!-- surfaces follow -->" + Surface + Tail, true)]
        public void ValidateLandXmlNeedsTheRootUnitsAndDesignData(string text, bool valid)
        {
            LandXMLImporter importer = new LandXMLImporter();
            importer.FilePath = Write(text);
            Assert.Equal(valid, importer.ValidateLandXML());
        }

        [Fact]
        public void ACorruptedFileGivesTheImportersError()
        {
            LandXMLImporter importer = new LandXMLImporter();
            importer.Initialize();
            // The Surface element is never closed, so the XML cannot be parsed. StartProcessing
            // runs without validation first and must raise PreProcessingImportException with the
            // file name in its message.
            importer.FilePath = Write(Head + Units + "<Surfaces><Surface name=\"S\">" + Tail);
            PreProcessingImportException e = Assert.Throws<PreProcessingImportException>(() => importer.StartProcessing());
            Assert.Contains(Path.GetFileName(importer.FilePath), e.Message);
        }

        [Fact]
        public void AFileOfPointsOnlyHasNoDesignData()
        {
            // Unlike the points-only validation case, the added plan feature with just a Location
            // lets validation pass. Even so, nothing in the file yields a surface or a 3D
            // linestring.
            LandXMLImporter importer = Import(Head + Units + "<CgPoints><CgPoint name=\"1\">10 20 30</CgPoint></CgPoints>"
                + "<PlanFeatures><PlanFeature name=\"P1\"><Location>10 20 30</Location></PlanFeature></PlanFeatures>" + Tail);
            Project project = importer.VCLServer.Project;
            Assert.Empty(ProjectUtil.GetSurfaceList(project));
            Assert.False(ProjectUtil.Has3dLinestring(project));
        }

        [Theory]
        [InlineData("meter", 100.0)]
        [InlineData("foot", 30.48)]
        [InlineData("USSurveyFoot", 30.480061)]
        public void AlignmentLengthsAreConvertedFromTheFileUnit(string unit, double meters)
        {
            // Worked case for foot: 100 feet give 30.48 m, and staStart 10 becomes 3.048. The
            // curve has no radius or length attribute and is measured from its center 50 away, so
            // the quarter arc is 25π feet, about 23.94 m. Its end, 150 -50, becomes X -15.24 and Y
            // 45.72. For US survey feet, 100 give 30.480061 m.
            LandXMLImporter importer = Import(Head + "<Units><Imperial linearUnit=\"" + unit + "\"/></Units>"
                + "<Alignments><Alignment name=\"A\" staStart=\"10\"><CoordGeom><Line><Start>0 0</Start><End>100 0</End></Line>"
                + "<Curve rot=\"ccw\"><Start>100 0</Start><Center>100 -50</Center><End>150 -50</End></Curve></CoordGeom></Alignment></Alignments>" + Tail);
            HorizontalAlignment horizontal = Entities<ProfileView>(importer.VCLServer.Project)[0].HorizontalAlignment;
            Assert.Equal(10 * meters / 100, horizontal.ReferenceStation, 1e-6);
            Assert.Equal(meters, horizontal.Segments[0].Length, 1e-6);
            Assert.Equal(Math.PI / 4 * meters, horizontal.Segments[1].Length, 1e-6);
            Point3D end = horizontal.ComputePolySeg().LastNode.Point;
            Assert.Equal(-meters / 2, end.X, 1e-6);
            Assert.Equal(meters * 1.5, end.Y, 1e-6);
        }

        [Fact]
        public void PreProcessAndImportReportEachPlanFeature()
        {
            LandXMLImporter importer = new LandXMLImporter();
            // The second plan feature has only a Chain, with no points in the file for it to refer
            // to. PreProcess and Import must log one error naming Kerb2, without the word missing,
            // plus one info message, and must still add Kerb1.
            string file = Write(Head + Units + PlanFeature.Replace("</PlanFeature>",
                "</PlanFeature><PlanFeature name=\"Kerb2\"><CoordGeom><Chain>1 2</Chain></CoordGeom></PlanFeature>") + Tail);
            Assert.True(importer.CanImport(file, null));
            // The .txt extension is refused even though the content is valid LandXML.
            Assert.False(importer.CanImport(Write(Head + Units + Tail, ".txt"), null));

            Project project = new Project();
            // This ImportInformation collects the file list and the log messages during PreProcess
            // and Import.
            ImportInformation information = LandXMLImporter.GetImportInformation(project);
            bool recompute;
            IImportedFile imported = importer.Import(importer.PreProcess(file, project, information), out recompute);

            Assert.IsType<Brimeto.Vce.Data.Construction.LandXMLDataBlock>(imported);
            Assert.Equal(new[] { file }, information.Files);
            LogMessage error = Assert.Single(information.MessageList, m => m.Type == LogMessage.ReportMessageType.Error);
            Assert.Contains("Kerb2", error.Message);
            Assert.DoesNotContain("missing", error.Message);
            Assert.Single(information.MessageList, m => m.Type == LogMessage.ReportMessageType.Info);
            Assert.Equal("Kerb1", Assert.Single(Entities<Linestring>(project)).Name);
        }

        [Fact]
        public void StartProcessingWithAVclPathSavesTheProject()
        {
            LandXMLImporter importer = new LandXMLImporter();
            importer.Initialize();
            importer.FilePath = Write(Head + Units + PlanFeature + Tail);
            string vcl = Write("an older project", ".vcl");
            // The file already at the given path is overwritten. Its text must afterwards start
            // with a form feed followed by the saved project's header, not the old content.
            importer.StartProcessing(vcl);
            Assert.StartsWith("\fTrimble VCL", File.ReadAllText(vcl));
        }

        [Fact]
        public void ProcessingInstructionsBetweenElementsDropNoGeometry()
        {
            // Processing instructions replace the comment between the Line and the Spiral and also
            // precede the ParaCurve. All three horizontal segments and both vertical distances
            // must still be read.
            string text = Alignment.Replace("<!-- transition -->", "<?design checked?>").Replace("<ParaCurve", "<?design checked?><ParaCurve");
            ProfileView view = Assert.Single(Entities<ProfileView>(Import(Head + Units + text + Tail).VCLServer.Project));
            Assert.Equal(3, view.HorizontalAlignment.Segments.Count);
            Assert.Equal(new[] { 130.0, 260.0 }, Assert.Single(view.Cast<VerticalAlignment>()).Segments.Select(s => s.Distance));

            // an unsupported profile element drops that profile only, also when the profile ends in a processing instruction
            text = Alignment.Replace("</ProfAlign>", "<Feature2/><?design checked?></ProfAlign>");
            view = Assert.Single(Entities<ProfileView>(Import(Head + Units + text + Tail).VCLServer.Project));
            Assert.Equal(3, view.HorizontalAlignment.Segments.Count);
            Assert.Empty(view.Cast<VerticalAlignment>());
        }

        [Fact]
        public void ASurfaceWithSourceDataAndDefinitionOffersBothAndReportsTheDefinitionUsed()
        {
            LandXMLImporter importer = new LandXMLImporter();
            // SourceData lists three points while Definition holds four points and two faces.
            // Three points alone could make at most one triangle, so two triangles after import
            // show that Definition was used.
            string file = Write(Head + Units + Surface.Replace("<Definition",
                "<SourceData><DataPoints><PntList3D>990 480 99.5 990 720 100.5 1300 720 104.0</PntList3D></DataPoints></SourceData><Definition") + Tail);
            Project project = new Project();
            ImportInformation information = LandXMLImporter.GetImportInformation(project);
            LandXmlPreProcessedImport preProcessed = (LandXmlPreProcessedImport)importer.PreProcess(file, project, information);

            // PreProcess records a single surface description issue that offers SourceData but has
            // Definition as its chosen description.
            LandXmlImportSurfaceDescriptionIssue issue = Assert.Single(preProcessed.IssueList.OfType<LandXmlImportSurfaceDescriptionIssue>());
            Assert.True(issue.IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData));
            Assert.Equal(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition, issue.Description);

            bool recompute;
            importer.Import(preProcessed, out recompute);
            Model3D surface = Assert.Single(ProjectUtil.GetSurfaceList(project));
            // Import follows the issue's chosen description and logs a message naming the surface
            // and the description used.
            Assert.Equal(2, surface.Triangles.Count);
            Assert.Contains(information.MessageList, m => m.Message == "Surface DesignTIN definition used.");
        }

        [Fact]
        public void AStringlineFeatureMakesASurfaceOfTheAlignmentsItNames()
        {
            string line = "<CoordGeom><Line><Start>0 {0}</Start><End>100 {0}</End></Line></CoordGeom>";
            // Three parallel 100 m lines, 10 apart. The Feature whose code marks a stringline
            // layer lists A and B and gives the surface its name, RR1, so C stays out of the
            // surface.
            LandXMLImporter importer = Import(Head + Units + "<Alignments>"
                + "<Alignment name=\"A\">" + string.Format(line, 0) + "</Alignment><Alignment name=\"B\">" + string.Format(line, 10) + "</Alignment>"
                + "<Alignment name=\"C\">" + string.Format(line, 20) + "</Alignment>"
                + "<Feature code=\"RR Stringline Layer\">A,B<Property label=\"name\" value=\"RR1\"/></Feature></Alignments>" + Tail);
            Project project = importer.VCLServer.Project;

            Model3D surface = Assert.Single(ProjectUtil.GetSurfaceList(project));
            Assert.Equal("RR1", surface.Name);
            // The influences keep the order in which the feature lists the alignments.
            Assert.Equal(new[] { "A", "B" }, surface.Influences.Cast<ProfileView>().Select(v => v.HorizontalAlignment.Name));
            Assert.Equal(4, importer.AllMessagesCount);
        }

        [Fact]
        public void DesignCrossSectionPointsAreReadInTheLandXmlNamespace()
        {
            // The first three points are offset and elevation pairs, and only the first two carry
            // codes. The last two use the Slope Distance format and are placed relative to the
            // point before them.
            LandXMLImporter importer = Import(Head + Units + "<Alignments><Alignment name=\"A\"><CoordGeom><Line><Start>0 0</Start><End>100 0</End></Line></CoordGeom>"
                + "<CrossSects><CrossSect sta=\"50\"><DesignCrossSectSurf name=\"FG\" side=\"right\">"
                + "<CrossSectPnt code=\"CL\">0 10</CrossSectPnt><CrossSectPnt code=\"EP\">3.5 9.93</CrossSectPnt><CrossSectPnt>5 9.5</CrossSectPnt>"
                + "<CrossSectPnt dataFormat=\"Slope Distance\">-4 1.5</CrossSectPnt><CrossSectPnt dataFormat=\"Slope Distance\">50 2</CrossSectPnt>"
                + "</DesignCrossSectSurf></CrossSect></CrossSects></Alignment></Alignments>" + Tail);
            ProfileView view = Entities<ProfileView>(importer.VCLServer.Project)[0];
            // Create_XS_View yields the view's cross-sections. The single section at station 50
            // keeps all five points, and the second takes its name from the EP code.
            StoredCrossSection section = Assert.Single(view.Create_XS_View().OfType<StoredCrossSection>());
            Assert.Equal(5, section.Count);
            Assert.Equal("EP", section[1].Name);
            Assert.Equal(9.93, section[1].Y);

            // slope (percent) and distance from the point before
            Assert.Equal(5 + 1.5 * Math.Cos(Math.Atan(0.04)), section[3].X, 1e-9);
            Assert.Equal(9.5 - 1.5 * Math.Sin(Math.Atan(0.04)), section[3].Y, 1e-9);
            Assert.Equal(section[3].Y + 2 * Math.Sin(Math.Atan(0.5)), section[4].Y, 1e-9);
        }
    }
}
