namespace Brimeto.Vce.Data.LandXML
{
    using System.Xml.Linq;

    /// <summary>
    /// A feature block
    /// </summary>
    public class LandXmlAlignmentFeatureBlock : ILandXmlBlock
    {
        private XElement node;
        /// <summary>
        /// Starts false. SetProcessed is the only writer and never clears it, so the flag only
        /// moves one way.
        /// </summary>
        private bool isProcessed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandXmlAlignmentFeatureBlock"/> class.
        /// </summary>
        /// <param name="node">The data node of a feature</param>
        public LandXmlAlignmentFeatureBlock(XElement node)
        {
            // Kept as given without a null check; Node hands back this same reference.
            this.node = node;
        }

        /// <summary>
        /// Gets the data node of the feature
        /// </summary>
        public XElement Node
        {
            get
            {
                return this.node;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the data node is already processed
        /// </summary>
        public bool IsProcessed
        {
            get
            {
                return this.isProcessed;
            }
        }

        /// <summary>
        /// Set the node is already process
        /// </summary>
        public void SetProcessed()
        {
            this.isProcessed = true;
        }
    }
}
