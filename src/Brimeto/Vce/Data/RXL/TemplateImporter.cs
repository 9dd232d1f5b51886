/*
 * Builds a corridor from an RXL element: reads the TemplateRecord definitions into a dictionary
 * keyed by name, then, for each ApplyTemplates entry, adds a template at the parsed station and
 * copies the named record's instructions for each side. Sides marked Interpolate are filled in a
 * second pass from the preceding template's manifested nodes, interpolated toward the next
 * template that is not interpolated on the same side. A template whose name and instruction count
 * match one added before it is then swapped for a dependent template pointing at that earlier one.
 * Execute sets the record dictionary, code container and unit fields that the private helpers
 * read, so those helpers depend on Execute having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Brimeto.Data.Interface;
using Brimeto.DataBinding.Validation;
using Brimeto.Vce.Corridor;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Data.RXL;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Interfaces;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.Units;
using Brimeto.Vce.Units;
using RxlImportSettings = Brimeto.Vce.Data.RXLmporter.RxlImportSettings;

namespace Brimeto.Vce.Data.RXL
{
    /// <summary>
    /// Importer for corridor templates; Count reports how much work an element holds and Execute
    /// performs the import.
    /// </summary>
    [RXLEntityImporter]
    [Guid("B68618F4-8E34-41b2-A416-CBDCBF1DCD09")]
    internal class TemplateImporter : RXLEntityImporter
    {
        /// <summary>
        /// Record definitions keyed by name; when names repeat, the first record in the document is
        /// kept.
        /// </summary>
        private Dictionary<string, TemplateRecord> templateRecords;
        /// <summary>
        /// The project's code container, set in Execute and used by GetCode to find or create codes
        /// by label.
        /// </summary>
        private CodeContainer codeContainer;
        /// <summary>
        /// Project vertical angle units, used to convert record grades into slope values for
        /// instructions.
        /// </summary>
        private VerticalAngle vAngleUnits;
        /// <summary>
        /// Project station units, used only to format stations in log messages; CopyInstructions
        /// may replace it from m_Settings.project.
        /// </summary>
        private Station stationUnits;

        /// <summary>
        /// Returns the number of ApplyTemplates children of the first TemplatePositioning element,
        /// or 0 when that element is missing or has no children; Execute returns early on 0.
        /// </summary>
        public override int Count(XElement root)
        {
            int count = 0;
            if (root.Elements().Where(t => t.Name.LocalName == "TemplatePositioning").FirstOrDefault() != null)
            {
                if (root.Elements().Where(t => t.Name.LocalName == "TemplatePositioning").First().HasElements)
                {
                    count = root.Elements().Where(t => t.Name.LocalName == "TemplatePositioning").First().Elements().Where(t => t.Name.LocalName == "ApplyTemplates").Count();
                }
            }
            return count;
        }

        /// <summary>
        /// Runs the whole import in three passes: build templates and copy instructions, fill
        /// interpolated sides, then replace duplicates with dependent templates.
        /// </summary>
        public override void Execute(XElement root, IProject iProject, RawDataBlock rawDataBlock, ImportInformation importInformation, RxlImportSettings settings)
        {
            // Base.Execute runs first; everything after it reads m_Settings and m_ProfileView,
            // which this method never assigns.
            base.Execute(root, iProject, rawDataBlock, importInformation, settings);
            // With nothing to apply, no corridor or surface is created at all.
            if (Count(root) == 0)
            {
                return;
            }

            // surfaceSerial is the side slope target; tempSurface stays 0 unless this method makes
            // its own surface, so the cleanup near the end removes only what was created here.
            uint surfaceSerial = 0;
            uint tempSurface = 0;
            // A configured surface serial of 0 means no target surface, so a temporary Model3D is
            // added to the world view to give side slopes something to target.
            if (m_Settings.Surface == 0)
            {
                Model3D surface = (Model3D)iProject.GetMemberContainer(MandatoryContainers.WorldView_MandatoryContainer).Add(typeof(Model3D));
                surface.Name = "TemporarySurfaceForImportingSideSlopeInstructions";
                tempSurface = surfaceSerial = surface.SerialNumber;
            }
            else
            {
                surfaceSerial = m_Settings.Surface;
            }

            vAngleUnits = (VerticalAngle)iProject.Units.VerticalAngle;
            stationUnits = (Station)iProject.Units.Station;
            var corridors = (Core.Components.WorldView)iProject.GetMemberContainer(MandatoryContainers.WorldView_MandatoryContainer);
            // The corridor name is the first Name child of the root, made unique within the world
            // view; First throws when the root has no Name element.
            var corridorName = Model3D.GetUniqueName(root.Elements().Where(t => t.Name.LocalName == "Name").First().Value, null, corridors);
            var corridor = (Corridor.Corridor)corridors.Add(typeof(Corridor.Corridor).GUID);
            TryAddRelatedObject(rawDataBlock, corridor.SerialNumber);
            corridor.Name = corridorName;
            // The profile view serves as horizontal alignment; the vertical alignment is set only
            // when FindVertical finds one.
            corridor.HorizontalAlignmentSerialNumber = m_ProfileView.SerialNumber;
            if (m_ProfileView.FindVertical() != null)
            {
                corridor.VerticalAlignmentSerialNumber = m_ProfileView.FindVertical().SerialNumber;
            }

            CorridorSurface corridorSurface = CorridorSurfaceHelper.CreateCorridorSurface(corridors, corridor, 0);
            TryAddRelatedObject(rawDataBlock, corridorSurface.SerialNumber);
            codeContainer = CodeContainer.ProvideCodeContainer((Core.Components.Project)iProject);

            // A fresh dictionary per run, so records from an earlier import do not leak into this
            // one.
            templateRecords = new Dictionary<string, TemplateRecord>();
            foreach (var templateChild in root.Elements().Where(t => t.Name.LocalName == "TemplateRecord"))
            {
                TemplateRecord record = new TemplateRecord(templateChild);
                // Duplicate record names are ignored, so later definitions with the same name
                // never replace the first.
                if (!templateRecords.ContainsKey(record.Name))
                {
                    templateRecords.Add(record.Name, record);
                }
            }

            // sideslopesImported becomes true when any copied record holds a side slope, which
            // drives the warning about missing surfaces.
            bool sideslopesImported = false;
            // Maps a template to the one side that must be filled by interpolation; entries with
            // both sides interpolated are skipped below, so each template is added at most once.
            var interpolated = new Dictionary<TemplateBase, Side>();
            // Duplicates collected here are removed only after interpolation, which still looks up
            // neighbouring templates in the corridor.
            var removed = new List<ReferenceStationData>();
            foreach (var template in root.Elements().Where(t => t.Name.LocalName == "TemplatePositioning").First().Elements().Where(t => t.Name.LocalName == "ApplyTemplates"))
            {
                string leftside = null;
                string rightside = null;
                XElement ls = template.Elements().Where(t => t.Name.LocalName == "LeftSide").FirstOrDefault();
                if (ls != null)
                {
                    leftside = template.Elements().Where(t => t.Name.LocalName == "LeftSide").First().Elements().Where(t => t.Name.LocalName == "Type").First().Value;
                }

                XElement rs = template.Elements().Where(t => t.Name.LocalName == "RightSide").FirstOrDefault();
                if (rs != null)
                {
                    rightside = template.Elements().Where(t => t.Name.LocalName == "RightSide").First().Elements().Where(t => t.Name.LocalName == "Type").First().Value;
                }

                // When both sides are Interpolate, no template is created at that station at all.
                if (leftside == "Interpolate" && rightside == "Interpolate")
                {
                    continue;
                }

                double stationValue;
                // The station is parsed with invariant culture; if parsing fails the entry is
                // skipped without a template, a warning or a progress step.
                if (Double.TryParse(template.Elements().Where(t => t.Name.LocalName == "Station").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out stationValue))
                {
                    // CreateTemplate has already logged the error when it returns null.
                    var specificTemplate = CreateTemplate(corridor, stationValue, importInformation);
                    if (specificTemplate == null)
                    {
                        continue;
                    }

                    if (leftside == "Interpolate")
                    {
                        interpolated.Add(specificTemplate, Side.Left);
                    }

                    if (rightside == "Interpolate")
                    {
                        interpolated.Add(specificTemplate, Side.Right);
                    }

                    // Both sides start their instruction chains from this same profile view node,
                    // since CopyInstructions receives the reference by value.
                    var reference = specificTemplate.GetNode(m_ProfileView.SerialNumber);
                    foreach (var sideinstructions in template.Elements())
                    {
                        string localName = sideinstructions.Name.LocalName;
                        if (localName == "LeftSide" || localName == "RightSide")
                        {
                            string sideValue = sideinstructions.Elements().Where(t => t.Name.LocalName == "Type").First().Value;
                            // None adds nothing; Interpolate sides are filled later from the
                            // interpolated dictionary.
                            if (sideValue == "Interpolate" || sideValue == "None")
                            {
                                continue;
                            }

                            string templateName = string.Empty;
                            if (sideinstructions.Elements().Where(t => t.Name.LocalName == "Name").FirstOrDefault() != null)
                            {
                                templateName = sideinstructions.Elements().Where(t => t.Name.LocalName == "Name").First().Value;
                            }

                            // An unknown record name only warns; CopyInstructions still runs,
                            // appending the name to the template and returning false without
                            // adding instructions.
                            if (!templateRecords.ContainsKey(templateName))
                            {
                                string message = StringTable.TemplateImporter_InvalidTemplateReference;
                                message = string.Format(message, templateName, stationUnits.Format(stationValue));
                                if (importInformation != null)
                                {
                                    importInformation.AddMessage(LogMessage.ReportMessageType.eWarning, message, 0u);
                                }
                            }

                            if (CopyInstructions(specificTemplate, sideinstructions, reference, surfaceSerial))
                            {
                                sideslopesImported = true;
                            }
                        }
                    }

                    // CopyInstructions has appended both side names, so a template using records A
                    // left and B right is named AB; a match needs that name, the same instruction
                    // count, no interpolated side and a non-empty name.
                    foreach (TemplateBase otherTemplate in corridor)
                    {
                        if (otherTemplate.Name == specificTemplate.Name && otherTemplate != specificTemplate && otherTemplate.Count == specificTemplate.Count && leftside != "Interpolate" && rightside != "Interpolate" && specificTemplate.Name != string.Empty)
                        {
                            removed.Add(new ReferenceStationData { originalStationSerial = otherTemplate.SerialNumber, removingStationSerial = specificTemplate.SerialNumber, removingStationDistance = specificTemplate.StationDistance });
                            // Only the first matching earlier template is recorded as the
                            // original.
                            break;
                        }
                    }

                    IncrementProgress();
                }
            }

            // Second pass: rebuild each interpolated side from the preceding template now that
            // every template exists in the corridor.
            foreach (var templateItem in interpolated)
            {
                // The first template in the corridor has nothing to interpolate from, so only a
                // warning is logged.
                if (templateItem.Key.Corridor.PrevTemplate(templateItem.Key) == null)
                {
                    string message = StringTable.TemplateImporter_InvalidInterpolation;
                    message = string.Format(message, stationUnits.Format(templateItem.Key.StationDistance));
                    if (importInformation != null)
                    {
                        importInformation.AddMessage(LogMessage.ReportMessageType.eWarning, message, 0u);
                    }
                }
                else
                {
                    var precedingTemplate = templateItem.Key.Corridor.PrevTemplate(templateItem.Key);
                    var newInstructions = new List<IManifestedTemplateNode>(Interpolate(precedingTemplate, templateItem.Key.StationDistance, templateItem.Value));
                    // The chain starts at the template's horizontal alignment node, which Execute
                    // set to the profile view, so interpolated instructions hang off the same
                    // reference as copied ones.
                    IVirtualTemplateNode lastInstruction = templateItem.Key.GetNode(templateItem.Key.Corridor.HorizontalAlignmentSerialNumber);
                    // The next template is the target of interpolation, skipping any that
                    // interpolate this same side.
                    TemplateBase nextTemplate = GetNextNonInterpolatedTemplate(interpolated, templateItem.Key, templateItem.Value);
                    foreach (var instructionItem in newInstructions)
                    {
                        // Each new instruction references the one added before it, keeping the
                        // preceding template's order.
                        lastInstruction = AddInterpolatedInstruction(templateItem.Key, nextTemplate, instructionItem, lastInstruction);
                    }
                }
            }

            // Each duplicate template is removed and a dependent template pointing at the original
            // is added at the removed one's station.
            foreach (var item in removed)
            {
                corridor.Remove(item.removingStationSerial);
                corridor.AddDependentTemplate(item.removingStationDistance, item.originalStationSerial);
            }

            // Side slopes were aimed at the temporary surface, which is removed next, so the user
            // is warned that they were not really imported.
            if (sideslopesImported && m_Settings.Surface == 0)
            {
                if (importInformation != null)
                {
                    importInformation.AddMessage(LogMessage.ReportMessageType.eWarning, StringTable.SideslopesNotImportedWarning, 0u);
                }
            }

            if (tempSurface != 0)
            {
                iProject.GetMemberContainer(MandatoryContainers.WorldView_MandatoryContainer).Remove(tempSurface);
            }

            // Every template left in the corridor, including dependent ones added above, is
            // recorded as related to the raw data block.
            foreach (TemplateBase template in corridor)
            {
                rawDataBlock.RelatedObjects.Add(template.SerialNumber);
            }
        }

        /// <summary>
        /// Walks forward from interpolatingTemplate and returns the first template that is not
        /// interpolated on the same side, or null at the corridor's end. Example: if T1 and T2
        /// interpolate Left and T3 interpolates Right, a call for T1 on Left skips T2 and returns
        /// T3, because T3's left side holds real instructions.
        /// </summary>
        private static TemplateBase GetNextNonInterpolatedTemplate(Dictionary<TemplateBase, Side> interpolatedTemplates, TemplateBase interpolatingTemplate, Side interpolateSide)
        {
            if (interpolatingTemplate == null)
            {
                return null;
            }

            TemplateBase template = interpolatingTemplate.Corridor.NextTemplate(interpolatingTemplate);
            if (template == null)
            {
                return null;
            }

            Side side;
            if (interpolatedTemplates.TryGetValue(template, out side))
            {
                if (side == interpolateSide)
                {
                    // Recursion advances one template per call until a template with real
                    // instructions on this side, or the end, is reached.
                    return GetNextNonInterpolatedTemplate(interpolatedTemplates, template, side);
                }
            }

            return template;
        }

        /// <summary>
        /// Returns the manifested instruction nodes of template t that lie on side lr, ordered by
        /// instruction index, with a tolerance of 0.0001 around the centerline. Nodes on the
        /// centerline or the chosen side are collected; a node on the other side before any truly
        /// off-centre node is seen discards what was collected so far, while one seen after such a
        /// node ends the scan. Example for the right side with offsets 0, -3, 0, 2, 5, -4: the
        /// result is the second 0, then 2 and 5.
        /// </summary>
        private static IManifestedTemplateNode[] Interpolate(TemplateBase t, double stationDistance, Side lr)
        {
            if (lr != Side.Left && lr != Side.Right)
            {
                throw new ArgumentOutOfRangeException("lr", "The side must be either left or right");
            }

            // Keyed by the instruction's index in t so the result follows template order rather
            // than node order.
            var ret = new SortedList<int, IManifestedTemplateNode>();
            var template = t.ManifestedTemplate;
            // With no manifested template there are no nodes to copy and an empty array is
            // returned.
            if (template == null)
            {
                return ret.Values.ToArray();
            }

            if (lr == Side.Right)
            {
                bool foundCutFlag = false;
                bool foundFillFlag = false;
                foreach (var node in template.Nodes)
                {
                    if (node.VirtualNode is InstructionBase)
                    {
                        // Offsets above -0.0001 count as right side or centerline.
                        if (node.Offset > -0.0001)
                        {
                            if (node.Offset > 0.0001)
                            {
                                foundFillFlag = true;
                            }
                            else if (ret.Count != 0 && (node.Offset < ret.Values[ret.Count - 1].Offset - 0.0001))
                            {
                                break;
                            }

                            // Nodes collected before a trip to the other side are dropped, so
                            // collection restarts from this node.
                            if (foundCutFlag)
                            {
                                ret.Clear();
                                foundCutFlag = false;
                            }

                            Point3D coord = node.Coordinate;
                            // Only nodes whose coordinate passes Corridor.Utilities.Is2D are
                            // collected.
                            if (Corridor.Utilities.Is2D(ref coord))
                            {
                                ret.Add(t.IndexOf((InstructionBase)node.VirtualNode), node);
                            }
                        }
                        else
                        {
                            // Once a truly right-side node has been collected, reaching the left
                            // side ends this side.
                            if (foundFillFlag)
                            {
                                break;
                            }

                            foundCutFlag = true;
                        }
                    }
                }

                // If the scan ended while on the other side, nothing collected belongs to this
                // side's run, so the result is emptied.
                if (foundCutFlag)
                {
                    ret.Clear();
                }
            }
            else
            {
                // Mirror of the right-side branch with the offset signs and comparisons reversed.
                bool foundCutFlag = false;
                bool foundFillFlag = false;
                foreach (var node in template.Nodes)
                {
                    if (node.VirtualNode is InstructionBase)
                    {
                        if (node.Offset < 0.0001)
                        {
                            if (node.Offset < -0.0001)
                            {
                                foundFillFlag = true;
                            }
                            else if (ret.Count != 0 && (node.Offset > ret.Values[ret.Count - 1].Offset + 0.0001))
                            {
                                break;
                            }

                            if (foundCutFlag)
                            {
                                ret.Clear();
                                foundCutFlag = false;
                            }

                            Point3D coord = node.Coordinate;
                            if (Corridor.Utilities.Is2D(ref coord))
                            {
                                ret.Add(t.IndexOf((InstructionBase)node.VirtualNode), node);
                            }
                        }
                        else
                        {
                            if (foundFillFlag)
                            {
                                break;
                            }

                            foundCutFlag = true;
                        }
                    }
                }

                if (foundCutFlag)
                {
                    ret.Clear();
                }
            }

            return ret.Values.ToArray();
        }

        /// <summary>
        /// Adds an unnamed template to the corridor at stationDistance; CopyInstructions later
        /// appends record names to it.
        /// </summary>
        private Template CreateTemplate(Corridor.Corridor corridor, double stationDistance, ImportInformation importInformation)
        {
            Template returnValue = null;
            try
            {
                returnValue = corridor.AddTemplate(string.Empty, stationDistance);
                returnValue.StationDistance = stationDistance;
            }
            catch (ValidationException e)
            {
                string message = string.Format(StringTable.TemplateImporter_InsertError, stationUnits.Format(stationDistance), e.Message);
                if (importInformation != null)
                {
                    importInformation.AddMessage(LogMessage.ReportMessageType.eError, message, m_ProfileView.SerialNumber);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Appends the instructions of the record named by element's Name child to template for one
        /// side, chaining each offset instruction from the previous one starting at reference.
        /// Left-side offsets are negated, so a HorizontalDistance of 3 becomes -3. Returns true
        /// when the record holds a side slope, false for an unknown record.
        /// </summary>
        private bool CopyInstructions(Template template, XElement element, IVirtualTemplateNode reference, uint surfaceSerial)
        {
            string templateName = string.Empty;
            if (element.Elements().Where(t => t.Name.LocalName == "Name").FirstOrDefault() != null)
            {
                templateName = element.Elements().Where(t => t.Name.LocalName == "Name").First().Value;
            }

            // The name is appended even when the record is unknown, so the template name still
            // reflects both sides for duplicate detection.
            template.Name += templateName;
            if (!templateRecords.ContainsKey(templateName))
            {
                return false;
            }

            TemplateRecord record = templateRecords[templateName];
            bool sideslopesflag = false;
            // Stays false until some instruction has a nonzero horizontal distance; after that it
            // never resets for this side.
            bool nonzeroHOffset = false;

            bool isLeft = false;
            if (element.Name.LocalName == "LeftSide")
            {
                isLeft = true;
            }

            for (int i = 0; i < record.Instructions.Count; i++)
            {
                InstructionProxy arecord = record.Instructions[i];
                // GetCode may create a new code in the project, even for instructions that are
                // later not added.
                Code code = GetCode(arecord.Code);
                InstructionBase instruction = null;
                if (arecord.Type == TemplateRecord.InstructionType.sideSlope)
                {
                    sideslopesflag = true;
                }

                if (arecord.Type == TemplateRecord.InstructionType.offsetSlope)
                {
                    OffsetSlopeInstruction offsetSlope = (OffsetSlopeInstruction)TemplateBase.CreateInstruction(template, TemplateBase.AvailableInstructions[typeof(OffsetSlopeInstruction)]);
                    offsetSlope.Offset = (NumericOffset)(arecord.HorizontalDistance * (isLeft ? -1 : 1));
                    // Record grades are converted from percent grade to percent slope through the
                    // project's vertical angle units before being stored.
                    double slopeValue = vAngleUnits.Convert(VerticalAngleType.Grade_InPercent, arecord.Grade, VerticalAngleType.Slope_AsPercent);
                    offsetSlope.Slope = (NumericSlope)slopeValue;
                    instruction = offsetSlope;
                }
                else if (arecord.Type == TemplateRecord.InstructionType.offsetElevation)
                {
                    OffsetElevationInstruction offsetElevation = (OffsetElevationInstruction)TemplateBase.CreateInstruction(template, TemplateBase.AvailableInstructions[typeof(OffsetElevationInstruction)]);
                    // A missing or unparsable vertical distance is left as NaN by
                    // InstructionProxy; the elevation becomes 0 and a warning is logged against
                    // the template.
                    if (double.IsNaN(arecord.VerticalDistance))
                    {
                        offsetElevation.Elevation = (NumericDeltaElevation)0.0;
                        if (m_Settings.project != null)
                        {
                            // This overwrites the stationUnits field that Execute set, for the
                            // rest of the import.
                            stationUnits = (Station)m_Settings.project.Units.Station;
                            if (stationUnits != null)
                            {
                                string recordcode = arecord.Code == null ? string.Empty : arecord.Code;
                                string templatename = template.Name == null ? string.Empty : template.Name;
                                string message = string.Format(StringTable.TemplateImporter_UndefinedDeltaElevation, recordcode, templatename, stationUnits.Format(template.StationDistance));
                                if (m_ImportInformation != null)
                                {
                                    m_ImportInformation.AddMessage(LogMessage.ReportMessageType.eWarning, message, template.SerialNumber);
                                }
                            }
                        }
                    }
                    else
                    {
                        offsetElevation.Elevation = (NumericDeltaElevation)arecord.VerticalDistance;
                    }

                    instruction = offsetElevation;
                }
                else if (arecord.Type == TemplateRecord.InstructionType.sideSlope)
                {
                    SideSlopeInstruction instruct = (SideSlopeInstruction)TemplateBase.CreateInstruction(template, TemplateBase.AvailableInstructions[typeof(SideSlopeInstruction)]);
                    // When no offset instruction has yet been chained on this side, an
                    // offset-elevation node with a 0.0005 station-table offset, signed per side,
                    // and zero delta elevation is inserted, and the side slope starts from it
                    // instead of the profile view node.
                    if (reference == template.GetNode(m_ProfileView.SerialNumber))
                    {
                        OffsetElevationInstruction sideslopeAdjuster = (OffsetElevationInstruction)TemplateBase.CreateInstruction(template, TemplateBase.AvailableInstructions[typeof(OffsetElevationInstruction)]);
                        var offset = new StationOffsetValueDefinitionRowEdit[] { new StationOffsetValueDefinitionRowEdit(template.StationDistance, (NumericOffset)(0.0005 * (isLeft ? -1 : 1))) };
                        var deltaElevation = new StationDeltaElevationValueDefinitionRowEdit[] { new StationDeltaElevationValueDefinitionRowEdit(template.StationDistance, (NumericDeltaElevation)0.0) };
                        StationOffsetValueDefinitionTable offsettable = new StationOffsetValueDefinitionTable(offset);
                        StationDeltaElevationValueDefinitionTable elevationtable = new StationDeltaElevationValueDefinitionTable(deltaElevation);
                        sideslopeAdjuster.Offset = offsettable;
                        sideslopeAdjuster.Elevation = elevationtable;
                        sideslopeAdjuster.ReferenceNode = reference;
                        // The adjuster becomes the new reference, so the side slope and later
                        // instructions chain from it.
                        reference = sideslopeAdjuster;
                        template.Add(sideslopeAdjuster);
                    }

                    instruct.ReferenceNode = reference;
                    double slopeValue = vAngleUnits.Convert(VerticalAngleType.Grade_InPercent, arecord.FillGrade, VerticalAngleType.Slope_AsPercent);
                    instruct.FillSlope = (NumericSlope)slopeValue;
                    slopeValue = vAngleUnits.Convert(VerticalAngleType.Grade_InPercent, arecord.CutGrade, VerticalAngleType.Slope_AsPercent);
                    instruct.CutSlope = (NumericSlope)slopeValue;
                    instruct.CutDitchWidth = arecord.CutDitchWidth;
                    // The target is either the configured surface or the temporary one that
                    // Execute removes at the end.
                    instruct.TargetSurface = surfaceSerial;

                    instruction = instruct;
                    sideslopesflag = true;
                }

                // Offset instructions get the current reference, the code and the side-signed
                // offset, and become the reference for the next instruction.
                if (instruction is OffsetInstructionBase)
                {
                    OffsetInstructionBase inst = instruction as OffsetInstructionBase;
                    inst.ReferenceNode = reference;
                    if (code != null)
                    {
                        inst.Code = code.SerialNumber;
                    }

                    inst.Offset = (NumericOffset)(arecord.HorizontalDistance * (isLeft ? -1 : 1));
                    if (arecord.HorizontalDistance != 0)
                    {
                        nonzeroHOffset = true;
                    }

                    // Levels are emptied while every distance so far on this side is zero, or when
                    // CreateGap is set; for distances 0, 0, 3, 0 only the first two get empty
                    // levels.
                    if (!nonzeroHOffset || arecord.CreateGap)
                    {
                        inst.Levels = new uint[0];
                    }

                    reference = inst;
                }

                template.Add(instruction);
            }

            return sideslopesflag;
        }

        /// <summary>
        /// Creates on interpolatedTemplate one instruction matching node from the preceding
        /// template, chained after previousNode, and returns it so the caller can chain the next.
        /// Offset-slope and plain offset-elevation values are interpolated at this station toward
        /// nextTemplate and stored relative to previousNode's manifested position; station-table
        /// offset-elevation and side slope instructions are copied as they are.
        /// </summary>
        private IVirtualTemplateNode AddInterpolatedInstruction(TemplateBase interpolatedTemplate, TemplateBase nextTemplate, IManifestedTemplateNode node, IVirtualTemplateNode previousNode)
        {
            if (node.VirtualNode is OffsetSlopeInstruction)
            {
                OffsetSlopeInstruction currentInstruction = (OffsetSlopeInstruction)node.VirtualNode;
                var interpolatedPoint = currentInstruction.Interpolate(interpolatedTemplate.StationDistance, nextTemplate);
                var precedingManifestedInstruction = interpolatedTemplate.ManifestedTemplate.Lookup(previousNode);
                // The interpolated point gives an offset from the centerline, while the
                // instruction needs one from its reference: a total of 7.5 after a node manifested
                // at 4.0 gives 3.5.
                double newOffset = interpolatedPoint.TotalOffset - precedingManifestedInstruction.Offset;
                OffsetSlopeInstruction newInstruction = (OffsetSlopeInstruction)TemplateBase.CreateInstruction(interpolatedTemplate, TemplateBase.AvailableInstructions[typeof(OffsetSlopeInstruction)]);
                newInstruction.ReferenceNode = previousNode;
                newInstruction.Slope = (NumericSlope)interpolatedPoint.Slope;
                newInstruction.Offset = (NumericOffset)newOffset;
                newInstruction.Code = currentInstruction.Code;
                interpolatedTemplate.Add(newInstruction);
                return newInstruction;
            }
            else if (node.VirtualNode is OffsetElevationInstruction)
            {
                OffsetElevationInstruction currentInstruction = (OffsetElevationInstruction)node.VirtualNode;
                var precedingManifestedInstruction = interpolatedTemplate.ManifestedTemplate.Lookup(previousNode);
                // Station-table instructions, such as the side slope adjuster, are not
                // interpolated; their first row's offset and delta elevation are reused at this
                // template's station.
                if (currentInstruction.Offset is StationOffsetValueDefinitionTable)
                {
                    OffsetElevationInstruction newInstruction = (OffsetElevationInstruction)TemplateBase.CreateInstruction(interpolatedTemplate, TemplateBase.AvailableInstructions[typeof(OffsetElevationInstruction)]);
                    newInstruction.ReferenceNode = previousNode;
                    var offset = new StationOffsetValueDefinitionRowEdit(interpolatedTemplate.StationDistance, ((StationOffsetValueDefinitionTable)currentInstruction.Offset)[0].Offset);
                    var elevation = new StationDeltaElevationValueDefinitionRowEdit(interpolatedTemplate.StationDistance, ((StationDeltaElevationValueDefinitionTable)currentInstruction.Elevation)[0].DeltaElevation);
                    var offsettable = new StationOffsetValueDefinitionTable(new StationOffsetValueDefinitionRowEdit[] { offset });
                    var elevationtable = new StationDeltaElevationValueDefinitionTable(new StationDeltaElevationValueDefinitionRowEdit[] { elevation });
                    newInstruction.Offset = offsettable;
                    newInstruction.Elevation = elevationtable;
                    newInstruction.Code = currentInstruction.Code;
                    interpolatedTemplate.Add(newInstruction);
                    return newInstruction;
                }
                else
                {
                    OffsetElevationInstruction.OffsetElevationPoint interpolatedPoint = currentInstruction.Interpolate(interpolatedTemplate.StationDistance, nextTemplate);
                    double newOffset = interpolatedPoint.TotalOffset - precedingManifestedInstruction.Offset;
                    // Elevation is likewise made relative to the preceding node's manifested
                    // elevation.
                    double newElevation = interpolatedPoint.Elevation - precedingManifestedInstruction.Elevation;
                    OffsetElevationInstruction newInstruction = (OffsetElevationInstruction)TemplateBase.CreateInstruction(interpolatedTemplate, TemplateBase.AvailableInstructions[typeof(OffsetElevationInstruction)]);
                    newInstruction.ReferenceNode = previousNode;
                    newInstruction.Offset = (NumericOffset)newOffset;
                    newInstruction.Elevation = (NumericDeltaElevation)newElevation;
                    newInstruction.Code = currentInstruction.Code;
                    interpolatedTemplate.Add(newInstruction);
                    return newInstruction;
                }
            }
            else
            {
                // Side slopes are copied unchanged, keeping the same target surface.
                SideSlopeInstruction currentInstruction = (SideSlopeInstruction)node.VirtualNode;
                SideSlopeInstruction newInstruction = (SideSlopeInstruction)TemplateBase.CreateInstruction(interpolatedTemplate, TemplateBase.AvailableInstructions[typeof(SideSlopeInstruction)]);
                newInstruction.ReferenceNode = previousNode;
                newInstruction.CutSlope = currentInstruction.CutSlope;
                newInstruction.CutDitchWidth = currentInstruction.CutDitchWidth;
                newInstruction.FillSlope = currentInstruction.FillSlope;
                newInstruction.TargetSurface = currentInstruction.TargetSurface;
                newInstruction.Code = currentInstruction.Code;
                interpolatedTemplate.Add(newInstruction);
                return newInstruction;
            }
        }

        /// <summary>
        /// Returns the code whose TemplateLabel equals codeString, creating one with that label
        /// when the container does not contain the string; returns null for a null or empty string.
        /// </summary>
        private Code GetCode(string codeString)
        {
            Code code = null;
            if (!string.IsNullOrEmpty(codeString))
            {
                if (!codeContainer.Contains(codeString))
                {
                    code = codeContainer.Add(typeof(Code)) as Code;
                    if (code != null)
                    {
                        code.TemplateLabel = codeString;
                    }
                }
                else
                {
                    // Linear search by label; null is returned if Contains reported the string but
                    // no code carries that label.
                    foreach (Code codeEntity in codeContainer)
                    {
                        if (codeEntity.TemplateLabel == codeString)
                        {
                            code = codeEntity;
                            break;
                        }
                    }
                }
            }

            return code;
        }

        /// <summary>
        /// One parsed TemplateRecord element: its name, deleted flag and instructions in document
        /// order.
        /// </summary>
        private class TemplateRecord
        {
            public enum InstructionType
            {
                offsetSlope,
                offsetElevation,
                sideSlope
            }

            public string Name
            {
                get;
                set;
            }
            public bool Deleted
            {
                get;
                set;
            }
            public List<InstructionProxy> Instructions
            {
                get;
                set;
            }

            /// <summary>
            /// Children other than Name, Deleted and the three instruction kinds are ignored. Name
            /// and Deleted are re-read as the first matching child, so repeated elements keep the
            /// first value, and Deleted is true only for the exact text True.
            /// </summary>
            public TemplateRecord(XElement templateRecord)
            {
                Deleted = false;
                Instructions = new List<InstructionProxy>();
                foreach (var ele in templateRecord.Elements())
                {
                    switch (ele.Name.LocalName)
                    {
                        case "Name":
                            Name = templateRecord.Elements().Where(t => t.Name.LocalName == "Name").First().Value;
                            break;

                        case "Deleted":
                            Deleted = templateRecord.Elements().Where(t => t.Name.LocalName == "Deleted").First().Value == "True";
                            break;

                        case "DistanceAndGrade":
                            var proxy = new InstructionProxy(TemplateRecord.InstructionType.offsetSlope, ele);
                            Instructions.Add(proxy);
                            break;

                        case "DistanceAndVerticalDistance":
                            proxy = new InstructionProxy(TemplateRecord.InstructionType.offsetElevation, ele);
                            Instructions.Add(proxy);
                            break;

                        case "SideSlope":
                            proxy = new InstructionProxy(TemplateRecord.InstructionType.sideSlope, ele);
                            Instructions.Add(proxy);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Holds one instruction's values parsed from XML; numeric fields not read for its type
        /// remain NaN.
        /// </summary>
        private class InstructionProxy
        {
            public TemplateImporter.TemplateRecord.InstructionType Type
            {
                get;
                set;
            }
            public string Code
            {
                get;
                set;
            }
            public double HorizontalDistance
            {
                get;
                set;
            }
            public double VerticalDistance
            {
                get;
                set;
            }
            public double Grade
            {
                get;
                set;
            }
            public double CutGrade
            {
                get;
                set;
            }
            public double FillGrade
            {
                get;
                set;
            }
            public double CutDitchWidth
            {
                get;
                set;
            }
            public bool CreateGap
            {
                get;
                set;
            }

            /// <summary>
            /// Parses element with invariant culture. Code is required, as are HorizontalDistance
            /// for offset types, VerticalDistance for offset-elevation and Grade for offset-slope;
            /// a missing required child makes First throw. Unparsable offset numbers stay NaN,
            /// while unparsable side slope grades and ditch width become 0.
            /// </summary>
            public InstructionProxy(TemplateImporter.TemplateRecord.InstructionType type, XElement element)
            {
                double number;
                FillGrade = CutDitchWidth = CutGrade = Grade = VerticalDistance = HorizontalDistance = double.NaN;
                Type = type;
                Code = element.Elements().Where(t => t.Name.LocalName == "Code").First().Value;
                if (type != TemplateRecord.InstructionType.sideSlope)
                {
                    if (Double.TryParse(element.Elements().Where(t => t.Name.LocalName == "HorizontalDistance").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out number))
                    {
                        HorizontalDistance = number;
                    }

                    if (type == TemplateRecord.InstructionType.offsetElevation)
                    {
                        if (Double.TryParse(element.Elements().Where(t => t.Name.LocalName == "VerticalDistance").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out number))
                        {
                            VerticalDistance = number;
                        }
                    }

                    if (type == TemplateRecord.InstructionType.offsetSlope)
                    {
                        if (Double.TryParse(element.Elements().Where(t => t.Name.LocalName == "Grade").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out number))
                        {
                            Grade = number;
                        }
                    }

                    // CreateGap is optional; missing or unparsable text leaves it false.
                    if (element.Elements().Where(t => t.Name.LocalName == "CreateGap").FirstOrDefault() != null)
                    {
                        if (type == TemplateRecord.InstructionType.offsetSlope || type == TemplateRecord.InstructionType.offsetElevation)
                        {
                            var createGap = false;
                            if (Boolean.TryParse(element.Elements().Where(t => t.Name.LocalName == "CreateGap").First().Value, out createGap))
                            {
                                this.CreateGap = createGap;
                            }
                        }
                    }
                }
                else
                {
                    if (type == TemplateRecord.InstructionType.sideSlope)
                    {
                        if (Double.TryParse(element.Elements().Where(t => t.Name.LocalName == "CutGrade").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out number))
                        {
                            CutGrade = number;
                        }
                        else
                        {
                            CutGrade = 0;
                        }

                        if (Double.TryParse(element.Elements().Where(t => t.Name.LocalName == "FillGrade").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out number))
                        {
                            FillGrade = number;
                        }
                        else
                        {
                            FillGrade = 0;
                        }

                        if (Double.TryParse(element.Elements().Where(t => t.Name.LocalName == "CutDitchWidth").First().Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out number))
                        {
                            CutDitchWidth = number;
                        }
                        else
                        {
                            CutDitchWidth = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a duplicate template with the original it matched; the station is kept because the
        /// duplicate is removed before the dependent template is added in its place.
        /// </summary>
        internal struct ReferenceStationData
        {
            public uint originalStationSerial;
            public uint removingStationSerial;
            public double removingStationDistance;
        }
    }
}
