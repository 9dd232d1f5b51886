// Stand-in for the host CAD framework (Brimeto.Vce.Core, .Core.Server, .Core.Components): the body of a
// VCL file, and VclProject, which reads a VCL file into a project of its own. The real VCL format can't
// be had: the stand-in reads what its Projects.SaveAs writes (the header line, then the layers, line
// styles and WorldView entities as plain records, see VclRecord).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Data;
using Brimeto.Vce.Interfaces.Core;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Core
{
    public partial class Projects
    {
        internal const string VclHeader = "\f" + "Trimble VCL";

        /// <summary>
        /// The containers a VCL file holds, in the order they are read back.
        /// </summary>
        internal static readonly uint[] VclContainers = { Project.LineStyleCollectionSerial, Project.LayerCollectionSerial, Project.WorldViewSerial };

        static partial void WriteBody(Project project, TextWriter writer)
        {
            foreach (uint serial in VclContainers)
            {
                VclRecord.Capture((SnapInTransact)project.Concordance[serial]).Write(writer);
            }
        }
    }
}

namespace Brimeto.Vce.Core.Server
{
    /// <summary>
    /// The server's open projects.
    /// </summary>
    public static partial class TheServer
    {
        public static Projects TheProjects
        {
            get { return Components.Server.TheServer.TheProjects; }
        }
    }

    /// <summary>
    /// A VCL file opened as a project of its own; read errors are reported as errors. Dispose closes the project.
    /// </summary>
    public partial class VclProject : IDisposable
    {
        private Project project;

        public VclProject(string file, ImportInformation importInformation, uint serialNumber)
        {
            project = TheServer.TheProjects.Add();
            try
            {
                using (StreamReader reader = new StreamReader(file))
                {
                    if (reader.ReadLine() != Projects.VclHeader)
                    {
                        throw new InvalidDataException("Not a VCL file: " + file);
                    }
                    Read(VclRecord.ReadAll(reader));
                }
            }
            catch (Exception e)
            {
                if (importInformation != null)
                {
                    importInformation.AddMessage(LogMessage.ReportMessageType.Error, e.Message, serialNumber);
                }
                Dispose();
            }
        }

        public Project EquivalentProject
        {
            get { return project; }
        }

        public bool Valid()
        {
            return project != null;
        }

        public void Dispose()
        {
            if (project != null)
            {
                TheServer.TheProjects.Close(project);
                project = null;
            }
        }

        private void Read(List<VclRecord> records)
        {
            Dictionary<uint, SnapInTransact> created = new Dictionary<uint, SnapInTransact>();
            foreach (VclRecord record in records)
            {
                if (!Projects.VclContainers.Contains(record.Serial))
                {
                    throw new InvalidDataException("Unexpected VCL container: " + record.Type);
                }
                record.Create((SnapInTransact)project.Concordance[record.Serial], created);
            }
            SnapInTransact entity;
            Func<uint, uint> resolve = s => s < Project.ReservedSerials ? s : created.TryGetValue(s, out entity) ? entity.SerialNumber : 0;
            foreach (VclRecord record in records)
            {
                record.Load(created, resolve);
            }
        }
    }
}

namespace Brimeto.Vce.Core.Components
{
    public partial class Project
    {
        /// <summary>
        /// Serial numbers below this are the project's own objects, the same in every project.
        /// </summary>
        internal const uint ReservedSerials = 1024;

        /// <summary>
        /// The project's unique objects by serial number.
        /// </summary>
        private static readonly Dictionary<uint, Type> fixedEntities = new Dictionary<uint, Type>
        {
            { WorldViewSerial, typeof(WorldView) },
            { 3, typeof(TextStyleCollection) },
            { 4, typeof(FilePropertiesContainer) },
            { 5, typeof(SymbolCollection) },
            { LayerCollectionSerial, typeof(LayerCollection) },
            { LineStyleCollectionSerial, typeof(LineStyleCollection) },
            { 8, typeof(Coordinates.PointCollection) },
            { 9, typeof(MediaFolderContainer) },
            { 10, typeof(Gem.ConstructionMaterialCollection) },
            { 11, typeof(PlanSet.PlanSetSheetViews) },
            { Data.RawData.RawDataContainer.RawDataContainerSerial, typeof(Data.RawData.RawDataContainer) },
            { Coordinates.CoordinateSystemDefinition.CSDContainer.CSDContainerSerial, typeof(Coordinates.CoordinateSystemDefinition.CSDContainer) },
            { 14, typeof(Alignment.SurfaceSliceView) },
            { 15, typeof(Piling.PileTypeCollection) },
            { 16, typeof(Utility.InspectionCollection) },
            { 17, typeof(Data.Construction.Settings.ExternalServicesSettings) },
            { 18, typeof(Features.FeatureSettings) },
            { 19, typeof(BlockCollection) },
            { 20, typeof(Corridor.CorridorBoringLogCollection) },
            { 21, typeof(Data.Construction.DynamicCompaction.DynamicCompaction) },
            { 22, typeof(Alignment.RoadIntersection2.RoadIntersectionUpmostContainer) },
            { 23, typeof(LayerGroupCollection) },
            { Corridor.CodeContainer.CodeContainerSerial, typeof(Corridor.CodeContainer) },
            { 25, typeof(SectionBoundaryContainer) },
            { 26, typeof(Corridor.LevelContainer) },
            { 28, typeof(LabelStyleCollection) },
            { 29, typeof(DimensionStyleCollection) },
            { 31, typeof(LabelTableStyleCollection) }
        };

        /// <summary>
        /// True when the project holds no entity of its own.
        /// </summary>
        public bool Empty
        {
            get { return !entities.Keys.Any(s => s >= ReservedSerials); }
        }

        /// <summary>
        /// The project's unique object of the type (created on first call).
        /// </summary>
        internal T Provide<T>() where T : SnapInTransact
        {
            return (T)ProvideFixed(fixedEntities.First(f => f.Value == typeof(T)).Key);
        }

        /// <summary>
        /// The entity of this serial number; a unique object of the project is created on first call.
        /// </summary>
        internal ISnapIn ProvideFixed(uint serialNumber)
        {
            Type type;
            ISnapIn entity = Lookup(serialNumber);
            if (entity == null && fixedEntities.TryGetValue(serialNumber, out type))
            {
                SnapInTransact created = (SnapInTransact)Activator.CreateInstance(type, true);
                Register(created, serialNumber, null);
                entity = created;
            }
            return entity;
        }
    }

    public partial class Concordance : IConcordanceAccess
    {
        /// <summary>
        /// The entity of this serial number, the project's unique objects included.
        /// </summary>
        public ISnapIn this[uint serialNumber]
        {
            get { return Project.ProvideFixed(serialNumber); }
        }

        public ISnapIn Lookup(uint serialNumber)
        {
            return Project.Lookup(serialNumber);
        }
    }

    public partial class WorldView : ICollection
    {
        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (object entity in this)
            {
                array.SetValue(entity, index++);
            }
        }
    }
}
