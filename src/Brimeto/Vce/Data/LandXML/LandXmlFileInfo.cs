using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Brimeto.Data.Interface;
using Brimeto.Vce.Coordinates.CoordinateSystemDefinition;
using Brimeto.Vce.Data.Construction;
using Brimeto.Vce.Data.LandXML.CadastralSurvey;
using Brimeto.Vce.Data.RawData;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.Units;

namespace Brimeto.Vce.Data.LandXML
{
    /// <summary>
    /// Holds the blocks imported from one LandXML file, plus the file's root element, units,
    /// coordinate system and import options. Every item must implement ILandXmlBlock; Add enforces
    /// this.
    /// </summary>
    public class LandXmlFileInfo<T> : List<T>
    {
        readonly IProject project;
        readonly ImportInformation importInformation;
        readonly XElement landXmlNode;
        LinearType linearUnit;
        AngularType angularUnit;
        CSDefinition cSDefinition;
        bool cSDefinitionLoaded;
        RawDataBlock assoicatedRawDataBlock;
        ImportCrossSectOptions m_CrossSectOptions = ImportCrossSectOptions.StoredCrossSection;
        ImportSurfaceExplodeOptions explodeOption;
        bool checkForHolesInSurface = true;
        bool isInfraModel;
        bool isLinzLandonline;
        bool set2DPointsToSeaLevel;

        /// <param name="fileName">The name of the LandXML file to import</param>
        /// <param name="iProject">The project to store the LandXML objects in</param>
        public LandXmlFileInfo(string fileName, IProject iProject, ImportInformation importInformation)
        {
            // Save the project object - don't need to hold onto the fileName
            project = iProject;
            this.importInformation = importInformation;

            // Need the root XML element and does not depend on the CoordinateSystemDefinitionItem
            XDocument landXmlDocument = XDocument.Load(fileName, LoadOptions.SetBaseUri);
            // SetBaseUri keeps the source path on the root element, so FileName can recover it
            // without storing the name.
            landXmlNode = landXmlDocument.Root;

            // Matched on the root's default namespace, ignoring case.
            isInfraModel = landXmlNode.GetDefaultNamespace().NamespaceName.ToLower().Contains("inframodel");


            var coordinateSystemNode = LandXmlEntityImporter.SelectSingleNode(landXmlNode, "CoordinateSystem");
            var fileLocationAttribute = (coordinateSystemNode != null) ? coordinateSystemNode.Attribute("fileLocation") : null;
            // Only the CoordinateSystem fileLocation attribute is checked. This flag also gates
            // ReadCsDefinition, so files without it never get a coordinate system.
            isLinzLandonline = ((fileLocationAttribute != null) && (fileLocationAttribute.Value != null) && fileLocationAttribute.Value.Contains("www.linz.govt.nz"));
            set2DPointsToSeaLevel = isLinzLandonline; // By default we set the 2D points to sea level (zero height) if the source is LINZ Landonline
        }

        public string FileName
        {
            get { return new Uri(landXmlNode.BaseUri).LocalPath; }
        }

        public IProject Project { get { return project; } }
        public ImportInformation ImportInformation { get { return importInformation; } }
        public XElement LandXmlNode { get { return landXmlNode; } }
        public ImportSurfaceExplodeOptions ExplodeOption { get { return explodeOption; } set { explodeOption = value; } }
        public ImportCrossSectOptions CrossSectOptions { get { return m_CrossSectOptions; } set { m_CrossSectOptions = value; } }
        public bool CheckForHolesInSurface { get { return checkForHolesInSurface; } set { checkForHolesInSurface = value; } }

        /// <summary>
        /// Returns true if the XML has a namespace containing 'InfraModel' (the road drawing standard in Finland)
        /// </summary>
        public bool IsInfraModel { get { return isInfraModel; } }

        public bool IsLinzLandonline { get { return isLinzLandonline; } }

        /// <summary>
        /// The unit used in the linear calculations of this file.
        /// If this unit is not read from the file  it will default to the current project unit.
        /// </summary>
        public LinearType LinearUnit
        {
            get
            {
                // LTUnknown means "not yet resolved". The file's own unit wins, and the project
                // display unit is only the fallback.
                if (linearUnit == LinearType.LTUnknown)
                {
                    // First try to figure out which uits it's supposed to be in.
                    linearUnit = ReadLinearUnit();

                    // if that did not help we reach into the Project (Session-state).
                    if (linearUnit == LinearType.LTUnknown)
                        linearUnit = Project.Units.Linear.DisplayType;
                }

                return linearUnit;
            }
        }

        public double DiameterTolerance
        {
            get { return 1e-4; } // Allow error between stated diameter and actual from x + y coordiantes - was 1e-6 which caused problems with real data.
        }

        public double ThicknessTolerance
        {
            get { return 1e-4; } // Allow error between stated thickness and actual from x + y + z coordiantes - was 1e-6 which caused problems with real data.
        }

        /// <summary>
        /// The unit used in the angualr calculations of this file.
        /// If this unit is not read from the file, it will default to the current project unit.
        /// </summary>
        public AngularType AngularUnit
        {
            get
            {
                if (angularUnit == AngularType.ATUnknown)
                {
                    // First try to figure out which units.
                    angularUnit = ReadAngularUnit();

                    // if that did not help we reach into the Project (Session-state).
                    if (angularUnit == AngularType.ATUnknown) angularUnit = Project.Units.Angular.DisplayType;
                }

                return angularUnit;
            }
        }

        public CSDefinition CSDefinition
        {
            get 
            { 
                // The flag, not a null check, marks the read as done. A null result is cached too,
                // so the file is not searched again and the fatal message is not logged twice.
                if (!cSDefinitionLoaded)
                {
                    cSDefinition = ReadCsDefinition();
                    cSDefinitionLoaded = true;
                }
                return cSDefinition; 
            }
        }

        public RawDataBlock AssociatedRawDataBlock { get { return assoicatedRawDataBlock; } internal set { assoicatedRawDataBlock = value; } }
        
        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="block">
        /// The item to be added to the end of the List.
        /// </param>
        public new void Add(T block)
        {
            // This Add hides List<T>.Add rather than overriding it. Calls through a List<T>, IList
            // or ICollection<T> reference skip these checks.
            if (!(block is ILandXmlBlock))
            {
                throw new ArgumentException("The item should be a ILandXmlBlock");
            }
            if ((block as ILandXmlBlock).Node == null)
            {
                throw new ArgumentNullException("Cannot handle null nodes");
            }
            // Duplicates are dropped silently, using Equals. Contains is a linear scan, so each
            // Add costs O(n).
            if (Contains(block))
            {
                return;
            }
            base.Add(block);
        }

        /// <summary>
        /// linearUnitName lets the same lookup read another attribute of the unit element. The
        /// default reads the linear unit.
        /// </summary>
        LinearType ReadLinearUnit(string linearUnitName = "linearUnit")
        {
            var unitsNode = LandXmlEntityImporter.SelectSingleNode(LandXmlNode, "Units");
            if (unitsNode == null)
                return LinearType.LTUnknown;

            // When both Metric and Imperial are present, Metric is used. A missing Units, unit
            // element or attribute gives LTUnknown.
            var unitElement = LandXmlEntityImporter.SelectSingleNode(unitsNode, "Metric") ??
                              LandXmlEntityImporter.SelectSingleNode(unitsNode, "Imperial");

            if (unitElement == null)
                return LinearType.LTUnknown;

            XAttribute unitAttribute = unitElement.Attribute(linearUnitName);
            if (unitAttribute == null)
                return LinearType.LTUnknown;

            // http://www.landxml.org/schema/LandXML-1.2/Enumerations.xsd
            switch (unitAttribute.Value)
            {
                // Values must match the schema spelling exactly, including case. Anything else
                // becomes LTUnknown and the project unit is used.
                case "millimeter":
                    return LinearType.LTMillimeter;
                case "centimeter":
                    return LinearType.LTCentimeter;
                case "meter":
                    return LinearType.LTMeter;
                case "kilometer":
                    return LinearType.LTKilometer;
                case "foot":
                    return LinearType.LTInternationalFoot;
                case "USSurveyFoot":
                    return LinearType.LTUSSurveyFoot;
                case "inch":
                    return LinearType.LTInch;
                case "mile":
                    return LinearType.LTMile;
                default:
                    return LinearType.LTUnknown;
            }
        }

        AngularType ReadAngularUnit()
        {
            var unitsNode = LandXmlEntityImporter.SelectSingleNode(LandXmlNode, "Units");
            if (unitsNode == null)
                return AngularType.ATUnknown;

            var unitElement = LandXmlEntityImporter.SelectSingleNode(unitsNode, "Metric") ??
                              LandXmlEntityImporter.SelectSingleNode(unitsNode, "Imperial");

            if (unitElement == null)
                return AngularType.ATUnknown;

            var unitAttribute = unitElement.Attribute("angularUnit");
            if (unitAttribute == null)
                return AngularType.ATUnknown;

            switch (unitAttribute.Value)
            {
                // http://www.landxml.org/schema/LandXML-1.2/Enumerations.xsd
                case "radians":
                    return AngularType.ATRadians;
                case "grads":
                    // Grads and gons are the same unit, 400 per full circle.
                    return AngularType.ATGons;
                case "decimal degrees":
                    return AngularType.ATDecimalDegree;
                case "decimal dd.mm.ss":
                    return AngularType.ATDMS;
                default:
                    return AngularType.ATUnknown;
            }
        }

        CSDefinition ReadCsDefinition()
        {
            if (!IsLinzLandonline)
                return null;

            var coordinateSystemNode = LandXmlEntityImporter.SelectSingleNode(LandXmlNode, "CoordinateSystem");
            if (coordinateSystemNode == null)
                return null;

            var nameAttribute = coordinateSystemNode.Attribute("name");
            if (nameAttribute == null)
                return null;

            var name = nameAttribute.Value;

            var coordinateSystemDefinition = CadastralSurveyLandXmlCoordinateSystem.ConvertLandXmlCSDToCSD(name);
            // An unrecognised name is reported as fatal but still returns null. Callers must
            // handle a null CSDefinition.
            if (coordinateSystemDefinition == null)
            {
                string message = string.Format(AssemblyContext.GetResourceString("LandXml.Report.ImportFileCoordinateSystemNotSupported"), name);
                importInformation.AddMessage(LogMessage.ReportMessageType.Fatal, message, 0);
            }

            return coordinateSystemDefinition;
        }
    }
}
