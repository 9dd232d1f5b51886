namespace Brimeto.Vce.Data.RXL
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Brimeto.Data.Interface;
    using Brimeto.Vce.Alignment;
    using Brimeto.Vce.Data.Import;
    using Brimeto.Vce.Data.RawData;
    using Brimeto.Vce.Geometry;
    using Brimeto.Vce.Interfaces.Client;
    using Brimeto.Vce.Units;
    using Brimeto.Vce.Units.Client;
    using RXLmporter;

    /// <summary>
    /// A class for importing RXL horizontal alignment data.
    /// </summary>
    [RXLEntityImporterAttribute]
    [System.Runtime.InteropServices.GuidAttribute("686E68D2-12FE-4c9b-884E-0C43C76688A7")]
    public class HorizontalAlignmentPIImporter : RXLEntityImporter
    {
        /// <summary>
        /// Initializes a new instance of the HorizontalAlignmentPIImporter class.
        /// </summary>
        public HorizontalAlignmentPIImporter()
        {
            // Plugins run in ascending rank and the base default is 100000, so this importer runs
            // ahead of any importer that keeps the default.
            this.Rank = 20;
        }

        /// <summary>
        /// Counts the number of horizontal alignment PI elements in the given file.
        /// </summary>
        /// <param name="root">The root element of the RXL file.</param>
        /// <returns>The number of horizontal alignment PI elements.</returns>
        public override int Count(XElement root)
        {
            // A HorizontalAlignment element with children takes precedence. The PI list is then
            // not counted, and Execute adds nothing.
            if (root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignment").FirstOrDefault() != null)
            {
                if (root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignment").First().HasElements)
                {
                    return 0;
                }
            }

            // Every child of HorizontalAlignmentPIs counts, StartPI included. This matches
            // Execute, which takes one progress step per child.
            if (root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").FirstOrDefault() != null)
                {
                if (root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").First().HasElements)
                {
                    return root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").First().Elements().Count();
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
            // The base call stores the settings and rejects a road scale factor other than 1.0
            // before anything is added to the project.
            base.Execute(root, iProject, rawDataBlock, importInformation, settings);
            if (this.Count(root) == 0)
            {
                return;
            }

            // The profile view is created only once per importer instance. Its alignment is built
            // from PIs, hence the reference-line geometry type.
            this.CreateProfileView(root, iProject, rawDataBlock);
            this.m_ProfileView.HorizontalAlignment.GeometryType = AlignmentGeometryType.ReferenceLine;

            if (root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").FirstOrDefault() != null)
                {
                if (root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").First().HasElements)
                {
                    // This default only serves as the out target. An unsupported spiral type
                    // aborts the whole import.
                    SpiralSubType spiralType = SpiralSubType.Revolute;
                    if (HorizontalAlignmentImporter.TryGetSpiralType(root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").FirstOrDefault(), out spiralType))
                    {
                        this.m_ProfileView.HorizontalAlignment.SpiralType = spiralType;
                    }
                    else
                    {
                        throw new ImportException(StringTable.RXLImporter_Error_UnsupportedSpiral);
                    }

                    // Children are applied in document order, so PIs are appended in the order
                    // they appear. Children other than StartPI and PI still advance progress.
                    foreach (XElement element in root.Elements().Where(t => t.Name.LocalName == "HorizontalAlignmentPIs").First().Elements())
                    {
                        this.IncrementProgress();

                        if (element.Name.LocalName == "StartPI")
                        {
                            this.AddStartPI(element, this.m_ProfileView);
                        }
                        else if (element.Name.LocalName == "PI")
                        {
                            this.AddPI(element, this.m_ProfileView, iProject);
                    }
                }
            }
        }
        }

        /// <summary>
        /// Add a starting position/PI to the profile view.
        /// </summary>
        /// <param name="element">The element to read the start position from.</param>
        /// <param name="profileView">The profile view to add the starting PI.</param>
        private void AddStartPI(XElement element, ProfileView profileView)
        {
            // Values absent from the element stay NaN and are stored as NaN. ParseDouble also
            // yields NaN for an empty value.
            double stationValue = double.NaN;
            double northValue = double.NaN;
            double eastValue = double.NaN;

            if (element.HasElements)
            {
                foreach (XElement child in element.Elements())
                {
                    if (child.Name.LocalName == "StartStation")
                    {
                        stationValue = this.ParseDouble(child.Value);
                    }
                    else if (child.Name.LocalName == "PICoordinate")
                    {
                        if (child.HasElements)
                        {
                            foreach (XElement v in child.Elements())
                            {
                                if (v.Name.LocalName == "North")
                                {
                                    northValue = this.ParseDouble(v.Value);
                                }

                                if (v.Name.LocalName == "East")
                                {
                                    eastValue = this.ParseDouble(v.Value);
                                }
                            }
                        }
                    }
                }
            }

            profileView.HorizontalAlignment.ReferenceStation = stationValue;
            // Point3D takes X as east and Y as north. A PI carries no elevation, so Z is fixed at
            // 0.
            profileView.HorizontalAlignment.ReferenceLocation = new Point3D(eastValue, northValue, 0);
        }

        /// <summary>
        /// Add a PI to the profile view.
        /// </summary>
        /// <param name="element">The element to read the PI geometry from.</param>
        /// <param name="profileView">The profile view to add the PI to.</param>
        private void AddPI(XElement element, ProfileView profileView, IProject iProject)
        {
            double northValue = double.NaN;
            double eastValue = double.NaN;
            // A missing or unrecognised CurveType leaves this empty, and no PI is appended for the
            // element.
            string type = string.Empty;

            double radius = double.NaN;
            double spiralInLength = double.NaN;
            double spiralOutLength = double.NaN;

            if (element.HasElements)
            {
                foreach (XElement child in element.Elements())
                {
                    if (child.Name.LocalName == "CurveType")
                    {
                        type = child.Value;
                    }
                    else if (child.Name.LocalName == "ArcRadius")
                    {
                        radius = this.ParseDouble(child.Value);
                    }
                    else if (child.Name.LocalName == "SpiralInLength")
                    {
                        spiralInLength = this.ParseDouble(child.Value);
                    }
                    else if (child.Name.LocalName == "SpiralOutLength")
                    {
                        spiralOutLength = this.ParseDouble(child.Value);
                    }
                    else if (child.Name.LocalName == "PICoordinate")
                    {
                        foreach (XElement v in child.Elements())
                        {
                            if (v.Name.LocalName == "North")
                            {
                                northValue = this.ParseDouble(v.Value);
                            }

                            if (v.Name.LocalName == "East")
                            {
                                eastValue = this.ParseDouble(v.Value);
                            }
                        }
                    }
                }
            }

            // Add the new PI into the horizontal alignment.
            Point3D coordinate = new Point3D(eastValue, northValue, 0);

            // A radius or spiral length not given in the element stays NaN and is passed on as
            // NaN.
            if (type == "Circular")
            {
                // Add the arc PI
                profileView.HorizontalAlignment.AppendPIArc(coordinate, radius);
            }

            // SpiralSpiral shares the spiral call, and the arc radius is passed for it as well.
            if (type == "SpiralArcSpiral" || type == "SpiralSpiral")
            {
                // Add the spiral PI.
                profileView.HorizontalAlignment.AppendPISpiral(coordinate, radius, spiralInLength, spiralOutLength);
            }
            else if (type == "PI")
            {
                // Add the line PI.
                profileView.HorizontalAlignment.AppendPI(coordinate);
            }
        }
    }
}
