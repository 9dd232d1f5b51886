/*
 * Missing-match handlers for a project copy. Each returns false when the source entity is not its
 * kind; otherwise it settles the match through args and returns true. Target concordance entry 1
 * is taken as the target project.
 */
using System;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Data.VCL
{
  public static partial class ProjectCopierCallbacks
  {
    private static bool TryMatchSectionBoundary(IMissingMatchDelegateArgs args)
    {
      if(!(args.SourceEntity is SectionBoundaryContainer))
        return false;

      Project proj = args.TargetConcordance[1] as Project;
      args.AssignMatch(SectionBoundaryContainer.ProvideSectionBoundaryContainer(proj));
      return true;
    }

    private static bool TryMatchLineStyle(IMissingMatchDelegateArgs args)
    {
      LineStyle lineStyle = args.SourceEntity as LineStyle;
      if(lineStyle == null)
        return false;

      Project proj = (Project)args.TargetConcordance[1];
      foreach(ISnapIn s in proj.GetMemberContainer(MandatoryContainers.MASTER_LINE_STYLE_COLLECTION))
      {
        LineStyle masterLineStyle = s as LineStyle;
        // Names match case-insensitively, and the first master style found wins.
        if(masterLineStyle != null && string.Compare(masterLineStyle.Name, lineStyle.Name, true) == 0)
        {
          args.AssignMatch(masterLineStyle);
          return true;
        }
      }

      // No master style has that name, so duplication is scheduled instead, and the case still
      // counts as handled.
      args.ScheduleDuplication();
      return true;
    }
  }
}
