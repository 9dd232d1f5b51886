/*
 * Duplicates the world view and plan set entities of a source project into a target project
 * through the target's IDuplicator. The constructor takes the source's Cis settings and reads the
 * target's project boundary. The Copy methods walk the source containers recursively and queue
 * each duplicatable entity whose site chain leads to a world view or plan set container. Execute
 * then performs the queued duplication once. LoadRelatedObjectsList must run after Execute,
 * because it reads the serials the duplicator produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Server;
using Brimeto.Vce.Data.Construction;
using Brimeto.Vce.Data.Construction.Settings;
using Brimeto.Vce.FeatureDefinitions;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.Core;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.PlanSet;
using Brimeto.Vce.Data.RawData;

namespace Brimeto.Vce.Data.VCL
{
    /// <summary>
    /// Copies entities from one project to another.
    /// This class does not take ownership of the toProject or fromProject references.
    /// </summary>
    public class ProjectCopier:IDisposable
    {
        public delegate void AddImportReportMessage(LogMessage.ReportMessageType mType, string msg, UInt32 serialNumber);

        public List<UInt32> RasterImageFiles = new List<UInt32>();

        private Project m_FromProject;
        private Project m_ToProject;
        private Project m_ProjectOpenedLocally;
        private IMemberManagement m_ToWorldView;
        private IMemberManagement m_ToLayerCollection;
        private IDuplicator m_ToDuplicator;
        private bool m_EntityQueued;
        private UInt32 m_ProjectBoundary;
        private bool m_ConvertedProjectBoundary;

        public ProjectCopier(Project fromProject, Project toProject, AddImportReportMessage addReportMessage)
        {
            m_EntityQueued = false;
            m_FromProject = fromProject;
            m_ToProject = toProject;

            m_ToWorldView = m_ToProject.GetMemberContainer(MandatoryContainers.WorldView);
            m_ToLayerCollection = m_ToProject.GetMemberContainer(MandatoryContainers.Layers);

			// Carry over the CIS settings
			ExternalServicesSettings theirExtSettings = ExternalServicesSettings.Get(m_FromProject);
			ExternalServicesSettings ourExtSettings = ExternalServicesSettings.Get(m_ToProject);

			if (ourExtSettings != null && theirExtSettings != null)
			{
				if (theirExtSettings.Cis != null)
				{
					// The source's Cis settings are taken when the target has none or an empty
					// ProjectID; when both have different IDs, a warning carrying the source
					// project's serial number is reported instead; matching IDs leave the target
					// unchanged.
					if (ourExtSettings.Cis == null || ourExtSettings.Cis.ProjectID == String.Empty)
					{
						ourExtSettings.Cis = theirExtSettings.Cis;
					}
					else if (ourExtSettings.Cis.ProjectID != theirExtSettings.Cis.ProjectID)
					{
						if (addReportMessage != null)
							addReportMessage(LogMessage.ReportMessageType.Warning, String.Format(Brimeto.Data.Interface.StrongTypedStringTable.CISProjectConflict, ourExtSettings.Cis.ProjectName, theirExtSettings.Cis.ProjectName), m_FromProject.SerialNumber);
					}
				}
			}

            m_ToDuplicator =  m_ToProject.CreateDuplicator();
            // Unresolved references found during duplication are passed to
            // ProjectCopierCallbacks.MissingMatchCallback.
            m_ToDuplicator.MissingMatchCallback = 
                new MissingMatchDelegate(ProjectCopierCallbacks.MissingMatchCallback);

            // This is read once, here; zero is treated by CheckProjectBoundary as "target has no
            // project boundary".
            m_ProjectBoundary = Boundary.GetProjectBoundary(m_ToProject);
            m_ConvertedProjectBoundary = false;
        }

        //IDisposable related
        protected virtual void Dispose(bool disposing)
        {
            // This really does nothing right now, but in case we need it in the future it's here.
            if (disposing && m_ProjectOpenedLocally != null)
            {
                TheServer.TheProjects.Close(m_ProjectOpenedLocally);
                m_ProjectOpenedLocally = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public bool Valid()
        {
            bool result;
            if ((m_FromProject == null) || m_FromProject.Empty)
                result = false;
            else if ((m_ToProject == null) || (m_ToWorldView == null) || (m_ToLayerCollection == null))
                result = false;
            else if (m_ToDuplicator == null)
                result = false;
            else
                result = true;

            return result;
        }

        public bool ConvertedProjectBoundary
        {
            get { return m_ConvertedProjectBoundary; }
        }

        // Returns the number of entities copied.
        public uint CopyWorldView()
        {
            uint numberEntities = 0;
            Int32 count = ((ICollection)m_FromProject.GetMemberContainer(MandatoryContainers.WorldView)).Count;

            // Only these top-level world view entities are boundary-checked; boundaries nested in
            // collections or in plan sets are copied with their type unchanged.
            foreach (ISnapIn ent in (IEnumerable)m_FromProject.GetMemberContainer(MandatoryContainers.WorldView))
            {
                // This runs before the copy, so a demoted boundary is duplicated as a standard
                // boundary.
                CheckProjectBoundary(ent);
                numberEntities += CopyEntity(ent, true);
            }

			return numberEntities;
        }

        // Returns the number of entities copied.
        public uint CopyPlanSets()
        {
            uint numberEntities = 0;
            PlanSetSheetViews planSetContainer = PlanSetSheetView.GetPlanSetContainer(m_FromProject);

			if (planSetContainer != null)
			{
				foreach (ISnapIn ps in planSetContainer)
				{
					numberEntities += CopyEntity(ps, true);
				}
			}
			return numberEntities;
        }

        // Returns the number of entities copied.
        public uint CopyCollection(ICollectionOfEntities entities, bool includeContainerObjects)
        {
            // Raw data blocks are never descended into, but CopyEntity may still duplicate the
            // block itself if it passes ValidateEntity.
            if (entities is RawDataBlock)
            {
                return 0;
            }

            uint numberEntities = 0;
            foreach (ISnapIn ent in (IEnumerable)entities)
            {
                numberEntities += CopyEntity(ent, includeContainerObjects);
            }
            return numberEntities;
        }

        // Returns the number of entities copied.
        private uint CopyEntity(ISnapIn entity, bool includeContainerObjects)
        {
            uint numberEntities = 0;
            //Recurse any collections that we might have.
            if (includeContainerObjects)
            {
                if (entity is ICollectionOfEntities)
                {
                    // Children are queued before their container. For example, a duplicatable
                    // world view collection holding two duplicatable entities returns 3.
                    numberEntities += CopyCollection(entity as ICollectionOfEntities, includeContainerObjects);
                }
            }

            IDuplicatable ent = ValidateEntity(entity);
            // Rejected entities still contribute any children counted above.
            if (ent == null) return numberEntities;

			m_ToDuplicator.Duplicate(ent);
			m_EntityQueued = true;
            ++numberEntities;
            return numberEntities;
        }

        internal static IDuplicatable ValidateEntity(ISnapIn entityToCopy)
        {
            IDuplicatable retval = entityToCopy as IDuplicatable;

            if (retval == null) return null;

            if (!IsInWorldViewOrPlanSet(entityToCopy as IProjectEntity))
                return null;

            return retval;
        }

        private static bool IsInWorldViewOrPlanSet(IProjectEntity entity)
        {
            if (entity == null) return false;

            object theSite = entity.GetSite();
            if (theSite is WorldView || theSite is PlanSetSheetViews)
                return true;

            // This walks up the site chain one level per call; a null site, or a site that is not
            // an IProjectEntity, ends the walk with false.
            return IsInWorldViewOrPlanSet(theSite as IProjectEntity);
        }

        //Makes a list of the new objects copied to the project
        //that also have representations to be graphically drawn.
        public void LoadRelatedObjectsList(RawDataBlock importedFile)
        {
            IConcordanceAccess concordance = m_ToProject.Concordance;

            foreach (uint sn in m_ToDuplicator.DuplicateSerials)
            {
                // Each serial is resolved in the target project, and only objects that implement
                // IRepresentGraphically are recorded.
                if (concordance.Lookup(sn) is IRepresentGraphically)
                {
                    importedFile.RelatedObjects.Add(sn);
                }
            }
        }

        public void Execute()
        {
            // The flag makes Execute a no-op when nothing was queued, and clearing it stops a
            // second call from executing again.
            if (m_EntityQueued)
            {
                m_ToDuplicator.Execute();
                m_EntityQueued = false;
            }
        }

        // When the target project already has a project boundary, an imported
        // project boundary is demoted to a standard boundary.
        private void CheckProjectBoundary(ISnapIn ent)
        {
            Boundary b = ent as Boundary;

            if (b == null) return;
            if (b.TypeBoundary != BoundaryType.ProjectEntity) return;

            if (m_ProjectBoundary == 0) return;
            // This changes the source entity itself, not a copy, so the source project's boundary
            // is demoted as well.
            b.TypeBoundary = BoundaryType.Standard;
            m_ConvertedProjectBoundary = true;
        }
    }
}
