// Stand-in for the host CAD framework (Brimeto.Vce.Interfaces.Core, .Interfaces.SnapIn,
// .Core.Components): the duplicator that copies entities of one project into another. Each scheduled
// entity is copied with its parts into the target's instance of its container; every object it refers
// to (its container, layer, line style, surface...) that has no match yet goes to the missing-match
// callback, which assigns a match or schedules the object's duplication.
using System.Collections.Generic;
using System.Linq;
using Brimeto.Vce.Core;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Interfaces.Core;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Interfaces.Core
{
    /// <summary>
    /// An entity the duplicator can copy.
    /// </summary>
    public partial interface IDuplicatable : ISnapIn
    {
    }

    /// <summary>
    /// An entity drawn in the views.
    /// </summary>
    public partial interface IRepresentGraphically
    {
    }

    public partial interface IConcordanceAccess
    {
        ISnapIn this[uint serialNumber] { get; }

        ISnapIn Lookup(uint serialNumber);
    }

    public delegate void MissingMatchDelegate(IMissingMatchDelegateArgs args);

    /// <summary>
    /// Copies entities into the project that created it.
    /// </summary>
    public partial interface IDuplicator
    {
        MissingMatchDelegate MissingMatchCallback { get; set; }

        /// <summary>
        /// The serial numbers of the copies made.
        /// </summary>
        IEnumerable<uint> DuplicateSerials { get; }

        void Duplicate(IDuplicatable entity);

        void Execute();
    }
}

namespace Brimeto.Vce.Interfaces.SnapIn
{
    /// <summary>
    /// An object referred to by a copied entity that has no match in the target project.
    /// </summary>
    public partial interface IMissingMatchDelegateArgs
    {
        ISnapIn SourceEntity { get; }

        IConcordanceAccess TargetConcordance { get; }

        ITransactionCollector TargetTransactionCollector { get; }

        /// <summary>
        /// Refers the copies to this object of the target project.
        /// </summary>
        void AssignMatch(object match);

        /// <summary>
        /// Copies the source object into the target project too.
        /// </summary>
        void ScheduleDuplication();

        /// <summary>
        /// The target serial number a source serial number is mapped to, or 0.
        /// </summary>
        uint GetMappedId(uint sourceSerialNumber);
    }
}

namespace Brimeto.Vce.Core.Transactions
{
    public partial class SnapInTransact : IDuplicatable
    {
    }
}

namespace Brimeto.Vce.Core.Components
{
    public partial class Project
    {
        public IDuplicator CreateDuplicator()
        {
            return new Duplicator(this);
        }
    }

    /// <summary>
    /// Copies scheduled entities into the target project (see the file comment).
    /// </summary>
    internal sealed partial class Duplicator : IDuplicator
    {
        private readonly Project target;
        private readonly List<SnapInTransact> scheduled = new List<SnapInTransact>();
        private readonly Dictionary<uint, SnapInTransact> copies = new Dictionary<uint, SnapInTransact>();
        private readonly Dictionary<uint, uint> matches = new Dictionary<uint, uint>();
        private Project source;

        internal Duplicator(Project target)
        {
            this.target = target;
        }

        public MissingMatchDelegate MissingMatchCallback { get; set; }

        public IEnumerable<uint> DuplicateSerials
        {
            get { return copies.Values.Select(c => c.SerialNumber).ToList(); }
        }

        public void Duplicate(IDuplicatable entity)
        {
            SnapInTransact e = (SnapInTransact)entity;
            source = e.OwnerProject;
            scheduled.Add(e);
        }

        /// <summary>
        /// Creates all scheduled copies first, so that they refer to each other, then sets their values.
        /// </summary>
        public void Execute()
        {
            List<VclRecord> records = new List<VclRecord>();
            foreach (SnapInTransact entity in scheduled.Where(e => !copies.ContainsKey(e.SerialNumber)).Distinct().ToList())
            {
                VclRecord record = CreateCopy(entity);
                if (record != null)
                {
                    records.Add(record);
                }
            }
            scheduled.Clear();
            foreach (VclRecord record in records)
            {
                record.Load(copies, Resolve);
            }
        }

        internal uint GetMappedId(uint sourceSerialNumber)
        {
            SnapInTransact copy;
            uint match;
            if (copies.TryGetValue(sourceSerialNumber, out copy))
            {
                return copy.SerialNumber;
            }
            return matches.TryGetValue(sourceSerialNumber, out match) ? match : 0;
        }

        /// <summary>
        /// Creates the copy (with its parts) in the target's match of the entity's container; null when the container has none.
        /// </summary>
        private VclRecord CreateCopy(SnapInTransact entity)
        {
            SnapInTransact site = target.Lookup(Resolve(entity.Site == null ? 0 : entity.Site.SerialNumber)) as SnapInTransact;
            if (site == null)
            {
                return null;
            }
            VclRecord record = VclRecord.Capture(entity);
            record.Create(site.CreateVclPart(entity.GetType()), copies);
            return record;
        }

        /// <summary>
        /// The target serial number for a source serial number: the copy's, the match's, or what the callback decides (0 if nothing).
        /// </summary>
        private uint Resolve(uint sourceSerialNumber)
        {
            uint mapped = GetMappedId(sourceSerialNumber);
            ISnapIn entity = source.Lookup(sourceSerialNumber);
            if (mapped != 0 || entity == null || MissingMatchCallback == null)
            {
                return mapped;
            }
            MissingMatchArgs args = new MissingMatchArgs(this, entity);
            MissingMatchCallback(args);
            if (args.Match != null)
            {
                matches[sourceSerialNumber] = args.Match.SerialNumber;
            }
            else if (args.Scheduled && entity is SnapInTransact)
            {
                VclRecord record = CreateCopy((SnapInTransact)entity);
                if (record != null)
                {
                    record.Load(copies, Resolve);
                }
            }
            return GetMappedId(sourceSerialNumber);
        }

        private sealed class MissingMatchArgs : IMissingMatchDelegateArgs
        {
            private readonly Duplicator duplicator;

            internal MissingMatchArgs(Duplicator duplicator, ISnapIn sourceEntity)
            {
                this.duplicator = duplicator;
                SourceEntity = sourceEntity;
            }

            internal ISnapIn Match { get; private set; }

            internal bool Scheduled { get; private set; }

            public ISnapIn SourceEntity { get; private set; }

            public IConcordanceAccess TargetConcordance
            {
                get { return duplicator.target.Concordance; }
            }

            public ITransactionCollector TargetTransactionCollector
            {
                get { return duplicator.target.TransactionCollector; }
            }

            public void AssignMatch(object match)
            {
                Match = match as ISnapIn;
            }

            public void ScheduleDuplication()
            {
                Scheduled = true;
            }

            public uint GetMappedId(uint sourceSerialNumber)
            {
                return duplicator.GetMappedId(sourceSerialNumber);
            }
        }
    }
}

namespace Brimeto.Vce.Alignment
{
    public partial class ProfileView : IRepresentGraphically
    {
    }
}

namespace Brimeto.Vce.Alignment.Linestring
{
    public partial class Linestring : IRepresentGraphically
    {
    }
}

namespace Brimeto.Vce.Gem
{
    public partial class Model3D : IRepresentGraphically
    {
    }
}

namespace Brimeto.Vce.ForeignCad
{
    public partial class ViewableEntity : IRepresentGraphically
    {
    }
}
