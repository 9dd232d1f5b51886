// Stand-in for the host CAD framework (Brimeto.Vce.Core.Components): server, project, containers,
// layers and selections. A project keeps its entities by serial number; the WorldView, World,
// WorldView_MandatoryContainer, BackgroundData and Alignments containers are one entity set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.Core;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Interfaces.Units;
using Brimeto.Vce.Units;

namespace Brimeto.Vce.Core.Components
{
    /// <summary>
    /// The host server: one per process.
    /// </summary>
    public partial class Server
    {
        private static readonly Server theServer = new Server();
        private readonly List<string> snapInAssemblies = new List<string>();
        private readonly Projects theProjects = new Projects();

        public static Server TheServer
        {
            get { return theServer; }
        }

        public bool NotInitialized { get; private set; } = true;

        public Projects TheProjects
        {
            get { return theProjects; }
        }

        public void Initialize()
        {
            NotInitialized = false;
        }

        /// <summary>
        /// Records the assembly name; the stand-in's entity types are all in one assembly.
        /// </summary>
        public void RegisterSnapInFromAssembly(string assemblyName)
        {
            lock (snapInAssemblies)
            {
                if (!snapInAssemblies.Contains(assemblyName))
                {
                    snapInAssemblies.Add(assemblyName);
                }
            }
        }
    }

    /// <summary>
    /// A project: serial number 1; its entities from 1024 on, system containers below.
    /// </summary>
    public partial class Project : IProject, ISnapIn
    {
        internal const uint WorldViewSerial = 2;
        internal const uint LayerCollectionSerial = 6;
        internal const uint LineStyleCollectionSerial = 7;

        private readonly Dictionary<uint, ISnapIn> entities = new Dictionary<uint, ISnapIn>();
        private readonly Concordance concordance = new Concordance();
        private readonly TransactionManager transactionManager = new TransactionManager();
        private readonly ProjectUnits units = new ProjectUnits();
        private uint nextSerial = 1024;

        public Project()
        {
            entities.Add(1u, this);
            ProjectName = string.Empty;
            concordance.Project = this;
        }

        public uint SerialNumber
        {
            get { return 1u; }
        }

        public string ProjectName { get; set; }

        public IUnits Units
        {
            get { return units; }
        }

        public Concordance Concordance
        {
            get { return concordance; }
        }

        public ITransactionControl TransactionManager
        {
            get { return transactionManager; }
        }

        public ITransactionCollector TransactionCollector
        {
            get { return transactionManager; }
        }

        /// <summary>
        /// The WorldView.
        /// </summary>
        public object GetMemberContainer()
        {
            return ProvideContainer<WorldView>(WorldViewSerial);
        }

        public IMemberManagement GetMemberContainer(MandatoryContainers container)
        {
            switch (container)
            {
                case MandatoryContainers.Layers:
                    return ProvideContainer<LayerCollection>(LayerCollectionSerial);
                case MandatoryContainers.MASTER_LINE_STYLE_COLLECTION:
                    return ProvideContainer<LineStyleCollection>(LineStyleCollectionSerial);
                default:
                    return ProvideContainer<WorldView>(WorldViewSerial);
            }
        }

        /// <summary>
        /// Creates an entity held by the project itself; it observes the project (serial 1).
        /// </summary>
        public object Add(Type type)
        {
            SnapInTransact entity = CreateEntity(type, null);
            concordance.AddObserver(entity.SerialNumber, 1u);
            return entity;
        }

        /// <summary>
        /// The entity with this serial number, or null.
        /// </summary>
        public ISnapIn Lookup(uint serialNumber)
        {
            ISnapIn entity;
            return entities.TryGetValue(serialNumber, out entity) ? entity : null;
        }

        /// <summary>
        /// Every entity of the project, in serial order.
        /// </summary>
        public IEnumerable<ISnapIn> Entities
        {
            get { return entities.OrderBy(e => e.Key).Select(e => e.Value); }
        }

        internal SnapInTransact CreateEntity(Type type, EntityContainerBase site)
        {
            SnapInTransact entity = (SnapInTransact)Activator.CreateInstance(type, true);
            Register(entity, nextSerial++, site);
            return entity;
        }

        internal T ProvideContainer<T>(uint serialNumber) where T : SnapInTransact, new()
        {
            ISnapIn existing;
            if (entities.TryGetValue(serialNumber, out existing))
            {
                return (T)existing;
            }
            T container = new T();
            Register(container, serialNumber, null);
            return container;
        }

        internal void Unregister(uint serialNumber)
        {
            ISnapIn entity = Lookup(serialNumber);
            entities.Remove(serialNumber);
            concordance.Forget(serialNumber);
            foreach (SnapInTransact part in entities.Values.OfType<SnapInTransact>().Where(e => e.Site == entity).ToList())
            {
                Unregister(part.SerialNumber);
            }
        }

        private void Register(SnapInTransact entity, uint serialNumber, EntityContainerBase site)
        {
            entity.SerialNumber = serialNumber;
            entity.OwnerProject = this;
            entity.Site = site;
            entities.Add(serialNumber, entity);
            entity.OnCreated();
        }
    }

    /// <summary>
    /// Who observes whom: an entity depends on (observes) the entities it was built from.
    /// </summary>
    public partial class Concordance
    {
        private readonly List<KeyValuePair<uint, uint>> observations = new List<KeyValuePair<uint, uint>>();

        internal Project Project { get; set; }

        /// <summary>
        /// The entities that observe the entity with this serial number.
        /// </summary>
        public ICollectionOfEntities GetIsObservedBy(uint serialNumber)
        {
            return new SelectionCollection(observations.Where(o => o.Value == serialNumber)
                .Select(o => Project.Lookup(o.Key)).Where(e => e != null).ToList());
        }

        internal void AddObserver(uint observer, uint observed)
        {
            observations.Add(new KeyValuePair<uint, uint>(observer, observed));
        }

        internal void Forget(uint serialNumber)
        {
            observations.RemoveAll(o => o.Key == serialNumber || o.Value == serialNumber);
        }
    }

    /// <summary>
    /// Command marks and transactions; the stand-in keeps no undo record, only the count of begin marks not yet ended.
    /// </summary>
    public partial class TransactionManager : ITransactionControl, ITransactionCollector
    {
        public int OpenMarks { get; private set; }

        public void AddBeginMark(CommandGranularity granularity, string description)
        {
            OpenMarks++;
        }

        public void AddEndMark(CommandGranularity granularity)
        {
            OpenMarks--;
        }
    }

    /// <summary>
    /// A container entity: Add creates an entity of the type and registers it under a new serial number.
    /// </summary>
    public partial class EntityContainerBase : SnapInTransact, IMemberManagement
    {
        private readonly List<uint> members = new List<uint>();

        internal IEnumerable<uint> MemberSerials
        {
            get { return members; }
        }

        public virtual ISnapIn Add(Type type)
        {
            SnapInTransact entity = OwnerProject.CreateEntity(type, this);
            members.Add(entity.SerialNumber);
            return entity;
        }

        public virtual void Remove(uint serialNumber)
        {
            if (members.Remove(serialNumber))
            {
                OwnerProject.Unregister(serialNumber);
            }
        }

        public bool Contains(uint serialNumber)
        {
            return members.Contains(serialNumber);
        }

        public int Count
        {
            get { return members.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return members.Select(s => OwnerProject.Lookup(s)).Where(e => e != null).ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// The drawing's entity set.
    /// </summary>
    public partial class WorldView : EntityContainerBase
    {
        private readonly CoordinateDefinition coordinateDefinition = new CoordinateDefinition();

        public object CoordinateSystemDefinition
        {
            get { return coordinateDefinition; }
        }

        /// <summary>
        /// Formats stations and distances as text.
        /// </summary>
        public partial class CoordinateDefinition
        {
            public string FormatStation(double station, Brimeto.Vce.Alignment.ProfileView profileView)
            {
                return new Station().Format(station);
            }

            public string FormatXDistance(double distance)
            {
                return distance.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    public partial class LayerCollection : EntityContainerBase
    {
        /// <summary>
        /// The layer of this name (case ignored), or null.
        /// </summary>
        public Layer GetLayer(string name)
        {
            foreach (object item in this)
            {
                Layer layer = item as Layer;
                if (layer != null && string.Equals(layer.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return layer;
                }
            }
            return null;
        }
    }

    public partial class Layer : SnapInTransact
    {
        public string Name { get; set; }

        public System.Drawing.Color DefaultColor { get; set; }

        public int LineWeight { get; set; }

        public uint LineStyle { get; set; }

        public bool Locked { get; set; }

        public bool Frozen { get; set; }

        /// <summary>
        /// The name with the characters AutoCAD refuses in layer names replaced by '_'.
        /// </summary>
        public static string GetValidAcadLayerName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "0";
            }
            char[] chars = name.Trim().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if ("<>/\\\":;?*|,=`".IndexOf(chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }
    }

    public partial class LineStyleCollection : EntityContainerBase
    {
    }

    public partial class LineStyle : SnapInTransact
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A list of entities built from serial numbers.
    /// </summary>
    public partial class TransientSelection : ICollectionOfEntities, IDisposable
    {
        private readonly List<uint> serials = new List<uint>();
        private Project project;

        public static TransientSelection NewSelection(Project project)
        {
            return new TransientSelection { project = project };
        }

        public void Add(uint serialNumber)
        {
            serials.Add(serialNumber);
        }

        public int Count
        {
            get { return serials.Count; }
        }

        public void CopyTo(ISnapIn[] array, int index)
        {
            Entities().CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return Entities().GetEnumerator();
        }

        public void Dispose()
        {
        }

        private List<ISnapIn> Entities()
        {
            return serials.Select(s => project.Lookup(s)).Where(e => e != null).ToList();
        }
    }

    /// <summary>
    /// A list of entities.
    /// </summary>
    public partial class SelectionCollection : ICollectionOfEntities
    {
        private readonly List<ISnapIn> entities;

        public SelectionCollection(List<ISnapIn> entities)
        {
            this.entities = entities;
        }

        public int Count
        {
            get { return entities.Count; }
        }

        public void CopyTo(ISnapIn[] array, int index)
        {
            entities.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return entities.GetEnumerator();
        }
    }
}
