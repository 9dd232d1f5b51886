/*
 * Wraps one XML element fixed at construction, plus a processed flag that starts false and, once
 * set, stays set.
 */
using System.Xml.Linq;

namespace Brimeto.Vce.Data.LandXML
{
    /// <summary>
    /// Single LandXml node in the LandXml import process.
    /// </summary>
    public abstract class LandXmlBlock : ILandXmlBlock
    {
        XElement node;
        bool isProcessed;

        public LandXmlBlock(XElement node)
        {
            this.node = node;
        }

        public XElement Node { get { return node; } }

        public void SetProcessed()
        {
            // No method here resets the flag, so marking a block processed is one-way.
            isProcessed = true;
        }
        public bool IsProcessed { get { return isProcessed; } }
    }
}
