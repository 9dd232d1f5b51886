namespace Brimeto.Vce.Data.LandXML
{
    using System;
    using System.Linq;
    using System.Globalization;
    using System.Xml.Linq;
    using System.Text;
    using Brimeto.Data.Interface;
    using Brimeto.Vce.Core;
    using Brimeto.Vce.Coordinates.CoordinateSystemDefinition;
    using Brimeto.Vce.Core.Components;
    using Brimeto.Vce.Geometry;
    using Brimeto.Vce.Interfaces;
    using Brimeto.Vce.Interfaces.Client;
    using Brimeto.Vce.Interfaces.Units;
    using System.Collections.Generic;

    /// <summary>
    /// An importer of entities
    /// </summary>
    public abstract class LandXmlEntityImporter : ILandXmlEntityImporter
    {
        /// <summary>
        /// Max number of messages presented to the user.
        /// </summary>
        public static int kMessageMaxNumber = 50;

        /// <summary>
        /// Potential character used to separate doubles in text
        /// </summary>
        private static char[] kSpaceDelimiter = " \t\n\r".ToCharArray();
        /// <summary>
        /// This is a shared scratch buffer for SanitizeDoubleString. It is cleared before each use,
        /// so its content is never meaningful between calls.
        /// </summary>
        private static StringBuilder sb = new StringBuilder();

       /// <summary>
        /// The direction of a deflection
        /// </summary>
        public enum DeflectionDir : byte
        {
            /// <summary>
            /// Toward Left
            /// </summary>
            Left,

            /// <summary>
            /// Toward Right
            /// </summary>
            Right
        }

        /// <summary>
        /// A text and a serial number
        /// </summary>
        protected struct MessageAndID
        {
            /// <summary>
            /// The text part
            /// </summary>
            public string Text;

            /// <summary>
            /// The serial number part
            /// </summary>
            public uint SerialNumber;

            /// <summary>
            /// Initializes a new instance of the <see cref="MessageAndID"/> struct.
            /// </summary>
            /// <param name="text">Text of the message</param>
            /// <param name="serialNumber">The element serialnumber</param>
            public MessageAndID(string text, uint serialNumber)
            {
                Text = text;
                SerialNumber = serialNumber;
            }
        }

        // ---------------------------------------------------------------------------
        // LandXmlReadingException
        // ---------------------------------------------------------------------------
        #region LandXmlReadingException

        /// <summary>
        /// Exception returned in case of broken LandXML format
        /// </summary>
        public class LandXmlReadingException : ApplicationException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlReadingException"/> class.
            /// </summary>
            public LandXmlReadingException()
                : base("Invalid LandXML format")
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlReadingException"/> class.
            /// </summary>
            /// <param name="s">Description of the Exception</param>
            public LandXmlReadingException(string s)
                : base(s)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlReadingException"/> class.
            /// </summary>
            /// <param name="s">Description of the Exception</param>
            /// <param name="e">An associated Exception</param>
            public LandXmlReadingException(string s, Exception e)
                : base(s, e)
            {
            }
        }
        #endregion

        #region LandXmlAttributeReadingException

        /// <summary>
        /// Exception returned in case of broken LandXML format
        /// </summary>
        public class LandXmlAttributeReadingException : LandXmlReadingException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlAttributeReadingException"/> class.
            /// </summary>
            /// <param name="attributeName">The name of the erroneous LandXML attribute</param>
            /// <param name="attributeValue">The value of the erroneous LandXML attribute</param>
            public LandXmlAttributeReadingException(string attributeName, string attributeValue)
                : base("Invalid LandXML format")
            {
                // AttributeValue is null when the attribute was missing from the node.
                this.AttributeName = attributeName;
                this.AttributeValue = attributeValue;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlAttributeReadingException"/> class.
            /// </summary>
            /// <param name="attributeName">The name of the erroneous LandXML attribute</param>
            /// <param name="attributeValue">The value of the erroneous LandXML attribute</param>
            /// <param name="s">Description of the Exception</param>
            public LandXmlAttributeReadingException(string attributeName, string attributeValue, string s)
                : base(s)
            {
                this.AttributeName = attributeName;
                this.AttributeValue = attributeValue;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlAttributeReadingException"/> class.
            /// </summary>
            /// <param name="attributeName">The name of the erroneous LandXML attribute</param>
            /// <param name="attributeValue">The value of the erroneous LandXML attribute</param>
            /// <param name="s">Description of the Exception</param>
            /// <param name="e">An associated Exception</param>
            public LandXmlAttributeReadingException(string attributeName, string attributeValue, string s, Exception e)
                : base(s, e)
            {
                this.AttributeName = attributeName;
                this.AttributeValue = attributeValue;
            }

            /// <summary>
            /// Gets or sets the name of the erroneous LandXML attribute
            /// </summary>
            public string AttributeName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the value of the erroneous LandXML attribute
            /// </summary>
            public string AttributeValue
            {
                get;
                set;
            }
        }
        #endregion

        // ---------------------------------------------------------------------------
        // LandXmlConstructionException
        // ---------------------------------------------------------------------------
        #region LandXmlConstructionException

        /// <summary>
        /// Exception returned in case of construction errors
        /// </summary>
        public class LandXmlConstructionException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlConstructionException"/> class.
            /// </summary>
            public LandXmlConstructionException()
                : base("Invalid Surface Geometry")
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlConstructionException"/> class.
            /// </summary>
            /// <param name="s">Description of the Exception</param>
            public LandXmlConstructionException(string s)
                : base(s)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="LandXmlConstructionException"/> class.
            /// </summary>
            /// <param name="s">Description of the Exception</param>
            /// <param name="e">An associated Exception</param>
            public LandXmlConstructionException(string s, Exception e)
                : base(s, e)
            {
            }
        }
        #endregion

        /// <summary>
        /// A function to convert a string to a value
        /// </summary>
        /// <param name="value">The string to convert</param>
        /// <returns>The value obtained</returns>
        private delegate object ConvertValueFromString(string value);

        /// <summary>
        /// Pre-process the landXml data to analyze its content
        /// </summary>
        /// <param name="preProcImport">The analysis interface</param>
        public abstract void PreProcess(LandXmlPreProcessedImport preProcImport);

        /// <summary>
        /// Process the landXml data
        /// </summary>
        /// <param name="fileInfo">The information about the imported file</param>
        /// <returns>The information about what was processed</returns>
        public abstract LandXmlProcessedInfo Process(LandXmlFileInfo<ILandXmlBlock> fileInfo);

        /// <summary>
        /// Gets a value indicating whether the importer should run after coordinate conversion
        /// </summary>
        public virtual bool ProcessAfterRawData
        {
            // Importers run before coordinate conversion unless an override returns true.
            get { return false; }
        }

        /// <summary>
        /// Select children node of a specific name
        /// </summary>
        /// <param name="sourceNode">The parent node</param>
        /// <param name="localName">Name of the children</param>
        /// <returns>Found nodes</returns>
        public static List<XElement> SelectNodes(XElement sourceNode, string localName)
        {
            // A null parent yields null rather than an empty list, so callers must test for both.
            if (null == sourceNode)
            {
                return null;
            }

            List<XElement> nodes = new List<XElement>();

            XElement pNode = sourceNode.Elements().FirstOrDefault();
            while (pNode != null)
            {
                if (pNode.Name.LocalName == localName)
                {
                    nodes.Add(pNode);
                }

                pNode = pNode.ElementsAfterSelf().FirstOrDefault();
            }

            return nodes;
        }

        /// <summary>
        /// Select children node of a specific name, starting after the first child
        /// </summary>
        /// <param name="sourceNode">The parent node</param>
        /// <param name="localName">Name of the children</param>
        /// <returns>Found nodes</returns>
        public static List<XElement> SelectFeatureNodes(XElement sourceNode, string localName)
        {
            if (null == sourceNode)
            {
                return null;
            }

            List<XElement> nodes = new List<XElement>();

            XNode pNode = sourceNode.FirstNode;
            // FirstNode may be any node type, and the scan starts at the first element after it.
            // This means a first child that is itself an element is never returned. For
            // <X><F/><F/></X> only the second F is found, while a leading text or comment node
            // leaves the first element in the result.
            XElement pNodeElement = pNode != null ? pNode.ElementsAfterSelf().FirstOrDefault() : null;

            while (pNodeElement != null)
            {
                if (pNodeElement.Name.LocalName == localName)
                {
                    nodes.Add(pNodeElement);
                }

                pNodeElement = pNodeElement.ElementsAfterSelf().FirstOrDefault();
            }

            return nodes;
        }

        /// <summary>
        /// Determine if the given node has a child node of given name
        /// </summary>
        /// <param name="sourceNode">The parent node</param>
        /// <param name="localName">Name of the children</param>
        /// <returns>Whether the child was found</returns>
        public static bool HasNodes(XElement sourceNode, string localName)
        {
            if (sourceNode == null)
            {
                return false;
            }

            XElement pNode = sourceNode.Elements().FirstOrDefault();
            while (pNode != null)
            {
                if (pNode.Name.LocalName == localName)
                {
                    return true;
                }

                pNode = pNode.ElementsAfterSelf().FirstOrDefault();
            }

            return false;
        }

        /// <summary>
        /// Select children node of a specific name
        /// </summary>
        /// <param name="sourceNode">The parent node</param>
        /// <param name="localName">Name of the children</param>
        /// <returns>Found node</returns>
        public static XElement SelectSingleNode(XElement sourceNode, string localName)
        {
            XElement pNode = (sourceNode == null) ? null : sourceNode.Elements().FirstOrDefault();
            while (pNode != null)
            {
                if (pNode.Name.LocalName == localName)
                {
                    // Only the first child with this local name is ever considered. It counts as
                    // present when it has child elements, any attribute, or non-empty text.
                    if (pNode.HasElements || (pNode.Attributes().Count() > 0))
                    {
                        return pNode;
                    }
                    else if (!pNode.HasElements && !pNode.HasAttributes && !string.IsNullOrEmpty(pNode.Value))
                    {
                        return pNode;
                    }

                    // An empty first match such as <Start/> is reported as absent. Later siblings
                    // with the same name are not examined.
                    return null;
                }

                pNode = pNode.ElementsAfterSelf().FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Read a text attribute
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="textCode">Name of the attribute</param>
        /// <param name="isRequired">Attribute required</param>
        /// <returns>The value read</returns>
        public static string ReadTextAttribute(XElement node, string textCode, bool isRequired)
        {
            // Because the identity converter is used, an empty attribute still returns "" when
            // required; only a missing attribute fails.
            return (string)ReadAttribute(node, textCode, isRequired, delegate(string value) { return value; });
        }

        /// <summary>
        /// Make a message by formatting a resource string
        /// </summary>
        /// <param name="e">An exception</param>
        /// <param name="defaultResourceMessage">Resource text if no message specified</param>
        /// <param name="resourceMessage">Resource text to use</param>
        /// <param name="values">Values to use in formatting</param>
        /// <returns>A formatted string</returns>
        public static string FormatExceptionMessage(LandXmlReadingException e, string defaultResourceMessage, string resourceMessage, params object[] values)
        {
            // A null resourceMessage falls back to the default text. The values must match the
            // placeholders, or string.Format throws.
            resourceMessage = (resourceMessage == null) ? defaultResourceMessage : resourceMessage;
            string s = string.Format(resourceMessage, values);

            // Only the attribute variant carries a name and value to append; a null exception just
            // skips this step.
            if (e is LandXmlAttributeReadingException)
            {
                // add invalid XML information
                LandXmlAttributeReadingException attributeException = (LandXmlAttributeReadingException)e;
                s += " " + string.Format(AssemblyContext.GetResourceString("LandXml.Import.InvalidAttribute"), attributeException.AttributeName, attributeException.AttributeValue);
            }

            return s;
        }

        /// <summary>
        /// Read the layer id, with layer creation if needed
        /// </summary>
        /// <param name="layerName">Layer name</param>
        /// <param name="project">Project root</param>
        /// <returns>layer id</returns>
        /// <remarks>Layer creation algo is a copy of DrawingVertex method</remarks>
        public static uint GetLayerID(string layerName, Project project)
        {
            // The project must expose a LayerCollection under MandatoryContainers.Layers;
            // otherwise the next line dereferences null.
            LayerCollection layerContainer = project.GetMemberContainer(MandatoryContainers.Layers) as LayerCollection;
            Layer layer = layerContainer.GetLayer(layerName);
            if (layer == null)
            {
                layer = (Layer)layerContainer.Add(typeof(Layer));
                // The stored name goes through GetValidAcadLayerName, so it can differ from the
                // requested layerName.
                layer.Name = Layer.GetValidAcadLayerName(layerName);
                layer.DefaultColor = System.Drawing.Color.White;
                layer.LineStyle = 7;
                layer.Locked = false;
                layer.Frozen = false;
            }

            // This is the serial number of either the existing layer or the one just created.
            return layer.SerialNumber;
        }

        /// <summary>
        /// Reads the specified XML attribute.
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="attribute">Attribute name</param>
        /// <param name="attValue">Attribute value</param>
        /// <param name="value">Value attribute</param>
        /// <returns>Returns true if the attribute was found</returns>
        public bool GetAttribute(XElement node, string attribute, out string attValue, out string value)
        {
            attValue = null;
            value = null;

            // The attribute named "value" is always captured as well, whatever name is requested.
            for (int i = 0; i < node.Attributes().Count(); i++)
            {
                if (node.Attributes().ToList()[i].Name == attribute)
                {
                    attValue = node.Attributes().ToList()[i].Value;
                }

                if (node.Attributes().ToList()[i].Name == "value")
                {
                    value = node.Attributes().ToList()[i].Value;
                }
            }

            // The result depends only on the requested attribute; value may be set even when this
            // returns false.
            return attValue != null;
        }

        /// <summary>
        /// Read a 2DPointList
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="landXmlUnit">LandXMl distance unit</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <param name="isRequired">Whether the point is required</param>
        /// <returns>Read points</returns>
        public Point3D[] ReadPntList2D(XElement node, LinearType landXmlUnit, IUnits projectUnits, bool isRequired)
        {
            return this.ReadPntList2D(node, null, landXmlUnit, null, projectUnits, isRequired);
        }

        /// <summary>
        /// Read a 2DPointList, transform the coordinates from the LandXML CS to the project CS if needed
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="landXmlCS">The CS definition of LandXML</param>
        /// <param name="landXmlUnit">LandXML distance unit</param>
        /// <param name="projectCS">The CS definition of the project</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <param name="isRequired">Whether the point is required</param>
        /// <returns>Read points</returns>
        public Point3D[] ReadPntList2D(XElement node, CSDefinition landXmlCS, LinearType landXmlUnit, CSDefinition projectCS, IUnits projectUnits, bool isRequired)
        {
            XElement pNode = SelectSingleNode(node, "PntList2D");
            // A required but missing node is passed on as null, and ReadPntList2DNode then throws
            // LandXmlReadingException.
            if (null == pNode && !isRequired)
            {
                return null;
            }

            return this.ReadPntList2DNode(pNode, landXmlCS, landXmlUnit, projectCS, projectUnits, isRequired);
        }

        /// <summary>
        /// Read a 2DPointList from a 2D point list node
        /// </summary>
        /// <param name="node">The 2D point list node</param>
        /// <param name="landXmlUnit">LandXML distance unit</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <param name="isRequired">Whether the point is required</param>
        /// <returns>Read points</returns>
        public Point3D[] ReadPntList2DNode(XElement node, LinearType landXmlUnit, IUnits projectUnits, bool isRequired)
        {
            return this.ReadPntList2DNode(node, null, landXmlUnit, null, projectUnits, isRequired);
        }

        /// <summary>
        /// Read a 2DPointList from a 2D point list node, transform the coordinates from the LandXML CS to the project CS if needed
        /// </summary>
        /// <param name="node">The 2D point list node</param>
        /// <param name="landXmlCS">The CS definition of LandXML</param>
        /// <param name="landXmlUnit">LandXML distance unit</param>
        /// <param name="projectCS">The CS definition of the project</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <param name="isRequired">Whether the point is required</param>
        /// <returns>Read points</returns>
        public Point3D[] ReadPntList2DNode(XElement node, CSDefinition landXmlCS, LinearType landXmlUnit, CSDefinition projectCS, IUnits projectUnits, bool isRequired)
        {
            try
            {
                // read text in node
                string[] coordArray = node.Value.Trim().Split(kSpaceDelimiter, StringSplitOptions.RemoveEmptyEntries);
                // Integer division drops an unpaired trailing value. For example, 5 values give 2
                // points and the fifth value is ignored.
                int ptNumber = coordArray.Length / 2;
                Point3D[] points = new Point3D[ptNumber];
                for (int i = 0; i < ptNumber; i++)
                {
                    // LandXML lists northing before easting, so the first value of each pair goes
                    // to y. The 2D overloads leave z as NaN.
                    double y = DoubleParse(coordArray[2 * i]);
                    double x = DoubleParse(coordArray[(2 * i) + 1]);
                    double z = double.NaN;

                    this.TransformCoordinates(landXmlCS, landXmlUnit, projectCS, projectUnits, ref x, ref y, ref z);

                    points[i].X = x;
                    points[i].Y = y;
                    points[i].Z = z;
                }

                return points;
            }
            catch (LandXmlReadingException)
            {
                // not catch if this exception
                throw;
            }
            catch
            {
                throw new LandXmlReadingException();
            }
        }

        /// <summary>
        /// Read a 3DPointList
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="landXmlUnit">LandXMl distance unit</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <param name="throwException">Whether the point is required</param>
        /// <returns>Read points</returns>
        protected Point3D[] ReadPntList3D(XElement node, LinearType landXmlUnit, IUnits projectUnits, bool throwException)
        {
            return this.ReadPntList3D(node, null, landXmlUnit, null, projectUnits, throwException);
        }

        /// <summary>
        /// Read a 3DPointList, transform the coordinates from the LandXML CS to the project CS if needed
        /// </summary>
        /// <param name="node">The 3d point list node</param>
        /// <param name="landXmlCS">The CS definition of LandXML</param>
        /// <param name="landXmlUnit">LandXML distance unit</param>
        /// <param name="projectCS">The CS definition of the project</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <param name="throwException">Whether the point is required</param>
        /// <returns>Read points</returns>
        protected Point3D[] ReadPntList3D(XElement node, CSDefinition landXmlCS, LinearType landXmlUnit, CSDefinition projectCS, IUnits projectUnits, bool throwException)
        {
            try
            {
                XElement pNode = SelectSingleNode(node, "PntList3D");
                if (null == pNode && !throwException)
                {
                    return null;
                }

                return this.Read3DPointArray(pNode, landXmlCS, landXmlUnit, projectCS, projectUnits);
            }
            catch
            {
                // Every exception, including a LandXmlReadingException from the reader with its
                // message, is replaced by a plain LandXmlReadingException. A required but missing
                // node arrives here as a null node.
                throw new LandXmlReadingException();
            }
        }

        /// <summary>
        /// Read a 3D point array from node
        /// </summary>
        /// <param name="node">The node containing the 3D point list</param>
        /// <param name="landXmlUnit">LandXML distance unit</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <returns>Read points</returns>
        protected Point3D[] Read3DPointArray(XElement node, LinearType landXmlUnit, IUnits projectUnits)
        {
            return this.Read3DPointArray(node, null, landXmlUnit, null, projectUnits);
        }

        /// <summary>
        /// Read a 3D point array from node, transform the coordinates from the LandXML CS to the project CS if needed
        /// </summary>
        /// <param name="node">The node containing the 3D point list</param>
        /// <param name="landXmlCS">The CS definition of LandXML</param>
        /// <param name="landXmlUnit">LandXML distance unit</param>
        /// <param name="projectCS">The CS definition of the project</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <returns>Read points</returns>
        protected Point3D[] Read3DPointArray(XElement node, CSDefinition landXmlCS, LinearType landXmlUnit, CSDefinition projectCS, IUnits projectUnits)
        {
            try
            {
                // read text in node
                string[] coordArray = node.Value.Trim().Split(kSpaceDelimiter, StringSplitOptions.RemoveEmptyEntries);
                // Values are read in triples, and a partial triple at the end is ignored. For
                // example, 7 values give 2 points.
                int npts = coordArray.Length / 3;

                // parse text
                Point3D[] points = new Point3D[npts];

                // NOTE: point ID ignored
                for (int i = 0; i < npts; i++)
                {
                    double y = DoubleParse(coordArray[3 * i]);
                    double x = DoubleParse(coordArray[(3 * i) + 1]);
                    double z = DoubleParse(coordArray[(3 * i) + 2]);

                    this.TransformCoordinates(landXmlCS, landXmlUnit, projectCS, projectUnits, ref x, ref y, ref z);

                    points[i].X = x;
                    points[i].Y = y;
                    points[i].Z = z;
                }

                return points;
            }
            catch (LandXmlReadingException)
            {
                // not catch if this exception
                throw;
            }
            catch
            {
                throw new LandXmlReadingException();
            }
        }

        /// <summary>
        /// Read coordinates from "Start", "Center" or "End" node
        /// </summary>
        /// <param name="node">Father node</param>
        /// <param name="pointCode">Name of the point</param>
        /// <param name="landXmlUnit">Unit of landXml</param>
        /// <param name="projectUnits">Unit of the project</param>
        /// <param name="coord1">First ordinate</param>
        /// <param name="coord2">Second ordinate</param>
        /// <param name="coord3">Third ordinate</param>
        /// <param name="cogoRef">The cogo reference of the point</param>
        /// <param name="isRequired">Whether this point is required or not</param>
        /// <returns>Number of coordinates read</returns>
        protected int ReadCoordinates(XElement node, string pointCode, LinearType landXmlUnit, IUnits projectUnits, out double coord1, out double coord2, out double coord3, ref string cogoRef, bool isRequired)
        {
            return this.ReadCoordinates(node, pointCode, null, landXmlUnit, null, projectUnits, out coord1, out coord2, out coord3, ref cogoRef, isRequired);
        }

        /// <summary>
        /// Read coordinates from "Start", "Center" or "End" node, transform the coordinates from the LandXML CS to the project CS if needed
        /// </summary>
        /// <param name="node">Father node</param>
        /// <param name="pointCode">Name of the point</param>
        /// <param name="fileInfo">Fileinfo from importer</param>
        /// <param name="landXmlUnit">Unit of landXml</param>
        /// <param name="project">The current project</param>
        /// <param name="projectUnits">Unit of the project</param>
        /// <param name="coord1">First ordinate</param>
        /// <param name="coord2">Second ordinate</param>
        /// <param name="coord3">Third ordinate</param>
        /// <param name="cogoRef">A string</param>
        /// <param name="isRequired">Whether this point is required or not</param>
        /// <returns>Number of coordinates read</returns>
        protected int ReadCoordinates(XElement node, string pointCode, LandXmlFileInfo<ILandXmlBlock> fileInfo, LinearType landXmlUnit, Project project, IUnits projectUnits, out double coord1, out double coord2, out double coord3, ref string cogoRef, bool isRequired)
        {
            // look for end node
            XElement pNode = SelectSingleNode(node, pointCode);

            // get coords
            coord1 = double.NaN;
            coord2 = double.NaN;
            coord3 = double.NaN;

            // A missing optional point returns 0 with all three ordinates NaN.
            if (null == pNode && !isRequired)
            {
                // not required so do not check
                coord1 = double.NaN;
                coord2 = double.NaN;
                coord3 = double.NaN;

                return 0;
            }

            // A required point that is missing reaches the raw reader as a null node and makes it
            // throw.
            return this.ReadCoordinates(pNode, fileInfo, landXmlUnit, project, projectUnits, out coord1, out coord2, out coord3, ref cogoRef);
        }

        /// <summary>
        /// Read coordinates from a XElement
        /// </summary>
        /// <param name="ptNode">The node containing a point</param>
        /// <param name="landXmlUnit">Unit of landXml</param>
        /// <param name="projectUnits">Unit of the project</param>
        /// <param name="coord1">First ordinate</param>
        /// <param name="coord2">Second ordinate</param>
        /// <param name="coord3">Third ordinate</param>
        /// <param name="cogoRef">The cogo reference of the point</param>
        /// <returns>Number of coordinates read</returns>
        protected int ReadCoordinates(XElement ptNode, LinearType landXmlUnit, IUnits projectUnits, out double coord1, out double coord2, out double coord3, ref string cogoRef)
        {
            return this.ReadCoordinates(ptNode, null, landXmlUnit, null, projectUnits, out coord1, out coord2, out coord3, ref cogoRef);
        }

        /// <summary>
        /// Read coordinates from a XElement, transform the coordinates from the LandXML CS to the project CS if needed
        /// </summary>
        /// <param name="ptNode">The node containing a point</param>
        /// <param name="fileInfo">Fileinfo from importer</param>
        /// <param name="landXmlUnit">Unit of landXml</param>
        /// <param name="theProject">The current project</param>
        /// <param name="projectUnits">Unit of the project</param>
        /// <param name="coord1">First ordinate</param>
        /// <param name="coord2">Second ordinate</param>
        /// <param name="coord3">Third ordinate</param>
        /// <param name="cogoRef">A cogo reference string</param>
        /// <returns>Number of coordinates read</returns>
        protected int ReadCoordinates(XElement ptNode, LandXmlFileInfo<ILandXmlBlock> fileInfo, LinearType landXmlUnit, Project theProject, IUnits projectUnits, out double coord1, out double coord2, out double coord3, ref string cogoRef)
        {
            CSDefinition landXmlCS = null;
            CSDefinition projectCS = null;

            if (null != fileInfo)
            {
                landXmlCS = fileInfo.CSDefinition;
            }

            if (null != theProject)
            {
                // The project CS comes from its CSD container; without a project, no CS transform
                // is done.
                projectCS = CSDContainer.ProvideCSDContainer(theProject).CSD;
            }

            int ptsCount = this.ReadRawCoordinates(ptNode, out coord1, out coord2, out coord3, ref cogoRef);

            if (!this.TransformCoordinates(landXmlCS, landXmlUnit, projectCS, projectUnits, ref coord1, ref coord2, ref coord3))
            {
                // When the coordinate-system transform fails, the call reports 0 coordinates even
                // though values were read.
                return 0;
            } 
            
            // The result is 2 or 3, or 0 when only a pntRef was present.
            return ptsCount;
        }

        /// <summary>
        /// Read an array of indexes
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="indexArray">The read indexes</param>
        protected void ReadIndexes(XElement node, int[] indexArray)
        {
            try
            {
                // split text in array of string
                string[] indexStrings = node.Value.Trim().Split(LandXmlEntityImporter.kSpaceDelimiter, System.StringSplitOptions.RemoveEmptyEntries);

                // match with history pattern
                for (int i = 0; i < indexStrings.Length; i++)
                {
                    // indexArray must hold at least as many slots as there are values; an overflow
                    // becomes a LandXmlReadingException. With fewer values, the remaining slots
                    // keep their previous contents.
                    indexArray[i] = int.Parse(indexStrings[i]);
                }
            }
            catch
            {
                throw new LandXmlReadingException(); // parsing error
            }
        }

        /// <summary>
        /// Read the radius attribute and convert in the good project unit
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="radiusCode">Name of the radius</param>
        /// <param name="landXmlUnit">The unit used in the LandXML file</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <returns>Radius read</returns>
        protected double ReadRadiusAttribute(XElement node, string radiusCode, LinearType landXmlUnit, IUnits projectUnits)
        {
            try
            {
                string radius = node.Attribute(radiusCode).Value;
                // "INF", in any case, marks a straight and skips numeric parsing.
                if (string.Compare(radius, "INF", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return double.PositiveInfinity;
                }

                if (landXmlUnit == LinearType.NotSet)
                {
                    // With no file unit, the parsed value is returned as is. Its sign is kept, and
                    // the straight thresholds below are not applied.
                    return this.DoubleParse(radius);
                }
                else
                {
                    double value = this.DoubleParse(radius);

                    // too large radius is a straight
                    if (Math.Abs(value) > 1.0e30)
                    {
                        // Values above 1e30 are treated as infinite before conversion, so the
                        // conversion never handles such magnitudes.
                        return double.PositiveInfinity;
                    }

                    // The sign is dropped; curve direction is read separately through
                    // ReadDirectionAttribute. For example, "-250" in meters gives 250.
                    double valconv = Math.Abs(projectUnits.Linear.Convert(landXmlUnit, value, LinearType.Meter));

                    // too small radius is a straight
                    if (valconv < 0.0001)
                    {
                        // A converted radius under 0.1 mm is treated as a straight. For example,
                        // 0.0002 feet is about 0.00006 m and therefore becomes infinite.
                        return double.PositiveInfinity;
                    }

                    return valconv;
                }
            }
            catch (LandXmlReadingException)
            {
                // not catch if this exception
                throw;
            }
            catch
            {
                // A missing attribute surfaces here as a null dereference and is reported as a
                // format error.
                throw new LandXmlReadingException();
            }
        }

        /// <summary>
        /// Read Spiral's Subtype
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="spiralTypeCode">The name of the attribute</param>
        /// <param name="subType">Read Subtype</param>
        /// <returns>True if the read subtype is a valid one</returns>
        protected bool ReadSpiralTypeAttribute(XElement node, string spiralTypeCode, out SpiralSubType subType)
        {
            subType = SpiralSubType.NotSet;

            try
            {
                string sType = node.Attribute(spiralTypeCode).Value;
                if (string.Compare(sType, "clothoid", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Clothoid is accepted with the subtype left at NotSet, so after a true result
                    // NotSet means clothoid.
                    return true;
                }
                else if (string.Compare(sType, "cubic", StringComparison.OrdinalIgnoreCase) == 0
                      || string.Compare(sType, "japaneseCubic", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // "cubic" and "japaneseCubic" both map to the same subtype.
                    subType = SpiralSubType.JapaneseCubic;
                    return true;
                }
                else if (string.Compare(sType, "bloss", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    subType = SpiralSubType.Blosscurve;
                    return true;
                }
                else if (string.Compare(sType, "cubicParabola", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    subType = SpiralSubType.CubicParabola;
                    return true;
                }
                else if (string.Compare(sType, "railroad", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    subType = SpiralSubType.ShapingSpiral;
                    return true;
                }
                else
                {
                    // other types are not recognized
                    return false;
                }
            }
            catch
            {
                // Only a missing attribute or a null node reaches this point. An unknown type name
                // returns false without throwing.
                throw new LandXmlReadingException();
            }
        }

        /// <summary>
        /// Read Curve's direction
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="directionCode">The attribute name</param>
        /// <returns>The Direction of the curve</returns>
        protected DeflectionDir ReadDirectionAttribute(XElement node, string directionCode)
        {
            try
            {
                // This only checks that the attribute exists, so that a missing one becomes a
                // LandXmlReadingException instead of a null dereference in the switch.
                string dir = node.Attribute(directionCode).Value;
            }
            catch
            {
                throw new LandXmlReadingException();
            }

            // if some invalid value, construction fails
            switch (node.Attribute(directionCode).Value)
            {
                // The match is case-sensitive: "cw" is a right-hand deflection, "ccw" a left-hand
                // one.
                case "cw":
                    return DeflectionDir.Right;
                case "ccw":
                    return DeflectionDir.Left;
            }

            // Any other text, including different casing, is rejected.
            throw new LandXmlReadingException();
        }

        /// <summary>
        /// Read the angle attribute and convert in the good project unit
        /// </summary>
        /// <param name="node">The father node</param>
        /// <param name="angleCode">Name of the angle</param>
        /// <param name="landXmlUnit">The unit used in the LandXML file</param>
        /// <param name="projectUnits">Unit configuration of the project</param>
        /// <returns>angle read</returns>
        protected double ReadAngleAttribute(XElement node, string angleCode, AngularType landXmlUnit, IUnits projectUnits)
        {
            try
            {
                double value = this.DoubleParse(node.Attribute(angleCode).Value);
                if (landXmlUnit == AngularType.NotSet)
                {
                    // With no file unit, the value is returned unconverted.
                    return value;
                }
                else
                {
                    // With a file unit set, angles are returned in radians.
                    return projectUnits.Angular.Convert(landXmlUnit, value, AngularType.Radian);
                }
            }
            catch (LandXmlReadingException)
            {
                // not catch if this exception
                throw;
            }
            catch
            {
                throw new LandXmlReadingException();
            }
        }

        /// <summary>
        /// Reads curve crvType attribute
        /// </summary>
        /// <param name="node">The father node</param>
        /// <returns>True if the curve is a chord</returns>
        /// <remarks>
        /// default is "arc"
        /// </remarks>
        protected bool ReadCurveCrvTypeAttribute(XElement node)
        {
            string crvType = null;
            try
            {
                crvType = node.Attribute("crvType").Value;
            }
            catch
            {
                // A missing crvType attribute, or a null node, means the default "arc".
                return false;
            }

            // Only "chord", compared without regard to case, gives true; every other value counts
            // as an arc.
            return string.Compare(crvType, "chord", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Reads the desired value
        /// </summary>
        /// <param name="node">Node containing the value</param>
        /// <param name="attributeName">Name of the attribute</param>
        /// <param name="value">Value read</param>
        /// <returns>True if the value is found</returns>
        protected bool TryReadValue(XElement node, string attributeName, out string value)
        {
            // When the attribute is absent, the output is an empty string rather than null, and
            // EvaluateLength treats it as not found.
            value = string.Empty;

            try
            {
                XAttribute attrib = node.Attribute(attributeName);
                if (null != attrib)
                {
                    value = attrib.Value;
                    return true;
                }
            }
            catch (Exception)
            {
                // A null node lands here and is reported as not found.
                return false;
            }

            return false;
        }

        /// <summary>
        /// Reads the length attribute
        /// </summary>
        /// <param name="node">Node containing the length</param>
        /// <param name="distanceCode">Name of the distance attribute</param>
        /// <param name="landXmlUnit">LandXML unit configuration</param>
        /// <param name="projectUnits">Project unit configuration</param>
        /// <param name="defaultValue">Value returned if the attribute not found or malformed</param>
        /// <returns>Distance read</returns>
        protected double ReadLengthAttribute(XElement node, string distanceCode, LinearType landXmlUnit, IUnits projectUnits, double defaultValue)
        {
            string distance;
            // The found flag is not needed, because EvaluateLength treats the empty string from a
            // missing attribute as malformed and falls back to the default.
            this.TryReadValue(node, distanceCode, out distance);

            bool found;
            return this.EvaluateLength(distance, landXmlUnit, projectUnits, defaultValue, out found);
        }

        /// <summary>
        /// Reads the length attribute
        /// </summary>
        /// <param name="node">Node containing the length</param>
        /// <param name="distanceCode">Name of the distance attribute</param>
        /// <param name="landXmlUnit">LandXML unit configuration</param>
        /// <param name="projectUnits">Project unit configuration</param>
        /// <param name="defaultValue">Value returned if the attribute not found or malformed</param>
        /// <param name="exists">True if found</param>
        /// <returns>Distance read</returns>
        protected double ReadLengthAttribute(XElement node, string distanceCode, LinearType landXmlUnit, IUnits projectUnits, double defaultValue, out bool exists)
        {
            string distance;
            this.TryReadValue(node, distanceCode, out distance);
            return this.EvaluateLength(distance, landXmlUnit, projectUnits, defaultValue, out exists);
        }

        private static object ReadAttribute(XElement node, string textCode, bool isRequired, ConvertValueFromString converter)
        {
            // s is declared outside the try so that the catch can report the raw text, which is
            // null when the attribute was missing.
            string s = null;

            // read attribute
            try
            {
                XAttribute attribute = node.Attribute(textCode);
                s = (attribute == null) ? null : attribute.Value;

                if ((s == null) && isRequired)
                {
                    // This throw only routes the case to the catch, where the attribute name and
                    // value are attached.
                    throw new Exception();
                }

                // A converter returning null for a required attribute is treated like a missing
                // attribute.
                object result = (s == null) ? null : converter(s);

                if (result == null && isRequired)
                {
                    throw new Exception();
                }

                return result;
            }
            catch
            {
                // Every failure, including a null node or an exception from the converter, becomes
                // a LandXmlAttributeReadingException, even when isRequired is false.
                throw new LandXmlAttributeReadingException(textCode, s);
            }
        }

        private double EvaluateLength(string distance, LinearType landXmlUnit, IUnits projectUnits, double defaultValue, out bool found)
        {
            // A malformed attribute must be handled as a non-existing attribute
            try
            {
                double length;
                // Invariant parsing accepts "NaN", so the NaN test is needed to treat such text as
                // a missing length rather than a read value.
                if (this.TryDoubleParse(distance, out length) && !double.IsNaN(length))
                {
                    found = true;
                    if (landXmlUnit == LinearType.NotSet)
                    {
                        return length;
                    }
                    else
                    {
                        return projectUnits.Linear.Convert(landXmlUnit, length, LinearType.Meter);
                    }
                }
            }
            catch
            {
            }

            found = false;
            
            // When the file has no linear unit, the default is returned untouched, just as a read
            // value would be.
            if (landXmlUnit == LinearType.NotSet)
            {
                return defaultValue;
            }

            // A default below 0.0001 is treated as zero and returned without unit conversion. For
            // example, a default of 0 stays 0 whatever the file unit is.
            if (Math.Abs(defaultValue) < 0.0001)
            {
                return defaultValue;
            }

            // Otherwise the default is given in the file unit and goes through the same conversion
            // to LinearType.Meter as a value read from the file.
            return projectUnits.Linear.Convert(landXmlUnit, defaultValue, LinearType.Meter);
         }

        private int ReadRawCoordinates(XElement node, out double coord1, out double coord2, out double coord3, ref string cogoRef)
        {
            // cogoRef acts as a switch. A non-null value on entry asks for the pntRef attribute to
            // be read, and it is then replaced by that attribute's text, or by null if the
            // attribute is absent. With the switch on, a null node makes ReadTextAttribute throw
            // LandXmlAttributeReadingException here.
            if (cogoRef != null)
            {
                // check if pntRef is present
                cogoRef = ReadTextAttribute(node, "pntRef", false);
            }

            // An empty element or a missing node carries no coordinates. This is accepted only
            // when pntRef was found above.
            if ((node == null) || (node.Value.Length == 0))
            {
                // Point must exist
                coord1 = double.NaN;
                coord2 = double.NaN;
                coord3 = double.NaN;

                // with cogoPntRef != null, point can be optional
                if (cogoRef != null)
                {
                    // Zero coordinates read; all three outputs are NaN and the caller resolves the
                    // point through cogoRef.
                    return 0;
                }

                // Without a pntRef, an empty or missing point is a format error.
                throw new LandXmlReadingException();
            }
            else
            {
                // split node coordinates in array of double coordinates
                string[] coordArray = node.Value.Trim().Split(kSpaceDelimiter, StringSplitOptions.RemoveEmptyEntries);

                // 2D point is a valid case
                switch (coordArray.Length)
                {
                    // Two values form a valid 2D point; the third ordinate is NaN and the returned
                    // count tells callers it is 2D.
                    case 2:
                        coord1 = DoubleParse(coordArray[0]);
                        coord2 = DoubleParse(coordArray[1]);
                        coord3 = double.NaN;
                        return 2;
                    case 3:
                        coord1 = DoubleParse(coordArray[0]);
                        coord2 = DoubleParse(coordArray[1]);
                        coord3 = DoubleParse(coordArray[2]);
                        return 3;
                }

                // Any other number of values, such as 1 or 4, is rejected. The outputs are set
                // first because out parameters must be assigned before throwing.
                coord1 = double.NaN;
                coord2 = double.NaN;
                coord3 = double.NaN;
                throw new LandXmlReadingException();
            }
        }

        private bool TransformCoordinates(CSDefinition landXmlCS, LinearType landXmlUnit, CSDefinition projectCS, IUnits projectUnits, ref double coord1, ref double coord2, ref double coord3)
        {
            // Unit conversion to meters is always applied, and it happens before the
            // coordinate-system step. The transform therefore receives metric values.
            coord1 = projectUnits.Linear.Convert(landXmlUnit, coord1, LinearType.Meter);
            coord2 = projectUnits.Linear.Convert(landXmlUnit, coord2, LinearType.Meter);
            coord3 = projectUnits.Linear.Convert(landXmlUnit, coord3, LinearType.Meter);

            // The coordinate-system transform runs only when both definitions are present and
            // valid. Otherwise only the unit conversion is done and the method reports success.
            if ((landXmlCS != null) && landXmlCS.IsValid && (projectCS != null) && projectCS.IsValid)
            {
                if (!LandXmlHelpers.TransformCoordinate(ref coord1, ref coord2, ref coord3, landXmlCS, projectCS))
                {
                    // A failed transform is the only case that returns false; ReadCoordinates then
                    // reports 0 coordinates read.
                    return false;
                }
            }

            return true;
        }

        private string SanitizeDoubleString(string inputText)
        {
            // Text without a comma is returned as is. A comma with no dot is always taken as the
            // decimal mark, so "12,5" becomes "12.5" and "1,234" becomes "1.234".
            if (inputText.Contains(","))
            {
                int idx = inputText.LastIndexOf('.');
                if (idx >= 0)
                {
                    // Two marks are present, so the one appearing last is the decimal mark and the
                    // other is a grouping mark that gets stripped. For "1,234.5" the last comma
                    // (1) comes before the last dot (5), so commas are removed, giving "1234.5".
                    // For "1.234,5" dots are removed, giving "1234,5", and the comma then becomes
                    // "1234.5".
                    char sep = inputText.LastIndexOf(',') < idx ? ',' : '.';
                    string[] segments = inputText.Split(new char[] { sep });
                    sb.Clear();
                    foreach (string s in segments)
                    {
                        sb.Append(s);
                    }
                    
                    inputText = sb.ToString();
                    // Any comma left at this point is the decimal mark; invariant-culture parsing
                    // needs a dot.
                    inputText = inputText.Replace(',', '.');
                }
                else
                {
                    inputText = inputText.Replace(',', '.');
                }
            }

            return inputText;
        }
        
        private double DoubleParse(string s)
        {
            // s must not be null, because SanitizeDoubleString dereferences it. Callers that wrap
            // failures turn the resulting exception into a LandXmlReadingException.
            s = SanitizeDoubleString(s);
            double result = 0;
            
            // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding white
            // space, but no grouping separators. That is why SanitizeDoubleString strips them
            // first.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result) == false)
            {
                throw new LandXmlReadingException();
            }

            return result;
        }

        private bool TryDoubleParse(string s, out double value)
        {
            value = 0;
            // Null or empty input fails before sanitizing, since SanitizeDoubleString cannot take
            // null.
            if (s == null || s == string.Empty)
            {
                return false;
            }

            s = SanitizeDoubleString(s);

            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
