/*
 * Carries a parsed LandXML file and its issue list from PreProcess to Import, and reports the
 * pre-processing status. File name, project and import information are all read from the file
 * info. The class adds a message list of its own and offers no coordinate-system dialog.
 */
using System;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Data.LandXML
{
    public class LandXmlPreProcessedImport : Vce.Data.Interfaces.IPreProcessedImport
    {
        #region Private Fields

        private LandXmlFileInfo<ILandXmlBlock> fileInfo;
        private LandXmlImportIssueList issueList;
        private MessageList<LogMessage> messages = new MessageList<LogMessage>();

        #endregion Private Fields

        #region Constructor

        public LandXmlPreProcessedImport(LandXmlFileInfo<ILandXmlBlock> fileInfo, LandXmlImportIssueList issueList)
        {
            // Both arguments are required, so the null checks in the properties below only matter
            // in theory.
            if (fileInfo == null || issueList == null)
                throw new ArgumentNullException("Cannot have NULL LandXmlFileInfo or LandXmlImportIssueList");

            this.fileInfo = fileInfo;
            this.issueList = issueList;
        }

        #endregion Constructor

        #region IPreProcessedImport Members

        public string FileName
        {
            get { return fileInfo == null ? string.Empty : fileInfo.FileName; }
        }

        public IProject Project
        {
            get { return fileInfo == null ? null : fileInfo.Project; }
        }

        public ImportInformation ImportInformation
        {
            get { return fileInfo == null ? null : fileInfo.ImportInformation; }
        }

        public Vce.Coordinates.CoordinateSystemDefinition.ICoordinateSystemUI ImportDlg
        {
            get { return null; }
        }

        public Vce.Data.Interfaces.ePreProcessResult Status
        {
            get
            {
                // The checks run in order. A missing file info means Failure, and a file info with
                // zero entries means NoContent. Any unresolved issue means HasUnresolvedIssues,
                // and OK is returned only when every issue is resolved. An empty issue list with
                // content is therefore OK.
                if (FileInfo == null)
                    return Vce.Data.Interfaces.ePreProcessResult.Failure;
                if (FileInfo.Count == 0)
                    return Vce.Data.Interfaces.ePreProcessResult.NoContent;
                foreach (var item in IssueList)
                {
                    if (!((ILandXmlImportIssue)item).IsResolved)
                        return Vce.Data.Interfaces.ePreProcessResult.HasUnresolvedIssues;
                }
                return Vce.Data.Interfaces.ePreProcessResult.OK;
            }
        }

        #endregion

        #region Public Properties
        public LandXmlFileInfo<ILandXmlBlock> FileInfo
        {
            get { return fileInfo; }
        }

        public LandXmlImportIssueList IssueList
        {
            get { return issueList; }
        }

        public MessageList<LogMessage> Messages
        {
            get { return messages; }
        } 

        #endregion Public Properties
    }
}
