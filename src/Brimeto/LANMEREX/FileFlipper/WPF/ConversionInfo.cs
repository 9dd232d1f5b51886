using Brimeto.Vce.Alignment;
using Brimeto.Vce.Gem;

namespace Brimeto.LANMEREX.FileFlipper.WPF
{
    /// <summary>
    /// What to export from an imported model
    /// </summary>
    public class ConversionInfo
    {
        /// <summary>
        /// Kind of design data to export.
        /// </summary>
        public DesignDataType ModelType { get; set; }

        /// <summary>
        /// Surface to export.
        /// </summary>
        public Model3D Surface { get; set; }

        /// <summary>
        /// Alignment to export.
        /// </summary>
        public ProfileView Alignment { get; set; }

        /// <summary>
        /// Export the background linework beside the design.
        /// </summary>
        public bool ExportBackgroundLinework { get; set; }
    }
}
