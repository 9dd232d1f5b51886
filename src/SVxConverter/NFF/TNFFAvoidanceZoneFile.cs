/*
 * Accepts a file name only if the base site-background check passes and the extension before the
 * last one is ".AvZ" in any case, as in "Zone.AvZ.ext".
 */
using System;
using System.IO;

namespace SVxConverter.NFF
{
    public class TNFFAvoidanceZoneFile : TNFFSiteBackgroundFile
    {
        internal override bool IsValidFileExtension(string AFileName)
        {
            if (base.IsValidFileExtension(AFileName))
            {
                AFileName = Path.ChangeExtension(AFileName, null);
                AFileName = Path.GetExtension(AFileName);

                return String.Compare(AFileName, ".AvZ", StringComparison.OrdinalIgnoreCase) == 0;
            }
            else
                return false;
        }
    }
}
