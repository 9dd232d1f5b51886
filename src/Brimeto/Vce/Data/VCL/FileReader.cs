/*
 * Recognises VCL files and imports their contents into an open project. CanImport checks the
 * extension and a 12-character header and returns the VCL description string, or null if the file
 * is not a match. Import opens the file as a VclProject, hands its equivalent Project to a
 * ProjectCopier along with the target project, and creates a VclDataBlock in the target's raw data
 * container. It then queues the world view and plan set entities, runs the copy, and records the
 * graphical copies on the block. Report messages reach the log only after the ImportInformation
 * property has been set.
 */
using System;
using System.IO;
using System.Text;
using Brimeto.Data.Interface;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Server;
using Brimeto.Vce.Data.Construction;
using Brimeto.Vce.Data.Construction.Settings;
using Brimeto.Vce.Data.Interfaces;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.Core;
using Brimeto.Vce.PlanSet;

namespace Brimeto.Vce.Data.VCL
{
        /// <summary>
        /// Helper class to import VCL files into a project.
        /// </summary>
    public class FileReader
    {
        readonly Project m_Project;
        ImportInformation m_ImportInformation = null;

        public ImportInformation ImportInformation
        {
            // Only the first non-null value sticks: later assignments, and any assignment of null,
            // are ignored.
            set { if (value != null && m_ImportInformation == null) m_ImportInformation = value; }
            get { return m_ImportInformation; }
        }

        public void AddReportMessage(LogMessage.ReportMessageType mType, string msg, uint serialNumber)
        {
            // Messages are dropped silently until ImportInformation has been assigned;
            // ProjectCopier receives this method as its report callback, so its warnings are
            // dropped too.
            if (m_ImportInformation == null) return;
            m_ImportInformation.AddMessage(mType, msg, serialNumber);
        }

        public FileReader(Project project, string sFile)
        {
            m_Project = project;
        }

        // Useful for when this object was created without a file.
        public Project TheProject
        {
            get { return m_Project; }
        }

        public static string CanImport(string sFile)
        {
            string result = null;

            // The result stays null when the file is missing, the extension differs, or the header
            // does not match; the extension test ignores case, so ".vcl" also passes.
            if (File.Exists(sFile))
            {
                if (string.Equals(Path.GetExtension(sFile), ".VCL", StringComparison.InvariantCultureIgnoreCase))
                {
                    char[] ch = new char[12];	// 12 = length of the string.
                    StreamReader f = null;
                    try
                    {
                        f = new StreamReader(sFile, System.Text.Encoding.Default);
                        // A file shorter than 12 characters leaves the tail of ch as '\0', and the
                        // first mismatch in the loop below then rejects it.
                        f.Read(ch, 0, ch.Length);

                        //Look for an identifying string at the start of the file.
                        var identifier = new char[] { (char)12, 'T', 'r', 'i', 'm', 'b', 'l', 'e', ' ', 'V', 'C', 'L' };
                        for (int i = 0; i < identifier.Length; i++)
                            if (ch[i] != identifier[i]) return result;
                    }
                    finally
                    {
                        if (f != null) f.Close();
                    }
                    result = StrongTypedStringTable.VCL_Description;
                }
            }
            return result;
        }


        public IImportedFile Import(IProject iProject, string sFile, ImportInformation importInformation, uint serialNumber)
        {
            var f = new FileInfo(sFile);
            RawDataBlock rdb = null;

            // Disposal order matters: the copier is disposed before the VclProject whose
            // EquivalentProject it reads from.
            using (var project = new VclProject(sFile, importInformation, serialNumber))
            {
                if (project.Valid())
                {
                    Project vclProject = project.EquivalentProject;
                    Project ourProject = iProject as Project;
                    using (var pc = new ProjectCopier(vclProject, ourProject, AddReportMessage))
                    {
                        if (pc.Valid())
                        {
                            RawDataContainer rawDataContainer = RawDataContainer.ProvideRawDataContainer(iProject);
                            // The block is created as soon as the copier is valid, so it is
                            // returned with its file properties even when no entities turn out to
                            // be copied.
                            rdb = (RawDataBlock)rawDataContainer.Add(typeof(VclDataBlock));
                            rdb.FileProperties.FullName = sFile;
                            rdb.FileProperties.FileType = StrongTypedStringTable.VCL_Description;
                            // Both calls only queue duplicates; nothing reaches ourProject until
                            // Execute runs.
                            uint numberEntities = pc.CopyWorldView();
                            numberEntities += pc.CopyPlanSets();
                            if (numberEntities > 0)
                            {
                                pc.Execute();
                                if (pc.ConvertedProjectBoundary == true)
                                {
                                    AddReportMessage(LogMessage.ReportMessageType.Warning, StrongTypedStringTable.Import_Warning_ProjectBoundaryConverted, serialNumber);
                                }
                                AddReportMessage(LogMessage.ReportMessageType.Message, string.Format(StrongTypedStringTable.Import_Message_NumberEntities, numberEntities), serialNumber);
                                // This must follow Execute, because it reads the serials the
                                // duplicator produced during execution.
                                pc.LoadRelatedObjectsList(rdb);
                            }
                        }
                    }
                }
            }
            // Null when either the VCL project or the copier failed validation.
            return rdb;
        }
    }
}
