/*
 * A grid linework file whose grid name is "TrimModel". It is always stored as one cell file named
 * after the current GridName plus ".g3d", so the indexed overload ignores both indexes.
 */
using System;

namespace SVxConverter.NFF
{
    public class TNFF3DGridLineworkFile : TNFFGridLineworkFile
    {
        protected TNFF3DGridLineworkFile(object AOwner) : base(AOwner)
        {
            this.GridName = "TrimModel";
        }

        public static TNFF3DGridLineworkFile Create(object AOwner)
        {
            return new TNFF3DGridLineworkFile(AOwner);
        }

        public override String GridCellFileName()
        {
            return this.GridName + ".g3d";
        }

        public override String GridCellFileName(int GridIndexX, int GridIndexY)
        {
            return this.GridCellFileName();
        }
    }
}
