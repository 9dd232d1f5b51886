using System;
using System.IO;

namespace SVxConverter.NFF
{
    public class TNFFAvoidanceZoneFile : TNFFSiteBackgroundFile
    {
        internal override bool IsValidFileExtension(string pq)
        {
            if (base.IsValidFileExtension(pq))
            {
                pq = Path.ChangeExtension(pq, null);
                pq = Path.GetExtension(pq);

                return String.Compare(pq, ".AvZ", StringComparison.OrdinalIgnoreCase) == 0;
            }
            else
                return false;
        }
    }
}
