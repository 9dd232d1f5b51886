// Stands in for IxMilia.Dxf (not served here): a BLOCK definition of the BLOCKS section.
using System.Collections.Generic;
using IxMilia.Dxf.Entities;

namespace IxMilia.Dxf.Blocks
{
    /// <summary>
    /// A block definition: its layer (8) and the entities up to ENDBLK.
    /// </summary>
    public class DxfBlock
    {
        public string Layer { get; set; } = "0";
        public IList<DxfEntity> Entities { get; } = new List<DxfEntity>();
    }
}
