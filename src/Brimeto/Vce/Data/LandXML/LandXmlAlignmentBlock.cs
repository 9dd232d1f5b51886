namespace Brimeto.Vce.Data.LandXML
{
    using System.Drawing;
    using System.Xml.Linq;

    /// <summary>
    /// An alignment block
    /// </summary>
    public class LandXmlAlignmentBlock : ILandXmlBlock
    {
        private XElement node;
        /// <summary>
        /// Starts false. SetProcessed is the only writer and never clears it, so a block can be
        /// marked processed once and never reset.
        /// </summary>
        private bool isProcessed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandXmlAlignmentBlock"/> class.
        /// </summary>
        /// <param name="node">The data node of alignment</param>
        /// <param name="layer">The default alignment layer</param>
        /// <param name="color">The default alignment color</param>
        /// <param name="lineStyleName">The default alignment line style name</param>
        /// <param name="lineWeight">The default alignment line weight</param>
        public LandXmlAlignmentBlock(XElement node, string layer, Color? color, string lineStyleName, int? lineWeight)
        {
            // Stored without a null check, so Node returns exactly what was passed, null included.
            this.node = node;
            // The defaults are set only here. The private setters keep them fixed after
            // construction, and a null color or line weight stays null.
            this.DefaultLayer = layer;
            this.DefaultColor = color;
            this.DefaultLineStyle = lineStyleName;
            this.DefaultLineWeight = lineWeight;
        }

        /// <summary>
        /// Gets a default layer
        /// </summary>
        public string DefaultLayer
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a default color
        /// </summary>
        public Color? DefaultColor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a default line style
        /// </summary>
        public string DefaultLineStyle
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a default line weight
        /// </summary>
        public int? DefaultLineWeight
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data node of alignment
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
