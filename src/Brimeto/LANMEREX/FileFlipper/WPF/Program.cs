/*
 * Turns a command line into file paths and "--name value" options, records the files and units in
 * a TofuInfo, and then hands that object through ConversionUtils to validate and, if that
 * succeeds, convert. The TofuInfo carries state from step to step: each validation or conversion
 * call leaves its status, error and output paths on it, and Run reads those back to decide what to
 * do next and what to print. CreateConversionInfo reads the project held by the importer for the
 * chosen file type, so it only runs after validation. The exit code is 0 on success, 1 on failure
 * or exception, and 2 on bad usage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Brimeto.Data.Common.WPF;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.Dxf.WPF;
using Brimeto.Vce.Gem;

using Brimeto.LANMEREX.FileFlipper.Utilities.WPF;

namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// Console start of File Flipper: validates the design files named on the command line and converts them
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// FileFlipper file1 [file2] [--model Surface|Alignment|Linestring] [--surface name] [--alignment name] [--units Meters|UsFeet|InternationalFeet|Decimeters|Centimeters|Millimeters|Inches]
        /// </summary>
        public static int Main(string[] args)
        {
            List<string> files = new List<string>();
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                // An argument starting with "--" takes the next argument as its value only when
                // there is one; a trailing "--x" is added as a file. Example: "a.ttm --units
                // Inches b.svl" gives files [a.ttm, b.svl] and units=Inches.
                if (args[i].StartsWith("--") && i + 1 < args.Length)
                {
                    // The key is stored lowercased and without its dashes, while the value is kept
                    // as typed. If an option is repeated, the last value wins, and ++i keeps the
                    // value from being read again as a file.
                    options[args[i].Substring(2).ToLower()] = args[++i];
                }
                else
                {
                    files.Add(args[i]);
                }
            }
            // Zero files or more than two files prints the usage and returns 2 before any TofuInfo
            // is built.
            if (files.Count < 1 || files.Count > 2)
            {
                Console.WriteLine("Usage: FileFlipper file1 [file2] [--model Surface|Alignment|Linestring] [--surface name] [--alignment name] [--units Meters|UsFeet|InternationalFeet|Decimeters|Centimeters|Millimeters|Inches]");
                return 2;
            }

            TofuInfo tofuInfo = new TofuInfo();
            tofuInfo.DesignFilePath1 = files[0];
            tofuInfo.DesignFilePath2 = files.Count > 1 ? files[1] : string.Empty;
            try
            {
                // The unit name is parsed ignoring case, and Meters is used when no unit is given.
                // An unknown name makes Enum.Parse throw, which the catch below turns into exit
                // code 1.
                tofuInfo.DxfUnit = options.ContainsKey("units") ? (DxfInputUnits)Enum.Parse(typeof(DxfInputUnits), options["units"], true) : DxfInputUnits.Meters;
                return Run(tofuInfo, files, options);
            }
            catch (Exception ex)
            {
                // the DXF reader's and file errors are not caught by the validation
                Console.WriteLine("Failed: {0}", ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Validates each file and, when all are valid, converts them.
        /// </summary>
        private static int Run(TofuInfo tofuInfo, List<string> files, Dictionary<string, string> options)
        {
            // validate
            bool dsz = ConversionUtils.IsSelected(tofuInfo, ConversionUtils.DSZ);
            // When the selection holds both an SVD and an SVL, they are validated together as a
            // pair. Otherwise each file is validated on its own, in command-line order, with a DSZ
            // unzipped first.
            if (ConversionUtils.IsSelected(tofuInfo, ConversionUtils.SVD) && ConversionUtils.IsSelected(tofuInfo, ConversionUtils.SVL))
            {
                ConversionUtils.ValidateBothSVDandSVLfile(tofuInfo, tofuInfo.DesignFilePath1, tofuInfo.DesignFilePath2);
                Console.WriteLine("Validated {0} and {1}: {2}", tofuInfo.DesignFilePath1, tofuInfo.DesignFilePath2, tofuInfo.ConversionStatus);
            }
            else
            {
                foreach (string file in files)
                {
                    if (file.ToLower().EndsWith(ConversionUtils.DSZ))
                    {
                        ConversionUtils.UnzipAndValidateFile(tofuInfo, file);
                    }
                    else
                    {
                        ConversionUtils.ValidateDesignFile(tofuInfo, file);
                    }
                    Console.WriteLine("Validated {0}: {1}", file, tofuInfo.ConversionStatus);
                    // The loop stops at the first failure, so the status left on tofuInfo belongs
                    // to that file.
                    if (tofuInfo.ConversionStatus != ConversionStatus.Success)
                    {
                        break;
                    }
                }
            }
            // A failed validation ends the run here. A DSZ selection also ends here, and then its
            // exit code comes from validation alone, with no conversion.
            if (tofuInfo.ConversionStatus != ConversionStatus.Success || dsz)
            {
                return tofuInfo.ConversionStatus == ConversionStatus.Success ? 0 : 1;
            }

            // convert
            if (ConversionUtils.IsSelected(tofuInfo, ConversionUtils.TTM) && ConversionUtils.IsSelected(tofuInfo, ConversionUtils.SVL))
            {
                ConversionUtils.ConvertTTMandSVLDesign(tofuInfo);
            }
            else
            {
                ConversionUtils.ConvertDesign(tofuInfo, CreateConversionInfo(tofuInfo, options));
            }
            Console.WriteLine("Converted: {0}", tofuInfo.ConversionStatus);
            // A null ErrorArguments is replaced by an empty array, so the line then prints only
            // the error code.
            Console.WriteLine("Error: {0} {1}", tofuInfo.ErrorStatus, string.Join(", ", tofuInfo.ErrorArguments ?? new string[0]));
            Console.WriteLine("Design file: {0}", tofuInfo.CachedDesignFileInfo1);
            Console.WriteLine("Second file: {0}", tofuInfo.CachedDesignFileInfo2);
            return tofuInfo.ConversionStatus == ConversionStatus.Success ? 0 : 1;
        }

        /// <summary>
        /// What to export from the project imported during validation; null when no model file is selected.
        /// </summary>
        internal static ConversionInfo CreateConversionInfo(TofuInfo tofuInfo, Dictionary<string, string> options)
        {
            // The path is lowercased before it is compared with the extension constants.
            string file = ConversionUtils.GetRequiredFilePath(tofuInfo).ToLower();
            Project project;
            if (file.EndsWith(ConversionUtils.LAND_XML))
            {
                // Which importer holds the project depends on the file type of the required file.
                project = PlatformHelper.Instance.LandXmlImporter.VCLServer.Project;
            }
            else if (file.EndsWith(ConversionUtils.VCL))
            {
                project = PlatformHelper.Instance.VclImporter.VCLServer.Project;
            }
            else if (file.EndsWith(ConversionUtils.RXL))
            {
                project = PlatformHelper.Instance.RxlImporter.VCLServer.Project;
            }
            else
            {
                return null;
            }

            List<Model3D> surfaces = ProjectUtil.GetSurfaceList(project);
            List<ProfileView> alignments = ProjectUtil.GetProfileViewList(project);
            ConversionInfo info = new ConversionInfo();
            // A named surface must match exactly, and no match gives null. Without the option, the
            // first surface is taken, or null when there are none.
            info.Surface = options.ContainsKey("surface") ? surfaces.FirstOrDefault(s => s.Name == options["surface"]) : surfaces.FirstOrDefault();
            // Alignments are matched on the name of their horizontal alignment, with the same
            // fallback as surfaces.
            info.Alignment = options.ContainsKey("alignment") ? alignments.FirstOrDefault(a => a.HorizontalAlignment.Name == options["alignment"]) : alignments.FirstOrDefault();
            if (options.ContainsKey("model"))
            {
                info.ModelType = (DesignDataType)Enum.Parse(typeof(DesignDataType), options["model"], true);
            }
            else
            {
                // With no --model option, the type is Surface if a surface was found, else
                // Alignment if an alignment was found, else Linestring.
                info.ModelType = info.Surface != null ? DesignDataType.Surface : info.Alignment != null ? DesignDataType.Alignment : DesignDataType.Linestring;
            }
            // Background linework is exported only when a DXF is among the selected files.
            info.ExportBackgroundLinework = ConversionUtils.IsSelected(tofuInfo, ConversionUtils.DXF);
            return info;
        }
    }
}
