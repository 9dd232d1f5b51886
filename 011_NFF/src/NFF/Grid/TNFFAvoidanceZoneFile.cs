using System;
using System.IO;

namespace SVxConverter.NFF
{
    public class TNFFAvoidanceZoneFile : TNFFSiteBackgroundFile
    {
        internal override bool r(string pq)
        {
            if (base.r(pq))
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
