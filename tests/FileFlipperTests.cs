/*
 * Drives the conversion front end: ConversionUtils validates each design file into a TofuInfo and
 * then converts it, and Program.Main runs both steps from command-line arguments. Validate,
 * Convert and Check wrap these calls. Validate and Convert assert Success after each step, so a
 * test fails at the step that breaks. Inputs are written to a per-instance temp folder, while
 * converted files land in a shared temp folder that some tests clear first. The inputs cover
 * LandXML, DXF, TTM, RXL, VCL, SVD, SVL and DSZ archives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Brimeto.LANMEREX.FileFlipper.Utilities;
using Brimeto.LANMEREX.FileFlipper.Utilities.WPF;
using Brimeto.LANMEREX.FileFlipper.WPF;
using Brimeto.Vce.Data.LandXML;
using Brimeto.Vce.Data.MCWriter;
using TTMLib;
using TTMLib.TriStore;
using Xunit;

// ConversionUtils keeps its importers in one PlatformHelper, and the LandXML importer keeps points in static fields
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileFlipper.Tests
{
    // The jobs of ConversionUtils as the start joins them: validate each file, then convert
    public class FileFlipperTests : IDisposable
    {
        /// <summary>
        /// One document holds a surface, an alignment and a plan feature, so the same file serves
        /// every model type.
        /// </summary>
        const string LandXml = ExporterTests.Head + ExporterTests.Surface + ExporterTests.Alignment + ExporterTests.PlanFeature + ExporterTests.Tail;
        readonly string folder = Path.Combine(Path.GetTempPath(), "FileFlipperTests" + Guid.NewGuid().ToString("N"));

        public FileFlipperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// With an empty file2 only file1 is validated. Each validation writes its status into the
        /// same TofuInfo.
        /// </summary>
        static TofuInfo Validate(string file1, string file2 = "")
        {
            TofuInfo tofuInfo = new TofuInfo { DesignFilePath1 = file1, DesignFilePath2 = file2 };
            foreach (string file in file2 == "" ? new[] { file1 } : new[] { file1, file2 })
            {
                ConversionUtils.ValidateDesignFile(tofuInfo, file);
                Assert.Equal(ConversionStatus.Success, tofuInfo.ConversionStatus);
            }
            return tofuInfo;
        }

        static TofuInfo Convert(string model, string file1, string file2 = "")
        {
            TofuInfo tofuInfo = Validate(file1, file2);
            // The model is passed in the same key/value options the command line builds, for
            // example model=Linestring.
            ConversionUtils.ConvertDesign(tofuInfo, Program.CreateConversionInfo(tofuInfo, new Dictionary<string, string> { { "model", model } }));
            Assert.Equal(ConversionStatus.Success, tofuInfo.ConversionStatus);
            return tofuInfo;
        }

        /// <summary>
        /// Validates one file on a fresh TofuInfo and returns the status without asserting, so
        /// tests can expect failures.
        /// </summary>
        static ConversionStatus Check(string file)
        {
            TofuInfo tofuInfo = new TofuInfo { DesignFilePath1 = file };
            ConversionUtils.ValidateDesignFile(tofuInfo, file);
            return tofuInfo.ConversionStatus;
        }

        [Fact]
        public void TheStartValidatesConvertsAndPrintsTheOutputPaths()
        {
            string xml = Write("ff-start.xml", LandXml), dxf = Write("ff-start.dxf", DxfTests.Drawing.Replace('|', '\n'));
            // Main writes to Console, so its output is captured and the original writer is
            // restored in finally, even when an assertion throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Two files with --model Alignment convert, and Main returns 0. The output names
                // the SVD made from the XML and the DXF's linework as ff-start_linework.svl.
                Assert.Equal(0, Program.Main(new[] { xml, dxf, "--model", "Alignment" }));
                // A bare LandXML root fails validation, so Main returns 1 and prints
                // InvalidLandXml.
                Assert.Equal(1, Program.Main(new[] { Write("ff-none.xml", "<LandXML/>") }));
                // Text that is not DXF fails on its first line, so Main returns 1 and prints the
                // failure.
                Assert.Equal(1, Program.Main(new[] { Write("ff-bad.dxf", "not a drawing") }));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Design file: " + Path.Combine(Path.GetTempPath(), "FileFlipper_Save", "ff-start.svd"), output.ToString());
            Assert.Contains("Second file: " + Path.Combine(Path.GetTempPath(), "FileFlipper_Save", "ff-start_linework.svl"), output.ToString());
            Assert.Contains("Validated " + Path.Combine(folder, "ff-none.xml") + ": InvalidLandXml", output.ToString());
            Assert.Contains("Failed: DXF line 1", output.ToString());
        }

        [Theory]
        [InlineData("Surface", ".svd")]
        [InlineData("Alignment", ".svd")]
        [InlineData("Linestring", ".svl")]
        public void LandXmlModelsConvertToValidMachineFiles(string model, string extension)
        {
            TofuInfo tofuInfo = Convert(model, Write("ff-" + model + ".xml", LandXml));

            // The output takes the input's base name and the model's extension: .svd for Surface
            // and Alignment, .svl for Linestring.
            Assert.EndsWith("ff-" + model + extension, tofuInfo.CachedDesignFileInfo1);
            Assert.Equal(ConversionStatus.Success, Check(tofuInfo.CachedDesignFileInfo1));
            // A single input leaves the second cached path empty.
            Assert.Equal(string.Empty, tofuInfo.CachedDesignFileInfo2);
        }

        [Fact]
        public void RxlAndVclAlignmentsConvertToSvd()
        {
            string rxl = Write("ff-road.rxl", "<?xml version=\"1.0\"?><RXL><Name>Road1</Name>" + RxlTests.Elements + RxlTests.Template + "</RXL>");
            string vcl = Path.Combine(folder, "ff-site.vcl");
            LandXMLImporter landXml = new LandXMLImporter();
            landXml.Initialize();
            landXml.FilePath = Write("ff-site.xml", LandXml);
            // StartProcessing with a path saves the imported project as a VCL file, which then
            // serves as an input.
            landXml.StartProcessing(vcl);

            Assert.Equal(ConversionStatus.Success, Check(Convert("Alignment", rxl).CachedDesignFileInfo1));
            Assert.Equal(ConversionStatus.Success, Check(Convert("Alignment", vcl).CachedDesignFileInfo1));
        }

        [Fact]
        public void DxfConvertsAloneToSvlAndAsBackgroundLineworkBesideALandXmlSurface()
        {
            string dxf = Write("ff-lines.dxf", DxfTests.Drawing.Replace('|', '\n'));

            Directory.Delete(Path.Combine(Path.GetTempPath(), ConversionUtils.TEMP_FOLDER_NAME), true);
            // A DXF alone converts to an SVL even under the Surface model.
            TofuInfo alone = Convert("Surface", dxf);
            // With the LandXML first and the DXF second, the surface goes to an SVD and the DXF
            // becomes its background linework in a second file.
            TofuInfo beside = Convert("Surface", Write("ff-ground.xml", LandXml), dxf);

            Assert.EndsWith("ff-lines.svl", alone.CachedDesignFileInfo1);
            Assert.Equal(ConversionStatus.Success, Check(alone.CachedDesignFileInfo1));
            Assert.EndsWith("ff-ground.svd", beside.CachedDesignFileInfo1);
            Assert.EndsWith("ff-ground_linework.svl", beside.CachedDesignFileInfo2);
            Assert.Equal(ConversionStatus.Success, Check(beside.CachedDesignFileInfo2));
        }

        [Fact]
        public void TtmConvertsToSvdAloneAndBesideAnSvl()
        {
            TBrimetoTINModel tin = TBrimetoTINModel.Create();
            TTriVertex a = tin.Vertices.AddPoint(100, 200, 10), b = tin.Vertices.AddPoint(160, 200, 11), c = tin.Vertices.AddPoint(160, 260, 12);
            tin.Triangles.AddTriangle(a, b, c);
            string ttm = Path.Combine(folder, "ff-pad.ttm");
            using (Stream stream = File.Create(ttm))
            {
                tin.SaveToFile(stream);
            }
            Directory.Delete(Path.Combine(Path.GetTempPath(), ConversionUtils.TEMP_FOLDER_NAME), true);

            TofuInfo alone = Convert("Surface", ttm);
            string svl = Convert("Linestring", Write("ff-kerbs.xml", LandXml)).CachedDesignFileInfo1;
            TofuInfo pair = new TofuInfo { DesignFilePath1 = ttm, DesignFilePath2 = svl };
            // Pairs the TTM with an existing SVL. The results are the TTM's SVD and the unchanged
            // SVL path.
            ConversionUtils.ConvertTTMandSVLDesign(pair);

            Assert.EndsWith("ff-pad.svd", alone.CachedDesignFileInfo1);
            Assert.Equal(ConversionStatus.Success, Check(alone.CachedDesignFileInfo1));
            Assert.Equal(ConversionStatus.Success, pair.ConversionStatus);
            Assert.Equal(new[] { alone.CachedDesignFileInfo1, svl }, new[] { pair.CachedDesignFileInfo1, pair.CachedDesignFileInfo2 });
        }

        [Fact]
        public void SvdSvlAndDszFilesAreValidatedByKind()
        {
            string svd = Convert("Surface", Write("ff-tin.xml", LandXml)).CachedDesignFileInfo1;
            string svl = Convert("Linestring", Write("ff-lines.xml", LandXml)).CachedDesignFileInfo1;
            string text = Write("ff-text.svd", "not an NFF file");
            TofuInfo both = new TofuInfo();
            // Takes the SVL first and the SVD second.
            ConversionUtils.ValidateBothSVDandSVLfile(both, svl, svd);

            Assert.Equal(ConversionStatus.Success, both.ConversionStatus);
            Assert.Equal(ConversionStatus.InvalidSvd, Check(text));
            // An SVD's content under an .svl name fails as InvalidSvl, so the extension picks the
            // check and the content decides it.
            Assert.Equal(ConversionStatus.InvalidSvl, Check(Write("ff-tin.svl", File.ReadAllText(svd))));
            Assert.Equal(ConversionStatus.Success, Dsz("ff-design.dsz", svd, svl));
            // A DSZ that holds only an invalid SVD, or no design file at all, is InvalidDsz.
            Assert.Equal(ConversionStatus.InvalidDsz, Dsz("ff-text.dsz", text));
            Assert.Equal(ConversionStatus.InvalidDsz, Dsz("ff-other.dsz", Write("ff-notes.txt", "notes")));
        }

        /// <summary>
        /// Zips the given files at the archive root under their own names into a new DSZ, then
        /// unzips and validates it.
        /// </summary>
        ConversionStatus Dsz(string name, params string[] files)
        {
            string dsz = Path.Combine(folder, name);
            using (ZipArchive zip = ZipFile.Open(dsz, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                {
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
            TofuInfo tofuInfo = new TofuInfo { DesignFilePath1 = dsz };
            ConversionUtils.UnzipAndValidateFile(tofuInfo, dsz);
            return tofuInfo.ConversionStatus;
        }

        [Fact]
        public void LandXmlWithoutSurfaceOrLinestringHasNoValidDesignData()
        {
            TofuInfo tofuInfo = new TofuInfo();
            ConversionUtils.ValidateDesignFile(tofuInfo, Write("ff-points.xml", ExporterTests.Head
                + "<PlanFeatures><PlanFeature name=\"P1\"><Location>10 20 30</Location></PlanFeature></PlanFeatures>" + ExporterTests.Tail));

            // A lone point feature gives neither a surface nor a linestring, so there is nothing
            // to convert.
            Assert.Equal(ConversionStatus.NoValidDesignData, tofuInfo.ConversionStatus);
        }

        [Fact]
        public void AFailedExportCarriesTheWriterErrorAndItsArguments()
        {
            TofuInfo tofuInfo = Validate(Write("ff-kerb.xml", ExporterTests.Head + ExporterTests.PlanFeature + ExporterTests.Tail));

            // The Surface model is asked of a design with only a plan feature. The writer's
            // exception comes back as status, error id and arguments on the TofuInfo.
            ConversionUtils.ConvertDesign(tofuInfo, new ConversionInfo { ModelType = DesignDataType.Surface });

            Assert.Equal(ConversionStatus.LandXmlConversionFailed, tofuInfo.ConversionStatus);
            Assert.Equal(ErrorCode.DesignIsEmptyErr, tofuInfo.ErrorStatus);
            Assert.NotNull(tofuInfo.ErrorArguments);
        }

        [Fact]
        public void ToFuInfoIsValidWithAFinalDesignPath()
        {
            // Null and an empty TofuInfo are invalid, while a FinalDesignPath1 alone is enough,
            // even though no such file exists.
            Assert.False(TofuUtilsBase.ValidateToFuInfo(null));
            Assert.False(TofuUtilsBase.ValidateToFuInfo(new TofuInfo()));
            Assert.True(TofuUtilsBase.ValidateToFuInfo(new TofuInfo { FinalDesignPath1 = Path.Combine(folder, "design.dsz") }));
        }
    }
}
