/*
 * Validates and converts the one or two design files chosen in a TofuInfo into machine design
 * files (SVD/SVL) in a shared temp folder. Results are reported by setting
 * TofuInfo.ConversionStatus, plus ErrorStatus and ErrorArguments from a MachineWriterException,
 * rather than by return values. The Validate methods run first: for LandXML, VCL and RXL they
 * replace the matching PlatformHelper importer and load the file, and for DXF they publish the
 * loaded project as LineworkProject. ConvertDesign then exports from those shared projects by
 * extension and caches the output paths on TofuInfo.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Brimeto.Data.Common.WPF;
using Brimeto.Vce.Data.Dxf.WPF;
using Brimeto.Vce.Data.MCWriter;
using Brimeto.Vce.Data.LandXML;
using Brimeto.Vce.Data.VCL.WPF;
using Brimeto.Vce.Data.RXL;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data.Interfaces;

using Brimeto.LANMEREX.FileFlipper.Utilities.WPF;

namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// Tools for convert files from one format to another
    /// </summary>
    public static class ConversionUtils
    {

        /// <summary>
        /// Extension constants are all lowercase and every path is lowercased before EndsWith, so
        /// matching ignores case; "ROAD.VCL" matches VCL. The format is judged by extension only,
        /// so any .xml file takes the LandXML route.
        /// </summary>
        public static readonly string DXF = ".dxf";
        public static readonly string LAND_XML = ".xml";
        public static readonly string TTM = ".ttm";
        public static readonly string VCL = ".vcl";
        public static readonly string DSZ = ".dsz";
        public static readonly string SVL = ".svl";
        public static readonly string SVD = ".svd";
        // svd and svl are zipped with .zip extention. Keep dsz extention for better pattern look.
        public static readonly string ZIP = ".zip";
        public static readonly string RXL = ".rxl";
        /// <summary>
        /// Subfolder of the system temp path that GetTempSaveFolderPath creates and that receives
        /// exported, placeholder and unzipped files.
        /// </summary>
        public static readonly string TEMP_FOLDER_NAME = "FileFlipper_Save";


        /// <summary>
        /// Called after validation and then convert the design to SVD/SVL
        /// </summary>
        /// <param name="tofuInfo"></param>
        public static void ConvertDesign(TofuInfo tofuInfo)
        {
            // Passes no ConversionInfo; the DXF, TTM, SVD and SVL routes never read it, while
            // ConvertModelType reads its ModelType for LandXML, VCL and RXL.
            ConvertDesign(tofuInfo, null);
        }

        /// <summary>
        /// Convert the given TTM/SVL to design file
        /// </summary>
        /// <param name="tofuInfo"></param>
        public static void ConvertTTMandSVLDesign(TofuInfo tofuInfo)
        {
            // The status is reset up front because ValidateSvl only ever writes a failure value,
            // never Success.
            tofuInfo.ConversionStatus = ConversionStatus.Success;
            tofuInfo.ErrorStatus = ErrorCode.None;
            tofuInfo.ErrorArguments = new string[] { string.Empty };
            // Takes DesignFilePath1 if it ends in .svl, otherwise DesignFilePath2 without checking
            // its extension.
            string svlDesignFile = tofuInfo.DesignFilePath1.ToLower().EndsWith(SVL) ? tofuInfo.DesignFilePath1 : tofuInfo.DesignFilePath2;
            // fromDsz is false, so a bad file reports InvalidSvl rather than InvalidSvlinDsz.
            ValidateSvl(tofuInfo, svlDesignFile, false);

            // Conversion runs only when the SVL passed; otherwise the failure status stays for the
            // caller to read.
            if (tofuInfo.ConversionStatus == ConversionStatus.Success)
            {
                ConvertDesign(tofuInfo, null);
            }
        }

        /// <summary>
        /// Called after validation and then convert the design to SVD/SVL
        /// </summary>
        /// <param name="tofuInfo"></param>
        /// <param name="info"></param>
        public static void ConvertDesign(TofuInfo tofuInfo, ConversionInfo info)
        {
            // Later steps only overwrite the status on failure, so it has to start at Success
            // here.
            tofuInfo.ConversionStatus = ConversionStatus.Success;
            tofuInfo.ErrorStatus = ErrorCode.None;
            tofuInfo.ErrorArguments = null;

            string designFile1Path = tofuInfo.DesignFilePath1;
            string designFile2Path = tofuInfo.DesignFilePath2;


            List<string> convertedList;
            // For a model file (VCL, LandXML or RXL) a DXF partner is not converted on its own;
            // ConvertModelType folds it in as linework, so only the model path is converted.
            if (IsSelected(tofuInfo, ConversionUtils.VCL) || IsSelected(tofuInfo, ConversionUtils.LAND_XML) || IsSelected(tofuInfo, ConversionUtils.RXL))
            {
                // reset any cached stuff that's been marked for the previous selection
                tofuInfo.CachedDesignFileInfo1 = string.Empty;
                tofuInfo.CachedDesignFileInfo2 = string.Empty;

                // Blanking path 2 keeps the second-file branch below from running. Example: path1
                // "site.dxf", path2 "road.xml" gives "road.xml" as the one path to convert.
                designFile1Path = GetRequiredFilePath(tofuInfo);
                designFile2Path = string.Empty;
            }

            // save the converted file1    
            ConvertDesignFile(tofuInfo, designFile1Path, out convertedList, info);

            // Cache slots are filled only when the first conversion succeeded; on failure the
            // status and error fields carry the reason.
            if (tofuInfo.ConversionStatus == ConversionStatus.Success)
            {
                // the first is the SVD/SVL
                if (convertedList.Count > 0)
                {
                    tofuInfo.CachedDesignFileInfo1 = convertedList[0];
                }

                // the 2nd is for the linework
                if (convertedList.Count > 1)
                {
                    tofuInfo.CachedDesignFileInfo2 = convertedList[1];
                }
                else if (!string.IsNullOrWhiteSpace(designFile2Path))
                {
                    // save the converted file2   
                    ConvertDesignFile(tofuInfo, designFile2Path, out convertedList, info);

                    // For two plain inputs such as a DXF plus an SVD, the second file is converted
                    // separately; if that fails, slot 2 stays unset and the failure status is left
                    // on tofuInfo although slot 1 was already filled.
                    if (tofuInfo.ConversionStatus == ConversionStatus.Success)
                    {
                        tofuInfo.CachedDesignFileInfo2 = convertedList[0];
                    }
                }
            }
        }

        /// <summary>
        /// Returns DesignFilePath1 when it ends in .dsz, else DesignFilePath2 without checking it,
        /// so the result is a DSZ only when one was selected.
        /// </summary>
        public static string GetDszFilePath(TofuInfo info)
        {
            if (info.DesignFilePath1.ToLower().EndsWith(DSZ))
            {
                return info.DesignFilePath1;
            }
            else
            {
                return info.DesignFilePath2;
            }
        }

        public static string GetRequiredFilePath(TofuInfo info)
        {
            // Slot 1 wins when it is an SVD, SVL, LandXML, VCL or RXL file; a DXF or TTM in slot 1
            // defers to slot 2.
            if (info.DesignFilePath1.ToLower().EndsWith(SVD) || info.DesignFilePath1.ToLower().EndsWith(SVL) || info.DesignFilePath1.ToLower().EndsWith(LAND_XML) || info.DesignFilePath1.ToLower().EndsWith(VCL) || info.DesignFilePath1.ToLower().EndsWith(RXL))
                return info.DesignFilePath1;
            else
                return info.DesignFilePath2;
        }

        public static bool IsSelected(TofuInfo info, string extension)
        {
            // DesignFilePath1 must be non-null since it is lowercased directly, while a null or
            // blank DesignFilePath2 simply doesn't match. The extension argument is compared as
            // given, so it must be lowercase like the constants.
            if (info.DesignFilePath1.ToLower().EndsWith(extension) ||
                (!string.IsNullOrWhiteSpace(info.DesignFilePath2) 
                && info.DesignFilePath2.ToLower().EndsWith(extension)))
                return true;

            return false;
        }
        #region ConvertDesign Methods

        /// <summary>
        /// Dispatches on extension. The LandXML, RXL and VCL routes export from the project already
        /// loaded into the matching PlatformHelper importer by the Validate step, so that file must
        /// be validated first or the getter supplies a fresh importer with nothing loaded.
        /// </summary>
        private static void ConvertDesignFile(TofuInfo tofuInfo, string designFilePath, out List<string> convertedPath, ConversionInfo conversionInfo)
        {
            convertedPath = new List<string>();

            if (designFilePath.ToLower().EndsWith(DXF))
                ConvertDxf(tofuInfo, designFilePath, out convertedPath);
            else if (designFilePath.ToLower().EndsWith(TTM))
                ConvertTtm(tofuInfo, designFilePath, out convertedPath);
            else if (designFilePath.ToLower().EndsWith(LAND_XML))
                ConvertModelType(tofuInfo, designFilePath, PlatformHelper.Instance.LandXmlImporter.VCLServer.Project, out convertedPath, conversionInfo);
            else if (designFilePath.ToLower().EndsWith(RXL))
                ConvertModelType(tofuInfo, designFilePath, PlatformHelper.Instance.RxlImporter.VCLServer.Project, out convertedPath, conversionInfo);
            else if (designFilePath.ToLower().EndsWith(VCL))
                ConvertModelType(tofuInfo, designFilePath, PlatformHelper.Instance.VclImporter.VCLServer.Project, out convertedPath, conversionInfo);
            else if (designFilePath.ToLower().EndsWith(SVD) || designFilePath.ToLower().EndsWith(SVL))
            {
                // SVD and SVL files are already in machine format and pass through as their own
                // result. An extension matching no branch returns an empty list and leaves the
                // status untouched.
                convertedPath.Add(designFilePath);
                tofuInfo.ConversionStatus = ConversionStatus.Success;
            }
        }
        private static void ConvertModelType(TofuInfo tofuInfo, string designFilePath, Project importedProject, out List<string> convertedPath, ConversionInfo conversionInfo)
        {
            convertedPath = new List<string>();
            // Output goes under the shared temp folder using the input's base name;
            // "C:/x/road.vcl" exports as files based on "road".
            string saveTempFolder = GetTempSaveFolderPath();
            string designFile = Path.GetFileNameWithoutExtension(designFilePath);
            bool isVCL = designFilePath.ToLower().EndsWith(VCL);
            bool isRxl = designFilePath.ToLower().EndsWith(RXL);
            IList<string> resultFileList = new List<string>();

            // A DXF among the selected files means the linework project loaded by ValidateDxf is
            // handed to the exporter; otherwise null is passed and no linework is requested.
            bool exportLinework = IsSelected(tofuInfo, DXF);

            try
            {
                // export at least alignments or surface
                switch (conversionInfo.ModelType)
                {
                    // Alignment and Surface export as SVD, while Linestring exports as SVL.
                    case DesignDataType.Alignment:
                        {
                            resultFileList = new MachineDesignExporter().ExportAlignment(importedProject, conversionInfo.Surface, conversionInfo.Alignment, saveTempFolder, designFile, conversionInfo.ExportBackgroundLinework, MachineExportType.SVD, exportLinework ? PlatformHelper.Instance.LineworkProject : null);
                            break;
                        }
                    case DesignDataType.Surface:
                        {
                            resultFileList = new MachineDesignExporter().ExportSurface(importedProject, conversionInfo.Surface, saveTempFolder, designFile, conversionInfo.ExportBackgroundLinework, MachineExportType.SVD, exportLinework ? PlatformHelper.Instance.LineworkProject : null);
                            break;
                        }
                    case DesignDataType.Linestring:
                        {
                            resultFileList = new MachineDesignExporter().Export3DLinestring(importedProject, saveTempFolder, designFile, conversionInfo.ExportBackgroundLinework, MachineExportType.SVL, exportLinework ? PlatformHelper.Instance.LineworkProject : null);
                            break;
                        }

                }
                // An empty result list makes this index throw, which the catch below reports as a
                // conversion failure.
                convertedPath.Add(resultFileList[0]);
                if (resultFileList.Count > 1)
                    convertedPath.Add(resultFileList[1]);// second file will have the _linework

            }
            catch (Exception ex)
            {
                // The failure code follows the input format: VCL gives VclConversionFailed, RXL
                // then overrides to RxlConversionFailed, and anything else keeps
                // LandXmlConversionFailed. Example: "a.rxl" is not VCL, so it first gets
                // LandXmlConversionFailed, which the next line replaces with RxlConversionFailed.
                tofuInfo.ConversionStatus =  isVCL ? ConversionStatus.VclConversionFailed : ConversionStatus.LandXmlConversionFailed;
                tofuInfo.ConversionStatus = isRxl? ConversionStatus.RxlConversionFailed : tofuInfo.ConversionStatus; 
                // Only a MachineWriterException carries an error id and arguments; for other
                // exceptions ErrorStatus and ErrorArguments keep their earlier values.
                if (ex is MachineWriterException)
                {
                    tofuInfo.ErrorStatus = ((MachineWriterException)ex).ErrorId;
                    tofuInfo.ErrorArguments = ((MachineWriterException)ex).Arguments;
                }
            }
        }


        #endregion

        #region Utility methods
        internal static string GetTempSaveFolderPath()
        {
            // Builds the FileFlipper_Save path under the system temp folder and creates it on
            // first use, so every writer can assume it exists.
            string tempSavePath = Path.GetTempPath();
            tempSavePath = Path.Combine(tempSavePath, TEMP_FOLDER_NAME);
            if (!Directory.Exists(tempSavePath))
            {
                Directory.CreateDirectory(tempSavePath);
            }
            return tempSavePath;
        }
        #endregion

        #region Validation
        /// <summary>
        /// Validation process for svd and svl file.
        /// </summary>
        /// <param name="tofuInfo"></param>
        /// <param name="dszFilePath"></param>
        public static void UnzipAndValidateFile(TofuInfo tofuInfo, string dszFilePath)
        {
            // Starts at Success since the SVD and SVL validators only write failures.
            tofuInfo.ConversionStatus = ConversionStatus.Success;

            // Each archive unzips into its own subfolder named after it; "job.dsz" goes to
            // FileFlipper_Save\job.
            string svSavePath = Path.Combine(GetTempSaveFolderPath(), Path.GetFileNameWithoutExtension(dszFilePath));

            try
            {
                // Any unzip failure, such as a file that is not a valid zip, maps to InvalidDsz
                // and stops here.
                FileUtils.UnZipFile(dszFilePath, svSavePath);
            }
            catch (Exception)
            {
                tofuInfo.ConversionStatus = ConversionStatus.InvalidDsz;
                return;
            }
            // If extraction produced no folder, none of the checks below run and the status stays
            // Success.
            if (Directory.Exists(svSavePath))
            {

                // Only files directly in the folder are listed; the archive must hold one SVD and
                // one SVL, or a single SVD or SVL, and any other count is InvalidDsz.
                string[] svdsvl = Directory.GetFiles(svSavePath);
                string svdPath = string.Empty;
                string svlPath = string.Empty;

                if (svdsvl.Length == 2)
                {
                    // With two files, each role takes the first file if it has that extension,
                    // else the second. Example: two .svd files give svdPath = first and svlPath =
                    // second, which fails the .svl check below and yields InvalidDsz.
                    svdPath = svdsvl[0].ToLower().EndsWith(SVD) ? svdsvl[0] : svdsvl[1];
                    svlPath = svdsvl[0].ToLower().EndsWith(SVL) ? svdsvl[0] : svdsvl[1];

                    if (string.IsNullOrEmpty(svdPath) || string.IsNullOrEmpty(svlPath) || !svdPath.ToLower().EndsWith(SVD) || !svlPath.ToLower().EndsWith(SVL))
                    {
                        tofuInfo.ConversionStatus = ConversionStatus.InvalidDsz;
                        return;
                    }

                    // Both are validated with fromDsz true; the SVL check runs last, so when both
                    // fail its InvalidSvlinDsz status is the one left.
                    ValidateSvd(tofuInfo, svdPath, true);
                    ValidateSvl(tofuInfo, svlPath, true);
                }
                else if (svdsvl.Length == 1)
                {
                    if (svdsvl[0].ToLower().EndsWith(SVL))
                    {
                        svlPath = svdsvl[0];
                        ValidateSvl(tofuInfo, svlPath, true);

                    }
                    else if (svdsvl[0].ToLower().EndsWith(SVD))
                    {
                        svdPath = svdsvl[0];
                        ValidateSvd(tofuInfo, svdPath, true);
                    }
                    else
                    {
                        tofuInfo.ConversionStatus = ConversionStatus.InvalidDsz;
                    }
                }
                else
                {
                    tofuInfo.ConversionStatus = ConversionStatus.InvalidDsz;
                }

                // Any non-Success result, including InvalidSvdinDsz or InvalidSvlinDsz from the
                // checks above, is collapsed to InvalidDsz here.
                tofuInfo.ConversionStatus = tofuInfo.ConversionStatus == ConversionStatus.Success ?
                    ConversionStatus.Success : ConversionStatus.InvalidDsz;
            }
        }

        /// <summary>
        /// validate both svd and svl file.
        /// </summary>
        /// <param name="tofuinfo">file info</param>
        /// <param name="designfilePath1">First designfile path</param>
        /// <param name="designfilePath2">Second designfile path</param>
        public static void ValidateBothSVDandSVLfile(TofuInfo tofuinfo, string designfilePath1, string designfilePath2)
        {
            tofuinfo.ConversionStatus = ConversionStatus.Success;
            // Each role takes DesignFilePath1 if its extension fits, otherwise DesignFilePath2, so
            // the pair is expected to be one SVD and one SVL.
            string svdPath = designfilePath1.ToLower().EndsWith(SVD) ? designfilePath1 : designfilePath2;
            string svlPath = designfilePath1.ToLower().EndsWith(SVL) ? designfilePath1 : designfilePath2;

            ValidateSvd(tofuinfo, svdPath, false);
            // Runs after the SVD check and overwrites its status on failure, so when both files
            // are bad InvalidSvl is reported.
            ValidateSvl(tofuinfo, svlPath, false);
        }

        /// <summary>
        /// Validation process for DXF or VCL, etc.
        /// </summary>
        /// <param name="tofuInfo"></param>
        /// <param name="designFilePath"></param>
        public static void ValidateDesignFile(TofuInfo tofuInfo, string designFilePath)
        {
            tofuInfo.ConversionStatus = ConversionStatus.Success;

            // Routes by extension; a .ttm or unknown path matches no branch and leaves the status
            // at Success.
            if (designFilePath.ToLower().EndsWith(LAND_XML))
                ValidateLandXml(tofuInfo, designFilePath);
            else if (designFilePath.ToLower().EndsWith(VCL))
                ValidateVcl(tofuInfo, designFilePath);
            else if (designFilePath.ToLower().EndsWith(RXL))
                ValidateRXL(tofuInfo, designFilePath);
            else if (designFilePath.ToLower().EndsWith(DXF))
                ValidateDxf(tofuInfo, designFilePath);
            else if (designFilePath.ToLower().EndsWith(SVD))
            {
                ValidateSvd(tofuInfo, designFilePath, false);
            }
            else if (designFilePath.ToLower().EndsWith(SVL))
            {
                ValidateSvl(tofuInfo, designFilePath, false);
            }
        }

        /// <summary>
        /// Sets a failure status only, so a valid file leaves whatever status the caller set;
        /// fromDsz chooses between the DSZ-specific and the plain invalid code.
        /// </summary>
        private static void ValidateSvd(TofuInfo tofuInfo, string designFilePath, bool fromDsz)
        {
            MachineDesignExporter exporter = new MachineDesignExporter();

            if (!exporter.ValidateSVD(designFilePath))
            {
                tofuInfo.ConversionStatus = fromDsz ? ConversionStatus.InvalidSvdinDsz : ConversionStatus.InvalidSvd;
            }
        }

        /// <summary>
        /// Same pattern as ValidateSvd, using the SVL validator and the SVL failure codes.
        /// </summary>
        private static void ValidateSvl(TofuInfo tofuInfo, string designFilePath, bool fromDsz)
        {
            MachineDesignExporter exporter = new MachineDesignExporter();

            if (!exporter.ValidateSVL(designFilePath))
            {
                tofuInfo.ConversionStatus = fromDsz ? ConversionStatus.InvalidSvlinDsz : ConversionStatus.InvalidSvl;
            }
        }

        /// <summary>
        /// Loads the DXF into a newly initialized project and publishes it as
        /// PlatformHelper.Instance.LineworkProject before converting, so ConvertDxf and
        /// ConvertModelType read this same project afterwards. Returns false and sets DxfFailed
        /// when conversion into it fails; the project stays published either way.
        /// </summary>
        private static bool ValidateDxf(TofuInfo tofuInfo, string designFilePath)
        {
            DxfToSnapIn importer = new DxfToSnapIn();
            importer.Initialize();
            Project importingProject = importer.Project;
            PlatformHelper.Instance.LineworkProject = importingProject;
            bool validated = new DxfToSnapIn().ConvertDxfFileToSnapIn(designFilePath, importingProject, tofuInfo.DxfUnit);
            if (!validated)
            {
                importingProject = null;
                tofuInfo.ConversionStatus = ConversionStatus.DxfFailed;
            }
            return validated;
        }

        private static void ValidateRXL(TofuInfo tofuInfo, string filename)
        {
            // Clearing the importer makes the PlatformHelper getter build and initialize a fresh
            // one, so nothing from an earlier file remains in the project that ConvertModelType
            // later exports.
            PlatformHelper.Instance.RxlImporter = null;
            RXLmporter importer = PlatformHelper.Instance.RxlImporter;

            try
            {
                importer.FilePath = filename;

                // A file the importer rejects is turned into a plain exception so the catch below
                // reports InvalidRxl.
                if (!importer.CanImport(filename, importer.VCLServer.Project))
                {
                    throw new Exception();
                }

                importer.StartProcessing(filename);
                if (importer.VCLServer != null)
                {
                    Project prj = importer.VCLServer.Project;
                    if (prj != null)
                    {
                        // The imported project must hold at least one 3D linestring or one
                        // surface; with neither the result is NoValidDesignData, and because this
                        // runs before the error count it wins when both apply.
                        if (!ProjectUtil.Has3dLinestring(prj) && ProjectUtil.GetSurfaceList(prj).Count == 0)
                        {
                            tofuInfo.ConversionStatus = ConversionStatus.NoValidDesignData;
                            return;
                        }
                    }
                }
                // Import errors after a successful parse report RxlConversionFailed rather than
                // InvalidRxl.
                if (importer.ErrorMessageCount > 0)
                {
                    tofuInfo.ConversionStatus = ConversionStatus.RxlConversionFailed;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from CanImport rejection or StartProcessing, reports
                // InvalidRxl.
                tofuInfo.ConversionStatus = ConversionStatus.InvalidRxl;
                if (ex is MachineWriterException)
                {
                    tofuInfo.ErrorStatus = ((MachineWriterException)ex).ErrorId;
                    tofuInfo.ErrorArguments = ((MachineWriterException)ex).Arguments;
                }
            }
        }

        private static void ValidateVcl(TofuInfo tofuInfo, string filename)
        {
            // Same sequence as ValidateRXL, using the VCL importer, its ValidateVcl check and the
            // VCL status codes.
            PlatformHelper.Instance.VclImporter = null;
            VclImporter importer = PlatformHelper.Instance.VclImporter;

            try
            {
                importer.FilePath = filename;
                if (!importer.ValidateVcl())
                {
                    throw new Exception();
                }
                importer.StartProcessing(importer.FilePath);
                if (importer.VCLServer != null)
                {
                    Project prj = importer.VCLServer.Project;
                    if (prj != null)
                    {
                        if (!ProjectUtil.Has3dLinestring(prj) && ProjectUtil.GetSurfaceList(prj).Count == 0)
                        {
                            tofuInfo.ConversionStatus = ConversionStatus.NoValidDesignData;
                            return;
                        }
                    }
                }
                if (importer.ErrorMessageCount > 0)
                {
                    tofuInfo.ConversionStatus = ConversionStatus.VclConversionFailed;
                    return;
                }
            }
            catch (Exception ex)
            {
                tofuInfo.ConversionStatus = ConversionStatus.InvalidVcl;

                if (ex is MachineWriterException)
                {
                    tofuInfo.ErrorStatus = ((MachineWriterException)ex).ErrorId;
                    tofuInfo.ErrorArguments = ((MachineWriterException)ex).Arguments;
                }
            }
        }

        private static void ValidateLandXml(TofuInfo tofuInfo, string fileName)
        {
            // Same sequence as ValidateRXL but with the LandXML importer; only the failure test
            // after import differs.
            PlatformHelper.Instance.LandXmlImporter = null;
            LandXMLImporter importer = PlatformHelper.Instance.LandXmlImporter;

            try
            {
                importer.FilePath = fileName;

                if (!importer.ValidateLandXML())
                {
                    throw new Exception();
                }

                importer.StartProcessing();

                if (importer.VCLServer != null)
                {
                    Project prj = importer.VCLServer.Project;
                    if (prj != null)
                    {
                        if (!ProjectUtil.Has3dLinestring(prj) && ProjectUtil.GetSurfaceList(prj).Count == 0)
                        {
                            tofuInfo.ConversionStatus = ConversionStatus.NoValidDesignData;
                            return;
                        }
                    }
                }
                // Fails only when there are messages, at least one error, and MessageCount is
                // zero. Example: AllMessagesCount 3, ErrorMessageCount 2, MessageCount 1 passes;
                // with MessageCount 0 it reports LandXmlConversionFailed.
                if (importer.AllMessagesCount > 0 && importer.ErrorMessageCount > 0 && importer.MessageCount == 0)
                {
                    tofuInfo.ConversionStatus = ConversionStatus.LandXmlConversionFailed;
                    return;
                }
            }
            catch (Exception ex)
            {
                tofuInfo.ConversionStatus = ConversionStatus.InvalidLandXml;

                if (ex is MachineWriterException)
                {
                    tofuInfo.ErrorStatus = ((MachineWriterException)ex).ErrorId;
                    tofuInfo.ErrorArguments = ((MachineWriterException)ex).Arguments;
                }
            }
        }

        #endregion

        /// <summary>
        /// Exports a TTM surface straight from the file path with no validation step. Only
        /// ExporterFailureException is caught here; other exceptions reach the caller.
        /// </summary>
        private static void ConvertTtm(TofuInfo tofuInfo, string designFilePath, out List<string> convertedPath)
        {
            convertedPath = new List<string>();
            try
            {
                string tempFolderPath = GetTempSaveFolderPath();

                // This is a hack to ensure that the 2D naming standard goes through
                string designFile = Path.GetFileNameWithoutExtension(designFilePath) + SVD;
                // An empty <name>.svd is created in the temp folder before export, and its stream
                // is closed at once so the file is not left open.
                FileInfo savedSVD = new FileInfo(Path.Combine(tempFolderPath, designFile));
                savedSVD.Create().Close();

                string resultFile = new MachineDesignExporter().ExportTTMSurface(designFilePath, tempFolderPath);

                // A null or empty result path from the exporter counts as TtmFailed.
                if (string.IsNullOrEmpty(resultFile))
                {
                    tofuInfo.ConversionStatus = ConversionStatus.TtmFailed;
                    return;
                }
                convertedPath.Add(resultFile);   // _SVL path
                tofuInfo.ConversionStatus = ConversionStatus.Success;
            }
            catch (ExporterFailureException eef)
            {
                tofuInfo.ConversionStatus = ConversionStatus.TtmFailed;
                if (eef is MachineWriterException)
                {
                    tofuInfo.ErrorStatus = ((MachineWriterException)eef).ErrorId;
                    tofuInfo.ErrorArguments = ((MachineWriterException)eef).Arguments;
                }
            }
        }

        /// <summary>
        /// Validation and conversion share one path: ValidateDxf loads the file into
        /// LineworkProject, which is then exported as SVL with background linework on and no
        /// separate linework project.
        /// </summary>
        private static void ConvertDxf(TofuInfo tofuInfo, string designFilePath, out List<string> convertedPath)
        {
            convertedPath = new List<string>();
            try
            {
                // If validation fails, ValidateDxf has already set DxfFailed and the list stays
                // empty.
                if (ValidateDxf(tofuInfo, designFilePath))
                {
                    string tempFolderPath = GetTempSaveFolderPath();

                    // This is a hack to ensure that the 2D naming standard goes through
                    string designFile = Path.GetFileNameWithoutExtension(designFilePath) + SVL;
                    // Creates an empty <name>.svl placeholder and closes its stream at once,
                    // before the exporter writes to the same folder.
                    FileInfo savedDesignFile = new FileInfo(Path.Combine(tempFolderPath, designFile));
                    savedDesignFile.Create().Close();

                    IList<string> resultFileList = new MachineDesignExporter().Export3DLinestring(PlatformHelper.Instance.LineworkProject, tempFolderPath, Path.GetFileNameWithoutExtension(designFilePath), true, MachineExportType.SVL, null);

                    // Exactly one output file is expected; a null list, none or more than one is
                    // treated as DxfFailed.
                    if (resultFileList == null || resultFileList.Count != 1)
                    {
                        tofuInfo.ConversionStatus = ConversionStatus.DxfFailed;
                        return;
                    }
                    convertedPath.Add(resultFileList[0]);
                }
            }
            catch (ExporterFailureException eef)
            {
                tofuInfo.ConversionStatus = ConversionStatus.DxfFailed;
                if (eef is MachineWriterException)
                {
                    tofuInfo.ErrorStatus = ((MachineWriterException)eef).ErrorId;
                    tofuInfo.ErrorArguments = ((MachineWriterException)eef).Arguments;
                }
            }
            catch (SystemException)
            {
                // Runtime errors deriving from SystemException, such as an IOException creating
                // the placeholder, report DxfFailed with no error id.
                tofuInfo.ConversionStatus = ConversionStatus.DxfFailed;
            }
        }

    }//ConversionUtils
}//namespace
