// Stand-in for the host CAD framework (Brimeto.Vce.Coordinates, .CoordinateSystemDefinition): raw-data
// points and the coordinate-system surface. There is no coordinate-system database or transformation
// engine: a project's system is a plain grid (identity transform), and FindCSD finds no system.
using System;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Coordinates
{
    /// <summary>
    /// A raw-data point.
    /// </summary>
    public partial class Point : SnapInTransact
    {
        public string PointID { get; set; }

        public Point3D Position { get; set; }
    }

    public enum CoordSystem
    {
        NativeGIS
    }

    public enum CoordQuality
    {
        Fixed
    }

    [Flags]
    public enum CoordComponentType
    {
        Horizontal = 1,
        Vertical = 2
    }

    public enum CoordType
    {
        LLHITRF,
        GridNEE
    }

    /// <summary>
    /// A coordinate in a coordinate system; Position is (east, north, height).
    /// </summary>
    public partial class ResultCoordinate
    {
        public ResultCoordinate(CoordSystem system, double north, double east, CoordQuality horizontalQuality, double height, CoordQuality verticalQuality, CoordComponentType components)
        {
            Position = new Point3D(east, north, height);
        }

        public Point3D Position { get; set; }
    }
}

namespace Brimeto.Vce.Coordinates.CoordinateSystemDefinition
{
    public enum TransformerDescription
    {
        Short,
        Full
    }

    public partial interface ITransformer
    {
        string GetDesciption(TransformerDescription description);

        ResultCoordinate Transform(ResultCoordinate coordinate, CoordType type);
    }

    public partial interface ISystemChangeParameter
    {
    }

    public partial interface ICoordinateSystemUI
    {
    }

    /// <summary>
    /// A coordinate system; the stand-in's is a plain grid.
    /// </summary>
    public partial class CSDefinition : ITransformer
    {
        public ITransformer ITransformer
        {
            get { return this; }
        }

        public bool IsValid { get; protected set; }

        public string GetDesciption(TransformerDescription description)
        {
            return "Grid";
        }

        public ResultCoordinate Transform(ResultCoordinate coordinate, CoordType type)
        {
            return coordinate;
        }
    }

    public partial class SiteCalibration : CSDefinition
    {
        public double LocationHeight { get; set; }

        public static SiteCalibration CreateSiteCalibration(CSDefinition definition)
        {
            return new SiteCalibration { IsValid = definition.IsValid };
        }
    }

    /// <summary>
    /// The project's coordinate system.
    /// </summary>
    public partial class CSDContainer : SnapInTransact
    {
        internal const uint CSDContainerSerial = 13;

        public CSDContainer()
        {
            CSD = new CSDefinition();
        }

        public CSDefinition CSD { get; private set; }

        public static CSDContainer ProvideCSDContainer(IProject project)
        {
            return ((Project)project).ProvideContainer<CSDContainer>(CSDContainerSerial);
        }

        public ISystemChangeParameter Import(SiteCalibration calibration, bool keepProjectSystem)
        {
            CSD = calibration;
            return null;
        }
    }

    /// <summary>
    /// The coordinate-system database; the stand-in holds none.
    /// </summary>
    public partial class CSDataBase
    {
        public CSDefinition FindCSD(string group, string name)
        {
            return null;
        }
    }
}
