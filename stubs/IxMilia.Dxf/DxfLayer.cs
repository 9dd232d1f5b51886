// Stands in for IxMilia.Dxf (not served here): a LAYER table entry.
using System;

namespace IxMilia.Dxf
{
    /// <summary>
    /// A layer of the LAYER table: name (2), colour (62, negative when the layer is off) and line type (6).
    /// </summary>
    public class DxfLayer
    {
        public string Name { get; set; }
        public DxfColor Color { get; set; } = new DxfColor(7);
        public string LineTypeName { get; set; } = "CONTINUOUS";

        internal void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 2:
                    Name = pair.Value;
                    break;
                case 62:
                    Color = new DxfColor((short)Math.Abs(pair.Integer));
                    break;
                case 6:
                    LineTypeName = pair.Value;
                    break;
            }
        }
    }
}
