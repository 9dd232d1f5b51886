// Stands in for IxMilia.Dxf (not served here): the HEADER variables DxfToSnapIn reads.
using System.IO;

namespace IxMilia.Dxf
{
    /// <summary>
    /// The HEADER section; only $DIMSCALE is kept.
    /// </summary>
    public class DxfHeader
    {
        public double DimensioningScaleFactor { get; set; } = 1.0;

        /// <summary>
        /// Only $DIMSCALE is kept here; the real DxfHeader reads every header variable.
        /// </summary>
        internal void Read(DxfCodePairReader reader)
        {
            string variable = null;
            while (true)
            {
                var pair = reader.Next();
                if (pair.Code == 0)
                {
                    if (pair.Value != "ENDSEC")
                        throw new InvalidDataException(string.Format("DXF line {0}: '{1}' inside the HEADER section.", pair.Line, pair.Value));
                    reader.SkipObject();
                    return;
                }
                if (pair.Code == 9)
                    variable = pair.Value.Trim();
                else if (variable == "$DIMSCALE" && pair.Code == 40)
                    DimensioningScaleFactor = pair.Number;
            }
        }
    }
}
