/*
 * Imports LandXML Surface elements into a project as Model3D surfaces. PreProcess walks the
 * Surfaces elements and builds one LandXmlSurfaceBlock per Surface. It settles which description
 * to use and queues name and description issues. Process later reads those blocks back from the
 * file info and builds each surface. A SourceData description becomes a surface shaped by
 * boundary, breakline, contour and point entities added as influences, while a Definition
 * description is fed vertex by vertex and face by face into a GemBatchBuilder. Reading and
 * geometry failures of a surface are caught and reported as LogMessages, and created surfaces are
 * linked to the raw data block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.IO;
using VCECore = Brimeto.Vce.Core;
using VCEData = Brimeto.Vce.Data;
using VCEInterfacesClient = Brimeto.Vce.Interfaces.Client;
using VCEInterfacesSnapIn = Brimeto.Vce.Interfaces.SnapIn;
using VCEInterfacesUnits = Brimeto.Vce.Interfaces.Units;
using VCEGem = Brimeto.Vce.Gem;
using VCEForeignCad = Brimeto.Vce.ForeignCad;
using VCEGeometry = Brimeto.Vce.Geometry;
using VCEAlign = Brimeto.Vce.Alignment;
using VCECoreComps = Brimeto.Vce.Core.Components;

using Brimeto.Data.Interface;

namespace Brimeto.Vce.Data.LandXML
{
    /// <summary>
    /// LandXml surface importer
    /// </summary>
    [System.Runtime.InteropServices.Guid("38137eac-763d-492f-b45e-8520aabac93a")]
    [LandXmlEntityImporter]
    public class LandXmlSurfacesImporter : LandXmlEntityImporter
    {
        /// <summary>
        /// Look at the surface elements and create issues if surfaces exist in database
        /// </summary>
        /// <param name="preProcImport">pre processed import</param>
        public override void PreProcess(LandXmlPreProcessedImport preProcImport)
        {
            // Walks the direct children of the LandXML root one sibling at a time; only elements
            // named Surfaces are examined and every other element is passed over.
            XElement node = preProcImport.FileInfo.LandXmlNode.Elements().FirstOrDefault();
            while (node != null)
            {
                if (node.Name.LocalName == "Surfaces")
                {
                    // Every Surface under this element yields a block. CreateSurfaceBlock returns
                    // null after logging when a surface has none of Watersheds, Definition or
                    // SourceData, or when reading it fails; CreateIssues ignores a null block, so
                    // such a surface never reaches the file info.
                    List<XElement> surfaceNodes = new List<XElement>(LandXmlEntityImporter.SelectNodes(node, "Surface"));
                    foreach (XElement surfaceNode in surfaceNodes)
                    {
                        LandXmlSurfaceBlock surfaceBlock = CreateSurfaceBlock(surfaceNode, preProcImport.Messages);
                        CreateIssues(surfaceBlock, preProcImport);
                    }
                }
                node = node.ElementsAfterSelf().FirstOrDefault();
            }
        }

        /// <summary>
        /// Adds the current block to the database
        /// </summary>
        /// <param name="fileInfo">file contents</param>
        /// <returns>Preprocessed info about the imported file</returns>
        public override LandXmlProcessedInfo Process(LandXmlFileInfo<ILandXmlBlock> fileInfo)
        {
            // Collects every log message produced while importing the surfaces of this file; it is
            // the only result returned to the caller.
            LandXmlProcessedInfo processedInfo = new LandXmlProcessedInfo(fileInfo.Project);

            // The world view is used only to test whether the renamed Definition surface of a
            // dual-description block already exists.
            VCEInterfacesSnapIn.IMemberManagement worldView = fileInfo.Project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView);

            VCEInterfacesUnits.LinearType landXmlUnit = fileInfo.LinearUnit;

            // Blocks of other kinds are skipped. Each surface block is expanded into zero, one or
            // two description blocks, and is then marked processed whatever the outcome.
            foreach (ILandXmlBlock block in fileInfo)
            {
                if (block is LandXmlSurfaceBlock)
                {
                    var surfaceBlock = block as LandXmlSurfaceBlock;

                    string progressDescription = string.Format(AssemblyContext.GetResourceString("LandXml.Import.Surface.ProgressDescription"), surfaceBlock.CurrentName);

                    // Holds the blocks to import for this surface: one for a single description,
                    // two when both descriptions were kept, and none for an unsupported
                    // description.
                    List<LandXmlSurfaceBlock> descriptions = new List<LandXmlSurfaceBlock>();
                    switch (surfaceBlock.Description)
                    {
                        case LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData:
                            {
                                descriptions.Add(surfaceBlock);
                                break;
                            }
                        case LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition:
                            {
                                descriptions.Add(surfaceBlock);
                                break;
                            }
                        case LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceDataAndDefinition:
                            {
                                // if both SourceData and Definition description are available, we import SourceData as it is
                                // and Definition with modified name, so that we do not have to solve the conflict
                                descriptions.Add(surfaceBlock);

                                // The second block lists only Definition as available and takes a
                                // name built from the DefinitionExtension resource around the
                                // current name. It therefore does not collide with the SourceData
                                // surface, which keeps the original name.
                                List<LandXmlSurfaceBlock.LandXmlSurfaceDescription> descriptionList = new List<LandXmlSurfaceBlock.LandXmlSurfaceDescription>();
                                descriptionList.Add(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition);

                                string definitionExtendedName = string.Format(AssemblyContext.GetResourceString("LandXml.Import.Surface.DefinitionExtension"), surfaceBlock.CurrentName);
                                // The Definition copy replaces an existing surface only when the
                                // original block asked for replacement and a Model3D with the
                                // extended name already exists. Otherwise GetSurface creates it
                                // fresh, or refuses it if that name is already taken.
                                bool definitionReplaceExistingSurface = surfaceBlock.ReplaceExistingSurface && !VCEInterfacesSnapIn.ICollectionHelpers.IsUniqueNameInImitationCategory(
                                    definitionExtendedName,
                                    VCEInterfacesSnapIn.ImitationTypeCategories.Model3D,
                                    null,
                                    worldView);

                                // Current and extended name are both the formatted name. The XML
                                // node is shared with the original block, so
                                // CreateDefinitionSurface reads the same Definition element.
                                var definitionSurfaceBlock = new LandXmlSurfaceBlock(surfaceBlock.Node, descriptionList,
                                    descriptionList[0], definitionExtendedName, definitionExtendedName, definitionReplaceExistingSurface);

                                descriptions.Add(definitionSurfaceBlock);
                                break;
                            }
                        // Any other description value yields an error and leaves descriptions
                        // empty. No surface is built, but the block is still marked processed
                        // below.
                        default:
                            {
                                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.UnsupportedFormat");
                                message = string.Format(message, surfaceBlock.ExtendedName);
                                processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                                break;
                            }
                    }


                    // Each description block is built on its own, so a failure of one half of a
                    // dual surface does not stop the other half.
                    foreach (LandXmlSurfaceBlock descriptionBlock in descriptions)
                    {
                        // Read CadFileName from 1st layer of xml node.
                        string cadName = null;
                        Color? color = null;
                        string lineStyleName = null;
                        int? lineWeight = null;
                        // Color read from the Surface element itself. It is handed to the create
                        // methods as their starting default; the CAD name, line style and weight
                        // are not used further here.
                        LandXmlHelpers.ParseCadProperties(descriptionBlock.Node, ref cadName, ref color, ref lineStyleName, ref lineWeight);

                        VCEGem.Model3D surface = null;
                        switch (descriptionBlock.Description)
                        {
                            case LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData:
                                {
                                    surface = CreateSourceDataSurface(descriptionBlock.Node,
                                                    descriptionBlock.CurrentName,
                                                    descriptionBlock.ExtendedName,
                                                    descriptionBlock.ReplaceExistingSurface,
                                                    fileInfo.Project,
                                                    landXmlUnit,
                                                    fileInfo.AssociatedRawDataBlock,
                                                    processedInfo,
                                                    color);
                                    break;
                                }
                            case LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition:
                                {
                                    surface = CreateDefinitionSurface(descriptionBlock.Node,
                                                    descriptionBlock.CurrentName,
                                                    descriptionBlock.ExtendedName,
                                                    descriptionBlock.ReplaceExistingSurface,
                                                    fileInfo.Project,
                                                    landXmlUnit,
                                                    fileInfo.CheckForHolesInSurface,
                                                    fileInfo.ExplodeOption,
                                                    fileInfo.AssociatedRawDataBlock,
                                                    processedInfo,
                                                    color);
                                    break;
                                }
                            // A block still marked SourceDataAndDefinition here is the original of
                            // a dual block. Its Definition half was split off above, so only its
                            // SourceData is built.
                            case LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceDataAndDefinition:
                                {
                                    surface = CreateSourceDataSurface(descriptionBlock.Node,
                                                    descriptionBlock.CurrentName,
                                                    descriptionBlock.ExtendedName,
                                                    descriptionBlock.ReplaceExistingSurface,
                                                    fileInfo.Project,
                                                    landXmlUnit,
                                                    fileInfo.AssociatedRawDataBlock,
                                                    processedInfo,
                                                    color);
                                    break;
                                }
                            default:
                                {
                                    surface = null;

                                    string message = string.Format(
                                    AssemblyContext.GetResourceString("LandXml.Import.Surface.UnsupportedFormat"),
                                    descriptionBlock.ExtendedName);
                                    processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                                    break;
                                }
                        }

                        // A null surface means the create method already logged the reason, or the
                        // description node was absent and nothing was logged.
                        if (surface != null)
                        {
                            // Applied after the create method returned, so a color from the
                            // Surface element overrides one the create method took from its
                            // SourceData or Definition node; a null color leaves that choice.
                            if (color != null)
                            {
                                surface.Color = (Color)color;
                            }

                            // Grows FileNames by one slot and appends this file, e.g. ["a.xml"]
                            // becomes ["a.xml", FileName]. A reused, replaced surface keeps its
                            // earlier names ahead of the new one.
                            string[] fileNames = new string[surface.FileNames.Length + 1];
                            surface.FileNames.CopyTo(fileNames, 0);
                            fileNames[fileNames.Length - 1] = fileInfo.FileName;
                            surface.FileNames = fileNames;

                            // Reports which description was used when the file offered both but
                            // only one was imported. The dual case is excluded because both halves
                            // are imported, and the split-off Definition copy lists only
                            // Definition.
                            if (descriptionBlock.IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData)
                                && descriptionBlock.IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition)
                                && descriptionBlock.Description != LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceDataAndDefinition)
                            {
                                string str = string.Empty;
                                if (descriptionBlock.Description == LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData)
                                {
                                    str = AssemblyContext.GetResourceString("LandXml.Import.Surface.SourceDataUsed");
                                }
                                else
                                {
                                    str = AssemblyContext.GetResourceString("LandXml.Import.Surface.DefinitionUsed");
                                }
                                str = string.Format(str, descriptionBlock.ExtendedName);
                                processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, str, surface.SerialNumber));
                            }

                            // A replacement is reported under the original name. Otherwise, a
                            // block whose current name differs from the original name gets a
                            // message giving both names.
                            if (descriptionBlock.ReplaceExistingSurface)
                            {
                                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.ExistingSurfaceReplaced");
                                message = string.Format(message, descriptionBlock.OriginalName);
                                processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, message, surface.SerialNumber));
                            }
                            else
                                if (descriptionBlock.CurrentName != descriptionBlock.OriginalName)
                                {
                                    string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.NameChanged");
                                    message = string.Format(message, descriptionBlock.OriginalName, descriptionBlock.CurrentName);
                                    processedInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, message, surface.SerialNumber));
                                }
                        }
                    }
                    block.SetProcessed();
                }
            }

            return processedInfo;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Creates a source data surface
        /// </summary>
        /// <param name="surfaceNode">surface xml node</param>
        /// <param name="name">name of surface </param>
        /// <param name="nameForMessages">original name of surface (read from xml) for using in messages</param>
        /// <param name="replaceExistingSurface">if true, replace surface with same name</param>
        /// <param name="project">project to add surface in</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <returns>created surface if success, otherwise null</returns>
        protected virtual VCEGem.Model3D CreateSourceDataSurface(XElement surfaceNode, string name, string nameForMessages, bool replaceExistingSurface, VCEInterfacesClient.IProject project,
            VCEInterfacesUnits.LinearType landXmlUnit, VCEData.RawData.RawDataBlock dataBlock, LandXmlProcessedInfo processInfo,
            Color? defaultColor = null)
        {
            // SourceData
            XElement sourceDataNode = LandXmlEntityImporter.SelectSingleNode(surfaceNode, "SourceData");
            // Without a SourceData child nothing is created and no message is logged; Process then
            // skips the surface.
            if (sourceDataNode == null)
            {
                return null;
            }

            VCEInterfacesUnits.IUnits projectUnits = project.Units;

            // Read CadFileName from 1st layer of xml node.
            string cadName = null;
            string lineStyleName = null;
            int? lineWeight = null;
            // Of the values parsed from the SourceData node, only the color is used later. It is
            // passed by ref, so whatever ParseCadProperties leaves in defaultColor is the color
            // for boundaries, breaklines and the surface.
            LandXmlHelpers.ParseCadProperties(sourceDataNode, ref cadName, ref defaultColor, ref lineStyleName, ref lineWeight);

            // All entities created below share one transaction on the project's collector. Only
            // the successful path calls Commit; early returns and caught exceptions leave through
            // Dispose without it.
            using (VCECore.TransactMethodCall transact = new VCECore.TransactMethodCall(((VCECore.Components.Project)project).
                                                         TransactionCollector))
            {
                try
                {
                    //  New Surface
                    string message;
                    // Passing true turns breakline display on for a new surface. A null result
                    // carries the duplicate-name text in message when the name is taken and
                    // replacement was not requested.
                    VCEGem.Model3D surface = GetSurface(name, replaceExistingSurface, true, project, out message);

                    if (surface == null)
                    {
                        processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                        return null;
                    }

                    // The optional state attribute sets the classification: existing maps to
                    // Existing and proposed to Design. Any other or missing value leaves the
                    // current classification, which for a reused surface is its previous one.
                    string state = LandXmlEntityImporter.ReadTextAttribute(surfaceNode, "state", false);
                    if (state == "existing")
                    {
                        surface.Classification = VCEGem.SurfaceClassification.Existing;
                    }
                    else if (state == "proposed")
                    {
                        surface.Classification = VCEGem.SurfaceClassification.Design;
                    }

                    string warning2Dboundaries;
                    List<MessageAndID> warning3Dboundaries;
                    VCECore.Components.Project projectC = project as VCECore.Components.Project;
                    // Each reader creates its entities in the world view, links them to the data
                    // block and adds those meant to shape the surface as influences. A
                    // LandXmlReadingException or LandXmlConstructionException thrown while reading
                    // lands in the catches below.
                    ReadBoundaries(projectC, surface, nameForMessages, sourceDataNode, landXmlUnit, projectUnits, dataBlock, out warning2Dboundaries, out warning3Dboundaries, defaultColor);

                    string warning2Dbreaklines;
                    ReadBreaklines(projectC, surface, sourceDataNode, landXmlUnit, projectUnits, dataBlock, nameForMessages, out warning2Dbreaklines, defaultColor);

                    ReadContours(projectC, surface, sourceDataNode, landXmlUnit, projectUnits, dataBlock);

                    ReadDataPoints(projectC, surface, sourceDataNode, landXmlUnit, projectUnits, dataBlock);

                    string message2 = AssemblyContext.GetResourceString("LandXml.Import.Surface.Loaded");
                    message2 = string.Format(message2, nameForMessages);
                    processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, message2, surface.SerialNumber));

                    // ReadBoundaries sets this string only when at least one 3D boundary was
                    // created; it is logged as Info against the surface.
                    if (!string.IsNullOrEmpty(warning2Dboundaries))
                    {
                        processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, warning2Dboundaries, surface.SerialNumber));
                    }

                    // These entries concern 2D boundaries: one per boundary up to
                    // kMessageMaxNumber, or a single summary against the surface when there were
                    // more. Each is logged as a Warning under its own serial number.
                    if (warning3Dboundaries != null)
                    {
                        foreach (MessageAndID messageAndId in warning3Dboundaries)
                        {
                            if (!string.IsNullOrEmpty(messageAndId.Text))
                            {
                                processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Warning, messageAndId.Text, messageAndId.SerialNumber));
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(warning2Dbreaklines))
                    {
                        processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Warning, warning2Dbreaklines, surface.SerialNumber));
                    }

                    // data block relationship
                    dataBlock.RelatedObjects.Add(surface.SerialNumber);

                    transact.Commit();
                    // After Commit the surface takes the color resolved from the SourceData node,
                    // if there is one; Process may still override it with the Surface element's
                    // color.
                    if (defaultColor != null)
                    {
                        surface.Color = (Color)defaultColor;
                    }
                    return surface;
                }
                catch (LandXmlReadingException)
                {
                    // Reading failures and geometry failures differ only in the message key. Both
                    // return null, so Process builds nothing further for this description.
                    string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.InvalidFormat");
                    message = string.Format(message, nameForMessages);
                    processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                    return null;
                }
                catch (LandXmlConstructionException)
                {
                    string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.InvalidGeometry");
                    message = string.Format(message, nameForMessages);
                    processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                    return null;
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Creates a definition surface
        /// </summary>
        /// <param name="surfaceNode">surface xml node</param>
        /// <param name="name">name of surface</param>
        /// <param name="nameForMessages">original name of surface (read from xml) for using in messages</param>
        /// <param name="replaceExistingSurface">if true, replace surface with same name</param>
        /// <param name="project">project to add surface in</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="checkForHoles">if true, check for holes in square faces</param>
        /// <param name="explodeOption">Explode option</param>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <returns>surface if success, otherwise null</returns>
        protected virtual VCEGem.Model3D CreateDefinitionSurface(XElement surfaceNode, string name, string nameForMessages, bool replaceExistingSurface,
            VCEInterfacesClient.IProject project, VCEInterfacesUnits.LinearType landXmlUnit, bool checkForHoles, VCEData.Construction.ImportSurfaceExplodeOptions explodeOption,
            VCEData.RawData.RawDataBlock dataBlock, LandXmlProcessedInfo processInfo, Color? defaultColor = null)
        {
            // Definition
            XElement definitionNode = LandXmlEntityImporter.SelectSingleNode(surfaceNode, "Definition");
            // Without a Definition child nothing is created and nothing is logged.
            if (definitionNode == null)
            {
                return null;
            }

            // Read CadFileName from 1st layer of xml node.
            string cadName = null;
            string lineStyleName = null;
            int? lineWeight = null;
            // As for SourceData, only the color parsed from the Definition node matters; it
            // replaces the caller's default through the ref parameter.
            LandXmlHelpers.ParseCadProperties(definitionNode, ref cadName, ref defaultColor, ref lineStyleName, ref lineWeight);

            using (VCECore.TransactMethodCall transact = new VCECore.TransactMethodCall(((VCECore.Components.Project)project).TransactionCollector))
            {
                // Warnings from post-processing are held back and logged only after the surface
                // was committed. They therefore follow its Loaded message and are dropped when
                // construction fails.
                MessageList<LogMessage> warningMsgList = new MessageList<LogMessage>();

                //-----------------------------------
                // New Surface 
                string message;
                VCEGem.Model3D surface = null;

                // A Definition surface is created with breakline display off. A duplicate name
                // without replacement returns null, and the error is logged below.
                surface = GetSurface(name, replaceExistingSurface, false, project, out message);

                if (surface == null)
                {
                    processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                    return null;
                }

                // The resolved color is applied before building; Process may still override it
                // afterwards with the Surface element's color.
                if (defaultColor != null)
                {
                    surface.Color = (Color)defaultColor;
                }
                
                // The batch builder collects vertices, faces, breaklines and drapelines. CommitGem
                // is called only after every step in the try block succeeded.
                VCEGem.GemBatchBuilder builder = surface.GetGemBatchBuilder();

                try
                {
                    // Vertices must be read first. Faces refer to file point ids, which the
                    // returned map turns into builder vertex indexes, and exploding to points
                    // reads the builder's vertex count.
                    VCEInterfacesUnits.IUnits projectUnits = project.Units;

                    // vertices
                    Dictionary<int, int> pointIds = ReadDefinitionSurfaceVertices(definitionNode, builder, landXmlUnit, projectUnits);

                    // faces
                    int pointNumber = ReadDefinitionSurfaceFaces(dataBlock, (VCECore.Components.Project)project, surface.Name, explodeOption, definitionNode, builder, pointIds);
                    // The face reader returns 3 for triangle definitions and 4 for grid
                    // definitions; with hole checking, only triangles get the breakline post
                    // process.
                    if (checkForHoles)
                    {
                        // For triangles the current material is saved and cleared to serial 0 for
                        // the first Construction. PostProcessDefinitionSurface then forms
                        // drapelines and paints breakline triangles with the saved material, which
                        // is restored afterwards.
                        if (pointNumber == 3)
                        {
                            // process triangle faces
                            // Clear current material
                            uint originalMaterialSerial;
                            VCEGem.GemMaterialMap originalMaterialMap;
                            builder.GetMaterialCurrent(out originalMaterialSerial, out originalMaterialMap);
                            builder.SetMaterialCurrent(0, default(VCEGem.GemMaterialMap));

                            builder.Construction();

                            builder.CommitWarningFlags();

                            PostProcessDefinitionSurface(builder, originalMaterialSerial, ref originalMaterialMap, surface.SerialNumber, nameForMessages, warningMsgList);

                            // Reset material
                            builder.SetMaterialCurrent(originalMaterialSerial, originalMaterialMap);
                        }
                        else
                        {
                            // Grid definitions skip the breakline post process and only get an
                            // Info note asking for the square faces to be checked.
                            string message2 = AssemblyContext.GetResourceString("LandXml.Import.Surface.SquareFacesCheckSurface");
                            message2 = string.Format(message2, nameForMessages);
                            warningMsgList.Add(new LogMessage(LogMessage.ReportMessageType.Info, message2, surface.SerialNumber));
                        }

                        // With hole checking the builder must construct (for triangles a second
                        // time, after post processing) and pass CheckIntegrity; either failure
                        // becomes an InvalidGeometry error.
                        if (!builder.Construction() || !builder.CheckIntegrity())
                        {
                            throw (new LandXmlConstructionException());
                        }
                    }
                    else
                    {
                        // Without hole checking a single Construction must succeed, and warning
                        // flags are committed only after it does.
                        if (!builder.Construction())
                        {
                            throw (new LandXmlConstructionException());
                        }

                        builder.CommitWarningFlags();
                    }
                }
                catch (LandXmlReadingException)
                {
                    // Both catch blocks log an error under the name read from the file and return
                    // null without calling CommitGem or Commit.
                    message = AssemblyContext.GetResourceString("LandXml.Import.Surface.InvalidFormat");
                    message = string.Format(message, nameForMessages);
                    processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                    return null;
                }
                catch (LandXmlConstructionException)
                {
                    message = AssemblyContext.GetResourceString("LandXml.Import.Surface.InvalidGeometry");
                    message = string.Format(message, nameForMessages);
                    processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                    return null;
                }

                // Reached only when construction succeeded; the Loaded message is logged before
                // any held-back warnings.
                builder.CommitGem();

                message = AssemblyContext.GetResourceString("LandXml.Import.Surface.Loaded");
                message = string.Format(message, nameForMessages);
                processInfo.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Info, message, surface.SerialNumber));
                foreach (LogMessage warningMessage in warningMsgList)
                {
                    // Each held-back warning is copied into a new LogMessage with the same type,
                    // text and serial number.
                    processInfo.Messages.Add(new LogMessage(warningMessage.Type, warningMessage.Message, warningMessage.SerialNumber));
                }

                // data block relationship
                dataBlock.RelatedObjects.Add(surface.SerialNumber);

                transact.Commit();
                return surface;
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Creators the post process method
        /// </summary>
        /// <param name="builder"> builder to source </param>
        /// <param name="origMaterialSerial"> origMaterialSerial </param>
        /// <param name="origMaterialMap"> origMaterialMap </param>
        /// <param name="surfaceSerial"> surfaceSerial </param>
        /// <param name="surfaceName"> surfaceName </param>
        /// <param name="warningMsgList"> warningMsgList </param>
        protected virtual void PostProcessDefinitionSurface(VCEGem.GemBatchBuilder builder, uint origMaterialSerial,
            ref VCEGem.GemMaterialMap origMaterialMap, uint surfaceSerial, string surfaceName, MessageList<LogMessage> warningMsgList)
        {
            // FormDrapelinesFromBreaklines reports three counts through out parameters. A false
            // return is thrown as LandXmlConstructionException, which the caller logs as
            // InvalidGeometry.
            int numberOfDrapeLines;
            int numberOfBreaklineBreaklineIntersections;
            int numberOfBreaklineVertexIntersections;

            if (!builder.FormDrapelinesFromBreaklines(out numberOfDrapeLines, out numberOfBreaklineBreaklineIntersections,
                out numberOfBreaklineVertexIntersections))
            {
                throw (new LandXmlConstructionException());
            }
            // Each non-zero count yields one Warning formatted with the count, then the surface
            // name. For example, 2 breakline-on-breakline intersections on a surface named Ground
            // give one message with 2 and Ground.
            if (numberOfDrapeLines != 0)
            {
                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.Warning.VertexOnVertex");
                message = string.Format(message, numberOfDrapeLines, surfaceName);
                warningMsgList.Add(new LogMessage(LogMessage.ReportMessageType.Warning, message, surfaceSerial));
            }
            if (numberOfBreaklineBreaklineIntersections != 0)
            {
                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.Warning.BreaklineOnBreakline");
                message = string.Format(message, numberOfBreaklineBreaklineIntersections, surfaceName);
                warningMsgList.Add(new LogMessage(LogMessage.ReportMessageType.Warning, message, surfaceSerial));
            }
            if (numberOfBreaklineVertexIntersections != 0)
            {
                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.Warning.VertexOnBreakline");
                message = string.Format(message, numberOfBreaklineVertexIntersections, surfaceName);
                warningMsgList.Add(new LogMessage(LogMessage.ReportMessageType.Warning, message, surfaceSerial));
            }

            // Color triangles that have breaklines as edges
            if (!builder.SetMaterialToBreaklineTriangles(origMaterialSerial, ref origMaterialMap, true))
            {
                // The caller's saved material serial and map are passed on, so triangles edged by
                // breaklines get the material that was current before it was cleared. A false
                // return aborts the whole surface.
                throw (new LandXmlConstructionException());
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Creates issues for the surface
        /// Return surface item that contains extended information that will be used when importing
        /// </summary>
        /// <param name="surfaceBlock">xml node representing the surface in file</param>
        /// <param name="preProcImport">pre processed import</param>
        /// <returns>issues for the surface</returns>
        protected virtual void CreateIssues(LandXmlSurfaceBlock surfaceBlock, LandXmlPreProcessedImport preProcImport)
        {
            // A null block comes from a surface that CreateSurfaceBlock could not read and already
            // reported, so nothing is queued for it.
            if (surfaceBlock == null)
            {
                return;
            }

            LandXmlImportSurfaceDescriptionIssue descriptionIssue = null;
            LandXmlImportSurfaceNameIssue nameIssue = null;

            // Only SourceData and Definition count as importable, so a surface offering Watersheds
            // alone fails the next test.
            bool hasDescriptionSourceData = surfaceBlock.IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData);

            bool hasDescriptionDesign = surfaceBlock.IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition);

            // no design & source data -> error
            if (!hasDescriptionSourceData && !hasDescriptionDesign)
            {
                // Returning before FileInfo.Add keeps the unsupported surface out of Process
                // entirely.
                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.UnsupportedDescription");
                message = string.Format(message, surfaceBlock.ExtendedName);
                preProcImport.Messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                return;
            }

            // only one description available -> set it
            if (hasDescriptionSourceData && !hasDescriptionDesign)
            {
                // With exactly one importable description the block's Description is set to it.
                // The else branch runs only when Definition alone is present, since the neither
                // case returned above.
                surfaceBlock.Description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData;
            }
            else if (!hasDescriptionSourceData)
            {
                surfaceBlock.Description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition;
            }

            // if both source and design description are available -> issue
            if (hasDescriptionSourceData & hasDescriptionDesign)
            {
                // if we will import SourceData instead of Watersheds or Definition, we do not need Watersheds description anymore
                if (surfaceBlock.IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Watersheds))
                {
                    // When both are present, Watersheds is dropped from the available list and a
                    // description issue is queued. The block keeps the Definition choice made by
                    // CreateSurfaceBlock here.
                    surfaceBlock.RemoveAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Watersheds);
                }
                descriptionIssue = new LandXmlImportSurfaceDescriptionIssue(surfaceBlock);
            }

            string extendedName = string.Empty;
            bool duplicationInDatabase;
            // On a clash with a surface in the database or with another surface in this file, the
            // block takes extendedName, stops replacing and gets a name issue. Any other result
            // leaves the name and the replace flag unchanged.
            switch (LandXmlImportSurfaceNameIssue.GetUniqueSurfaceName(preProcImport.FileInfo, surfaceBlock.CurrentName,
                out extendedName, out duplicationInDatabase))
            {
                case LandXmlImportSurfaceNameIssue.NameDuplication.DuplicatedInDatabase:
                    surfaceBlock.UserName = extendedName;
                    surfaceBlock.ReplaceExistingSurface = false;
                    // The database case hands duplicationInDatabase to the issue, while the file
                    // case uses the constructor without it.
                    nameIssue = new LandXmlImportSurfaceNameIssue(surfaceBlock, duplicationInDatabase, preProcImport);
                    break;
                case LandXmlImportSurfaceNameIssue.NameDuplication.DuplicatedInFile:
                    surfaceBlock.UserName = extendedName;
                    surfaceBlock.ReplaceExistingSurface = false;
                    nameIssue = new LandXmlImportSurfaceNameIssue(surfaceBlock, preProcImport);
                    break;
            }

            // The block is added even while issues are pending, so Process imports it with
            // whatever name, description and replace flag it holds by then.
            preProcImport.FileInfo.Add(surfaceBlock);

            // The name issue is queued ahead of the description issue.
            if (nameIssue != null)
            {
                preProcImport.IssueList.Add(nameIssue);
            }
            if (descriptionIssue != null)
            {
                preProcImport.IssueList.Add(descriptionIssue);
            }
        }

        /// <summary>
        /// Remove all observed entities
        /// </summary>
        /// <param name="serialNumber">serial number owner</param>
        /// <param name="project">project</param>
        private static void DeleteObservedEntities(uint serialNumber, VCEInterfacesClient.IProject project)
        {
            // Delete observed entities...
            VCEInterfacesSnapIn.ICollectionOfEntities observedEntities =
                ((VCECore.Components.Project)project).Concordance.GetIsObservedBy(serialNumber);
            // The observers are copied into an array first, so Remove runs while iterating a
            // snapshot rather than the live collection.
            VCEInterfacesSnapIn.ISnapIn[] snaps = new VCEInterfacesSnapIn.ISnapIn[observedEntities.Count];
            observedEntities.CopyTo(snaps, 0);
            foreach (VCEInterfacesSnapIn.ISnapIn reference in snaps)
            {
                // need contained id...
                uint containedId = reference.SerialNumber;
                // lets see if its project Entity...
                VCEInterfacesSnapIn.IProjectEntity projectEntity = reference as VCEInterfacesSnapIn.IProjectEntity;
                // Only observers that are project entities sited in a member container are
                // removed; any other observer is left in place.
                if (projectEntity != null)
                {
                    VCEInterfacesSnapIn.IMemberManagement managementMember = projectEntity.GetSite()
                        as VCEInterfacesSnapIn.IMemberManagement;
                    if (managementMember != null)
                    {
                        managementMember.Remove(containedId);
                    }
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Reads the boundaries of the surface
        /// </summary>
        /// <param name="project">project to create entities in</param>
        /// <param name="model">surface to read boundaries into</param>
        /// <param name="nameForMessages">original name of surface (read from xml) for using in messages</param>
        /// <param name="sourceDataNode">sourceData node of surface xml file</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="projectUnits">project units</param>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <param name="infoMessage">Info message for 3D boundaries. Null if there is none.</param>
        /// <param name="warningMessages">Warning messages for ignored 2D boundaries</param>
        /// <param name="defaultColor">color to apply boundaries, or null if not used</param>
        private void ReadBoundaries(VCECore.Components.Project project,    

                                    VCEGem.Model3D model,
                                    string nameForMessages,
                                    XElement sourceDataNode,
                                    VCEInterfacesUnits.LinearType landXmlUnit,
                                    VCEInterfacesUnits.IUnits projectUnits,
                                    VCEData.RawData.RawDataBlock dataBlock,
                                    out string infoMessage,
                                    out List<MessageAndID> warningMessages,
                                    Color? defaultColor = null)
        {
            // The transient selection gathers the 3D boundary breaklines that become influences of
            // the surface. It is disposed when the method ends, including on the early returns.
            using (VCECore.Components.TransientSelection sel = VCECore.Components.TransientSelection.NewSelection(project))
            {
                // Both outputs are set before any return, so callers always get a non-null list
                // and an info string that is either null or formatted.
                infoMessage = null;
                warningMessages = new List<MessageAndID>();               

                if (sourceDataNode == null)
                {
                    return;
                }

                List<XElement> bondaries = LandXmlEntityImporter.SelectNodes(sourceDataNode, "Boundaries");
                if (bondaries == null)
                {
                    return;
                }

                int numberOf2Dboundaries = 0;
                int numberOf3Dboundaries = 0;

                // Per-boundary warning template, later formatted with the surface name and the
                // boundary's name.
                string warning2DboundariesIgnored = AssemblyContext.GetResourceString("LandXml.Import.Surface.Warning.2DBoundaryIgnored");

                foreach (XElement boundariesNode in bondaries)
                {
                    List<XElement> boundaryNodes = LandXmlEntityImporter.SelectNodes(boundariesNode, "Boundary");
                    //  may throw exception
                    if (boundaryNodes != null)
                    {
                        foreach (XElement pointsNode in boundaryNodes)
                        {
                            // The name falls back from name to desc to the surface name. A
                            // whitespace-only name trims to empty and also falls back.
                            var name = LandXmlEntityImporter.ReadTextAttribute(pointsNode, "name", false);
                            if (name == null)
                            {
                                name = LandXmlEntityImporter.ReadTextAttribute(pointsNode, "desc", false);
                            }

                            if (name != null)
                            {
                                name = name.Trim();
                            }

                            if (string.IsNullOrEmpty(name))
                            {
                                name = model.Name;
                            }

                            // A null result from ReadPntList3D sends the boundary to the 2D
                            // branch, which reads a 2D point list instead.
                            VCEGeometry.Point3D[] points3D = this.ReadPntList3D(pointsNode, landXmlUnit, projectUnits, false);

                            // Each boundary starts from the surface name as CAD layer name and the
                            // resolved default color, and its own CAD properties may replace them.
                            string cadName = model.Name;
                            Color? color = defaultColor;
                            string lineStyleName = null;
                            int? lineWeight = null;
                            LandXmlHelpers.ParseCadProperties(pointsNode, ref cadName, ref color, ref lineStyleName, ref lineWeight);

                            if (points3D != null)
                            {
                                VCEData.Construction.Breakline boundary = null;
                                int numberOfPoints = points3D.Length;
                                // A 3D boundary needs at least two points; with fewer, nothing is
                                // created and it is not counted.
                                if (numberOfPoints >= 2)
                                {
                                    // The boundary becomes a Breakline with Boundary sharpness on
                                    // the layer named by cadName, and it is added to the influence
                                    // selection.
                                    numberOf3Dboundaries++;
                                    boundary = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView).Add(typeof(VCEData.Construction.Breakline)) as VCEData.Construction.Breakline;
                                    dataBlock.RelatedObjects.Add(boundary.SerialNumber);
                                    if (color != null)
                                    {
                                        boundary.Color = (Color)color;
                                    }
                                    boundary.Layer = GetLayerID(cadName, project);

                                    sel.Add(boundary.SerialNumber);

                                    boundary.Name = name;

                                    boundary.Sharpness = VCEInterfacesSnapIn.DTMSharpness.Boundary;

                                    foreach (VCEGeometry.Point3D item in points3D)
                                    {
                                        boundary.Append(item);
                                    }
                                    // Closes the boundary by repeating the first point unless the
                                    // last point already duplicates it in 3D. A,B,C becomes
                                    // A,B,C,A, while A,B,C,A stays as it is.
                                    if (!VCEGeometry.Point3D.IsDuplicate3D(ref points3D[0], ref points3D[numberOfPoints - 1]))
                                    {
                                        boundary.Append(points3D[0]);
                                    }
                                }
                            }
                            else   //  2D
                            {
                                VCEData.Construction.Boundary boundary = null;
                                // A 2D boundary becomes a closed Boundary entity of straight nodes
                                // (Bulge 0) with only X and Y copied. It is linked to the data
                                // block but not added to the influence selection.
                                VCEGeometry.Point3D[] points2D = this.ReadPntList2D(pointsNode, landXmlUnit, projectUnits, false);
                                if ((points2D != null) && (points2D.Length >= 2))
                                {
                                    boundary = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView).Add(typeof(VCEData.Construction.Boundary)) as VCEData.Construction.Boundary;

                                    dataBlock.RelatedObjects.Add(boundary.SerialNumber);
                                    boundary.Layer = GetLayerID(cadName, project);
                                    boundary.Name = name;
                                    if (color != null)
                                    {
                                        boundary.Color = (Color)color;
                                    }

                                    foreach (VCEGeometry.Point3D point2D in points2D)
                                    {
                                        var node = new VCEForeignCad.PolyLineBase.PolyLineNode();
                                        node.Bulge = 0;
                                        node.X = point2D.X;
                                        node.Y = point2D.Y;
                                        boundary.AddNode(node);
                                    }
                                    boundary.Closed = true;

                                    numberOf2Dboundaries++;
                                    // Individual warnings are kept only for the first
                                    // kMessageMaxNumber 2D boundaries, each under the boundary's
                                    // own serial number.
                                    if (numberOf2Dboundaries <= kMessageMaxNumber)
                                    {
                                        string warning2Dboundary = string.Format(warning2DboundariesIgnored, nameForMessages, boundary.Name);
                                        warningMessages.Add(new MessageAndID(warning2Dboundary, boundary.SerialNumber));
                                    }
                                }
                            }
                        }
                    }
                }

                // Influences are added only when some 3D boundary was created.
                if (sel.Count != 0)
                {
                    model.AddInfluences(sel);
                }

                // Create info message
                if (numberOf3Dboundaries > 0)
                {
                    // One Info text asking for the surface's boundaries to be checked, produced
                    // once however many 3D boundaries there were.
                    infoMessage = AssemblyContext.GetResourceString("LandXml.Import.Surface.BoudaryCheckSurface");
                    infoMessage = string.Format(infoMessage, nameForMessages);
                }

                // Create warning message
                if (numberOf2Dboundaries > kMessageMaxNumber)
                {
                    // Past kMessageMaxNumber the individual warnings are replaced by one summary
                    // with the total count, logged against the surface rather than a boundary.
                    warningMessages.Clear();
                    string warning2DboundariesIgnored2 = AssemblyContext.GetResourceString("LandXml.Import.Surface.Warning.2DBoundariesIgnored");
                    warning2DboundariesIgnored2 = string.Format(warning2DboundariesIgnored2, nameForMessages, numberOf2Dboundaries);
                    warningMessages.Add(new MessageAndID(warning2DboundariesIgnored2, model.SerialNumber));
                }
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Reads the Contours
        /// </summary>
        /// <param name="project">project that includes the model</param>
        /// <param name="model">surface to use</param>
        /// <param name="sourceDataNode">sourceData node of xml</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="projectUnits">project units</param>
        /// <param name="dataBlock">data block that contains surfaces</param>
        private void ReadContours(VCECore.Components.Project project, VCEGem.IModel3D model,
                                  XElement sourceDataNode, VCEInterfacesUnits.LinearType landXmlUnit,
                                  VCEInterfacesUnits.IUnits projectUnits, VCEData.RawData.RawDataBlock dataBlock)
        {
            VCEForeignCad.PolyLine contourLine = null;

            // All contour polylines go into one selection that is added to the surface as
            // influences, even when it is empty.
            using (VCECore.Components.TransientSelection sel = VCECore.Components.TransientSelection.NewSelection(project))
            {
                if (sourceDataNode == null)
                {
                    return;
                }

                List<XElement> contourListNodes = LandXmlEntityImporter.SelectNodes(sourceDataNode, "Contours");
                foreach (XElement contourListNode in contourListNodes)
                {
                    List<XElement> contourNodes = LandXmlEntityImporter.SelectNodes(contourListNode, "Contour");
                    foreach (XElement contourNode in contourNodes)
                    {
                        // A missing elev attribute yields the 0.0 default passed to
                        // ReadLengthAttribute.
                        double contourElev = ReadLengthAttribute(contourNode, "elev", landXmlUnit,
                                                                 projectUnits, 0.0);
                        // Points come from a 2D list, with the last argument true where boundaries
                        // pass false; only X and Y of each point are copied into nodes.
                        VCEGeometry.Point3D[] contourPoints = this.ReadPntList2D(contourNode, landXmlUnit,
                                                                             projectUnits, true);
                        // Contours with fewer than two points are skipped without a message.
                        if ((contourPoints != null) && (contourPoints.Length >= 2))
                        {
                            contourLine = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView).Add(typeof(VCEForeignCad.PolyLine)) as VCEForeignCad.PolyLine;
                            dataBlock.RelatedObjects.Add(contourLine.SerialNumber);
                            sel.Add(contourLine.SerialNumber);
                            contourLine.Elevation = contourElev;
                            // Contours always go on the layer named after the surface, with no
                            // per-contour CAD properties.
                            contourLine.Layer = GetLayerID(model.Name, project);
                            // One node object with zero widths and bulge is reused; only X and Y
                            // change before each AddNode.
                            VCEForeignCad.PolyLineBase.PolyLineNode node = new VCEForeignCad.PolyLineBase.PolyLineNode();
                            node.StartWidth = 0.0;
                            node.EndWidth = 0.0;
                            node.Bulge = 0.0;
                            foreach (VCEGeometry.Point3D point in contourPoints)
                            {
                                node.X = point.X;
                                node.Y = point.Y;
                                contourLine.AddNode(node);
                            }
                        }
                    }
                }

                // add contour lines to surface
                model.AddInfluences(sel);
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Reads the breaklines
        /// </summary>
        /// <param name="project">project that the model belongs to</param>
        /// <param name="model">surface to create breaklines in</param>
        /// <param name="sourceDataNode">sourceData node</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="projectUnits">project units</param>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <param name="surfaceNameForMessages">original name of surface (read from xml) for using in messages</param>
        /// <param name="warningMessage">Warning messages or Null</param>
        private void ReadBreaklines(VCECore.Components.Project project, 
                                    VCEGem.IModel3D model,
                                    XElement sourceDataNode, 
                                    VCEInterfacesUnits.LinearType landXmlUnit,
                                    VCEInterfacesUnits.IUnits projectUnits, 
                                    VCEData.RawData.RawDataBlock dataBlock,
                                    string surfaceNameForMessages,
                                    out string warningMessage, 
                                    Color? defaultColor = null)    
                                   
        {
            VCEData.Construction.Breakline breakline = null;

            using (VCECore.Components.TransientSelection sel = VCECore.Components.TransientSelection.NewSelection(project))
            {
                warningMessage = null;

                if (sourceDataNode == null)
                {
                    return;
                }

                // Breaklines elements under SourceData are processed in document order, and each
                // may hold several Breakline elements.
                List<XElement> breaklineNodes = LandXmlEntityImporter.SelectNodes(sourceDataNode, "Breaklines");
                string name;

                int numberOf2Dbreaklines = 0;

                // Read CadFileName from 1st layer of xml node.
                string cadName = model.Name;
                Color? color = defaultColor;
                string lineStyleName = null;
                int? lineWeight = null;
                // CAD properties cascade. The surface name and default color can be overridden by
                // the SourceData node, then per Breaklines group through fresh copies, so one
                // group's values never carry into the next.
                LandXmlHelpers.ParseCadProperties(sourceDataNode, ref cadName, ref color, ref lineStyleName, ref lineWeight);

                foreach (XElement breaklinesNode in breaklineNodes)
                {
                    string cadName2 = cadName;
                    Color? color2 = color;
                    string lineStyleName2 = lineStyleName;
                    int? lineWeight2 = lineWeight;
                    LandXmlHelpers.ParseCadProperties(breaklinesNode, ref cadName2, ref color2, ref lineStyleName2, ref lineWeight2);

                    // can throw
                    List<XElement> breaklineNodes2 = LandXmlEntityImporter.SelectNodes(breaklinesNode, "Breakline");
                    foreach (XElement breaklineBasicPointsNode in breaklineNodes2)
                    {
                        // The name falls back from name to desc; if both are missing, the
                        // breakline keeps the name it was created with. The same name goes to
                        // every 3D point list in this Breakline.
                        name = LandXmlEntityImporter.ReadTextAttribute(breaklineBasicPointsNode, "name", false);
                        if (name == null)
                        {
                            name = LandXmlEntityImporter.ReadTextAttribute(breaklineBasicPointsNode, "desc", false);
                        }

                        // Every child of the Breakline is visited: PntList3D lists are imported,
                        // PntList2D lists are only counted, and anything else is skipped.
                        XElement breaklineNode = breaklineBasicPointsNode.Elements().FirstOrDefault();
                        while (breaklineNode != null)
                        {
                            if (breaklineNode.Name.LocalName == "PntList3D")
                            {

                                VCEGeometry.Point3D[] points = Read3DPointArray(breaklineNode, landXmlUnit, projectUnits);

                                // A single-point list becomes a CAD point influence instead of a
                                // breakline, and an empty list creates nothing. Both cases step
                                // straight to the next sibling.
                                if (points.Length < 2)
                                {
                                    if (points.Length == 1)
                                    {
                                        VCEInterfacesSnapIn.ISnapIn point = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView).Add(typeof(VCEForeignCad.Point));
                                        (point as VCEForeignCad.Point).Point0 = points[0];
                                        (point as VCEForeignCad.Point).Layer = GetLayerID(cadName2, project);

                                        if (color2 != null)
                                        {
                                            (point as VCEForeignCad.Point).Color = (Color)color2;
                                        }

                                        dataBlock.RelatedObjects.Add(point.SerialNumber);

                                        sel.Add(point.SerialNumber);
                                    }

                                    breaklineNode = breaklineNode.ElementsAfterSelf().FirstOrDefault();
                                    continue;
                                }

                                // Two or more points give a Standout breakline that is always
                                // linked to the data block but becomes an influence only when its
                                // triangulate feature allows.
                                breakline = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView).Add(typeof(VCEData.Construction.Breakline)) as VCEData.Construction.Breakline;
                                dataBlock.RelatedObjects.Add(breakline.SerialNumber);
                                breakline.Layer = GetLayerID(cadName2, project);
                                if (color2 != null)
                                {
                                    breakline.Color = (Color)color2;
                                }
                                if (name != null)
                                {
                                    breakline.Name = name;
                                }

                                breakline.Sharpness = VCEInterfacesSnapIn.DTMSharpness.Standout;

                                foreach (VCEGeometry.Point3D point in points)
                                {
                                    breakline.Append(point);
                                }

                                if (ReadFeatureTriangulateBreakline(breaklineBasicPointsNode))
                                {
                                    sel.Add(breakline.SerialNumber);
                                }

                                breaklineNode = breaklineNode.ElementsAfterSelf().FirstOrDefault();
                            }
                            else
                            {
                                if (breaklineNode.Name.LocalName == "PntList2D")
                                {
                                    // 2D breaklines are not imported; only their count feeds the
                                    // warning built after the loop.
                                    numberOf2Dbreaklines++;
                                }
                                breaklineNode = breaklineNode.ElementsAfterSelf().FirstOrDefault();
                            }
                        }
                    }
                }

                // add breaklines to surface
                model.AddInfluences(sel);

                // The warning is formatted with the surface name and the number of 2D lists, e.g.
                // three PntList2D children give one warning with count 3.
                if (numberOf2Dbreaklines > 0)
                {
                    string warning2Dbreaklines = AssemblyContext.GetResourceString("LandXml.Import.Surface.Warning.2DBreaklinesIgnored");
                    warningMessage = string.Format(warning2Dbreaklines, surfaceNameForMessages, numberOf2Dbreaklines);
                }
            }
        }

        /// <summary>
        /// Read if a breakline is triangulatable or not
        /// That is based on its feature's property's label "triangulate"
        /// </summary>
        /// <param name="node">xml node</param>
        /// <returns>true if the breakline is triangulatable</returns>
        private bool ReadFeatureTriangulateBreakline(XElement node)
        {
            // Searches Feature and then Property elements in document order, stopping at the first
            // property labelled triangulate.
            List<XElement> features = LandXmlEntityImporter.SelectNodes(node, "Feature");
            foreach (XElement featureNode in features)
            {
                List<XElement> properties = LandXmlEntityImporter.SelectNodes(featureNode, "Property");
                foreach (XElement propertyNode in properties)
                {
                    string label = LandXmlEntityImporter.ReadTextAttribute(propertyNode, "label", false);
                    if (label == "triangulate")
                    {
                        string value = LandXmlEntityImporter.ReadTextAttribute(propertyNode, "value", false);

                        // Only the exact text false disables triangulation; a missing value or any
                        // other text, even False, counts as true.
                        return value != "false";
                    }
                }
            }

            // With no triangulate property at all, the breakline is triangulated.
            return true;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Reads the dataPointsNodes
        /// </summary>
        /// <param name="project">project that includes the model</param>
        /// <param name="model">surface to use</param>
        /// <param name="sourceDataNode">sourceData node of xml</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="projectUnits">project units</param>
        /// <param name="dataBlock">data block that contains surfaces</param>
        private void ReadDataPoints(VCECore.Components.Project project, VCEGem.IModel3D model, XElement sourceDataNode,
                                    VCEInterfacesUnits.LinearType landXmlUnit, VCEInterfacesUnits.IUnits projectUnits,
                                    VCEData.RawData.RawDataBlock dataBlock)
        {
            VCEForeignCad.Point point = null;

            using (VCECore.Components.TransientSelection sel = VCECore.Components.TransientSelection.NewSelection(project))
            {
                if (sourceDataNode == null)
                {
                    return;
                }

                // Every point of every PntList3D under each DataPoints element becomes its own
                // visible CAD point on the surface-named layer. Each is linked to the data block
                // and added as an influence.
                List<XElement> dataPointNodes = LandXmlEntityImporter.SelectNodes(sourceDataNode, "DataPoints");
                foreach (XElement dataPointNode in dataPointNodes)
                {
                    List<XElement> pointArrayNodes = LandXmlEntityImporter.SelectNodes(dataPointNode, "PntList3D");
                    foreach (XElement pointArrayNode in pointArrayNodes)
                    {
                        // returns a list of 3D points
                        VCEGeometry.Point3D[] points = this.Read3DPointArray(pointArrayNode, landXmlUnit, projectUnits);
                        foreach (VCEGeometry.Point3D coordinatePoint in points)
                        {
                            point = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView).Add(typeof(VCEForeignCad.Point)) as VCEForeignCad.Point;
                            dataBlock.RelatedObjects.Add(point.SerialNumber);
                            point.Point0 = coordinatePoint;
                            point.Layer = GetLayerID(model.Name, project);
                            point.Visible = true;
                            sel.Add(point.SerialNumber);
                           
                        }
                    }
                }
                // add data points to surface
                model.AddInfluences(sel);
            }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Explodes surface faces into points and lines according to the explode option
        /// </summary>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <param name="project">project that includes the builder</param>
        /// <param name="builder">builder to export faces from</param>
        /// <param name="layer">layer to add triangle lines in</param>
        /// <param name="explodeOptions">Explode option</param>
        /// <returns>dictionary of vertex indexes (key) and their exploded cad point serial numbers (value)</returns>
        private Dictionary<int, uint> ExplodeToCadPoints(
                            VCEData.RawData.RawDataBlock dataBlock,
                            VCECore.Components.Project project,
                            VCEGem.GemBatchBuilder builder, uint layer,
                            VCEData.Construction.ImportSurfaceExplodeOptions explodeOptions)
        {
            // Returns null unless the option asks for points; only the PointsAndLines branch of
            // ExplodeToLines reads the map.
            Dictionary<int, uint> explodePtsSerial = null;
            if (explodeOptions == VCEData.Construction.ImportSurfaceExplodeOptions.Points ||
                explodeOptions == VCEData.Construction.ImportSurfaceExplodeOptions.PointsAndLines)
            {
                explodePtsSerial = new Dictionary<int, uint>();
                VCEInterfacesSnapIn.IMemberManagement worldView = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView);
                // Relies on the builder already holding every vertex. One CAD point is made per
                // vertex, e.g. 4 vertices give keys 0 to 3 mapped to the new points' serial
                // numbers.
                int numPts = builder.NumberOfVertices();
                for (int i = 0; i < numPts; i++)
                {
                    VCEForeignCad.Point point = (VCEForeignCad.Point)worldView.Add(typeof(VCEForeignCad.Point));
                    // data block relationship
                    if (dataBlock != null)
                    {
                        dataBlock.RelatedObjects.Add(point.SerialNumber);
                    }
                    point.Layer = layer;
                    VCEGeometry.Point3D pt = builder.GetVertexPoint(i);
                    point.Layer = layer;
                    point.Point0 = pt;
                    explodePtsSerial.Add(i, point.SerialNumber);
                }
            }

            return explodePtsSerial;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Explodes surface faces into lines according to the explode option
        /// </summary>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <param name="project">project that includes the builder</param>
        /// <param name="builder">builder to export faces from</param>
        /// <param name="layer">layer to add triangle lines in</param>
        /// <param name="explodeOptions">Explode option</param>
        /// <param name="triangleVertexIndexes">indexes of vertices of the triangle to explode</param>
        /// <param name="explodePtsSerial">If exploding to points first, dictionary of vertex indexes (key) and
        /// their exploded cad point serial numbers (value). Otherwise, null.</param>
        private void ExplodeToLines(
                            VCEData.RawData.RawDataBlock dataBlock,
                            VCECore.Components.Project project,
                            VCEGem.GemBatchBuilder builder, uint layer,
                            VCEData.Construction.ImportSurfaceExplodeOptions explodeOptions,
                            int[] triangleVertexIndexes, Dictionary<int, uint> explodePtsSerial)
        {
            // Called once per face. Polylines draws the face as its own closed Poly3D, and
            // PointsAndLines as a closed linestring referring to the exploded CAD points; other
            // options add nothing.
            VCEInterfacesSnapIn.IMemberManagement worldView = project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView);
            if (explodeOptions == VCEData.Construction.ImportSurfaceExplodeOptions.Polylines)
            {
                // Explode triangles into polylines
                // Create polyline
                VCEForeignCad.Poly3D polyline = (VCEForeignCad.Poly3D)worldView.Add(typeof(VCEForeignCad.Poly3D));
                // data block relationship
                if (dataBlock != null)
                {
                    dataBlock.RelatedObjects.Add(polyline.SerialNumber);
                }
                polyline.Layer = layer;

                polyline.Closed = true;

                // Get vertex point coordinates
                VCEGeometry.Point3D vertexPoint = builder.GetVertexPoint(triangleVertexIndexes[0]);
                // Coordinates come from the builder vertices at triangleVertexIndexes 0, 1 and 2,
                // which already hold builder indexes after the id mapping.
                polyline.Append(vertexPoint);
                vertexPoint = builder.GetVertexPoint(triangleVertexIndexes[1]);
                polyline.Append(vertexPoint);
                vertexPoint = builder.GetVertexPoint(triangleVertexIndexes[2]);
                polyline.Append(vertexPoint);
            }
            else
                if (explodeOptions == VCEData.Construction.ImportSurfaceExplodeOptions.PointsAndLines)
                {
                    VCEAlign.Linestring.IElement straightSegment;

                    // Explode triangles into polylines
                    // Create polyline
                    VCEAlign.Linestring.Linestring polyline = (VCEAlign.Linestring.Linestring)worldView.Add(typeof(VCEAlign.Linestring.Linestring));
                    // data block relationship
                    dataBlock.RelatedObjects.Add(polyline.SerialNumber);
                    polyline.Layer = layer;
                    polyline.Closed = true;

                    // Get vertex point coordinates and configure p1p2 linestring element
                    uint serial = 0;
                    // Each corner becomes a straight segment located at the serial number of that
                    // vertex's exploded point. A vertex missing from the map is left out of the
                    // linestring.
                    if (explodePtsSerial.ContainsKey(triangleVertexIndexes[0]))
                    {
                        serial = explodePtsSerial[triangleVertexIndexes[0]];
                        straightSegment = VCEAlign.Linestring.ElementFactory.Create(typeof(VCEAlign.Linestring.IStraightSegment), typeof(VCEAlign.Linestring.IPointIdLocation));
                        (straightSegment as VCEAlign.Linestring.IPointIdLocation).LocationSerialNumber = serial;
                        polyline.AppendElement(straightSegment);
                    }

                    // Get vertex point coordinates and configure p1p2 linestring element
                    if (explodePtsSerial.ContainsKey(triangleVertexIndexes[1]))
                    {
                        serial = explodePtsSerial[triangleVertexIndexes[1]];
                        straightSegment = VCEAlign.Linestring.ElementFactory.Create(typeof(VCEAlign.Linestring.IStraightSegment), typeof(VCEAlign.Linestring.IPointIdLocation));
                        (straightSegment as VCEAlign.Linestring.IPointIdLocation).LocationSerialNumber = serial;
                        polyline.AppendElement(straightSegment);
                    }

                    // Get vertex point coordinates and configure p1p2 linestring element
                    if (explodePtsSerial.ContainsKey(triangleVertexIndexes[2]))
                    {
                        serial = explodePtsSerial[triangleVertexIndexes[2]];
                        straightSegment = VCEAlign.Linestring.ElementFactory.Create(typeof(VCEAlign.Linestring.IStraightSegment), typeof(VCEAlign.Linestring.IPointIdLocation));
                        (straightSegment as VCEAlign.Linestring.IPointIdLocation).LocationSerialNumber = serial;
                        polyline.AppendElement(straightSegment);
                    }
                }
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Reads the faces of the definition surface
        /// </summary>
        /// <param name="dataBlock">data block that contains surfaces</param>
        /// <param name="project">project</param>
        /// <param name="modelName">model name</param>
        /// <param name="explodeOption">Explode option</param>
        /// <param name="definitionNode">definition xml node</param>
        /// <param name="builder">builder to export faces into</param>
        /// <param name="pointIds">point ids for conversion</param>
        /// <returns>Number of face vertices</returns>
        private int ReadDefinitionSurfaceFaces(VCEData.RawData.RawDataBlock dataBlock,
                                               VCECore.Components.Project project,
                                               string modelName,
                                               VCEData.Construction.ImportSurfaceExplodeOptions explodeOption,
                                               XElement definitionNode,
                                               VCEGem.GemBatchBuilder builder,
                                               Dictionary<int, int> pointIds)
        {
            int numberOfFaceVertices;
            try
            {
                // surfType grid means four vertices per face and any other value three. A missing
                // surfType attribute throws on Value and is reported as a reading error.
                numberOfFaceVertices =
                    definitionNode.Attribute("surfType").Value == "grid" ? 4 : 3;
            }
            catch
            {
                throw (new LandXmlReadingException());
            }

            // The extra slot repeats the first vertex, so edge i always runs from slot i to slot
            // i+1.
            int[] pointIndexes = new int[numberOfFaceVertices + 1];  // the last one to make it a close loop when reading the points

            List<XElement> faceListNodes = LandXmlEntityImporter.SelectNodes(definitionNode, "Faces");

            string fileName = string.Empty;
            if (project.ProjectName.Length > 0)
            {
                fileName = Path.GetFileNameWithoutExtension(project.ProjectName);
            }

            int i;
            uint layer = 0;
            #region Explode
            // Exploding needs a layer named after the model. An existing layer of that name is
            // reused; otherwise one is created, unlocked and unfrozen, with line style 7U. With no
            // explode option, layer stays 0.
            if (explodeOption != VCEData.Construction.ImportSurfaceExplodeOptions.None)
            {
                // Explode Args
                VCECoreComps.LayerCollection layerCollection = (VCECoreComps.LayerCollection)project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.Layers);

                VCECoreComps.Layer existingLayer = layerCollection.GetLayer(modelName);

                if (existingLayer == null)
                {
                    existingLayer =
                        (VCECoreComps.Layer)layerCollection.Add(typeof(VCECoreComps.Layer));

                    existingLayer.Name = modelName;
                    existingLayer.LineStyle = 7U;
                    existingLayer.Locked = false;
                    existingLayer.Frozen = false;
                }

                layer = existingLayer.SerialNumber;
            }

            // Exploded points are created once for all vertices before any face is read; the map
            // is null unless the option includes points.
            Dictionary<int, uint> layerPointDictionary = this.ExplodeToCadPoints(dataBlock, project, builder,
                                                                                 layer, explodeOption);

            foreach (XElement faceListNode in faceListNodes)
            {
                XElement faceNode = faceListNode.Elements().FirstOrDefault();
                while (faceNode != null)
                {
                    // Only F children are faces; other children of Faces are passed over.
                    if (faceNode.Name.LocalName == "F")
                    {
                        // ReadIndexes fills the leading slots with the file's point ids, and the
                        // loop below replaces them with builder vertex indexes. An id that no
                        // vertex declared throws and becomes a reading error.
                        this.ReadIndexes(faceNode, pointIndexes);
                        int faceBreakline = 0;
                        try
                        {
                            for (i = 0; i < numberOfFaceVertices; i++)
                            {
                                pointIndexes[i] = pointIds[pointIndexes[i]];
                            }

                            // The optional b attribute is parsed as an integer bit mask; a
                            // non-integer value becomes a reading error.
                            String faceBreaklineString = LandXmlEntityImporter.ReadTextAttribute(faceNode, "b", false);
                            if (faceBreaklineString != null)
                            {
                                faceBreakline = Int32.Parse(faceBreaklineString);
                            }

                            // ignored elements will not be added to the surface
                            faceBreaklineString = LandXmlEntityImporter.ReadTextAttribute(faceNode, "i", false);
                            // A face whose i attribute is 1 is skipped, after its ids were already
                            // checked. Because continue bypasses the sibling step at the bottom,
                            // the next sibling is fetched here.
                            if (faceBreaklineString != null &&
                                faceBreaklineString == "1")
                            {
                                faceNode = faceNode.ElementsAfterSelf().FirstOrDefault();
                                continue;
                            }
                        }
                        catch
                        {
                            throw (new LandXmlReadingException());
                        }

                        // Closes the loop, e.g. a triangle mapped to 7,8,9 becomes 7,8,9,7.
                        pointIndexes[numberOfFaceVertices] = pointIndexes[0];

                        // Every edge becomes a breakline, and bit i of b also makes edge i a
                        // drapeline. With b=5 on triangle 7,8,9, bits 0 and 2 are set, so edges
                        // 7-8 and 9-7 are drapelines and 8-9 is not.
                        for (i = 0; i < numberOfFaceVertices; i++)
                        {
                            if ((faceBreakline & (1 << i)) != 0)
                            {
                                builder.AddDrapeline(pointIndexes[i], pointIndexes[i + 1]);
                            }
                            builder.AddBreakline(0, pointIndexes[i], pointIndexes[i + 1]);
                        }

                        // Explode
                        this.ExplodeToLines(dataBlock, project, builder,
                            layer, explodeOption, pointIndexes, layerPointDictionary);
                    }
                    faceNode = faceNode.ElementsAfterSelf().FirstOrDefault();
                }
            }

            #endregion
            // The vertex count per face is returned even when there are no faces, so the caller
            // can tell triangle definitions from grids.
            return numberOfFaceVertices;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Read the vertices of the definition surface into builder
        /// </summary>
        /// <param name="definitionNode">definition xml node</param>
        /// <param name="builder">builder to export vertices into</param>
        /// <param name="landXmlUnit">landXml file content units</param>
        /// <param name="projectUnits">project units</param>
        /// <returns>dictionary of the vertex indices in the file and created vertex indices</returns>
        private Dictionary<int, int> ReadDefinitionSurfaceVertices(XElement definitionNode,
                                                                   VCEGem.GemBatchBuilder builder,
                                                                   VCEInterfacesUnits.LinearType landXmlUnit,
                                                                   VCEInterfacesUnits.IUnits projectUnits)
        {
            XElement pointsListNode = LandXmlEntityImporter.SelectSingleNode(definitionNode, "Pnts");
            // A Definition without Pnts cannot be built and is reported as a reading error.
            if (pointsListNode == null)
            {
                throw (new LandXmlReadingException());
            }

            // One Point3D value is reused for every vertex and passed by ref to AddVertex.
            VCEGeometry.Point3D vertex = new VCEGeometry.Point3D();
            Dictionary<int, int> pointIds = new Dictionary<int, int>();
            int pointIndex;
            int pointListId;
            // coordinateSystemName is carried by ref across all points, so whatever
            // ReadCoordinates stores while reading one point is seen when reading the next.
            string coordinateSystemName = null;
            XElement pointNode = pointsListNode.Elements().FirstOrDefault();
            //Convert and handle Coordinates

            while (pointNode != null)
            {
                double y;
                double x;
                double z;
                // The out values arrive in y, x, z order and are stored in the matching vertex
                // fields.
                ReadCoordinates(pointNode, landXmlUnit, projectUnits, out y, out x, out z, ref coordinateSystemName);
                vertex.Y = y;
                vertex.X = x;
                vertex.Z = z;
                // The vertex is added before its id is parsed, so a point with a bad id is already
                // in the builder when the reading error is thrown.
                pointIndex = builder.AddVertex(ref vertex);

                try
                {
                    // Maps each file id to the index AddVertex returned, e.g. ids 101 and 102 map
                    // to the indexes of their vertices. A missing, non-integer or repeated id
                    // throws and becomes a reading error.
                    pointListId = Int32.Parse(pointNode.Attribute("id").Value);
                    pointIds.Add(pointListId, pointIndex);
                }
                catch
                {
                    throw (new LandXmlReadingException());
                }

                pointNode = pointNode.ElementsAfterSelf().FirstOrDefault();
            }

            return pointIds;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Gets the surface
        /// </summary>
        /// <param name="name">name of the surface</param>
        /// <param name="replaceExistingSurface">true to replace the surface with the same name in project</param>
        /// <param name="showBreaklines">true to show breaklines</param>
        /// <param name="project">project to create the surface in, or replace with</param>
        /// <param name="message">message for errors</param>
        /// <returns>the surface</returns>
        private VCEGem.Model3D GetSurface(string name, bool replaceExistingSurface, bool showBreaklines, VCEInterfacesClient.IProject project, out string message)
        {
            VCEGem.Model3D surface = null;
            message = string.Empty;
            VCECore.Components.WorldView worldView = (VCECore.Components.WorldView)project.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView);

            // With replacement, an existing Model3D of the same name is reused once the entities
            // observing it are removed; if none exists, a new surface is created below.
            if (replaceExistingSurface)
            {
                // search for an existing surface with same name
                surface = this.GetSurfaceFromDatabase(name, project);
                if (surface != null)
                {
                    try
                    {
                        // The static DeleteWhenLastDependentObjectRemoved flag is false while the
                        // observers are removed, and finally sets it back to true even if removal
                        // throws.
                        VCEGem.Model3D.DeleteWhenLastDependentObjectRemoved = false;
                        DeleteObservedEntities(surface.SerialNumber, project);
                    }
                    finally
                    {
                        VCEGem.Model3D.DeleteWhenLastDependentObjectRemoved = true;
                    }
                }
            }
            else
            {
                // Without replacement, a name already used by a Model3D in the world view stops
                // this surface with a duplicate-name message.
                if (!VCEInterfacesSnapIn.ICollectionHelpers.IsUniqueNameInImitationCategory(name, VCEInterfacesSnapIn.ImitationTypeCategories.Model3D, null, worldView))
                {
                    message = AssemblyContext.GetResourceString("LandXml.Import.Surface.NameIsDuplicate");
                    message = string.Format(message, name);
                    return null;
                }
            }

            // A reused surface keeps its existing display mode and name; only new surfaces get the
            // settings below.
            if (surface == null)
            {
                // New surfaces show interior, transparency and edges, including zero edges, with
                // contours off, and breakline display follows showBreaklines. The mode is applied
                // through SetAndTransactDisplayMode before the name is set.
                surface = worldView.Add(typeof(VCEGem.Model3D)) as VCEGem.Model3D;
                VCEGem.DisplayMode mode = surface.Mode;
                mode |= VCEGem.DisplayMode.ShowInterior;
                mode |= VCEGem.DisplayMode.ShowTransparency;
                mode &= ~VCEGem.DisplayMode.Contour;
                mode &= ~VCEGem.DisplayMode.ZeroContour;
                if (showBreaklines)
                {
                    mode |= VCEGem.DisplayMode.Breaklines;
                    mode |= VCEGem.DisplayMode.ZeroBreaklines;
                }
                else
                {
                    mode &= ~VCEGem.DisplayMode.Breaklines;
                    mode &= ~VCEGem.DisplayMode.ZeroBreaklines;
                }
                mode |= VCEGem.DisplayMode.ShowEdges;
                mode |= VCEGem.DisplayMode.ZeroEdges;
                surface.SetAndTransactDisplayMode(mode);

                surface.Name = name;
            }

            return surface;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Searches for existing surface in project
        /// </summary>
        /// <param name="name">name of surface to search for</param>
        /// <param name="project">project to search in</param>
        /// <returns>surface if found, otherwise null</returns>
        private VCEGem.Model3D GetSurfaceFromDatabase(string name, VCEInterfacesClient.IProject project)
        {
            VCECore.Components.Project projectC = (VCECore.Components.Project)project;

            // Linear scan of the world view: the first Model3D whose name equals the given one
            // exactly (case-sensitive) is returned, and later ones with the same name are ignored.
            foreach (object member in (VCECore.Components.WorldView)projectC.GetMemberContainer(VCEInterfacesClient.MandatoryContainers.WorldView))
            {
                var modelImitation = member as VCEInterfacesSnapIn.ISnapIn;
                VCEGem.Model3D model = modelImitation as VCEGem.Model3D;

                if (model != null)
                {
                    if (model.Name == name)
                    {
                        return model;
                    }
                }
            }

            return null;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Create a LandXmlSurfaceBlock from a xml node
        /// </summary>
        /// <param name="surfaceNode">node from xml file that represents a surface</param>
        /// <param name="messages">messages of possible errors</param>
        /// <returns>surface block if success, otherwise null</returns>
        private LandXmlSurfaceBlock CreateSurfaceBlock(XElement surfaceNode, MessageList<LogMessage> messages)
        {
            try
            {
                // The surface name comes from name, else from desc read with the last argument
                // true. A LandXmlReadingException raised while reading ends in the catch, which
                // reports it without a name.
                string name = LandXmlEntityImporter.ReadTextAttribute(surfaceNode, "name", false);
                if (name == null)
                {
                    name = LandXmlEntityImporter.ReadTextAttribute(surfaceNode, "desc", true);
                }

                List<LandXmlSurfaceBlock.LandXmlSurfaceDescription> descriptionList = new List<LandXmlSurfaceBlock.LandXmlSurfaceDescription>();
                // Starts as SourceDataAndDefinition, but every path that passes the check below
                // overwrites it.
                LandXmlSurfaceBlock.LandXmlSurfaceDescription description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceDataAndDefinition;
                bool availableDescripion = false;

                // watersheds
                var Watersheds = LandXmlEntityImporter.SelectSingleNode(surfaceNode, "Watersheds");
                // Watersheds is recorded first. A later Definition or SourceData replaces it as
                // the chosen description, so it stays chosen only when it is the sole description.
                if (Watersheds != null)
                {
                    descriptionList.Add(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Watersheds);
                    description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.Watersheds;
                    availableDescripion = true;
                }

                XElement definitionNode = LandXmlEntityImporter.SelectSingleNode(surfaceNode, "Definition");
                XElement sourceDataNode = LandXmlEntityImporter.SelectSingleNode(surfaceNode, "SourceData");

                // With both present, the available list gets SourceData then Definition, and
                // Definition is chosen; CreateIssues later queues the description issue for this
                // case.
                if ((definitionNode != null) && (sourceDataNode != null))
                {
                    descriptionList.Add(LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData);
                    descriptionList.Add(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition);
                    description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition;
                    availableDescripion = true;
                }
                else
                {
                    // Here at most one of the two nodes exists, so at most one of the following
                    // branches runs.
                    if (definitionNode != null)
                    {
                        descriptionList.Add(LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition);
                        description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.Definition;
                        availableDescripion = true;
                    }

                    if (sourceDataNode != null)
                    {
                        descriptionList.Add(LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData);
                        description = LandXmlSurfaceBlock.LandXmlSurfaceDescription.SourceData;
                        availableDescripion = true;
                    }
                }

                // neither a definition node nor source data node -> error
                if (!availableDescripion)
                {
                    // Without any of the three descriptions the surface is reported as invalid and
                    // no block is made.
                    string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.InvalidFormat");
                    message = string.Format(message, name);
                    messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                    return null;
                }

                // The block starts with current and extended name equal to the name from the file,
                // and replacement off; CreateIssues may later rename it.
                string extendedName = name;

                return new LandXmlSurfaceBlock(surfaceNode, descriptionList, description, name, extendedName, false);
            }
            catch (LandXmlReadingException)
            {
                // Reading errors are reported with a message that carries no surface name.
                string message = AssemblyContext.GetResourceString("LandXml.Import.Surface.InvalidFormat_NoName");
                messages.Add(new LogMessage(LogMessage.ReportMessageType.Error, message, 0));
                return null;
            }
        }
    }
}
