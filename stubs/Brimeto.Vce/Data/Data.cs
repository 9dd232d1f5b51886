// Stand-in for the host CAD framework (Brimeto.Vce.Data, .Interfaces, .Construction, .RawData, .SCS):
// import messages and plumbing, construction entities, raw-data blocks and the machine-control
// entity tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Interfaces.Units;

namespace Brimeto.Vce.Data
{
    /// <summary>
    /// A report message.
    /// </summary>
    public partial class LogMessage
    {
        /// <summary>
        /// Message kinds: Info = LogMessage = Message, Warning = eWarning, Error = eError.
        /// </summary>
        public enum ReportMessageType
        {
            Minimum = 0,
            Info,
            Warning,
            Error,
            Fatal,
            LogMessage = Info,
            Message = Info,
            eWarning = Warning,
            eError = Error
        }

        public LogMessage(ReportMessageType type, string message, uint serialNumber)
        {
            Type = type;
            Message = message;
            SerialNumber = serialNumber;
        }

        public ReportMessageType Type { get; private set; }

        public string Message { get; private set; }

        public uint SerialNumber { get; private set; }

        public override string ToString()
        {
            return Type + ": " + Message;
        }
    }

    /// <summary>
    /// The report of the imports into a project: imported files and messages.
    /// </summary>
    public partial class ImportInformation : SnapInTransact
    {
        private readonly List<string> files = new List<string>();
        private readonly List<LogMessage> messageList = new List<LogMessage>();

        public List<string> Files
        {
            get { return files; }
        }

        public List<LogMessage> MessageList
        {
            get { return messageList; }
        }

        public void AddFile(string fileName)
        {
            files.Add(fileName);
        }

        public void AddMessage(LogMessage.ReportMessageType type, string message, uint serialNumber)
        {
            messageList.Add(new LogMessage(type, message, serialNumber));
        }

        public void AddMessage(LogMessage.ReportMessageType type, string message)
        {
            AddMessage(type, message, 0);
        }
    }
}

namespace Brimeto.Vce.Data.Interfaces
{
    using Brimeto.Vce.Coordinates.CoordinateSystemDefinition;

    [AttributeUsage(AttributeTargets.Class)]
    public partial class ImportAttribute : Attribute
    {
    }

    public enum ePreProcessResult
    {
        Failure,
        NoContent,
        HasUnresolvedIssues,
        OK
    }

    public partial interface IPreProcessedImport
    {
        string FileName { get; }

        IProject Project { get; }

        ImportInformation ImportInformation { get; }

        ICoordinateSystemUI ImportDlg { get; }

        ePreProcessResult Status { get; }
    }

    public partial interface IImportedFile
    {
    }

    public partial interface IImporter
    {
        uint Rank { get; }
    }

    public partial interface IImportFileInfo
    {
    }

    public partial class PreProcessingImportException : Exception
    {
        public PreProcessingImportException(string message)
            : base(message)
        {
        }
    }
}

namespace Brimeto.Vce.Data.Construction
{
    using Brimeto.Vce.Data.RawData;
    using Brimeto.Vce.ForeignCad;

    /// <summary>
    /// How a LandXML surface is also drawn: NoExplode = None.
    /// </summary>
    public enum ImportSurfaceExplodeOptions
    {
        NoExplode = 0,
        None = NoExplode,
        Points,
        PointsAndLines,
        Polylines
    }

    /// <summary>
    /// The raw-data record of an imported LandXML file.
    /// </summary>
    public partial class LandXMLDataBlock : RawDataBlock
    {
        public string FileVersion { get; set; }

        public string ProjectName { get; set; }

        public LinearType Units { get; set; }

        public int AlignmentCount { get; set; }

        public int SurfaceCount { get; set; }

        public int COGOPointCount { get; set; }

        public int PipeNetworkCount { get; set; }
    }

    /// <summary>
    /// A 3D line a surface follows (or its boundary, by Sharpness).
    /// </summary>
    public partial class Breakline : ViewableEntity
    {
        private readonly List<Point3D> points = new List<Point3D>();

        public string Name { get; set; }

        public DTMSharpness Sharpness { get; set; }

        public List<Point3D> Points
        {
            get { return points; }
        }

        public void Append(Point3D point)
        {
            points.Add(point);
        }

        internal override bool IsValidLinework3d
        {
            get { return points.Count >= 2 && points.TrueForAll(p => p.Is3D); }
        }
    }

    /// <summary>
    /// A 2D boundary.
    /// </summary>
    public partial class Boundary : PolyLineBase
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A 2D line with a profile of (station, elevation) pairs.
    /// </summary>
    public partial class SlopingLine : PolyLineBase
    {
        private readonly List<KeyValuePair<double, double>> stationElevations = new List<KeyValuePair<double, double>>();

        public string Name { get; set; }

        public DTMSharpness Sharpness { get; set; }

        public List<KeyValuePair<double, double>> StationElevations
        {
            get { return stationElevations; }
        }

        public void AddStationElevation(double station, double elevation)
        {
            stationElevations.Add(new KeyValuePair<double, double>(station, elevation));
        }
    }
}

namespace Brimeto.Vce.Data.RawData
{
    using Brimeto.Vce.Data.Interfaces;

    /// <summary>
    /// The project's raw-data blocks (one per imported file).
    /// </summary>
    public partial class RawDataContainer : EntityContainerBase
    {
        internal const uint RawDataContainerSerial = 12;

        public static RawDataContainer ProvideRawDataContainer(IProject project)
        {
            return ((Project)project).ProvideContainer<RawDataContainer>(RawDataContainerSerial);
        }

        /// <summary>
        /// The project's raw-data point of this station's point id, or null.
        /// </summary>
        public Coordinates.Point FindPoint(RDStationBase station)
        {
            return OwnerProject.Entities.OfType<Coordinates.Point>().FirstOrDefault(p => p.PointID == station.PointID);
        }
    }

    public partial class FileProperties
    {
        public string FullName { get; set; }

        public string CreationTimeString { get; set; }

        public string FileType { get; set; }
    }

    /// <summary>
    /// The record of an imported file: its properties and the entities it made.
    /// </summary>
    public partial class RawDataBlock : SnapInTransact, IImportedFile
    {
        private readonly FileProperties fileProperties = new FileProperties();
        private readonly List<ISnapIn> stations = new List<ISnapIn>();
        private RelatedObjectCollection relatedObjects;

        public FileProperties FileProperties
        {
            get { return fileProperties; }
        }

        /// <summary>
        /// Serial numbers of the imported entities; enumerates the entities themselves.
        /// </summary>
        public RelatedObjectCollection RelatedObjects
        {
            get
            {
                if (relatedObjects == null)
                {
                    relatedObjects = new RelatedObjectCollection(OwnerProject);
                }
                return relatedObjects;
            }
        }

        /// <summary>
        /// The raw-data stations (observed points) of the block.
        /// </summary>
        public List<ISnapIn> Stations
        {
            get { return stations; }
        }

        public RawDataContainer Container
        {
            get { return RawDataContainer.ProvideRawDataContainer(OwnerProject); }
        }

        /// <summary>
        /// Reduces the raw data. The stand-in keeps no observations to reduce.
        /// </summary>
        public void Process()
        {
        }
    }

    public partial class RelatedObjectCollection : IEnumerable
    {
        private readonly List<uint> serials = new List<uint>();
        private readonly Project project;

        internal RelatedObjectCollection(Project project)
        {
            this.project = project;
        }

        public int Count
        {
            get { return serials.Count; }
        }

        public void Add(uint serialNumber)
        {
            serials.Add(serialNumber);
        }

        public bool Contains(uint serialNumber)
        {
            return serials.Contains(serialNumber);
        }

        public IEnumerator GetEnumerator()
        {
            return serials.Select(s => project.Lookup(s)).Where(e => e != null).ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// A raw-data station of a point.
    /// </summary>
    public partial class RDStationBase : SnapInTransact
    {
        public string PointID { get; set; }
    }
}

namespace Brimeto.Vce.Data.SCS
{
    /// <summary>
    /// What machine control can use: 3D linework (linestrings, 3D polylines, breaklines) and site-map entities.
    /// </summary>
    public static partial class MachineUtilities
    {
        public static bool IsValidLinework3dEntity(ISnapIn entity)
        {
            SnapInTransact e = entity as SnapInTransact;
            return e != null && e.IsValidLinework3d;
        }

        public static bool IsValidSiteMapEntity(ISnapIn entity)
        {
            SnapInTransact e = entity as SnapInTransact;
            return e != null && e.IsValidSiteMap;
        }
    }
}
