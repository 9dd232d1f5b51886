/*
 * Imports a LandXML file into a project. CanImport sniffs the first lines for a LandXML root, and
 * PreProcess wraps the parsed file with an issue list and lets every discovered entity importer
 * inspect it. Import then records file metadata, units, layers and counts in a LandXML raw-data
 * block. It merges the file's coordinate system into the project and runs the entity importers in
 * two passes around the raw-data block's own processing. Initialize must run first, because it
 * creates the VCLServer and the shared ImportInformation that the message counts and the
 * processing use. StartProcessing chains PreProcess, a transacted DoImport and an optional SaveAs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using Brimeto.Data.Common;
using Brimeto.Data.Interface;
using Brimeto.Vce.Core.Components;
using CoordinateSystemDefinition = Brimeto.Vce.Coordinates.CoordinateSystemDefinition;
using Brimeto.Vce.Data.Interfaces;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Data.LandXML
{
    [Vce.Data.Interfaces.Import]
    [Guid("bb5470f6-62a2-41ab-9b45-17a53afa82a4")]
    public class LandXMLImporter : IPreProcessImporter
    {
        /// <summary>
        /// Options copied onto the file info at the start of Import. By default surfaces are not
        /// exploded and are checked for holes.
        /// </summary>
        public class ImportSettings
        {
            Vce.Data.Construction.ImportSurfaceExplodeOptions explodeOptions;
            bool checkForHolesInSurface;

            public ImportSettings()
            {
                explodeOptions = Construction.ImportSurfaceExplodeOptions.NoExplode;
                checkForHolesInSurface = true;
            }

            public Vce.Data.Construction.ImportSurfaceExplodeOptions ExplodeOptions
            {
                get { return explodeOptions; }
                set { explodeOptions = value; }
            }

            public bool CheckForHolesInSurface
            {
                get { return checkForHolesInSurface; }
                set { checkForHolesInSurface = value; }
            }
        }
        #region Private Fields
        /// <summary>
        /// Holds one entry per entity importer type found by FindImporters. Both PreProcess and
        /// Import walk it in list order.
        /// </summary>
        LandXmlEntityImporterList entityImporterList = new LandXmlEntityImporterList();
        /// <summary>
        /// Set by CanImport to the resource description for LandXML or InfraModel, or to an empty
        /// string when the file is not LandXML.
        /// </summary>
        string strTypeDescription;
        List<object> miscObject;
        /// <summary>
        /// Produced by PreProcess in StartProcessing and consumed by DoImport.
        /// </summary>
        IPreProcessedImport preProcessedImport;
        ImportInformation importInformation;
        ImportInfo currentInfo;
        /// <summary>
        /// Marker attribute an entity importer type must carry to be picked up by FindImporters.
        /// Subclasses can replace it through the protected constructor.
        /// </summary>
        Type landXMLEntityAtributeType = typeof(LandXmlEntityImporterAttribute);
        ImportSettings settings = new ImportSettings();
        #endregion Private Fields

        #region Constructor
        public LandXMLImporter()
        {
            // Entity importers are gathered once per instance, so the list is ready before
            // CanImport, PreProcess or Import is called.
            FindImporters();
        }

        protected LandXMLImporter(Type landXMLEntityAtributeType)
        {
            // Assigned before FindImporters so the scan uses the caller's attribute type instead
            // of the default one.
            this.landXMLEntityAtributeType = landXMLEntityAtributeType;
            FindImporters();
        }
        #endregion Constructor

        #region Interface IImporter Properties
        private string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        private VCLServer vclServer;
        public VCLServer VCLServer
        {
            get { return vclServer; }
        }

        /// <summary>
        /// Number of all messages generated during import of the LandXML file
        /// </summary>
        public int AllMessagesCount
        {
            // Reads the ImportInformation assigned in Initialize, so Initialize must have run
            // before this count or the two filtered counts below are read.
            get { return importInformation.MessageList.Count; }
        }

        /// <summary>
        /// Number of error messages generated during import of the LandXML file
        /// </summary>
        public int ErrorMessageCount
        {
            get { return importInformation.MessageList.Where(x => x.Type == LogMessage.ReportMessageType.Error).Count(); }
        }

        /// <summary>
        /// Number of general messages generated during import of the LandXML file.
        /// </summary>
        public int MessageCount
        {
            get { return importInformation.MessageList.Where(x => x.Type == LogMessage.ReportMessageType.LogMessage).Count(); }
        }

        public object Settings
        {
            get { return settings; }
            // The value is cast directly, so assigning an object of any other type throws
            // InvalidCastException.
            set { settings = (ImportSettings)value; }
        }
        #endregion Interface IImporter Properties

        #region Interface IVceObject Properties
        public string Description
        {
            get { return AssemblyContext.GetResourceString("ImporterDescription"); }
        }

        public uint Rank
        {
            get { return 600; }
        }
        #endregion Interface IVceObject Properties

        #region Interface IImporterEx Properties
        public string ImportTypeDescriptionFoundDuringCanImport
        {
            get { return strTypeDescription; }
        }

        public string CommandKey
        {
            get { return "LandXmlImportResolutionCommand"; }
        }
        #endregion Interface IImporterEx Properties

        #region ImportInformation
        /// <summary>
        /// Reuses the first ImportInformation found among the project's observers and adds a new
        /// one to the project only when none exists. A null project yields null.
        /// </summary>
        public static ImportInformation GetImportInformation(Project project)
        {
            if (project != null)
            {
                foreach (var item in project.Concordance.GetIsObservedBy(1u))
                {
                    if (item is ImportInformation)
                    {
                        return (ImportInformation)item;
                    }
                }
                // No SnapIn found, so create one
                return (ImportInformation)project.Add(typeof(ImportInformation));
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Interface IImporter Methods

        /// <summary>
        /// Initialize the importer.
        /// </summary>
        /// <returns>
        /// True if successful, else False.
        /// </returns>
        public bool Initialize()
        {
            // A fresh server is created on every call. If its Initialize fails, the project and
            // import information are not looked up.
            vclServer = new VCLServer();
            if (vclServer.Initialize() == false)
                return false;

            // The project has not been created yet (vcl file doesn't exist)
            if (vclServer != null && vclServer.Project == null)
                vclServer.RefreshProject();

            // Shared by PreProcess and Import through the file info, so messages from every stage
            // land in one place.
            importInformation = GetImportInformation(vclServer.Project);

            return true;
        }

        public void StartProcessing(string vclFilePath)
        {
            // Uses the project loaded by Initialize, so Initialize has to succeed before either
            // overload is called.
            StartProcessing(vclFilePath, vclServer.Project);
        }

        public void StartProcessing()
        {
            // An empty path makes SaveAs skip saving, so this overload imports without writing a
            // project file.
            StartProcessing("", vclServer.Project);
        }

        public void StartProcessing(string vclFilePath, Project project)
        {
            // Reads the FilePath property, not the argument, so FilePath must be set beforehand.
            // The argument is only the save destination.
            preProcessedImport = PreProcess(FilePath, project, importInformation);
            if (preProcessedImport != null && DoImport(project))
                SaveAs(vclFilePath);
        }
        #endregion Interface IImporter Methods

        #region Interface IImporterEx Methods
        public bool ValidateLandXML()
        {
            // The whole document is loaded here, unlike CanImport, which only streams the first
            // lines.
            XElement xeLandXML = XDocument.Load(FilePath, LoadOptions.SetBaseUri).Root;
            if (xeLandXML == null)
                return false;

            if (!string.Equals(xeLandXML.Name.LocalName, "LandXML", StringComparison.OrdinalIgnoreCase))
                return false;

            int numAlignments = 0;
            // Counts are summed over every Alignments container, so two containers with 2 and 3
            // alignments give 5.
            foreach (var nodeAlignments in LandXmlEntityImporter.SelectNodes(xeLandXML, "Alignments"))
                numAlignments += LandXmlEntityImporter.SelectNodes(nodeAlignments, "Alignment").Count;

            int numSurfaces = 0;
            foreach (var nodeSurfaces in LandXmlEntityImporter.SelectNodes(xeLandXML, "Surfaces"))
                numSurfaces += LandXmlEntityImporter.SelectNodes(nodeSurfaces, "Surface").Count;

            int numPlanFeatures = 0;
            foreach (var nodePlanFeatures in LandXmlEntityImporter.SelectNodes(xeLandXML, "PlanFeatures"))
                numPlanFeatures += LandXmlEntityImporter.SelectNodes(nodePlanFeatures, "PlanFeature").Count;

            // A file is accepted only if it has at least one Alignment, Surface or PlanFeature and
            // also a Units element. For example, one Surface plus Units returns true, while Units
            // alone returns false.
            if (numAlignments == 0 && numSurfaces == 0 && numPlanFeatures == 0)
                return false;

            if (LandXmlEntityImporter.SelectSingleNode(xeLandXML, "Units") == null)
                return false;

            return true;
        }

        /// <summary>
        /// Returns whether the possible plugin can handle the specific file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="iProject">Project passed for use with the landXml</param>
        /// <returns></returns>
        public bool CanImport(string fileName, IProject iProject)
        {
            // The extension check comes first and is case-insensitive, so ".XML" passes and
            // ".landxml" is rejected without opening the file.
            if (string.Compare(Path.GetExtension(fileName), ".xml", StringComparison.OrdinalIgnoreCase) != 0)
                return false;

            bool isLandXml = false;
            bool isInfraModel = false;

            string path = null;
            try
            {
                // An invalid path makes GetDirectoryName throw, which is reported as "cannot
                // import" instead of propagating.
                path = Path.GetDirectoryName(fileName);
            }
            catch
            {
                return false;
            }

            using (XmlReader reader = XmlReader.Create(Path.Combine(path, Path.GetFileName(fileName))))
            {
                try
                {
                    IXmlLineInfo xmlInfo = (IXmlLineInfo)reader;
                    while (reader.Read() && xmlInfo.HasLineInfo() &&xmlInfo.LineNumber < 10)
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "LandXML")
                        {
                            // The root counts as InfraModel when its schema location contains
                            // "inframodel" in any letter case. Otherwise it is plain LandXML.
                            string schemaLocation = reader.GetAttribute("xsi:schemaLocation");
                            if (schemaLocation != null && schemaLocation.ToLower().Contains("inframodel"))
                            {
                                isInfraModel = true;
                            }
                            isLandXml = true;
                            break;
                        }
                    }
                }
                catch (XmlException)
                {
                    // Malformed XML within the scanned lines means the file is treated as not
                    // importable.
                    isLandXml = false;
                }
            }

            if (isLandXml)
            {
                // The chosen description is kept for ImportTypeDescriptionFoundDuringCanImport.
                if (isInfraModel)
                    strTypeDescription = AssemblyContext.GetResourceString("FileDescriptionInfraModel");
                else
                    strTypeDescription = AssemblyContext.GetResourceString("FileDescription");
            }
            else
            {
                strTypeDescription = string.Empty;
            }
            return isLandXml;
        }

        public IPreProcessedImport PreProcess(string fileName, IProject iProject, ImportInformation importInformation)
        {
            LandXmlImportIssueList issueList = null;
            LandXmlPreProcessedImport preProcessedImport = null;

            try
            {
                issueList = new LandXmlImportIssueList();
                // Constructing the file info parses the XML, so a parse failure surfaces here as
                // XmlException.
                preProcessedImport = new LandXmlPreProcessedImport(new LandXmlFileInfo<ILandXmlBlock>(fileName, iProject, importInformation), issueList);
            }
            catch (XmlException)
            {
                // Converts the parse failure into the importer framework's pre-processing
                // exception, using a localized message that contains the file name.
                throw new PreProcessingImportException(string.Format(AssemblyContext.GetResourceString("LandXml.Import.CorruptedFile"), fileName));
            }

            foreach (var item in entityImporterList)
                ((ILandXmlEntityImporter)item).PreProcess(preProcessedImport);

            return preProcessedImport;
        }

        public IImportedFile Import(IPreProcessedImport preProcImport, out bool needRecomputeProject)
        {
            // Only objects produced by this importer's PreProcess are accepted, because the
            // LandXML file info they carry is needed below.
            if (!(preProcImport is LandXmlPreProcessedImport))
                throw new ArgumentException("preProcImport must be a LandXmlPreProcessedImport");

            needRecomputeProject = false;

            LandXmlFileInfo<ILandXmlBlock> fileInfo = ((LandXmlPreProcessedImport)preProcImport).FileInfo;
            // Settings are copied onto the file info here, so changes made to Settings after
            // PreProcess but before Import still take effect.
            fileInfo.ExplodeOption = settings.ExplodeOptions;
            fileInfo.CheckForHolesInSurface = settings.CheckForHolesInSurface;

            // default is import stored cross sections
            fileInfo.CrossSectOptions = ImportCrossSectOptions.StoredCrossSection;

            //if the FileInfo's ImportInformation is not null attach the file name to this LandXML fileInfo in case of one thread importing multiple LandXML
            if (fileInfo.ImportInformation != null)
                fileInfo.ImportInformation.AddFile(fileInfo.FileName);

            // Read the RAW DATA
            BuildLandXmlDataBlock(fileInfo);

            // The project is taken from the pre-processed import, not from vclServer.
            Project project = (Project)preProcImport.Project;

            // Import the Coordinate System
            CoordinateSystemDefinition.CSDefinition csdImported = fileInfo.CSDefinition;
            if (csdImported != null)
            {
                // Stays 0 unless the project already has a site calibration, so a new calibration
                // starts at height 0.
                double locationHeight = 0;
                CoordinateSystemDefinition.CSDContainer csdContainer = CoordinateSystemDefinition.CSDContainer.ProvideCSDContainer(project);
                if (csdContainer.CSD is CoordinateSystemDefinition.SiteCalibration)
                {
                    // Save the old location height so that it doesn't change
                    locationHeight = ((CoordinateSystemDefinition.SiteCalibration)csdContainer.CSD).LocationHeight;
                    // A NaN height in the existing calibration is stored as 0 rather than carried
                    // over.
                    locationHeight = Double.IsNaN(locationHeight) ? 0 : locationHeight;
                }

                // Create a SiteCalibration from the CSD
                CoordinateSystemDefinition.SiteCalibration csd = CoordinateSystemDefinition.SiteCalibration.CreateSiteCalibration(csdImported);

                // Overwrite any location height with the old value
                csd.LocationHeight = locationHeight;

                // Captured before Import replaces the project coordinate system, so the old and
                // new descriptions can be compared for the report.
                CoordinateSystemDefinition.ITransformer oldTransformer = csdContainer.CSD.ITransformer;
                CoordinateSystemDefinition.ISystemChangeParameter systemChangeParameter = csdContainer.Import(csd, false);

                // Add a message according to if the CSD has changed
                if (fileInfo.ImportInformation != null)
                {
                    // Assume that the transformers cannot be null The changed condition is working by comparing
                    // strings but works none-the-less
                    string old = oldTransformer.GetDesciption(CoordinateSystemDefinition.TransformerDescription.Short);
                    string newDescription = csd.ITransformer.GetDesciption(CoordinateSystemDefinition.TransformerDescription.Short);
                    // Equal short descriptions add no message. When they differ, a null result
                    // from Import reports that the project system was updated, and a non-null
                    // result reports that the LandXML system was used.
                    if (old != newDescription && systemChangeParameter == null)
                    {
                        // The project csd was updated

                        string message = string.Format(AssemblyContext.GetResourceString("LandXml.Report.ProjectCoordinateSystemChanged"), csd.ITransformer.GetDesciption(CoordinateSystemDefinition.TransformerDescription.Full));
                        fileInfo.ImportInformation.AddMessage(LogMessage.ReportMessageType.LogMessage, message);
                    }
                    else if (old != newDescription && systemChangeParameter != null)
                    {
                        // The land xml CSD was used
                        string message = string.Format(AssemblyContext.GetResourceString("LandXml.Report.LandXmlCoordinateSystemChanged"), csd.ITransformer.GetDesciption(CoordinateSystemDefinition.TransformerDescription.Full));

                        fileInfo.ImportInformation.AddMessage(LogMessage.ReportMessageType.LogMessage, message);
                    }
                }
            }

            // Import the cad entities
            LandXmlProcessedInfo processedInfo = new LandXmlProcessedInfo((LandXmlPreProcessedImport)preProcImport);
            // First pass: importers that do not depend on raw-data symbols run before the raw-data
            // block is processed.
            foreach (ILandXmlEntityImporter importer in entityImporterList)
            {
                if (!importer.ProcessAfterRawData)
                {
                    LandXmlProcessedInfo procInf = importer.Process(fileInfo);
                    if (procInf != null)
                        processedInfo.Add(procInf);
                }
            }

            // Call the RawData Process at the end of CAD Entity and before ProcessAfterRawData Importers
            // ProcessAfterRawData Importers require the Raw Data Symbols be built in memory
            fileInfo.AssociatedRawDataBlock.Process();

            // Second pass: importers that need the raw-data symbols built run only after the
            // raw-data block's Process call above.
            foreach (ILandXmlEntityImporter importer in entityImporterList)
            {
                if (importer.ProcessAfterRawData)
                {
                    LandXmlProcessedInfo procInf = importer.Process(fileInfo);
                    if (procInf != null)
                        processedInfo.Add(procInf);
                }
            }
            // Runs after both passes, so it copies messages from every importer into the import
            // information.
            PostProcess(processedInfo);

            // Keeps the objects stored by the importers on this instance.
            miscObject = processedInfo.StoredObjects;

            if (processedInfo.Messages.Count == 0)
                return null;
            else
                return fileInfo.AssociatedRawDataBlock;
        }

        public void BuildLandXmlDataBlock(LandXmlFileInfo<ILandXmlBlock> fileInfo)
        {
            // Read the Land xml
            XElement xeLandXML = fileInfo.LandXmlNode;
            //Get or Create the Raw Data Container in the project and add a LandXML data block
            Vce.Data.Construction.LandXMLDataBlock dataBlock = (Vce.Data.Construction.LandXMLDataBlock)Vce.Data.RawData.RawDataContainer.ProvideRawDataContainer(fileInfo.Project).Add(typeof(Vce.Data.Construction.LandXMLDataBlock));
            dataBlock.FileProperties.FullName = fileInfo.FileName;


            try
            {
                // Date and time are read as required attributes. If either is missing, the catch
                // below uses the file system's creation time instead.
                dataBlock.FileProperties.CreationTimeString = LandXmlEntityImporter.ReadTextAttribute(xeLandXML, "date", true) + " " + LandXmlEntityImporter.ReadTextAttribute(xeLandXML, "time", true);
            }
            catch (LandXmlEntityImporter.LandXmlReadingException)
            {
                dataBlock.FileProperties.CreationTimeString = File.GetCreationTime(fileInfo.FileName).ToString();
            }
            // Version is optional, and a missing value is replaced by a localized "unknown" text.
            dataBlock.FileVersion = LandXmlEntityImporter.ReadTextAttribute(xeLandXML, "version", false);
            if (dataBlock.FileVersion == null)
                dataBlock.FileVersion = AssemblyContext.GetResourceString("LandXml.Import.FileVersionUnknown");

            XElement xeProject = LandXmlEntityImporter.SelectSingleNode(xeLandXML, "Project");
            if (xeProject != null)
                dataBlock.ProjectName = LandXmlEntityImporter.ReadTextAttribute(xeProject, "name", false);

            List<XElement> xFeatures = LandXmlEntityImporter.SelectNodes(xeProject, "Feature");
            if (null != xFeatures)
            {
                foreach (var xFeature in xFeatures)
                {
                    // Only the first Feature coded "brimetoLayers" is used, because the break
                    // after its inner loop ends the search.
                    if (LandXmlEntityImporter.ReadTextAttribute(xFeature, "code", false) == "brimetoLayers")
                    {
                        Project project = (Project)fileInfo.Project;
                        LayerCollection layerCollection = project.GetMemberContainer(Vce.Interfaces.Client.MandatoryContainers.LayerCollection) as LayerCollection;

                        foreach (var xLayerFeature in LandXmlEntityImporter.SelectNodes(xFeature, "Feature"))
                        {
                            if (LandXmlEntityImporter.ReadTextAttribute(xLayerFeature, "code", false) == "brimetoLayer")
                            {
                                string name = string.Empty;
                                string color = string.Empty;
                                string lineStyleName = string.Empty;
                                string lineWeight = string.Empty;
                                foreach (var item in LandXmlEntityImporter.SelectNodes(xLayerFeature, "Property"))
                                {
                                    string label = LandXmlEntityImporter.ReadTextAttribute(item, "label", false);
                                    // A missing value becomes an empty string, so the string
                                    // handling below does not see null.
                                    string value = LandXmlEntityImporter.ReadTextAttribute(item, "value", false) ?? string.Empty;
                                    switch (label)
                                    {
                                        case "name":
                                            name = value;
                                            break;
                                        case "color":
                                            color = value;
                                            break;
                                        case "lineStyle":
                                        // Both label spellings set the same style, normalised by
                                        // trimming and upper-casing, so " dashed " becomes
                                        // "DASHED".
                                        case "lineStyleName":
                                            lineStyleName = value.Trim().ToUpper();
                                            break;
                                        case "lineWeight":
                                            lineWeight = value;
                                            break;
                                    }
                                }

                                // An existing layer with this name is left as it is. Only missing
                                // layers are created and given the properties below.
                                Layer layer = layerCollection.GetLayer(name);
                                if (layer == null)
                                {
                                    layer = (Layer)layerCollection.Add(typeof(Layer));
                                    // White and a line weight of 0 are the fallbacks used when the
                                    // colour or line weight text does not parse.
                                    layer.DefaultColor = System.Drawing.Color.White;
                                    layer.LineWeight = 0;
                                    layer.LineStyle = LandXmlHelpers.LineStyleSerialNumber(project, lineStyleName);
                                    layer.Locked = false;
                                    layer.Frozen = false;
                                    layer.Name = Layer.GetValidAcadLayerName(name);
                                    string[] rgb = color.Split(",".ToCharArray());
                                    int r;
                                    int g;
                                    int b;
                                    int lw;
                                    // Colour must be exactly three comma-separated integers from 0
                                    // to 255. "255,128,0" gives that RGB colour, while "300,0,0"
                                    // or "255,128" leaves the layer white.
                                    if ((rgb.Length == 3) &&
                                        int.TryParse(rgb[0], out r) &&
                                        int.TryParse(rgb[1], out g) &&
                                        int.TryParse(rgb[2], out b) &&
                                        r < 256 && g < 256 && b < 256 &&
                                        r > -1 && g > -1 && b > -1)
                                    {
                                        layer.DefaultColor = System.Drawing.Color.FromArgb(r, g, b);
                                    }
                                    // A negative or non-numeric weight, such as "-1", leaves the
                                    // weight at 0.
                                    if (int.TryParse(lineWeight, out lw) && lw >= 0)
                                    {
                                        layer.LineWeight = lw;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }

            XElement xeUnits = LandXmlEntityImporter.SelectSingleNode(xeLandXML, "Units");
            if (xeUnits != null)
            {
                // Metric takes precedence when both Metric and Imperial are present.
                XElement xeUnitTypes = LandXmlEntityImporter.SelectSingleNode(xeUnits, "Metric")
                                                ?? LandXmlEntityImporter.SelectSingleNode(xeUnits, "Imperial");
                if (xeUnitTypes != null)
                {
                    // linearUnit is read as required. A value not listed below leaves the block's
                    // Units unchanged.
                    switch (LandXmlEntityImporter.ReadTextAttribute(xeUnitTypes, "linearUnit", true))
                    {
                        case "millimeter":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Millimeter;
                            break;
                        case "centimeter":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Centimeter;
                            break;
                        case "meter":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Meter;
                            break;
                        case "kilometer":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Kilometer;
                            break;
                        case "foot":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Foot;
                            break;
                        case "USSurveyFoot":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.USSurveyFoot;
                            break;
                        case "inch":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Inch;
                            break;
                        case "mile":
                            dataBlock.Units = Vce.Interfaces.Units.LinearType.Mile;
                            break;
                    }
                }
            }
            else
            {
                // Only a missing Units element sets Default.
                dataBlock.Units = Vce.Interfaces.Units.LinearType.Default;
            }

            dataBlock.AlignmentCount = 0;
            foreach (var alignmentsNode in LandXmlEntityImporter.SelectNodes(fileInfo.LandXmlNode, "Alignments"))
                dataBlock.AlignmentCount += LandXmlEntityImporter.SelectNodes(alignmentsNode, "Alignment").Count;

            dataBlock.SurfaceCount = 0;
            foreach (var surfacesNode in LandXmlEntityImporter.SelectNodes(fileInfo.LandXmlNode, "Surfaces"))
                dataBlock.SurfaceCount += LandXmlEntityImporter.SelectNodes(surfacesNode, "Surface").Count;

            // Points are counted recursively, unlike the other counts, which only look one
            // container level deep.
            dataBlock.COGOPointCount = GetCogoCount(fileInfo.LandXmlNode);

            dataBlock.PipeNetworkCount = 0;
            foreach (var pipeNetworksNode in LandXmlEntityImporter.SelectNodes(fileInfo.LandXmlNode, "PipeNetworks"))
                dataBlock.PipeNetworkCount += LandXmlEntityImporter.SelectNodes(pipeNetworksNode, "PipeNetwork").Count;

            // Import and PostProcess read the block back from here.
            fileInfo.AssociatedRawDataBlock = dataBlock;
        } 
        #endregion Interface IImporter Methods

        #region Private Methods
        private static ImportInfo CreateImportInfo(string filePath, Project proj)
        {
            // The imported-file slot starts empty and is filled by DoImport.
            return new ImportInfo(filePath, null, proj) { TypeDescription = string.Empty };
        }

        private bool DoImport(Project project)
        {
            bool needRecomputeProject = false;
            currentInfo = CreateImportInfo(FilePath, project);

            ITransactionControl transactCntrl = project.TransactionManager;

            // Add a command block
            transactCntrl.AddBeginMark(CommandGranularity.Year, "Importing the LandXML");

            using (Vce.Core.TransactMethodCall transaction = new Vce.Core.TransactMethodCall((Vce.Interfaces.Core.ITransactionCollector)transactCntrl))
            {
                // first do the import
                currentInfo.ImportedFile = Import(preProcessedImport, out needRecomputeProject);
                // Commit is reached only if Import returns without throwing.
                transaction.Commit();
            }

            // Close the command block
            transactCntrl.AddEndMark(CommandGranularity.Year);
            // Returns true whenever Import completes without an exception, so StartProcessing then
            // goes on to save.
            return true;
        }

        private bool SaveAs(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                // An existing file is deleted before saving vclServer's project to the path, with
                // overwrite enabled. A null or empty name saves nothing and returns false.
                if (File.Exists(fileName))
                    File.Delete(fileName); // extra protection. The save dialog already warns against overwriting

                Vce.Core.Projects.SaveAs(vclServer.Project, fileName, true);
                return true;
            }
            return false;
        }

        private void FindImporters()
        {
            try
            {
                // Scans only this importer's own assembly.
                foreach (var type in typeof(LandXMLImporter).Assembly.GetTypes())
                {
                    if (typeof(LandXmlEntityImporter).IsAssignableFrom(type))
                    {
                        // A type is included only if it derives from LandXmlEntityImporter and
                        // carries the marker attribute directly, since inherited attributes are
                        // not checked.
                        if (type.IsDefined(landXMLEntityAtributeType, false))
                        {
                            // The list returns -1 for a type it cannot instantiate, and that is
                            // turned into an ArgumentException.
                            if (entityImporterList.Add(type) == -1)
                                throw new ArgumentException(type + " does not contain requested constructor!", "theType");
                        }
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                // A missing dependent assembly during the scan is only traced, leaving whatever
                // importers were already added.
                System.Diagnostics.Trace.WriteLine(string.Format("Error in Manager scanning {0}:\n\t{1}", "LandXML", e.Message));
            }
        }

        private int GetCogoCount(XElement source)
        {
            int count = 0;
            // Walks direct children one sibling at a time, counting CgPoint and descending into
            // CgPoints. A CgPoints holding two CgPoint plus a nested CgPoints with one more gives
            // 3.
            for (XElement child = source.Elements().FirstOrDefault(); child != null; child = child.ElementsAfterSelf().FirstOrDefault())
            {
                if (child.Name.LocalName == "CgPoint")
                    count++;
                else if (child.Name.LocalName == "CgPoints")
                    count += GetCogoCount(child);
            }
            return count;
        }

        private void PostProcess(LandXmlProcessedInfo processedInfo)
        {
            ImportInformation importInfo = processedInfo.ImportInformation;

            // Nothing is reported when the processed info carries no import information.
            if (importInfo != null)
            {
                // Messages
                foreach (var item in processedInfo.Messages)
                {
                    // Serial numbers are kept so each message stays linked to the object it
                    // concerns.
                    importInfo.AddMessage(item.Type, item.Message, item.SerialNumber);
                }
                //if big feet in us small feet message
                Vce.Interfaces.Units.IUnits units = processedInfo.Project.Units;
                Vce.Interfaces.Units.LinearType dataType = ((Vce.Data.Construction.LandXMLDataBlock)processedInfo.AssociatedRawDataBlock).Units;
                // Flags mixing international and US survey feet in either direction, for example a
                // project displaying Foot with file data in USSurveyFoot. Feet against meters
                // raises no message.
                if ((units.Linear.DisplayType == Vce.Interfaces.Units.LinearType.Foot && dataType == Vce.Interfaces.Units.LinearType.USSurveyFoot) ||
                    (units.Linear.DisplayType == Vce.Interfaces.Units.LinearType.USSurveyFoot && dataType == Vce.Interfaces.Units.LinearType.Foot))
                {
                    string message = AssemblyContext.GetResourceString("LandXml.Import.Message.MixedFeet");
                    // Reported as an error rather than a log message, so it counts in
                    // ErrorMessageCount.
                    importInfo.AddMessage(LogMessage.ReportMessageType.Error, message);
                }
            }
        }
        #endregion Private Methods
    }
}
