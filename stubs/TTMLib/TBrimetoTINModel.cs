// Stand-in for TTMLib (outside TIN library): the TIN model TBrimetoTINModel with its .ttm writer and
// reader, the TTM triangle and the XYZ point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TTMLib.TriStore;

namespace TTMLib
{
    public class TXYZ
    {
        public double? X, Y, Z;

        public TXYZ(double? x, double? y, double? z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class TTTMStartPoint
    {
    }

    public class TTTMTriangle : TTriangle
    {
        internal readonly TTTMTriangle[] Neighbours = new TTTMTriangle[3];

        /// <summary>
        /// Position of the triangle in its model plus one.
        /// </summary>
        public int Tag;

        public TTTMTriangle(TTriVertex v0, TTriVertex v1, TTriVertex v2) : base(v0, v1, v2)
        {
        }

        /// <summary>
        /// The triangle across the side from vertex index to vertex index+1; null on the boundary.
        /// </summary>
        public TTTMTriangle GetNeighbor(int index)
        {
            return Neighbours[index];
        }

        public void GetExtents(out double minX, out double minY, out double maxX, out double maxY)
        {
            minX = Math.Min(GetVertex(0).X, Math.Min(GetVertex(1).X, GetVertex(2).X));
            minY = Math.Min(GetVertex(0).Y, Math.Min(GetVertex(1).Y, GetVertex(2).Y));
            maxX = Math.Max(GetVertex(0).X, Math.Max(GetVertex(1).X, GetVertex(2).X));
            maxY = Math.Max(GetVertex(0).Y, Math.Max(GetVertex(1).Y, GetVertex(2).Y));
        }

        public TXYZ Centroid
        {
            get
            {
                return new TXYZ((GetVertex(0).X + GetVertex(1).X + GetVertex(2).X) / 3,
                    (GetVertex(0).Y + GetVertex(1).Y + GetVertex(2).Y) / 3,
                    (GetVertex(0).Z + GetVertex(1).Z + GetVertex(2).Z) / 3);
            }
        }
    }

    public class TBrimetoTINModel : TTriangleMesh
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("TTM\u0001");

        public string ModelName = string.Empty;
        public double CoordinateResolution = 0.001;
        public double ElevationResolution = 0.001;
        public List<TTTMStartPoint> StartPoints = new List<TTTMStartPoint>();

        /// <summary>
        /// The triangles on the boundary of the model (filled by SetUpSizes).
        /// </summary>
        public List<TTTMTriangle> Edges = new List<TTTMTriangle>();

        public static TBrimetoTINModel Create()
        {
            return new TBrimetoTINModel();
        }

        /// <summary>
        /// Removes triangles that repeat another's three vertices, then relinks the rest.
        /// </summary>
        public void RemoveDuplicateTriangles()
        {
            var seen = new HashSet<(TTriVertex, TTriVertex, TTriVertex)>();
            Triangles.RemoveAll(t => !seen.Add(Key(t)));
            BuildTriangleLinks();
            SetUpSizes();
        }

        private static (TTriVertex, TTriVertex, TTriVertex) Key(TTriangle t)
        {
            var v = new[] { t.GetVertex(0), t.GetVertex(1), t.GetVertex(2) }
                .OrderBy(x => x.X).ThenBy(x => x.Y).ToArray();
            return (v[0], v[1], v[2]);
        }

        /// <summary>
        /// Renumbers the triangle tags and collects the boundary triangles into Edges.
        /// </summary>
        public void SetUpSizes()
        {
            Edges.Clear();
            for (int i = 0; i < Triangles.Count; i++)
            {
                TTTMTriangle triangle = (TTTMTriangle)Triangles[i];
                triangle.Tag = i + 1;
                if (triangle.GetNeighbor(0) == null || triangle.GetNeighbor(1) == null || triangle.GetNeighbor(2) == null)
                {
                    Edges.Add(triangle);
                }
            }
        }

        /// <summary>
        /// Writes the model as .ttm: magic, name, resolutions, vertices (X, Y, Z) and triangles
        /// (three vertex indices each).
        /// </summary>
        public void SaveToFile(Stream stream)
        {
            var index = new Dictionary<TTriVertex, int>();
            stream.Write(Magic, 0, Magic.Length);
            stream.WriteWideStringToStream(ModelName);
            stream.WriteDoubleToStream(CoordinateResolution);
            stream.WriteDoubleToStream(ElevationResolution);
            stream.WriteIntegerToStream(Vertices.Count);
            foreach (TTriVertex vertex in Vertices)
            {
                index[vertex] = index.Count;
                stream.WriteDoubleToStream(vertex.X);
                stream.WriteDoubleToStream(vertex.Y);
                stream.WriteDoubleToStream(vertex.Z);
            }
            stream.WriteIntegerToStream(Triangles.Count);
            foreach (TTriangle triangle in Triangles)
            {
                for (int j = 0; j < 3; j++)
                {
                    stream.WriteIntegerToStream(index[triangle.GetVertex(j)]);
                }
            }
        }

        /// <summary>
        /// Reads a model written by SaveToFile, replacing the content of this one.
        /// </summary>
        public void LoadFromFile(Stream stream)
        {
            byte[] magic = new byte[Magic.Length];
            stream.ReadBytesFromStream(magic, 0, magic.Length);
            if (!magic.SequenceEqual(Magic))
            {
                throw new InvalidDataException("Not a TTM file");
            }
            ModelName = stream.ReadWideStringFromStream();
            CoordinateResolution = stream.ReadDoubleFromStream() ?? 0;
            ElevationResolution = stream.ReadDoubleFromStream() ?? 0;
            Vertices = new TTriVertices();
            Triangles = new TTriangles();
            int count = stream.ReadIntegerFromStream();
            for (int i = 0; i < count; i++)
            {
                Vertices.Add(new TTriVertex(stream.ReadDoubleFromStream().Value, stream.ReadDoubleFromStream().Value, stream.ReadDoubleFromStream().Value));
            }
            count = stream.ReadIntegerFromStream();
            for (int i = 0; i < count; i++)
            {
                Triangles.AddTriangle(Vertices[stream.ReadIntegerFromStream()], Vertices[stream.ReadIntegerFromStream()], Vertices[stream.ReadIntegerFromStream()]);
            }
            BuildTriangleLinks();
            SetUpSizes();
        }
    }
}
