namespace Brimeto.Vce.Data.RXL
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Brimeto.Data.Interface;
    using Brimeto.Vce.Data.Import;
    using Brimeto.Vce.Data.RawData;
    using Brimeto.Vce.Units;
    using Brimeto.Vce.Interfaces.Client;
    using Brimeto.Vce.Units.Client;
    using RXLmporter;

    /// <summary>
    /// A class for importing RXL station equations.
    /// </summary>
    [RXLEntityImporterAttribute]
    [System.Runtime.InteropServices.GuidAttribute("362353FA-3043-4a82-B2BE-A506A88EABFB")]
    public class StationEquationImporter : RXLEntityImporter
    {
        /// <summary>
        /// Counts the number of station equations in the given file.
        /// </summary>
        /// <param name="root">The root element of the RXL file.</param>
        /// <returns>The number of station equations.</returns>
        public override int Count(XElement root)
        {
            // Names are matched by local name only, so any XML namespace is ignored, and only the
            // first StationEquations element is counted. Every child element counts, whatever its
            // name, so this matches the progress steps taken in Execute.
            if (root.Elements().Where(t => t.Name.LocalName == "StationEquations").FirstOrDefault() != null)
                {
                if (root.Elements().Where(t => t.Name.LocalName == "StationEquations").First().HasElements)
                {
                    return root.Elements().Where(t => t.Name.LocalName == "StationEquations").First().Elements().Count();
                }
                }

            return 0;
        }

        /// <summary>
        /// Executes the importer.
        /// </summary>
        /// <param name="root">The root element of the RXL file.</param>
        /// <param name="iProject">The project to add the horizontal alignment the client view to.</param>
        /// <param name="rawDataBlock">The block in the raw data file to add the horizontal alignment to.</param>
        /// <param name="settings">Settings that control the importer.</param>
        public override void Execute(XElement root, IProject iProject, RawDataBlock rawDataBlock, ImportInformation importInformation, RxlImportSettings settings)
        {
            base.Execute(root, iProject, rawDataBlock, importInformation, settings);
            // With nothing to import, no profile view is created.
            if (this.Count(root) == 0)
            {
                return;
            }

            // This must run before the loop, which appends to m_ProfileView.
            this.CreateProfileView(root, iProject, rawDataBlock);
            if (root.Elements().Where(t => t.Name.LocalName == "StationEquations").FirstOrDefault() != null)
                {
                if (root.Elements().Where(t => t.Name.LocalName == "StationEquations").First().HasElements)
                {
                    foreach (XElement element in root.Elements().Where(t => t.Name.LocalName == "StationEquations").First().Elements())
                    {
                        // These reset to NaN for each equation. A missing BackStation or
                        // AheadStation stays NaN and is still appended.
                        double backStation = double.NaN;
                        double aheadStation = double.NaN;

                        // This is called once per child, even an empty one, so the progress total
                        // agrees with Count.
                        this.IncrementProgress();
                        if (element.HasElements)
                        {
                            foreach (XElement child in element.Elements())
                            {
                                // If a tag repeats, its last occurrence wins.
                                if (child.Name.LocalName == "BackStation")
                                {
                                    backStation = this.ParseDouble(child.Value);
                                }

                                if (child.Name.LocalName == "AheadStation")
                                {
                                    aheadStation = this.ParseDouble(child.Value);
                                }
                            }
                        }

                        // Add the station equation that was extracted from the RXL.
                        this.m_ProfileView.HorizontalAlignment.StationTable.AppendStationEquation(backStation, aheadStation);
                    }
                }
            }
        }
    }
}
