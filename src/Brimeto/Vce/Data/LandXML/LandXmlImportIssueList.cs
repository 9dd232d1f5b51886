/*
 * An ArrayList that accepts only LandXML import issues and counts them by resolved state.
 */
using System;
using System.Collections;

namespace Brimeto.Vce.Data.LandXML
{
    public class LandXmlImportIssueList : ArrayList
    {
        public override int Add(object issue)
        {
            // Rejecting other types keeps the issue casts in the counting methods valid for items
            // added through Add.
            if (!(issue is ILandXmlImportIssue))
                throw new ArgumentException("The object must be a ILandXmlImportIssue");

            return base.Add(issue);
        }

        int NumberOfIssues()
        {
            return Count;
        }

        int NumberOfUnresolvedIssues()
        {
            int unres = 0;

            foreach (var item in this)
            {
                if (!((ILandXmlImportIssue)item).IsResolved)
                    unres++;
            }

            return unres;
        }

        int NumberOfResolvedIssues()
        {
            // Resolved is derived as total minus unresolved, so 5 issues with 2 unresolved give 3.
            return NumberOfIssues() - NumberOfUnresolvedIssues();
        }
    }
}
