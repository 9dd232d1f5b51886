using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Brimeto.Data.Common;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Alignment.Linestring;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Data;
using Brimeto.Vce.Data.Import;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Data.RXL;
using Brimeto.Vce.Data.RXLmporter;
using Brimeto.Vce.Interfaces.Client;

/// <summary>
/// Imports an RXL file into the project of its own VCL server through the RXL entity importers.
/// </summary>
public class RXLmporter
{
    /// <summary>
    /// Ordered by Rank, then by type name (see FindImporters); every alignment passes through them
    /// in this order.
    /// </summary>
    private readonly List<RXLEntityImporter> entityImporters = new List<RXLEntityImporter>();
    private ImportInformation importInformation;
    private string filePath;
    private VCLServer vclServer;

    /// <summary>
    /// Creates the importer with the RXL entity importers of this assembly.
    /// </summary>
    public RXLmporter()
    {
        FindImporters();
    }

    /// <summary>
    /// The RXL file to import.
    /// </summary>
    public string FilePath
    {
        get { return filePath; }
        set { filePath = value; }
    }

    /// <summary>
    /// The server whose project the file is imported into.
    /// </summary>
    public VCLServer VCLServer
    {
        get { return vclServer; }
    }

    /// <summary>
    /// Number of error messages generated during import of the RXL file.
    /// </summary>
    public int ErrorMessageCount
    {
        // Requires Initialize to have succeeded; before that importInformation is null.
        get { return importInformation.MessageList.Where(x => x.Type == LogMessage.ReportMessageType.Error).Count(); }
    }

    /// <summary>
    /// Initialize the importer: its server, project and import report.
    /// </summary>
    /// <returns>True if successful, else False.</returns>
    public bool Initialize()
    {
        vclServer = new VCLServer();
        if (vclServer.Initialize() == false)
            return false;

        if (vclServer.Project == null)
            vclServer.RefreshProject();

        // Each call adds a new ImportInformation to the project, and this importer's messages go
        // there.
        importInformation = (ImportInformation)vclServer.Project.Add(typeof(ImportInformation));
        return true;
    }

    /// <summary>
    /// Returns whether the file is an RXL file: extension .rxl and well-formed XML.
    /// </summary>
    /// <param name="fileName">The file to check.</param>
    /// <param name="iProject">The project to import into.</param>
    public bool CanImport(string fileName, IProject iProject)
    {
        // The extension is compared case-insensitively, so ".RXL" passes.
        if (string.Compare(Path.GetExtension(fileName), ".rxl", StringComparison.OrdinalIgnoreCase) != 0)
            return false;
        // The whole file is parsed just to check it. Only XmlException means false; other
        // failures, such as a missing file, propagate.
        try
        {
            XDocument.Load(fileName);
        }
        catch (XmlException)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Imports the RXL file into the server's project. An ImportException becomes an error message.
    /// </summary>
    /// <param name="rxlFilePath">The RXL file to import.</param>
    public void StartProcessing(string rxlFilePath)
    {
        Project project = vclServer.Project;
        XElement root = XDocument.Load(rxlFilePath).Root;
        // An alignment is any element, the root included, with a direct child named
        // HorizontalAlignment or HorizontalAlignmentPIs. Matching is by local name, so namespaces
        // are ignored.
        List<XElement> alignments = root.DescendantsAndSelf().Where(e => e.Elements().Any(t => t.Name.LocalName == "HorizontalAlignment" || t.Name.LocalName == "HorizontalAlignmentPIs")).ToList();

        RawDataBlock rawDataBlock = (RawDataBlock)RawDataContainer.ProvideRawDataContainer(project).Add(typeof(RawDataBlock));
        rawDataBlock.FileProperties.FullName = rxlFilePath;
        RxlImportSettings settings = new RxlImportSettings { Surface = 0, project = project };
        // The progress total is summed over all importers and alignments before any import starts.
        RXLProgressEventArgs progress = new RXLProgressEventArgs { ElementCount = alignments.Sum(a => entityImporters.Sum(i => i.Count(a))) };

        ITransactionControl transactCntrl = project.TransactionManager;
        // The begin mark is paired with the end mark in finally, so it is closed even when the
        // import throws.
        transactCntrl.AddBeginMark(CommandGranularity.Year, "Importing the RXL");
        try
        {
            using (Brimeto.Vce.Core.TransactMethodCall transaction = new Brimeto.Vce.Core.TransactMethodCall((Brimeto.Vce.Interfaces.Core.ITransactionCollector)transactCntrl))
            {
                foreach (XElement alignment in alignments)
                {
                    ProfileView profileView = null;
                    Linestring linestring = null;
                    // An ImportException logs an error and skips the remaining importers for this
                    // alignment only; the next alignment still runs.
                    try
                    {
                        foreach (RXLEntityImporter importer in entityImporters)
                        {
                            // each importer goes on with the alignment the ones before it made
                            importer.RXLProgressEventArgs = progress;
                            importer.ProfileView = profileView;
                            importer.Linestring = linestring;
                            importer.Execute(alignment, project, rawDataBlock, importInformation, settings);
                            // An importer that leaves a result null keeps the one made by an
                            // earlier importer.
                            profileView = importer.ProfileView ?? profileView;
                            linestring = importer.Linestring ?? linestring;
                        }
                    }
                    catch (ImportException e)
                    {
                        importInformation.AddMessage(LogMessage.ReportMessageType.Error, e.Message, 0);
                    }
                }
                // Reached only if no exception other than ImportException escaped; otherwise
                // nothing is committed.
                transaction.Commit();
            }
        }
        finally
        {
            transactCntrl.AddEndMark(CommandGranularity.Year);
        }
    }

    private void FindImporters()
    {
        foreach (var type in typeof(RXLEntityImporter).Assembly.GetTypes())
        {
            // Only types carrying the attribute themselves count. Each needs a public
            // parameterless constructor, else GetConstructor returns null and the call throws.
            if (typeof(RXLEntityImporter).IsAssignableFrom(type) && type.IsDefined(typeof(RXLEntityImporterAttribute), false))
                entityImporters.Add((RXLEntityImporter)type.GetConstructor(Type.EmptyTypes).Invoke(null));
        }
        // Equal ranks fall back to the ordinal type name, so the order never depends on reflection
        // order.
        entityImporters.Sort((a, b) => a.Rank != b.Rank ? a.Rank.CompareTo(b.Rank) : string.CompareOrdinal(a.GetType().Name, b.GetType().Name));
    }
}
