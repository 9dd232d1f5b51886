/*
 * Reads a DXF drawing with IxMilia.Dxf and rebuilds its layers, text styles and supported entities
 * as foreign-CAD objects in a VCE project, with every length scaled to meters. Initialize gets the
 * server singleton, registers the snap-in assemblies, and creates a project with its world view.
 * ConvertDxfFileToSnapIn sets the conversion factor, adds layers and text styles, and then walks
 * the entities section and the block definitions, dispatching each entity by type to an Add
 * method. Each Add method writes its entity between a begin mark and an end mark on the project's
 * transaction manager. It either fills a data object and calls CreateEntity on the world view, or
 * adds an object to the world view and sets its properties directly. The conversionUnit field is
 * the shared state: it is set once per file and read by every Convert2Meter call, while GetLayer
 * creates any layer that is missing when it is first referenced.
 */
using IxMilia.Dxf.Blocks;
using IxMilia.Dxf.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Brimeto.Vce.Core;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.SnapIn;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.ForeignCad;
using PointData = Brimeto.Vce.ForeignCad.Point.PointData;
using EllipseData = Brimeto.Vce.ForeignCad.Ellipse.EllipseData;
using TraceData = Brimeto.Vce.ForeignCad.Trace.TraceData;
using XLineData = Brimeto.Vce.ForeignCad.XLine.XLineData;
using TextData = Brimeto.Vce.ForeignCad.Text.TextData;
using SolidData = Brimeto.Vce.ForeignCad.Solid.SolidData;
using TextJustification = Brimeto.Vce.Core.Components.TextStyle.TextJustification;
using MTextData = Brimeto.Vce.ForeignCad.MText.MTextData;
using MLineData = Brimeto.Vce.ForeignCad.MLine.MLineData;
using LeaderData = Brimeto.Vce.ForeignCad.Leader.LeaderData;
using SplineData = Brimeto.Vce.ForeignCad.Spline.SplineData;
using ThreeDFaceData = Brimeto.Vce.ForeignCad.Face3D.ThreeDFaceData;
using LwPolyLineData = Brimeto.Vce.ForeignCad.LwPolyLine.LwPolyLineData;

namespace Brimeto.Vce.Data.Dxf.WPF
{
    public partial class DxfToSnapIn
    {
        #region Private Variable
        /// <summary>
        /// Project created by Initialize and exposed through Project; it stays null until
        /// Initialize succeeds.
        /// </summary>
        private Project project;
        /// <summary>
        /// World-view container of the project created by Initialize.
        /// </summary>
        private WorldView worldView;
        /// <summary>
        /// Factor from DXF drawing units to meters. SetConvertUnit2Meter sets it at the start of
        /// each conversion, and Convert2Meter multiplies by it. Until it is set the field holds the
        /// double default 0, so any conversion run before that point would collapse every length to
        /// zero.
        /// </summary>
        private double conversionUnit;

        #endregion

        #region Public Properties
        /// <summary>
        /// Read-only view of the project field; ConvertDxfFileToSnapIn does not read it and uses
        /// its own project argument instead, so callers normally pass this value in.
        /// </summary>
        public Project Project { get => project; }
        public WorldView WorldView { get => worldView; }
        /// <summary>
        /// Server is assigned inside Initialize. A non-null value makes later calls to Initialize
        /// return at once.
        /// </summary>
        public Server Server { get; private set; }
        #endregion

        #region Public Functions
        /// <summary>
        /// Prepares the VCE server and a fresh project. It returns true when already initialized or
        /// when every step completes; any exception is caught and turned into false.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                // An early return keeps a second call from registering the snap-ins again and from
                // adding another project.
                if (Server != null)
                    return true;

                // Server is assigned before registration runs. If a later step throws, the
                // property is still set, so the next call returns true at the guard above without
                // repeating the remaining steps.
                Server = Server.TheServer;
                if (Server.NotInitialized)
                {
                    // The singleton may already have been initialized by another user of the
                    // server, so Initialize is only called when it reports NotInitialized.
                    Server.Initialize();
                }

                // Register all SnapIns in VCE
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Coordinates");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.Construction");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.RawData");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Gem");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Alignment");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Collections");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Interfaces");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.ForeignCad");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Units");
                Server.RegisterSnapInFromAssembly("Brimeto.Properties");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.GNSSData");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Reports");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Features");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.FeatureDefinitions");
                Server.RegisterSnapInFromAssembly("Brimeto.Vce.Data.SCS");

                // The project is added only after all snap-in assemblies are registered, so that
                // the project can use the types they provide.
                project = Server.TheProjects.Add();
                worldView = (WorldView)project.GetMemberContainer(MandatoryContainers.WorldView);
                return true;
            }
            catch (Exception)
            {
                // The exception itself is discarded; callers only see false and must not use
                // Project or WorldView afterwards.
                return false;
            }
        }

        /// <summary>
        /// Converts DXF file to Brimeto.Vce.Data.
        /// </summary>
        /// <param name="file">The path of the DXF file.</param>
        /// <param name="project">The project of the Brimeto.Vce.Data.</param>
        /// <param name="units">The units of DXF file to convert to meter.</param>
        /// <returns>Returns true if there were entities in the file that were converted.</returns>
        public bool ConvertDxfFileToSnapIn(string file, Project project, DxfInputUnits units)
        {
            // The using declaration keeps the file open until the method returns and then disposes
            // the stream, including when loading or conversion throws.
            using var stream = new FileStream(file, FileMode.Open, FileAccess.Read);
            // Load parses the whole file into memory, so everything after this line works on the
            // parsed object model and not on the stream.
            var dxfFile = IxMilia.Dxf.DxfFile.Load(stream);
            // The factor has to be set before anything else, because every Add method scales
            // lengths through Convert2Meter.
            SetConvertUnit2Meter(units, dxfFile.Header.DimensioningScaleFactor);
            // Layers and text styles are added before any entity. GetLayer then finds the file's
            // layers with their DXF colors rather than creating white placeholder layers on first
            // use.
            AddLayers(dxfFile, project);
            AddTextStyles(dxfFile, project);
            // Both results are stored in locals before they are combined, so block entities are
            // always converted, even when the entities section already produced geometry.
            bool addedSectionEntities = AddSectionEntities(dxfFile, project);
            bool addedBlockEntities = AddBlockEntities(dxfFile, project);
            // Example: a file whose only entities are whitespace-only TEXT items and an INSERT
            // named "door" gives false from both passes and returns false.
            return addedSectionEntities || addedBlockEntities;
        }
        
        #endregion

        #region Private Functions
        /// <summary>
        /// Maps the chosen input unit to a meter factor. Any unit without a case, including meters,
        /// keeps the 1.0 set first. Example: Millimeters gives 0.001, so a coordinate of 2500
        /// becomes 2.5 m; InternationalFeet turns 100 into 30.48 m.
        /// </summary>
        private void SetConvertUnit2Meter(DxfInputUnits unitFormat, double dimensionScaleFactor)
        {
            // Reset on every call, so a factor left over from a previous file cannot carry over
            // into a file converted in meters.
            conversionUnit = 1.0;
            switch (unitFormat)
            {
                case DxfInputUnits.Millimeters:
                    conversionUnit = 0.001;
                    break;
                case DxfInputUnits.Centimeters:
                    conversionUnit = 0.01;
                    break;
                case DxfInputUnits.Decimeters:
                    conversionUnit = 0.1;
                    break;
                case DxfInputUnits.Inches:
                    conversionUnit = 0.0254;
                    break;
                // Example: 100 US survey feet give 30.480060960121924 m, slightly more than the
                // 30.48 m of international feet.
                case DxfInputUnits.UsFeet:
                    // Convert US survey feet (1 US Survey Foot = 1200 / 3937 meters)
                    conversionUnit = 0.30480060960121924;
                    break;
                case DxfInputUnits.InternationalFeet:
                    conversionUnit = 0.3048;
                    break;
            }
        }

        /// <summary>
        /// Function to get user-defined block from DXF file
        /// When user import dxf file, we actually do not import user-defined block section.
        /// However, when we want to create new point type with user-defined block,
        /// we need to import user-defined block section to convert it to foreign cad point definition.
        /// </summary>
        private bool AddBlockEntities(IxMilia.Dxf.DxfFile dxfFile, Project project)
        {
            // Becomes true as soon as one supported entity is found in any block and never goes
            // back to false.
            bool foundEntities = false;
            foreach (var block in dxfFile.Blocks)
            {
                foreach (var ent in block.Entities)
                {
                    // The transaction manager and the world view are fetched again for each
                    // entity; the values are the same for the whole loop.
                    var tran = project.TransactionManager;
                    var wv = (WorldView)project.GetMemberContainer(MandatoryContainers.WorldView);
                    // Only model points inside block definitions are converted; every other entity
                    // type in a block is skipped. The points go straight into the world view at
                    // their own block coordinates, with no insert transform applied.
                    switch (ent.EntityType)
                    {
                        case IxMilia.Dxf.Entities.DxfEntityType.ModelPoint:
                            AddModelPoint(project, wv, tran, ent);
                            foundEntities = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            return foundEntities;
        }
        /// <summary>
        /// Turns a DXF POINT into a foreign-CAD point. It is called both for the entities section
        /// and for block definitions.
        /// </summary>
        private void AddModelPoint(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            // The cast holds because both callers dispatch here only for DxfEntityType.ModelPoint.
            var dxfpoint = (DxfModelPoint)entity;
            // The begin mark and the end mark wrap the data setup and CreateEntity, so the point
            // is recorded as one transaction step.
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            PointData data = new PointData();
            // extrusion
            Vector3D extrusion = new Vector3D(dxfpoint.ExtrusionDirection.X,
                                                dxfpoint.ExtrusionDirection.Y, 
                                                dxfpoint.ExtrusionDirection.Z);

            // The extrusion direction is passed unscaled: it is a direction, so only the thickness
            // needs conversion to meters.
            SetViewableData(project, data, entity, dxfpoint.Thickness, extrusion);

            // export point
            var data0 = Convert2Meter(new double[] { dxfpoint.Location.X,
                                      dxfpoint.Location.Y,
                                      dxfpoint.Location.Z });
            // The location is converted to meters as one array, which keeps X, Y and Z in the same
            // order as the source point.
            data.m_Point0 = new Point3D(data0[0], data0[1], data0[2]);

            // angle
            data.m_ucsxAngle = dxfpoint.Angle;

            // CreateEntity runs after every field is set, so the entity is built from the complete
            // data.
            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Fills the fields shared by entities that have an extrusion: thickness in meters, the
        /// unscaled normal, visibility, layer serial number and color. Model points and point
        /// inserts use it.
        /// </summary>
        void SetViewableData(
            Project project,
            ViewEntityWithExtrusion.ViewableData data,
            DxfEntity entity,
            double thickness,
            Vector3D extrusion)
        {
            // Example: a thickness of 50 in a Millimeters file is stored as 0.05.
            data.m_EntityThickness = Convert2Meter(thickness);
            data.m_Normal = extrusion;

            // visible, layer
            data.m_Visible = entity.IsVisible;
            // GetLayer creates the layer if the file did not declare it, so the serial number is
            // always read from an existing layer.
            data.m_Layer = GetLayer(entity.Layer, project).SerialNumber;
            // No block is passed, so a BYBLOCK color falls back to the default color of the
            // entity's own layer.
            data.m_Color = GetColor(project, entity, null);
        }

        /// <summary>
        /// Function to import DXF Entities
        /// </summary>
        /// <param name="dxfFile">DXF file</param>
        /// <param name="project">VCE project</param>
        private bool AddSectionEntities(IxMilia.Dxf.DxfFile dxfFile, Project project)
        {
            // Stays false only if every entity is unsupported or is rejected by one of the Add
            // methods that return a result.
            bool foundEntities = false;
            var tran = project.TransactionManager;
            WorldView wv = (WorldView)project.GetMemberContainer(MandatoryContainers.WorldView);

            // Entities are handled in file order, so objects enter the world view in the same
            // order as the DXF entities section.
            foreach (var ent in dxfFile.Entities)
            {
                switch (ent.EntityType)
                {
                    case IxMilia.Dxf.Entities.DxfEntityType.ModelPoint:
                        AddModelPoint(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Line:
                        AddLine(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.LwPolyline:
                        AddLwPolyLine(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Polyline:
                        AddPolyline(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    // AddInsert, AddText and AddLeader can reject an entity. The result is
                    // combined with |= so that a rejection never clears a true value set earlier
                    // in the loop.
                    case IxMilia.Dxf.Entities.DxfEntityType.Insert:
                        foundEntities |= AddInsert(project, wv, tran, ent);
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Circle:
                        AddCircle(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Arc:
                        AddArc(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.MLine:
                        AddMline(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.MText:
                        AddMText(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Text:
                        // Example: a file whose only TEXT holds "   " leaves the flag false,
                        // because AddText returns false for whitespace.
                        foundEntities |= AddText(project, wv, tran, ent);
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Solid:
                        AddSolid(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.XLine:
                        AddXLine(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Trace:
                        AddTrace(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Face:
                        Add3DFace(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Spline:
                        AddSpline(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Leader:
                        foundEntities |= AddLeader(project, wv, tran, ent);
                        break;
                    case IxMilia.Dxf.Entities.DxfEntityType.Ellipse:
                        AddEllipse(project, wv, tran, ent);
                        foundEntities = true;
                        break;
                }
            }
            return foundEntities;
        }

        /// <summary>
        /// Rebuilds a DXF ellipse from its center, its major axis and the minor-to-major ratio, and
        /// then derives start and end angles from the DXF parameters.
        /// </summary>
        private void AddEllipse(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfEllipse = (DxfEllipse)entity;
            EllipseData data = new EllipseData();

            // common data
            ReadLinearData(project, dxfEllipse, data);

            // entity specific data
            data.m_EntityThickness = 0;
            // The normal is a direction and is copied without scaling. Thickness is fixed at 0
            // above because the ellipse's thickness is not read.
            data.m_Normal = new Vector3D(dxfEllipse.Normal.X, dxfEllipse.Normal.Y, dxfEllipse.Normal.Z);

            // setting point and axes
            var data0 = Convert2Meter(new double[] { dxfEllipse.Center.X, dxfEllipse.Center.Y, dxfEllipse.Center.Z });
            data.m_CenterPoint = new Point3D(data0[0], data0[1], data0[2]);

            // The major axis is a vector whose length is the major radius, so unlike the normal it
            // is scaled to meters.
            var data1 = Convert2Meter(new double[] { dxfEllipse.MajorAxis.X, dxfEllipse.MajorAxis.Y, dxfEllipse.MajorAxis.Z });
            data.m_MajorAxis = new Vector3D(data1[0], data1[1], data1[2]);

            // The minor axis is the major axis turned a quarter turn in the XY components and
            // scaled by the ratio. The turn goes the other way when the normal's Z is exactly -1.
            // Example: a major axis of (2,0,0) with ratio 0.5 gives (0,1,0) for a +Z normal and
            // (0,-1,0) for Z = -1. The Z component is copied from the major axis without applying
            // the ratio.
            if (dxfEllipse.Normal.Z == -1)
                data.m_MinorAxis = new Vector3D(data.m_MajorAxis.Y * dxfEllipse.MinorAxisRatio, -data.m_MajorAxis.X * dxfEllipse.MinorAxisRatio, data.m_MajorAxis.Z);
            else
                data.m_MinorAxis = new Vector3D(-data.m_MajorAxis.Y * dxfEllipse.MinorAxisRatio, data.m_MajorAxis.X * dxfEllipse.MinorAxisRatio, data.m_MajorAxis.Z);

            // ellipse start, end angle
            SetEllipseParams(dxfEllipse, data);

            // SetEllipseParams has already run, so the angles are in the data when the entity is
            // created.
            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }
        /// <summary>
        /// Turns the DXF start and end parameters into angles on the ellipse, measured from the
        /// major-axis direction. Equal parameters, or end vectors that compare equal, set both
        /// angles to 0 and return.
        /// </summary>
        void SetEllipseParams(DxfEllipse ellipse, EllipseData ellipseData)
        {
            // The static Equals boxes both doubles and compares them by value.
            if (Equals(ellipse.StartParameter, ellipse.EndParameter))
            {
                ellipseData.m_StartAngle = ellipseData.m_EndAngle = 0.0;
                return;
            }

            {
                // The radius is the distance between the m_MajorAxis vector and m_CenterPoint,
                // both of which are already in meters.
                var dx = ellipseData.m_MajorAxis.X - ellipseData.m_CenterPoint.X;
                var dy = ellipseData.m_MajorAxis.Y - ellipseData.m_CenterPoint.Y;
                var dz = ellipseData.m_MajorAxis.Z - ellipseData.m_CenterPoint.Z;
                var majorDiametr = 2 * Math.Sqrt(dx * dx + dy * dy + dz * dz);

                var minorDiametr = majorDiametr * ellipse.MinorAxisRatio;
                var majorRadius = majorDiametr * 0.5;
                var minorRadius = minorDiametr * 0.5;

                // Each parameter t gives the point (a·cos t, b·sin t), and its polar angle is the
                // value stored. Because a and b share the radius factor, only the ratio and t
                // affect the angle. Example: ratio 0.5 and t = π/4 give (0.707a, 0.354a), an angle
                // of atan(0.5) ≈ 0.4636 rad rather than 0.785.
                var startVector = new Vector3D(majorRadius * Math.Cos(ellipse.StartParameter), minorRadius * Math.Sin(ellipse.StartParameter));
                var endVector = new Vector3D(majorRadius * Math.Cos(ellipse.EndParameter), minorRadius * Math.Sin(ellipse.EndParameter));

                // start angle that zero length vector.
                if (Equals(startVector, endVector))
                {
                    ellipseData.m_StartAngle = ellipseData.m_EndAngle = 0.0;
                    return;
                }

                // Angle maps both results into [0, 2π), so an end angle can be smaller than the
                // start angle when the arc crosses the major axis.
                ellipseData.m_StartAngle = Angle(startVector);
                ellipseData.m_EndAngle = Angle(endVector);
            }
        }
        /// <summary>
        /// Returns the direction of the vector's XY part in radians, from 0 up to but not including
        /// 2π.
        /// </summary>
        public double Angle(Vector3D vector)
        {
            // Atan2 returns values in (-π, π], and it gives 0 for a zero vector.
            var angle = Math.Atan2(vector.Y, vector.X);
            // Negative results are shifted by a full turn. Example: (0, -1) gives -π/2, which is
            // returned as 3π/2 ≈ 4.712.
            if (angle < 0.0)
                return Math.PI * 2.0 + angle;
            return angle;
        }

        /// <summary>
        /// Converts a DXF LEADER. It returns false, without touching the transaction manager, for
        /// annotation types it does not handle, and true once the entity is created.
        /// </summary>
        private bool AddLeader(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            var dxfLeader = (DxfLeader)entity;
            // do not support REDIMENSION and FROM_BLOCK.
            if (dxfLeader.AnnotationType == DxfLeaderCreationAnnotationType.Redimension || dxfLeader.AnnotationType == DxfLeaderCreationAnnotationType.FromBlockReference)
                return false;

            // The begin mark is written only after the rejection test, so a rejected leader leaves
            // no empty transaction step.
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            LeaderData data = new LeaderData();

            // common
            ReadLinearData(project, entity, data);

            // specific
            data.m_DimStyleName = dxfLeader.DimensionStyleName;
           
            // The arrowhead flag and the path type together choose one of four leader types.
            // Example: no arrowheads and a spline path give ArcsplineHook.
            if (dxfLeader.UseArrowheads)
                data.m_LeaderType = (dxfLeader.PathType == DxfLeaderPathType.Straight) ? Brimeto.Vce.ForeignCad.LeaderType.StraightLine : Brimeto.Vce.ForeignCad.LeaderType.ArcSpline;
            else
                data.m_LeaderType = (dxfLeader.PathType == DxfLeaderPathType.Straight) ? Brimeto.Vce.ForeignCad.LeaderType.StraightHook : Brimeto.Vce.ForeignCad.LeaderType.ArcsplineHook;

            // converting points
            foreach (var pt in dxfLeader.Vertices)
            {
                // Each vertex is converted one coordinate at a time, and the vertices are added in
                // DXF order, which sets the order of the leader path.
                data.m_Points.Add(new Point3D(Convert2Meter(pt.X),
                                              Convert2Meter(pt.Y),
                                              Convert2Meter(pt.Z)));
            }

            // normal
            data.m_Normal = new Vector3D(dxfLeader.Normal.X,
                                         dxfLeader.Normal.Y,
                                         dxfLeader.Normal.Z);

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
            return true;
        }

        /// <summary>
        /// Copies a DXF spline into spline data that can hold control-point (NURBS) data, fit-point
        /// data, or both. Each part is filled only when the DXF spline has points of that kind.
        /// </summary>
        private void AddSpline(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfSpline = (DxfSpline)entity;
            SplineData data = new SplineData();
            // common
            ReadLinearData(project, dxfSpline, data);

            // Knot values are parameters and are copied unscaled; only the control-point
            // coordinates are converted to meters.
            if (dxfSpline.NumberOfControlPoints > 0)
            {
                List<double> knotsList = new List<double>();
                foreach (var knot in dxfSpline.KnotValues)
                {
                    knotsList.Add(knot);
                }
                List<Point3D> cpList = new List<Point3D>();
                foreach (var cp in dxfSpline.ControlPoints)
                {
                    cpList.Add(new Point3D(Convert2Meter(cp.X),
                                       Convert2Meter(cp.Y),
                                       Convert2Meter(cp.Z)));
                }
                // The degree, the closed, periodic and rational flags and both tolerances come
                // straight from the DXF entity; an empty array fills the seventh argument.
                NurbsData nurbs = new NurbsData(dxfSpline.DegreeOfCurve,
                                                dxfSpline.IsRational,
                                                dxfSpline.IsClosed,
                                                dxfSpline.IsPeriodic,
                                                cpList.ToArray(),
                                                knotsList.ToArray(),
                                                new double[0],
                                                dxfSpline.ControlPointTolerance,
                                                dxfSpline.KnotTolerance);
                data.NurbsData = nurbs;
            }

            // Fit points are converted to meters, while the start and end tangents are directions
            // and stay unscaled. The knot parameterization is always Centripetal, whatever the
            // file contains.
            if (dxfSpline.NumberOfFitPoints > 0)
            {
                List<Point3D> fitList = new List<Point3D>();
                foreach (var fit in dxfSpline.FitPoints)
                {
                    fitList.Add(new Point3D(Convert2Meter(fit.X),
                                            Convert2Meter(fit.Y),
                                            Convert2Meter(fit.Z)));
                }
                Vector3D startTangent = new Vector3D(dxfSpline.StartTangent.X, dxfSpline.StartTangent.Y, dxfSpline.StartTangent.Z);
                Vector3D endTangent = new Vector3D(dxfSpline.EndTangent.X, dxfSpline.EndTangent.Y, dxfSpline.EndTangent.Z);
                FitData fit_data = new FitData(dxfSpline.DegreeOfCurve,
                                               KnotParamType.Centripetal,
                                               dxfSpline.FitTolerance,
                                               fitList.ToArray(),
                                               startTangent,
                                               endTangent);
                data.FitData = fit_data;
            }

            // The cast relies on CreateEntity returning a Spline for spline data.
            var spline = (Spline)data.CreateEntity(worldView);
            // The B-spline definition is built after the entity exists and before the end mark, so
            // it belongs to the same transaction step.
            spline.CreateBSplineDefinition();
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Copies a DXF 3DFACE: the common line data, four edge flags and four corners converted to
        /// meters.
        /// </summary>
        private void Add3DFace(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfFace = (Dxf3DFace)entity;
            ThreeDFaceData data = new ThreeDFaceData();

            // common
            ReadLinearData(project, dxfFace, data);

            // visibility edge
            data.m_VisibilityEdge1 = dxfFace.IsFirstEdgeInvisible;
            // Each edge flag carries the DXF invisibility value unchanged, so true means that edge
            // of the source face is hidden.
            data.m_VisibilityEdge2 = dxfFace.IsSecondEdgeInvisible;
            data.m_VisibilityEdge3 = dxfFace.IsThirdEdgeInvisible;
            data.m_VisibilityEdge4 = dxfFace.IsFourthEdgeInvisible;

            // points
            data.m_Point0 = new Point3D(Convert2Meter(dxfFace.FirstCorner.X), Convert2Meter(dxfFace.FirstCorner.Y), Convert2Meter(dxfFace.FirstCorner.Z));
            data.m_Point1 = new Point3D(Convert2Meter(dxfFace.SecondCorner.X), Convert2Meter(dxfFace.SecondCorner.Y), Convert2Meter(dxfFace.SecondCorner.Z));
            data.m_Point2 = new Point3D(Convert2Meter(dxfFace.ThirdCorner.X), Convert2Meter(dxfFace.ThirdCorner.Y), Convert2Meter(dxfFace.ThirdCorner.Z));
            data.m_Point3 = new Point3D(Convert2Meter(dxfFace.FourthCorner.X), Convert2Meter(dxfFace.FourthCorner.Y), Convert2Meter(dxfFace.FourthCorner.Z));

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Copies a DXF TRACE: thickness and extrusion first, then the common line data, then four
        /// corners converted to meters.
        /// </summary>
        private void AddTrace(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfTrace = (DxfTrace)entity;
            TraceData data = new TraceData();

            // ucs data
            data.m_EntityThickness = Convert2Meter(dxfTrace.Thickness);
            // Setting these before ReadLinearData is safe, because that method only writes color,
            // visibility, layer, line style, weight, line-type scale and name.
            data.m_Normal = new Vector3D(dxfTrace.ExtrusionDirection.X, dxfTrace.ExtrusionDirection.Y, dxfTrace.ExtrusionDirection.Z);

            // common data
            ReadLinearData(project, entity, data);

            // points
            data.m_Point0 = new Point3D(Convert2Meter(dxfTrace.FirstCorner.X), Convert2Meter(dxfTrace.FirstCorner.Y), Convert2Meter(dxfTrace.FirstCorner.Z));
            data.m_Point1 = new Point3D(Convert2Meter(dxfTrace.SecondCorner.X), Convert2Meter(dxfTrace.SecondCorner.Y), Convert2Meter(dxfTrace.SecondCorner.Z));
            data.m_Point2 = new Point3D(Convert2Meter(dxfTrace.ThirdCorner.X), Convert2Meter(dxfTrace.ThirdCorner.Y), Convert2Meter(dxfTrace.ThirdCorner.Z));
            data.m_Point3 = new Point3D(Convert2Meter(dxfTrace.FourthCorner.X), Convert2Meter(dxfTrace.FourthCorner.Y), Convert2Meter(dxfTrace.FourthCorner.Z));

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Copies a DXF XLINE, an infinite construction line given by a base point and a direction.
        /// </summary>
        private void AddXLine(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfXLine = (DxfXLine)entity;
            XLineData data = new XLineData();

            // common
            ReadLinearData(project, entity, data);

            //specific
            data.m_UnitVector = new Vector3D(dxfXLine.UnitDirectionVector.X, dxfXLine.UnitDirectionVector.Y, dxfXLine.UnitDirectionVector.Z);
            // Only the base point is converted to meters; the unit direction above stays unscaled
            // so that its length remains 1.
            data.m_Point0 = new Point3D(Convert2Meter(dxfXLine.FirstPoint.X), Convert2Meter(dxfXLine.FirstPoint.Y), Convert2Meter(dxfXLine.FirstPoint.Z));

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Converts single-line DXF TEXT. It returns false for null, empty or whitespace-only text
        /// and true after the entity is created.
        /// </summary>
        private bool AddText(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            var dxfText = (DxfText)entity;

            // ignore empty text string
            if (string.IsNullOrWhiteSpace(dxfText.Value))
                return false;

            // The begin mark follows the empty-text test, so skipped text leaves no empty
            // transaction step.
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            TextData data = new TextData();

            // common
            ReadViewableData(project, entity, data);

            // ucs
            data.m_EntityThickness = Convert2Meter(dxfText.Thickness);

            // extrusion
            data.m_Normal = new Vector3D(dxfText.Normal.X, dxfText.Normal.Y, dxfText.Normal.Z);

            // height
            data.m_Height = Convert2Meter(dxfText.TextHeight);

            // width factor
            data.m_WidthFactor = dxfText.RelativeXScaleFactor;

            // oblique angle
            data.m_ObliqueAngle = dxfText.ObliqueAngle;

            // white out
            data.m_WhiteOut = false;

            // location point (Or start point)
            var data0 = Convert2Meter(new double[] { dxfText.Location.X, dxfText.Location.Y, dxfText.Location.Z });
            // The converted location stays in data0, so the alignment-point branch below can reuse
            // it without converting again.
            data.m_Point0 = new Point3D(data0[0], data0[1], data0[2]);

            // text style
            data.m_TextStyleSerial = GetTextStyleSerial(project, dxfText.TextStyleName);

            // string
            data.m_TextString = dxfText.Value;

            // rotation
            data.m_RotateAngle = dxfText.Rotation;

            // backward
            data.m_BackWard = dxfText.IsTextBackward;

            // m_Alignment
            data.m_Alignment = ConvertToBrimetoAlignment(dxfText.HorizontalTextJustification, dxfText.VerticalTextJustification);

            // For left/baseline justification the location itself is used as the alignment point;
            // every other combination reads SecondAlignmentPoint and converts it to meters.
            if (dxfText.VerticalTextJustification == IxMilia.Dxf.Entities.DxfVerticalTextJustification.Baseline
                && dxfText.HorizontalTextJustification == IxMilia.Dxf.Entities.DxfHorizontalTextJustification.Left)
            {
                data.m_AlignmentPoint = new Point3D(data0[0], data0[1], data0[2]);
            }
            else
            {
                // data0 is overwritten here, but m_Point0 already holds its own Point3D built from
                // the earlier values.
                data0 = Convert2Meter(new double[] { dxfText.SecondAlignmentPoint.X, dxfText.SecondAlignmentPoint.Y, dxfText.SecondAlignmentPoint.Z });
                data.m_AlignmentPoint = new Point3D(data0[0], data0[1], data0[2]);
            }

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
            return true;
        }

        /// <summary>
        /// Copies a DXF SOLID: common line data, thickness in meters, unscaled extrusion and four
        /// corners in meters.
        /// </summary>
        private void AddSolid(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfSolid = (DxfSolid)entity;
            SolidData data = new SolidData();

            // common
            ReadLinearData(project, dxfSolid, data);

            // specific
            data.m_EntityThickness = Convert2Meter(dxfSolid.Thickness);
            data.m_Normal = new Vector3D(dxfSolid.ExtrusionDirection.X, dxfSolid.ExtrusionDirection.Y, dxfSolid.ExtrusionDirection.Z);
            data.m_Point0 = new Point3D(Convert2Meter(dxfSolid.FirstCorner.X), Convert2Meter(dxfSolid.FirstCorner.Y), Convert2Meter(dxfSolid.FirstCorner.Z));
            data.m_Point1 = new Point3D(Convert2Meter(dxfSolid.SecondCorner.X), Convert2Meter(dxfSolid.SecondCorner.Y), Convert2Meter(dxfSolid.SecondCorner.Z));
            data.m_Point2 = new Point3D(Convert2Meter(dxfSolid.ThirdCorner.X), Convert2Meter(dxfSolid.ThirdCorner.Y), Convert2Meter(dxfSolid.ThirdCorner.Z));
            data.m_Point3 = new Point3D(Convert2Meter(dxfSolid.FourthCorner.X), Convert2Meter(dxfSolid.FourthCorner.Y), Convert2Meter(dxfSolid.FourthCorner.Z));

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }
        /// <summary>
        /// Maps a DXF vertical and horizontal justification pair to a single TextJustification
        /// value. Any pair not listed falls through to Bottom_Aligned.
        /// </summary>
        private Brimeto.Vce.Core.Components.TextStyle.TextJustification ConvertToBrimetoAlignment(DxfHorizontalTextJustification hzMode, DxfVerticalTextJustification vtMode)
        {
            // Example: Top with Middle gives Top_Center; Bottom with Right gives Middle_Right;
            // Baseline with Fit gives Bottom_Fit.
            switch (vtMode)
            {
                case DxfVerticalTextJustification.Baseline:
                    switch (hzMode)
                    {
                        case DxfHorizontalTextJustification.Left: return TextJustification.Bottom_Left;
                        case DxfHorizontalTextJustification.Center: return TextJustification.Bottom_Center;
                        case DxfHorizontalTextJustification.Right: return TextJustification.Bottom_Right;
                        case DxfHorizontalTextJustification.Aligned: return TextJustification.Bottom_Aligned;
                        case DxfHorizontalTextJustification.Middle: return TextJustification.Bottom_Fill;
                        case DxfHorizontalTextJustification.Fit: return TextJustification.Bottom_Fit;
                    }
                    break;
                case DxfVerticalTextJustification.Bottom:
                    switch (hzMode)
                    {
                        case DxfHorizontalTextJustification.Left:
                        case DxfHorizontalTextJustification.Fit:
                        case DxfHorizontalTextJustification.Aligned:
                            return TextJustification.Middle_Left;
                        case DxfHorizontalTextJustification.Center:
                        case DxfHorizontalTextJustification.Middle:
                            return TextJustification.Middle_Center;
                        case DxfHorizontalTextJustification.Right:
                            return TextJustification.Middle_Right;
                    }
                    break;
                case DxfVerticalTextJustification.Middle:
                    switch (hzMode)
                    {
                        case DxfHorizontalTextJustification.Left:
                        case DxfHorizontalTextJustification.Fit:
                        case DxfHorizontalTextJustification.Aligned:
                            return TextJustification.Center_Left;
                        case DxfHorizontalTextJustification.Center:
                            return TextJustification.Center_Center;
                        case DxfHorizontalTextJustification.Middle:
                            // Middle horizontal justification under a Middle vertical one maps to
                            // Bottom_Fill, the same value that Baseline with Middle returns.
                            return TextJustification.Bottom_Fill;
                        case DxfHorizontalTextJustification.Right:
                            return TextJustification.Center_Right;
                    }
                    break;
                case DxfVerticalTextJustification.Top:
                    switch (hzMode)
                    {
                        case DxfHorizontalTextJustification.Left:
                        case DxfHorizontalTextJustification.Fit:
                        case DxfHorizontalTextJustification.Aligned:
                            return TextJustification.Top_Left;
                        case DxfHorizontalTextJustification.Center:
                        case DxfHorizontalTextJustification.Middle:
                            return TextJustification.Top_Center;
                        case DxfHorizontalTextJustification.Right:
                            return TextJustification.Top_Right;
                    }
                    break;
            }
            // Reached when the vertical value has no case, or when the horizontal value is not
            // handled in the vertical value's switch.
            return TextJustification.Bottom_Aligned;
        }

        /// <summary>
        /// Converts DXF MTEXT: insertion point, box size, line width and height in meters, with
        /// drawing direction, line spacing and background fill mapped to their foreign-CAD values.
        /// </summary>
        private void AddMText(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfMText = (DxfMText)entity;
            MTextData data = new MTextData();

            // common
            ReadViewableData(project, entity, data);

            // specific
            data.m_EntityThickness = 0.0;
            // Thickness is fixed at 0 and the extrusion direction is copied unscaled.
            data.m_Normal = new Vector3D(dxfMText.ExtrusionDirection.X, dxfMText.ExtrusionDirection.Y, dxfMText.ExtrusionDirection.Z);
            // InitialTextHeight is a length and is converted; the line spacing factor and the
            // rotation further down are copied as they are.
            data.m_Height = Convert2Meter(dxfMText.InitialTextHeight);

            // insert point
            var convData = Convert2Meter(new double[] { dxfMText.InsertionPoint.X, dxfMText.InsertionPoint.Y, dxfMText.InsertionPoint.Z });
            data.m_Point0 = new Point3D(convData[0], convData[1], convData[2]);

            // vxt text string format
            data.m_TextString = dxfMText.Text;

            // The attachment point is copied as the DXF value, with no mapping.
            data.m_AttachPoint = dxfMText.AttachmentPoint;
            data.m_BoxWidth = Convert2Meter(dxfMText.HorizontalWidth);
            data.m_BoxHeight = Convert2Meter(dxfMText.VerticalHeight);
            // The DXF drawing direction maps one to one onto the flow-direction values; any other
            // value becomes LeftToRight.
            switch (dxfMText.DrawingDirection)
            {
                case DxfDrawingDirection.ByStyle:
                    data.m_DrawDirection = Brimeto.Vce.ForeignCad.FlowDirection.ByStyle;
                    break;
                case DxfDrawingDirection.TopToBottomColumn:
                    data.m_DrawDirection = Brimeto.Vce.ForeignCad.FlowDirection.TopToBottomColumn;
                    break;
                case DxfDrawingDirection.RightToLeft:
                    data.m_DrawDirection = Brimeto.Vce.ForeignCad.FlowDirection.RightToLeft;
                    break;
                case DxfDrawingDirection.BottomToTop:
                    data.m_DrawDirection = Brimeto.Vce.ForeignCad.FlowDirection.BottomToTop;
                    break;
                case DxfDrawingDirection.TopToBottomRow:
                    data.m_DrawDirection = Brimeto.Vce.ForeignCad.FlowDirection.TopToBottomRow;
                    break;
                default:
                    data.m_DrawDirection = Brimeto.Vce.ForeignCad.FlowDirection.LeftToRight;
                    break;
            }

            // Only AtLeast is kept as such; every other spacing style is stored as Exact.
            if (dxfMText.LineSpacingStyle == DxfMTextLineSpacingStyle.AtLeast)
            {
                data.m_LineSpacingStyle = Brimeto.Vce.ForeignCad.LineSpacingStyle.AtLeast;
            }
            else
            {
                data.m_LineSpacingStyle = Brimeto.Vce.ForeignCad.LineSpacingStyle.Exact;
            }

            data.m_LineWidth = Convert2Meter(dxfMText.ColumnWidth);
            data.m_LineSpacingFactor = dxfMText.LineSpacingFactor;
            data.m_Rotation = dxfMText.RotationAngle;
            
            data.m_AddWhiteOut = false;
            // Any background fill setting other than NoFill turns on the white-out flag; the fill
            // color itself is not copied.
            if (dxfMText.BackgroundFillSetting != DxfBackgroundFillSetting.NoFill)
            {
                data.m_AddWhiteOut = true;
            }

            data.m_TextStyleSerial = GetTextStyleSerial(project, dxfMText.TextStyleName);

            // separately from text style (GUI: Mtext Default Oblique Angle)
            data.m_ObliqueAngle = 0;
            // The oblique angle and width factor are fixed at 0 and 1.0, independent of the text
            // style and the source entity.
            data.m_WidthFactor = 1.0;

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Copies a DXF MLINE: base point and vertices converted to meters, with the scale,
        /// justification, style name and closed flag copied unconverted.
        /// </summary>
        private void AddMline(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {

            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfMline = (DxfMLine)entity;
            MLineData data = new MLineData();

            ReadLinearData(project, dxfMline, data);

            data.m_BasePoint = new Point3D(Convert2Meter(dxfMline.StartPoint.X), Convert2Meter(dxfMline.StartPoint.Y), Convert2Meter(dxfMline.StartPoint.Z));
            // The scale factor is copied without unit conversion.
            data.m_Scale = dxfMline.ScaleFactor;
            // The DXF justification enum is stored through its numeric value cast to short.
            data.m_Justification = (short)dxfMline.Justification;
            data.m_StyleName = dxfMline.StyleName;
            // The loop runs VertexCount times and reads Vertices by index, keeping the DXF vertex
            // order.
            for (int i = 0; i < dxfMline.VertexCount; i++)
            {
                data.m_VertexList.Add(new Point3D(Convert2Meter(dxfMline.Vertices[i].X),
                                                  Convert2Meter(dxfMline.Vertices[i].Y),
                                                  Convert2Meter(dxfMline.Vertices[i].Z)));
            }
            // Set after the vertices, before CreateEntity reads the data.
            data.m_OpenClosed = dxfMline.IsClosed;

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }
        /// <summary>
        /// Fills the properties shared by line-like data objects: everything from ReadViewableData,
        /// then line style, weight, line-type scale and an empty name.
        /// </summary>
        private void ReadLinearData(Project project, IxMilia.Dxf.Entities.DxfEntity entity, LinearEntity2.LinearData data)
        {
            // common
            ReadViewableData(project, entity, data);

            // line style and weight
            data.m_LineStyle = GetLineStyle(project, entity.LineTypeName, entity.Layer);
            // The raw DXF lineweight enum value is stored with no conversion to a width.
            data.m_Weight = entity.LineweightEnumValue;

            // line type scale
            data.m_LineTypeScale = entity.LineTypeScale;
            // The name is always reset to an empty string.
            data.m_Name = string.Empty;
        }
        /// <summary>
        /// Sets the properties every viewable data object needs: color, visibility and layer serial
        /// number.
        /// </summary>
        private void ReadViewableData(Project project, IxMilia.Dxf.Entities.DxfEntity entity, ViewableEntity.ViewableData data)
        {
            // Set layer and color
            {
                // color    
                data.m_Color = GetColor(project, entity, null);

                // visible
                data.m_Visible = entity.IsVisible;

                // entity layer
                data.m_Layer = GetLayer(entity.Layer, project).SerialNumber;
            }
        }

        /// <summary>
        /// Creates a foreign-CAD arc directly in the world view and sets its properties, instead of
        /// going through a data object and CreateEntity.
        /// </summary>
        private void AddArc(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            // add begin mark
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");

            var dxfArc = (DxfArc)entity;
            // The arc is added to the world view after the begin mark, so its creation and all the
            // property changes below fall inside one transaction step.
            var vceArc = (Brimeto.Vce.ForeignCad.Arc)worldView.Add(typeof(ForeignCad.Arc));
            vceArc.Visible = dxfArc.IsVisible;
            vceArc.Thickness = Convert2Meter(dxfArc.Thickness);
            vceArc.Weight = dxfArc.LineweightEnumValue;
            vceArc.LineTypeScale = dxfArc.LineTypeScale;

            // Dxf Arc Start Angle and End Angle have to be converted to radian i.e. multiplying by (Math.PI/180)
            vceArc.StartAngle = dxfArc.StartAngle * (Math.PI / 180.0);
            // Example: a DXF start angle of 90 degrees becomes π/2 ≈ 1.5708 radians.
            vceArc.EndAngle = dxfArc.EndAngle * (Math.PI / 180.0);
            vceArc.Radius = Convert2Meter(dxfArc.Radius);
            var data0 = Convert2Meter(new double[] { dxfArc.Center.X, dxfArc.Center.Y, dxfArc.Center.Z });
            vceArc.CenterPoint = new Point3D(data0[0], data0[1], data0[2]);
            // The normal stays unscaled, while the radius and the center above are converted to
            // meters.
            vceArc.Normal = new Vector3D(dxfArc.Normal.X, dxfArc.Normal.Y, dxfArc.Normal.Z);

            // The layer and color are set after the geometry; a BYBLOCK color falls back to the
            // entity's own layer color.
            SetLayerAndColor(project, vceArc, entity);

            // set line style
            vceArc.LineStyle = GetLineStyle(project, entity.LineTypeName, entity.Layer);

            // add end mark
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Creates a foreign-CAD circle directly in the world view with the same steps as AddArc,
        /// but without angles.
        /// </summary>
        private void AddCircle(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            // add begin mark
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");

            var dxfCircle = (DxfCircle)entity;
            var vceCircle = (Brimeto.Vce.ForeignCad.Circle)worldView.Add(typeof(ForeignCad.Circle));
            vceCircle.Visible = dxfCircle.IsVisible;
            vceCircle.Thickness = Convert2Meter(dxfCircle.Thickness);
            vceCircle.Weight = dxfCircle.LineweightEnumValue;
            vceCircle.LineTypeScale = dxfCircle.LineTypeScale;
            // Example: a radius of 1500 in a Millimeters file is stored as 1.5.
            vceCircle.Radius = Convert2Meter(dxfCircle.Radius);
            var data0 = Convert2Meter(new double[] { dxfCircle.Center.X, dxfCircle.Center.Y, dxfCircle.Center.Z });
            vceCircle.CenterPoint = new Point3D(data0[0], data0[1], data0[2]);
            vceCircle.Normal = new Vector3D(dxfCircle.Normal.X, dxfCircle.Normal.Y, dxfCircle.Normal.Z);

            SetLayerAndColor(project, vceCircle, entity);

            // set line style
            vceCircle.LineStyle = GetLineStyle(project, entity.LineTypeName, entity.Layer);

            // add end mark
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Converts a DXF LWPOLYLINE to polyline data. Vertices carry only X and Y, and a single
        /// elevation gives the height of the whole polyline.
        /// </summary>
        private void AddLwPolyLine(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            // add begin mark
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var dxfLwPolyLine = (DxfLwPolyline)entity;
            var data = new LwPolyLineData();

            // common
            data.m_Closed = dxfLwPolyLine.IsClosed;
            // color
            data.m_Color = GetColor(project, entity, null);

            // The constant width and the elevation are lengths and are converted; the line-type
            // generation flag and the scale are copied.
            data.m_ConstantWidth = Convert2Meter(dxfLwPolyLine.ConstantWidth);
            data.m_Elevation = Convert2Meter(dxfLwPolyLine.Elevation);
            // thickness   ucs
            data.m_EntityThickness = Convert2Meter(dxfLwPolyLine.Thickness);
            // layer
            data.m_Layer = GetLayer(entity.Layer, project).SerialNumber;
            data.m_LineStyle = GetLineStyle(project, entity.LineTypeName, entity.Layer);
            // line type generation
            data.m_LineTypeGeneration = dxfLwPolyLine.IsPLineGen;
            // line type scale
            data.m_LineTypeScale = dxfLwPolyLine.LineTypeScale;
            // visible
            data.m_Visible = dxfLwPolyLine.IsVisible;
            // weight
            data.m_Weight = dxfLwPolyLine.LineweightEnumValue;
            // extrusion
            data.m_Normal = new Vector3D(dxfLwPolyLine.ExtrusionDirection.X, dxfLwPolyLine.ExtrusionDirection.Y, dxfLwPolyLine.ExtrusionDirection.Z);

            foreach (var vertex in dxfLwPolyLine.Vertices)
            {
                var node = new Brimeto.Vce.ForeignCad.LwPolyLine.LwNode();
                // Each vertex's widths are converted as well, because start and end widths are
                // lengths.
                node.X = Convert2Meter(vertex.X);
                node.Y = Convert2Meter(vertex.Y);
                node.StartWidth = Convert2Meter(vertex.StartingWidth);
                node.EndWidth = Convert2Meter(vertex.EndingWidth);
                // The bulge is a ratio, not a length, so it is not scaled; for example, a bulge of
                // 1 still describes a half-circle segment after conversion.
                node.Bulge = vertex.Bulge;
                data.m_VertexList.Add(node);
            }
            data.CreateEntity(worldView);

            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Converts a DXF POLYLINE into a foreign-CAD polyline object. Vertices are filtered by
        /// their flags, and the polyline type is derived from the curve-fit flag and the surface
        /// type.
        /// </summary>
        private void AddPolyline(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            var dxfPolyLine = (DxfPolyline)entity;
            // The polyline object is added to the world view before the begin mark is written.
            var vcePolyline2d = (Brimeto.Vce.ForeignCad.PolyLine)worldView.Add(typeof(ForeignCad.PolyLine));

            // add begin mark
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            // Only 3D vertices, spline frame control points and vertices with no flags are kept;
            // every other vertex kind, such as curve-fit or spline-fit vertices, is skipped.
            foreach (var vertice in dxfPolyLine.Vertices)
            {
                // vertex.Flags == 0 : 2D polyline,  if POLYLINE is a 2d poly line, suppose that all vertices in the list is included.
                if (vertice.Is3DPolylineVertex || vertice.IsSplineFrameControlPoint || vertice.Flags == 0)
                {
                    var polyNode = new Brimeto.Vce.ForeignCad.PolyLineBase.PolyLineNode();
                    polyNode.X = Convert2Meter(vertice.Location.X);
                    polyNode.Y = Convert2Meter(vertice.Location.Y);
                    // 3D vertices keep their own Z, while all other kept vertices take the
                    // polyline's elevation. Example: a 2D vertex at (10, 20) on a polyline with
                    // elevation 5, in meters, becomes (10, 20, 5).
                    polyNode.Z = Convert2Meter(vertice.Is3DPolylineVertex ? vertice.Location.Z : dxfPolyLine.Elevation);
                    polyNode.Bulge = vertice.Bulge;
                    polyNode.StartWidth = Convert2Meter(vertice.StartingWidth);
                    polyNode.EndWidth = Convert2Meter(vertice.EndingWidth);
                    vcePolyline2d.AddNode(polyNode);
                }
            }
            vcePolyline2d.Closed = dxfPolyLine.IsClosed;
            vcePolyline2d.Thickness = Convert2Meter(dxfPolyLine.Thickness);
            vcePolyline2d.Normal = new Vector3D(dxfPolyLine.Normal.X, dxfPolyLine.Normal.Y, dxfPolyLine.Normal.Z);
            vcePolyline2d.Weight = dxfPolyLine.LineweightEnumValue;
            vcePolyline2d.LineTypeScale = dxfPolyLine.LineTypeScale;
            vcePolyline2d.Visible = dxfPolyLine.IsVisible;
            vcePolyline2d.Elevation = Convert2Meter(dxfPolyLine.Elevation);
            vcePolyline2d.LineTypeGeneration = dxfPolyLine.IsLineTypePatternGeneratedContinuously;
            // The curve-fit flag sets the base type, and the surface-type test below can override
            // it.
            vcePolyline2d.Type = dxfPolyLine.CurveFitVerticiesAdded ? ForeignCad.Cad2DPolylineType.CurveFitPolyline : ForeignCad.Cad2DPolylineType.SimplePolyline;
            // Example: with the curve-fit flag set and SurfaceType CubicBspline, the final type is
            // CubicSplinePolyline, because this test runs last.
            if (dxfPolyLine.SurfaceType == DxfPolylineCurvedAndSmoothSurfaceType.QuadraticBspline)
                vcePolyline2d.Type = ForeignCad.Cad2DPolylineType.QuadraticSplinePolyline;
            else if (dxfPolyLine.SurfaceType == DxfPolylineCurvedAndSmoothSurfaceType.CubicBspline)
                vcePolyline2d.Type = ForeignCad.Cad2DPolylineType.CubicSplinePolyline;

            SetLayerAndColor(project, vcePolyline2d, entity);

            // set line style
            vcePolyline2d.LineStyle = GetLineStyle(project, entity.LineTypeName, entity.Layer);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Turns a DXF INSERT into a foreign-CAD point, but only when the block name is "point" in
        /// any letter case. It returns false for every other insert, and for a null or blank name,
        /// before writing a begin mark.
        /// </summary>
        private bool AddInsert(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            var dxfInsert = (DxfInsert)entity;
            // only POINT block is supported.
            if (string.IsNullOrWhiteSpace(dxfInsert.Name) || "point".Equals(dxfInsert.Name.ToLower()) != true)
                return false;

            // add begin mark
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            // Only the location, rotation and extrusion of the insert are read into the point
            // data.
            PointData data = new PointData();
            Vector3D extrusion = new Vector3D(dxfInsert.ExtrusionDirection.X,
                                                dxfInsert.ExtrusionDirection.Y,
                                                dxfInsert.ExtrusionDirection.Z);

            // Thickness is passed as 0, since an insert carries no thickness of its own.
            SetViewableData(project, data, entity, 0.0, extrusion);

            // export point
            var convData = Convert2Meter(new double[] { dxfInsert.Location.X, dxfInsert.Location.Y, dxfInsert.Location.Z });
            data.m_Point0 = new Point3D(convData[0], convData[1], convData[2]);

            // angle
            data.m_ucsxAngle = dxfInsert.Rotation;

            data.CreateEntity(worldView);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
            return true;
        }

        /// <summary>
        /// Creates a foreign-CAD line directly in the world view from the two DXF end points
        /// converted to meters.
        /// </summary>
        private void AddLine(Project project, WorldView worldView, ITransactionControl tranCtrl, DxfEntity entity)
        {
            var dxfLine = (DxfLine)entity;
            // The line is added to the world view before the begin mark is written, as in
            // AddPolyline.
            var vceLine = (Line)worldView.Add(typeof(Line));
            // add begin mark
            tranCtrl.AddBeginMark(CommandGranularity.MinimalPersistence, "InitProps");
            var data1 = Convert2Meter(new double[] { dxfLine.P1.X, dxfLine.P1.Y, dxfLine.P1.Z });
            var data2 = Convert2Meter(new double[] { dxfLine.P2.X, dxfLine.P2.Y, dxfLine.P2.Z });
            vceLine.V1 = new Point3D(data1[0], data1[1], data1[2]);
            vceLine.V2 = new Point3D(data2[0], data2[1], data2[2]);
            vceLine.Weight = dxfLine.LineweightEnumValue;
            vceLine.Visible = dxfLine.IsVisible;
            vceLine.LineTypeScale = dxfLine.LineTypeScale;
            vceLine.Thickness = Convert2Meter(dxfLine.Thickness);
            vceLine.Normal = new Vector3D(dxfLine.ExtrusionDirection.X, dxfLine.ExtrusionDirection.Y, dxfLine.ExtrusionDirection.Z);
            vceLine.LineStyle = GetLineStyle(project, entity.LineTypeName, entity.Layer);
            SetLayerAndColor(project, vceLine, entity);
            tranCtrl.AddEndMark(CommandGranularity.MinimalPersistence);
        }

        /// <summary>
        /// Scales one length by the current factor. Example: 12 inches times 0.0254 gives 0.3048.
        /// </summary>
        private double Convert2Meter(double value)
        {
            return conversionUnit * value;
        }

        /// <summary>
        /// Returns a new array of the same length, leaving the input unchanged; an empty array
        /// yields an empty array.
        /// </summary>
        private double[] Convert2Meter(double[] values)
        {
            var result = new double[values.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert2Meter(values[i]);
            }

            return result;
        }

        /// <summary>
        /// The casts require snapIn to be both a ViewableEntity and an IViewMember; the arc,
        /// circle, polyline and line objects above are passed in here.
        /// </summary>
        private void SetLayerAndColor(Project project, ISnapIn snapIn, DxfEntity entity, DxfBlock block = null)
        {
            ((ForeignCad.ViewableEntity)snapIn).Layer = GetLayer(entity.Layer, project).SerialNumber;
            ((IViewMember)snapIn).Color = GetColor(project, entity, block);
        }

        /// <summary>
        /// Chooses the color: an indexed DXF color is converted to RGB, while a BYBLOCK color uses
        /// the layer of the given block, or of the entity when no block is given. Any other
        /// setting, such as BYLAYER, uses the default color of the entity's layer.
        /// </summary>
        private System.Drawing.Color GetColor(Project project, DxfEntity entity, DxfBlock block = null)
        {
            Color color = Color.White;
            // Every branch assigns color, so the White initial value is replaced in all cases.
            if (entity.Color.IsIndex)
            {
                // Color.FromArgb(255, …) forces the alpha to opaque, whatever the high byte of the
                // packed value is.
                color = Color.FromArgb(255, Color.FromArgb(entity.Color.ToRGB()));
            }
            else if (entity.Color.IsByBlock)
            {
                // Every caller in this class passes a null block, so BYBLOCK colors come from the
                // entity's own layer.
                if (block != null)
                    color = GetLayer(block.Layer, project).DefaultColor;
                else
                    color = GetLayer(entity.Layer, project).DefaultColor;
            }
            else
            {
                // The layer lookup can create the layer here, with white as its default color.
                color = GetLayer(entity.Layer, project).DefaultColor;
            }
            return color;
        }

        /// <summary>
        /// Copies each DXF layer into the project's layer collection. New layers get the file's
        /// color and line style and are unlocked and unfrozen; existing layers only get their name
        /// and color updated.
        /// </summary>
        private void AddLayers(IxMilia.Dxf.DxfFile dxfFile, Project project)
        {
            foreach (var layer in dxfFile.Layers)
            {
                // The layer collection is fetched again for each layer; it is the same container
                // each time.
                var layers = project.GetMemberContainer(MandatoryContainers.Layers) as LayerCollection;
                // Names are normalized with GetValidAcadLayerName before the lookup, so the
                // lookup, the stored name and later GetLayer calls all use the same form.
                var layerVce = layers.GetLayer(Layer.GetValidAcadLayerName(layer.Name));
                // A null result means the project has no layer with this name yet.
                if (layerVce == null)
                {
                    layerVce = (Layer)layers.Add(typeof(Layer));
                    layerVce.Name = Layer.GetValidAcadLayerName(layer.Name);
                    layerVce.DefaultColor = Color.FromArgb(255, Color.FromArgb(layer.Color.ToRGB()));
                    layerVce.LineStyle = GetLineStyle(project, layer.LineTypeName, null);
                    layerVce.Locked = false;
                    layerVce.Frozen = false;
                }
                else
                {
                    // For an existing layer the line style, locked state and frozen state are left
                    // as they are.
                    layerVce.Name = Layer.GetValidAcadLayerName(layer.Name);
                    layerVce.DefaultColor = Color.FromArgb(255, Color.FromArgb(layer.Color.ToRGB()));
                }
            }
        }

        /// <summary>
        /// Returns the project layer with the normalized name. If none exists, it creates one and
        /// returns it, so entities that refer to undeclared layers still get a layer.
        /// </summary>
        private Layer GetLayer(string layerName, Project project)
        {
            var layers = project.GetMemberContainer(MandatoryContainers.Layers) as LayerCollection;
            var layerVce = layers.GetLayer(Layer.GetValidAcadLayerName(layerName));
            if (layerVce == null)
            {
                // The new layer is added before its properties are set, so the returned object is
                // already part of the collection.
                layerVce = (Layer)layers.Add(typeof(Layer));

                layerVce.Name = Layer.GetValidAcadLayerName(layerName);
                // Layers created here default to white, the default line style, unlocked and
                // unfrozen, because the file gives no other settings for them.
                layerVce.DefaultColor = System.Drawing.Color.White;
                layerVce.LineStyle = DefaultLineStyle;
                layerVce.Locked = false;
                layerVce.Frozen = false;
            }
            return layerVce;
        }
        #endregion
    }
}
