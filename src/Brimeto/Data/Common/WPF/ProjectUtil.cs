/*
 * Answers questions about the snap-ins in a project's BackgroundData mandatory container. Every
 * method enumerates that container cast to EntityContainerBase; the Has methods stop at the first
 * match, while the Get methods walk the whole container and collect matches in enumeration order.
 * Site-map and 3D linework validity is judged by MachineUtilities, the other checks by type alone.
 */
using System.Collections.Generic;
using Brimeto.Vce.Alignment;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Data.SCS;

namespace Brimeto.Data.Common.WPF
{
    public static class ProjectUtil
    {
        /// <param name="project">project</param>
        /// <returns>true if project has valid background data</returns>
        public static bool HasBackgroundData(Project project)
        {
            // True as soon as one entity passes the site-map check; an empty container gives
            // false.
            foreach (ISnapIn s in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
            {
                if (MachineUtilities.IsValidSiteMapEntity(s))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool HasProfileView(Project project)
        {
            foreach (ISnapIn s in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
            {
                if (s is ProfileView)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool HasSurfaces(Project project)
        {
            // Any Model3D counts as a surface, with no further validity check.
            foreach (ISnapIn s in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
            {
                if (s is Model3D)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool Has3dLinestring(Project project)
        {
            foreach (ISnapIn s in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
            {
                // Returns on the first entity that qualifies as valid 3D linework; false if none
                // do.
                if (MachineUtilities.IsValidLinework3dEntity(s))
                {
                    return true;
                }
            }
            return false;
        }

        public static List<Model3D> GetSurfaceList(Project project)
        {
            var list = new List<Model3D>();

            Model3D surface = null;
            foreach (ISnapIn s in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
            {
                // The as-cast yields null for other snap-in types, so only Model3D entities are
                // added; an empty list, never null, means no surfaces.
                surface = s as Model3D;
                if(surface != null)
                {
                    list.Add(surface);
                }
            }
            return list;
        }

        public static List<ProfileView> GetProfileViewList(Project project)
        {
            var list = new List<ProfileView>();

            ProfileView pView = null;
            foreach (ISnapIn s in (EntityContainerBase)project.GetMemberContainer(MandatoryContainers.BackgroundData))
            {
                // Same filtering as GetSurfaceList, so entries keep the container's order.
                pView = s as ProfileView;
                if (pView != null)
                {
                    list.Add(pView);
                }
            }
            return list;
        }
    }
}
