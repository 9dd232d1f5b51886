/*
 * Gathers the results of a LandXML import: stored objects and log messages, plus the project, file
 * name, raw data block and import information taken from a pre-processed import. Add merges
 * another instance's objects and messages into this one, while this instance's project, file name
 * and block stay unchanged. Messages pass through MessageList, so nulls and messages equal to one
 * already held are dropped.
 */
using System.Collections.Generic;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Data.LandXML
{
    public class LandXmlProcessedInfo
    {
        readonly string fileName = string.Empty;
        readonly ImportInformation importInformation;
        readonly IProject project;
        RawDataBlock associatedRawDataBlock;
        List<object> objects = new List<object>();
        MessageList<LogMessage> messages = new MessageList<LogMessage>();

        /// <summary>
        /// This constructor leaves the file name empty and the import information and raw data
        /// block null.
        /// </summary>
        public LandXmlProcessedInfo(IProject project)
        {
            if (project == null)
            {
                throw new System.ArgumentNullException("project");
            }
            this.project = project;
        }

        public LandXmlProcessedInfo(LandXmlPreProcessedImport preProcImport)
        {
            project = preProcImport.Project;
            fileName = preProcImport.FileName;
            associatedRawDataBlock = preProcImport.FileInfo.AssociatedRawDataBlock;
            importInformation = preProcImport.ImportInformation;
            Messages.AddRange(preProcImport.Messages);
        }

        public void Add(LandXmlProcessedInfo processInfo)
        {
            messages.AddRange(processInfo.messages);
            // Objects are appended one by one with no duplicate check, unlike messages.
            foreach (object obj in processInfo.StoredObjects)
            {
                this.objects.Add(obj);
            }
        }
        public MessageList<LogMessage> Messages { get { return messages; } }
        public List<object> StoredObjects { get { return objects; } }
        public ImportInformation ImportInformation { get { return importInformation; } }
        public RawDataBlock AssociatedRawDataBlock { get { return associatedRawDataBlock; } }
        public IProject Project { get { return project; } }
    }
}
