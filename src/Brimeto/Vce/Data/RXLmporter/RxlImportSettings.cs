using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Data.RXLmporter
{
    /// <summary>
    /// The settings every RXL entity importer receives.
    /// </summary>
    public class RxlImportSettings
    {
        /// <summary>
        /// Serial number of the surface side slopes target; 0 to use a temporary surface.
        /// </summary>
        public uint Surface { get; set; }

        /// <summary>
        /// The project imported into.
        /// </summary>
        public IProject project { get; set; }
    }
}
