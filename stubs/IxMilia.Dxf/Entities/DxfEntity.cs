// Stands in for IxMilia.Dxf (not served here): the entity base class, the entity kinds and the entity reader.
using System.Collections.Generic;
using System.IO;

namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// The entity kinds DxfToSnapIn handles; other DXF entities are skipped when read.
    /// </summary>
    public enum DxfEntityType
    {
        ModelPoint,
        Line,
        LwPolyline,
        Polyline,
        Insert,
        Circle,
        Arc,
        MLine,
        MText,
        Text,
        Solid,
        XLine,
        Trace,
        Face,
        Spline,
        Leader,
        Ellipse
    }

    /// <summary>
    /// The common entity data: layer (8), line type (6), colour (62), line weight (370),
    /// line type scale (48) and visibility (60).
    /// </summary>
    public abstract class DxfEntity
    {
        public abstract DxfEntityType EntityType { get; }
        public string Layer { get; set; } = "0";
        public string LineTypeName { get; set; } = "BYLAYER";
        public DxfColor Color { get; set; } = new DxfColor(256);
        public short LineweightEnumValue { get; set; }
        public double LineTypeScale { get; set; } = 1.0;
        public bool IsVisible { get; set; } = true;

        internal virtual void ApplyCodePair(DxfCodePair pair)
        {
            switch (pair.Code)
            {
                case 8:
                    Layer = pair.Value;
                    break;
                case 6:
                    LineTypeName = pair.Value;
                    break;
                case 62:
                    Color = new DxfColor((short)pair.Integer);
                    break;
                case 370:
                    LineweightEnumValue = (short)pair.Integer;
                    break;
                case 48:
                    LineTypeScale = pair.Number;
                    break;
                case 60:
                    IsVisible = pair.Integer != 1;
                    break;
            }
        }

        /// <summary>
        /// Adds a point to a list at its X code (10, 11, ...) and sets Y/Z of the last one.
        /// </summary>
        internal static void AddOrSet(IList<DxfPoint> points, DxfCodePair pair)
        {
            if (DxfPoint.Axis(pair.Code) == 1)
                points.Add(new DxfPoint(pair.Number, 0.0, 0.0));
            else if (points.Count > 0)
                points[points.Count - 1] = points[points.Count - 1].With(pair);
        }

        private static DxfEntity Create(string name)
        {
            switch (name)
            {
                case "POINT": return new DxfModelPoint();
                case "LINE": return new DxfLine();
                case "LWPOLYLINE": return new DxfLwPolyline();
                case "POLYLINE": return new DxfPolyline();
                case "INSERT": return new DxfInsert();
                case "CIRCLE": return new DxfCircle();
                case "ARC": return new DxfArc();
                case "MLINE": return new DxfMLine();
                case "MTEXT": return new DxfMText();
                case "TEXT": return new DxfText();
                case "SOLID": return new DxfSolid();
                case "XLINE": return new DxfXLine();
                case "TRACE": return new DxfTrace();
                case "3DFACE": return new Dxf3DFace();
                case "SPLINE": return new DxfSpline();
                case "LEADER": return new DxfLeader();
                case "ELLIPSE": return new DxfEllipse();
                default: return null;
            }
        }

        /// <summary>
        /// Reads entities up to the object named <paramref name="end"/> (ENDSEC or ENDBLK), which is consumed.
        /// A POLYLINE takes the VERTEX entities that follow it, up to SEQEND.
        /// </summary>
        internal static void ReadEntities(DxfCodePairReader reader, IList<DxfEntity> entities, string end)
        {
            string name;
            while ((name = reader.NextName()) != end)
            {
                if (name == "ENDSEC" || name == "ENDBLK" || name == "EOF")
                    throw new InvalidDataException(string.Format("DXF {0} found where {1} was expected.", name, end));
                var entity = Create(name);
                if (entity == null)
                {
                    reader.SkipObject();
                    continue;
                }
                foreach (var pair in reader.ObjectPairs())
                    entity.ApplyCodePair(pair);
                if (entity is DxfPolyline polyline)
                {
                    while (reader.IsNext("VERTEX"))
                    {
                        reader.NextName();
                        var vertex = new DxfVertex();
                        foreach (var pair in reader.ObjectPairs())
                            vertex.ApplyCodePair(pair);
                        polyline.Vertices.Add(vertex);
                    }
                    if (reader.IsNext("SEQEND"))
                    {
                        reader.NextName();
                        reader.SkipObject();
                    }
                }
                entities.Add(entity);
            }
            reader.SkipObject();
        }
    }
}
