namespace Brimeto.Vce.Data.RXL
{
    using Brimeto.Vce.Alignment;
    using Brimeto.Vce.Alignment.Linestring;
    using Brimeto.Vce.Core;
    using Brimeto.Vce.Core.Components;
    using Brimeto.Vce.Data.Import;
    using Brimeto.Vce.Data.Interfaces;
    using Brimeto.Vce.Data.RawData;
    using Brimeto.Vce.Interfaces.Client;
    using Brimeto.Vce.Interfaces.SnapIn;
    using Brimeto.Vce.Units;
    using System;
    using System.Xml.Linq;
    using System.Linq;
    using Brimeto.Data.Interface;
    using System.Globalization;
    /// <summary>
    /// Acts as a base class for all RXL entity importer plugins.
    /// </summary>
    public abstract class RXLEntityImporter
    {
        /// <summary>
        /// The profile view and linestring below are created on first use and then reused for the
        /// rest of this instance's import.
        /// </summary>
        internal RXLProgressEventArgs m_RXLProgressEventArgs; 
        internal ProfileView m_ProfileView;
        internal Linestring m_Linestring;
        internal RXLmporter.RxlImportSettings m_Settings;
        internal ImportInformation m_ImportInformation;

        public event ProgressEventHandler Progress;

        public RXLEntityImporter()
        {
            // This is the default rank. Importers that set a lower value run before those that
            // keep it.
            Rank = 100000;
        }

        /// <summary>
        /// Gets or Sets current object of RXLProgressEventArgs
        /// </summary>
        public RXLProgressEventArgs RXLProgressEventArgs
        {
            get
            {
                return m_RXLProgressEventArgs;
            }
            set
            {
                m_RXLProgressEventArgs = value;
            }
        }

        /// <summary>
        /// Gets or sets the rank of the entity import plugin.
        /// The plugins will be executed in order of ascending rank.
        /// If two plugins have the same rank, it is recommended to use alphabetical order to keep the plugins in a stable order.
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Counts the number of entities handled by this plugin in the RXL file.
        /// </summary>
        /// <param name="root">The root element.</param>
        /// <returns>Number of entities found in the file.</returns>
        public abstract int Count(XElement root);

        /// <summary>
        /// Main entry point for the plugin.
        /// </summary>
        /// <param name="root">The XML representation of the RXL file.</param>
        /// <param name="iProject">The project to import into.</param>
        /// <param name="rawDataBlock">The current raw data block to import into.</param>
        /// <param name="importInformation">Import Information</param>
        /// <param name="settings">RXL import settings</param>
        public virtual void Execute(XElement root, IProject iProject, RawDataBlock rawDataBlock, ImportInformation importInformation, RXLmporter.RxlImportSettings settings)
        {            
            m_ImportInformation = importInformation;
            m_Settings = settings;
            // Only the first RoadScaleFactor element is checked. A file without one is accepted.
            if (root.Elements().Where(t => t.Name.LocalName == "RoadScaleFactor").FirstOrDefault() != null)
            {
                // Any factor other than exactly 1.0 rejects the file. An empty value parses to
                // NaN, which also fails this test.
                if (ParseDouble((root.Elements().Where(t => t.Name.LocalName == "RoadScaleFactor").First()).Value) != 1.0)
                {
                    throw new ImportException(StringTable.RXLImporter_Error_RoadScaleFactor);
                }
            }
        }

        /// <summary>
        /// Progress Messages Processor
        /// </summary>
        internal void IncrementProgress()
        {
            // Progress is reported only when the caller has supplied the event args.
            if (m_RXLProgressEventArgs != null)
            {
                this.m_RXLProgressEventArgs.ElementIndex++;
                // ElementCount must already hold a nonzero total. Example: the 3rd of 8 elements
                // gives 300 / 8, which is 37.5, or 37 with integer operands.
                this.m_RXLProgressEventArgs.ProgressPercentage = this.m_RXLProgressEventArgs.ElementIndex * 100 / this.m_RXLProgressEventArgs.ElementCount;

                if (Progress != null)
                    Progress(this, this.m_RXLProgressEventArgs);
            }
        }

        /// <summary>
        /// Verifies that a proposed horiz alignment name is not already in use.
        /// </summary>
        /// <param name="strName">The name to search for.</param>
        /// <param name="iProject">The project in which the specified name may be in use.</param>
        private bool CanUseThisHorizontalAlignmentName(string strName, IProject iProject)
        {
            // Profile view alignment names and linestring names share one namespace and are
            // compared case-insensitively, so "Main" clashes with "MAIN" of either kind.
            foreach (ISnapIn siv in (WorldView)iProject.GetMemberContainer(MandatoryContainers.World))
            {

                if (siv is ProfileView)
                {
                    if (string.Compare(strName, ((ProfileView)siv).HorizontalAlignment.Name, true) == 0)
                        return false;
                }                   
                if (siv is Linestring)
                {
                    if (string.Compare(strName, ((Linestring)siv).Name, true) == 0)
                        return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Creates a new VCE Profile View object.
        /// </summary>
        /// <param name="root">The xml element associated with the world view.</param>
        /// <param name="iProject">The parent project.</param>
        /// <param name="rawDataBlock">The associated RawData block.</param>
        internal virtual void CreateProfileView(XElement root, IProject iProject, RawDataBlock rawDataBlock)
        {            
            if(m_ProfileView == null)
            {
                // The view is added to the world before its name is chosen, so the name check
                // below already iterates over it.
                m_ProfileView = (ProfileView)iProject.GetMemberContainer(MandatoryContainers.World).Add(typeof(ProfileView).GUID);
                string strName = 
                    (root.Elements().Where(t => t.Name.LocalName == "Name").First()).Value;
                // Suffixes count up from 1 until a free name is found: "Main", then "Main1",
                // "Main2", and so on. A Name element is required, because First throws when it is
                // absent.
                int i=0;
                while (!CanUseThisHorizontalAlignmentName(strName, iProject))
                {
                    i++;
                    strName = (root.Elements().Where(t => t.Name.LocalName == "Name").First()).Value + i.ToString();
                }
                m_ProfileView.HorizontalAlignment.Name = strName;
                this.TryAddRelatedObject(rawDataBlock, m_ProfileView.SerialNumber);
            }
        }

        /// <summary>
        /// Creates a new VCE linestring object.
        /// </summary>
        /// <param name="root">The xml element associated with the world view.</param>
        /// <param name="iProject">The parent project.</param>
        /// <param name="rawDataBlock">The associated RawData block.</param>
        internal virtual void CreateLinestring(XElement root, IProject iProject, RawDataBlock rawDataBlock)
        {
            if (m_Linestring == null)
            {
                // The same naming rule as CreateProfileView applies. Linestring and profile view
                // names are checked against each other.
                m_Linestring = (Linestring)iProject.GetMemberContainer(MandatoryContainers.World).Add(typeof(Linestring).GUID);
                
                string strName =
                    (root.Elements().Where(t => t.Name.LocalName == "Name").First()).Value;
                int i = 0;
                while (!CanUseThisHorizontalAlignmentName(strName, iProject))
                {
                    i++;
                    strName = (root.Elements().Where(t => t.Name.LocalName == "Name").First()).Value + i.ToString();
                }
                m_Linestring.Name = strName;
                this.TryAddRelatedObject(rawDataBlock, m_Linestring.SerialNumber);
            }
        }

        /// <summary>
        /// Gets/Sets the Current Processing ProfileView object.
        /// </summary>
        public ProfileView ProfileView
        {
            get
            {
                return m_ProfileView;
            }

            set
            {
                m_ProfileView = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Current Processing Linestring object.
        /// </summary>
        public Linestring Linestring
        {
            get
            {
                return m_Linestring;
            }

            set
            {
                m_Linestring = value;
            }
        }

        /// <summary>
        /// Parses a string into a double value.
        /// </summary>
        /// <param name="strValue">The value to parse.</param>
        /// <returns>The value that was parsed.</returns>
        /// <exception cref="ImportException">If the value contained within the string cannot be interpreted.</exception>
        public double ParseDouble(string strValue)
        {
            Double result = Double.NaN;
            // Empty input returns NaN rather than failing. With the invariant culture and
            // NumberStyles.Float, "1.5e3" parses to 1500 on any machine locale, while "1,5" or
            // "1,000" throw.
            if (strValue != String.Empty && !Double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                throw new ImportException(StringTable.FileReader_UnableToParseValue + " " + strValue);
            }
            return result;
        }

        /// <summary>
        /// Adds a custom report message to group of report message for this file.
        /// </summary>
        /// <param name="mType">The type of report message.</param>
        /// <param name="msg">The custom report message.</param>
        /// <param name="serialNumber">Serial Number of Imported Object.</param>
        public void AddReportMessage(LogMessage.ReportMessageType mType, string msg, uint serialNumber)
        {
            // Messages are dropped silently when no import information was given.
            if (m_ImportInformation == null)
                return;
            m_ImportInformation.AddMessage(mType, msg, serialNumber);
        }

        /// <summary>
        /// Attempts to add the specified serial number as a related object of the specified raw data block
        /// </summary>
        /// <param name="rdb">The RawData block to which the related object will be added</param>
        /// <param name="sn">The serial number of the related object to add.</param>
        protected void TryAddRelatedObject(RawDataBlock rdb, uint sn)
        {
            // Keeps each serial number at most once in the block's related objects.
            if (!rdb.RelatedObjects.Contains(sn))
                rdb.RelatedObjects.Add(sn);
        }
    }
}
