// Stand-in for the host CAD framework (Brimeto.Vce.Data.Interfaces, .Interfaces.SnapIn, .Core.Components):
// the import progress event, and adding an entity to a container by its class id, as the RXL
// importers do. Also holds the namespaces the RXL importers import without using anything of them.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Data.Interfaces
{
    /// <summary>
    /// Progress of an import, in percent.
    /// </summary>
    public partial class ProgressEventArgs : EventArgs
    {
        public int ProgressPercentage { get; set; }
    }

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}

namespace Brimeto.Vce.Interfaces.SnapIn
{
    public partial interface IMemberManagement
    {
        ISnapIn Add(Guid classId);
    }
}

namespace Brimeto.Vce.Core.Components
{
    public partial class EntityContainerBase
    {
        private static Dictionary<Guid, Type> entityTypes;

        /// <summary>
        /// Creates an entity of the host type with this class id (Type.GUID) and registers it.
        /// </summary>
        public ISnapIn Add(Guid classId)
        {
            if (entityTypes == null)
            {
                entityTypes = typeof(EntityContainerBase).Assembly.GetTypes().Where(t => typeof(ISnapIn).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                    .GroupBy(t => t.GUID).ToDictionary(g => g.Key, g => g.First());
            }
            return Add(entityTypes[classId]);
        }
    }
}

namespace Brimeto.Vce.Units.Client
{
    // Holds the namespace, which the RXL importers import; nothing of it is called.
    internal static partial class ClientNamespace
    {
    }
}

namespace Brimeto.Vce.Gem.CodeModules
{
    // Holds the namespace, which HorizontalAlignmentImporter.cs imports; nothing of it is called.
    internal static partial class CodeModulesNamespace
    {
    }
}
