// Stand-in for the host CAD framework (Brimeto.Vce.Core, .Transactions): the entity base, the
// project list with SaveAs, the extensibility attribute and the transaction scope (no undo engine).
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Interfaces.Core;

namespace Brimeto.Vce.Core
{
    /// <summary>
    /// Base of the attributes that mark extensions (entity importers).
    /// </summary>
    public partial class ExtensibilityAttribute : Attribute
    {
    }

    /// <summary>
    /// A transaction scope. The stand-in keeps no undo record, so commit and dispose do nothing.
    /// </summary>
    public partial class TransactMethodCall : IDisposable
    {
        public TransactMethodCall(ITransactionCollector collector)
        {
        }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The open projects of the server.
    /// </summary>
    public partial class Projects
    {
        private readonly List<Project> projects = new List<Project>();

        public Project Add()
        {
            Project project = new Project();
            lock (projects)
            {
                projects.Add(project);
            }
            return project;
        }

        public void Close(Project project)
        {
            lock (projects)
            {
                projects.Remove(project);
            }
        }

        public void CloseAll()
        {
            lock (projects)
            {
                projects.Clear();
            }
        }

        /// <summary>
        /// Writes the project as a VCL file (header line; the body is written by WriteBody where defined).
        /// </summary>
        public static void SaveAs(Project project, string fileName, bool overwrite)
        {
            if (File.Exists(fileName) && !overwrite)
            {
                throw new IOException("File exists: " + fileName);
            }
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                writer.Write("\f" + "Trimble VCL\n");
                WriteBody(project, writer);
            }
        }

        static partial void WriteBody(Project project, TextWriter writer);
    }
}

namespace Brimeto.Vce.Core.Transactions
{
    using Brimeto.Vce.Interfaces.SnapIn;

    /// <summary>
    /// Base of every stand-in entity: its serial number, the project that holds it and its container.
    /// </summary>
    public partial class SnapInTransact : ISnapIn, IProjectEntity
    {
        public uint SerialNumber { get; internal set; }

        internal Project OwnerProject { get; set; }

        internal EntityContainerBase Site { get; set; }

        public object GetSite()
        {
            return Site;
        }

        /// <summary>
        /// Called once the entity is registered in its project.
        /// </summary>
        protected internal virtual void OnCreated()
        {
        }

        internal virtual bool IsValidLinework3d
        {
            get { return false; }
        }

        internal virtual bool IsValidSiteMap
        {
            get { return false; }
        }
    }
}

namespace Brimeto.Vce.Core.Utilities
{
    // Holds the namespace, which LandXmlSurfaceBlock.cs imports; nothing of it is called.
    internal static partial class UtilitiesNamespace
    {
    }
}
