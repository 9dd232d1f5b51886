/*
 * Wraps the process-wide server singleton and holds one working project and its world view, which
 * callers reach through the properties. Initialize must run first: it binds the singleton,
 * registers the snap-in assemblies and adds a project. CloseAll drops the project reference and
 * closes every project on the server, after which RefreshProject adds a fresh one. Failures come
 * back as false rather than as exceptions.
 */
using System;
using Brimeto.Vce.Core;
using Brimeto.Vce.Core.Components;

namespace Brimeto.Data.Common
{
    public class VCLServer : IVclServer
    {
        private Project project;
        private WorldView worldView;

        public Project Project { get { return this.project; } }
        public WorldView WorldView { get { return this.worldView; } }
        public Server Server { get; private set; }

        /// <summary>
        /// Initialize the VCL components
        /// </summary>
        public bool Initialize()
        {
            try
            {
                // A non-null Server means a previous call succeeded, so repeat calls neither
                // re-register snap-ins nor add a second project.
                if (this.Server != null)
                {
                    return true;
                }

                this.Server = Server.TheServer;
                if (this.Server.NotInitialized)
                {
                    this.Server.Initialize();
                }

                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Coordinates");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.Construction");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.RawData");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Gem");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Alignment");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Collections");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Interfaces");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.ForeignCad");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Units");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Properties");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.GNSSData");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Reports");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Features");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.FeatureDefinitions");
                this.Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.SCS");

                Projects projects = this.Server.TheProjects;
                this.project = projects.Add();
                // The project's member container is cast to WorldView; if it is another type the
                // cast throws and the catch below returns false.
                this.worldView = (WorldView)this.project.GetMemberContainer();
                return true;
            }
            catch(Exception)
            {
                // Clearing Server lets a later Initialize call retry from the start instead of
                // taking the early return.
                this.Server = null;
                return false;
            }
        }

        public bool RefreshProject()
        {
            try
            {
                // Adds a project only when none is held, as after CloseAll; false means one
                // already existed or the add failed. Before Initialize succeeds Server is null, so
                // this throws and returns false.
                if (this.project == null)
                {
                    Projects projects = this.Server.TheProjects;
                    this.project = projects.Add();
                    this.worldView = (WorldView)this.project.GetMemberContainer();
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void CloseAll()
        {
            this.project = null;
            //  This is the equivalant of 'closing' the current project.
            Server.TheServer.TheProjects.CloseAll();
        }


    }
}
