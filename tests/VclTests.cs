/*
 * Tests the VCL importer by round trip. A fixed LandXML design is imported and saved as a VCL
 * file, then that file is imported back and compared with the LandXML project. The design holds a
 * TIN surface, two alignments (one with a vertical profile) and a kerb plan feature. Comparisons
 * cover surface data, alignment geometry, linestrings and byte-identical machine exports. Other
 * tests check that layers are matched by name on repeated import, that ProjectCopier brings over
 * CIS settings and missing inspection criteria, and that FileReader.CanImport checks the extension
 * and header. Each test gets its own temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using Brimeto.Data.Common.WPF;
using Brimeto.Data.Interface;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data;
using Brimeto.Vce.Data.Construction.Settings;
using Brimeto.Vce.Data.LandXML;
using Brimeto.Vce.Data.MCWriter;
using Brimeto.Vce.Data.VCL;
using Brimeto.Vce.Data.VCL.WPF;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Utility;
using Xunit;

namespace FileFlipper.Tests
{
    public class VclTests : IDisposable
    {
        /// <summary>
        /// CL1 is a 100 line plus a 104.7 clockwise arc of radius 200 with a profile. CL2 is a
        /// single 50 line. Kerb1 is a 3D line. The layer property places the alignments on ROAD.
        /// </summary>
        const string LandXml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<LandXML xmlns=""http://www.landxml.org/schema/LandXML-1.2"" version=""1.2"" date=""2024-01-15"" time=""10:00:00"">
<Units><Metric linearUnit=""meter"" angularUnit=""decimal degrees""/></Units>
<Surfaces><Surface name=""DesignTIN""><Definition surfType=""TIN"">
  <Pnts><P id=""1"">990 480 99.5</P><P id=""2"">990 720 100.5</P><P id=""3"">1300 720 104.0</P><P id=""4"">1300 480 103.0</P></Pnts>
  <Faces><F>1 2 3</F><F>1 3 4</F></Faces></Definition></Surface></Surfaces>
<Alignments name=""Roads""><Feature code=""brimetoCADProperties""><Property label=""layer"" value=""ROAD""/></Feature>
<Alignment name=""CL1"" length=""204.7"" staStart=""0""><CoordGeom>
  <Line><Start>1000 500</Start><End>1100 500</End></Line>
  <Curve rot=""cw"" radius=""200"" length=""104.7"" crvType=""arc""><Start>1100 500</Start><Center>1100 700</Center><End>1200 526.795</End></Curve>
  </CoordGeom>
  <Profile name=""CL1-Profile""><ProfAlign name=""FG""><PVI>0 100.0</PVI><ParaCurve length=""80"">100 104.0</ParaCurve><PVI>200 101.0</PVI></ProfAlign></Profile>
</Alignment>
<Alignment name=""CL2"" length=""50"" staStart=""0""><CoordGeom><Line><Start>1000 520</Start><End>1050 520</End></Line></CoordGeom></Alignment>
</Alignments>
<PlanFeatures name=""Kerbs""><PlanFeature name=""Kerb1""><CoordGeom>
  <Line><Start>1000.0 505.0 100.10</Start><End>1050.0 505.0 101.60</End></Line>
</CoordGeom></PlanFeature></PlanFeatures>
</LandXML>
";

        /// <summary>
        /// The GUID keeps each test instance's folder separate; Dispose deletes it recursively.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "vcl-" + Guid.NewGuid().ToString("N"));

        public VclTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // The LandXML file imported and saved as a VCL by LandXMLImporter.StartProcessing(vclPath).
        Project SaveVcl(string vcl)
        {
            LandXMLImporter landXml = new LandXMLImporter();
            landXml.Initialize();
            // FilePath names the LandXML source, while the argument to StartProcessing names the
            // VCL output.
            landXml.FilePath = Path.Combine(folder, "design.xml");
            // The LandXML text must be on disk before StartProcessing reads it.
            File.WriteAllText(landXml.FilePath, LandXml);
            landXml.StartProcessing(vcl);
            // The LandXML project is returned so tests can compare the re-imported VCL against it.
            return landXml.VCLServer.Project;
        }

        // The calls ConversionUtils.ValidateVcl makes.
        static VclImporter Import(string vcl)
        {
            VclImporter importer = new VclImporter();
            // Initialize and ValidateVcl must both succeed before StartProcessing, which is given
            // the FilePath just set.
            Assert.True(importer.Initialize());
            importer.FilePath = vcl;
            Assert.True(importer.ValidateVcl());
            importer.StartProcessing(importer.FilePath);
            return importer;
        }

        static T Single<T>(Project project)
        {
            // Looks in the project's world view container and fails unless exactly one member is a
            // T.
            return Assert.Single(((WorldView)project.GetMemberContainer()).OfType<T>());
        }

        [Fact]
        public void AVclSavedFromALandXmlImportHoldsTheSameDesign()
        {
            string vcl = Path.Combine(folder, "design.vcl");
            Project landXml = SaveVcl(vcl);
            VclImporter importer = Import(vcl);
            Project project = importer.VCLServer.Project;

            Assert.Equal(0, importer.ErrorMessageCount);
            // The import information reports the number of entities brought in, here 4.
            ImportInformation information = LandXMLImporter.GetImportInformation(project);
            Assert.Contains(information.MessageList, m => m.Message == string.Format(StrongTypedStringTable.Import_Message_NumberEntities, 4));
            Assert.True(ProjectUtil.Has3dLinestring(project));

            Model3D surface = Assert.Single(ProjectUtil.GetSurfaceList(project));
            Model3D original = ProjectUtil.GetSurfaceList(landXml)[0];
            Assert.Equal("DesignTIN", surface.Name);
            // Vertices and triangles must match the LandXML surface exactly, with no tolerance.
            Assert.Equal(original.Vertices, surface.Vertices);
            Assert.Equal(original.Triangles, surface.Triangles);

            ProfileView alignment = ProjectUtil.GetProfileViewList(project).Single(p => p.HorizontalAlignment.Name == "CL1");
            HorizontalAlignment horizontal = alignment.HorizontalAlignment;
            HorizontalAlignment originalHorizontal = ProjectUtil.GetProfileViewList(landXml)[0].HorizontalAlignment;
            Assert.Equal(new[] { typeof(HorizontalLine), typeof(HorizontalArc) }, horizontal.Segments.Select(s => s.GetType()));
            // Equal last nodes of the computed polylines show the arc end survived the round trip.
            Assert.Equal(originalHorizontal.ComputePolySeg().LastNode.Point, horizontal.ComputePolySeg().LastNode.Point);
            VerticalAlignment vertical = Assert.Single(alignment.Cast<VerticalAlignment>());
            // Three PVIs give two segments, at distances 100 and 200; the first is the parabola
            // with length 80.
            Assert.Equal(new[] { 100.0, 200.0 }, vertical.Segments.Select(s => s.Distance));
            Assert.Equal(80.0, ((VerticalParabolicCurve)vertical.Segments[0]).Length);

            Linestring kerb = Single<Linestring>(project);
            // The kerb's 3D positions, elevations included, must equal the LandXML linestring's.
            Assert.Equal(Single<Linestring>(landXml).GetPositions(), kerb.GetPositions());
        }

        [Fact]
        public void TheImportedVclConvertsLikeTheLandXml()
        {
            string vcl = Path.Combine(folder, "design.vcl");
            Project landXml = SaveVcl(vcl);
            Project project = Import(vcl).VCLServer.Project;

            // One exporter writes both projects under different base names, so only the source
            // project differs between the files.
            MachineDesignExporter exporter = new MachineDesignExporter();
            foreach (Project p in new[] { landXml, project })
            {
                string name = p == landXml ? "landxml" : "vcl";
                ProfileView alignment = ProjectUtil.GetProfileViewList(p).Single(a => a.HorizontalAlignment.Name == "CL1");
                // Each export uses the project's only surface and CL1; the SVD and SVL outputs
                // must then match byte for byte.
                exporter.ExportAlignment(p, ProjectUtil.GetSurfaceList(p).Single(), alignment, folder, name, false, MachineExportType.SVD, null);
                exporter.Export3DLinestring(p, folder, name, false, MachineExportType.SVL, null);
            }
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "landxml.svd")), File.ReadAllBytes(Path.Combine(folder, "vcl.svd")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "landxml.svl")), File.ReadAllBytes(Path.Combine(folder, "vcl.svl")));
        }

        [Fact]
        public void LayersOfTheEntitiesExistOnceInTheTargetMatchedByName()
        {
            string vcl = Path.Combine(folder, "design.vcl");
            SaveVcl(vcl);
            VclImporter importer = Import(vcl);
            // Import has already run StartProcessing once, so this second run brings in CL1 and
            // CL2 again: 2 × 2 = 4 profile views.
            importer.StartProcessing(vcl);
            Project project = importer.VCLServer.Project;

            // Despite the two imports the target holds a single ROAD layer, and all four profile
            // views refer to its serial number.
            Layer road = Assert.Single(((LayerCollection)project.GetMemberContainer(MandatoryContainers.Layers)).Cast<Layer>());
            Assert.Equal("ROAD", road.Name);
            Assert.Equal(4, ProjectUtil.GetProfileViewList(project).Count);
            Assert.All(ProjectUtil.GetProfileViewList(project), p => Assert.Equal(road.SerialNumber, p.Layer));
        }

        // The copy as FileReader.Import makes it, into a target without CIS settings whose same-named
        // inspection criteria collection lacks the criteria an inspection answers.
        [Fact]
        public void TheCopyBringsTheCisSettingsAndCriteriaTheTargetLacks()
        {
            // Both projects are added to the shared server's project list.
            Project source = Server.TheServer.TheProjects.Add();
            Project target = Server.TheServer.TheProjects.Add();
            ExternalServicesSettings.Get(source).Cis.ProjectID = "P1";
            // The target has no CIS settings at all, while the source has ProjectID P1.
            ExternalServicesSettings.Get(target).Cis = null;
            InspectionCriteriaCollection kerbs = (InspectionCriteriaCollection)InspectionCollection.ProvideInspectionCollection(source).Add(typeof(InspectionCriteriaCollection));
            kerbs.Name = "Kerbs";
            ((InspectionCriteria)kerbs.Add(typeof(InspectionCriteria))).Question = "Height?";
            InspectionCriteria width = (InspectionCriteria)kerbs.Add(typeof(InspectionCriteria));
            width.Question = "Width?";
            // The target's Kerbs collection has the same name as the source's, but only the
            // Height? criterion.
            InspectionCriteriaCollection ours = (InspectionCriteriaCollection)InspectionCollection.ProvideInspectionCollection(target).Add(typeof(InspectionCriteriaCollection));
            ours.Name = "Kerbs";
            ((InspectionCriteria)ours.Add(typeof(InspectionCriteria))).Question = "Height?";
            ((Inspection)((WorldView)source.GetMemberContainer()).Add(typeof(Inspection))).Criteria = width.SerialNumber;

            // Valid, CopyWorldView and Execute run in that order; CopyWorldView returns 1, and the
            // using block disposes the copier after Execute.
            using (ProjectCopier copier = new ProjectCopier(source, target, null))
            {
                Assert.True(copier.Valid());
                Assert.Equal(1u, copier.CopyWorldView());
                copier.Execute();
            }

            // The copy creates CIS settings carrying the source's P1.
            Assert.Equal("P1", ExternalServicesSettings.Get(target).Cis.ProjectID);
            // The inspection's criteria serial must resolve in the target to an InspectionCriteria
            // asking Width?.
            InspectionCriteria copied = Assert.IsType<InspectionCriteria>(target.Lookup(Single<Inspection>(target).Criteria));
            Assert.Equal("Width?", copied.Question);
            // The copied criterion joins the existing same-named collection, which grows from 1 to
            // 2.
            Assert.Equal(2, ours.Count);
            Assert.True(ours.Contains(copied.SerialNumber));
        }

        [Theory]
        [InlineData("design.vcl", "a project\n", false)]
        [InlineData("design.txt", "\fTrimble VCL\n", false)]
        [InlineData("design.VCL", "\fTrimble VCL\n", true)]
        public void CanImportNeedsTheVclExtensionAndHeader(string name, string text, bool vcl)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, text);
            Assert.Equal(vcl ? StrongTypedStringTable.VCL_Description : null, FileReader.CanImport(file));
        }
    }
}
