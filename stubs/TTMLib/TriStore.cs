// Stand-in for TTMLib (outside TIN library): TTMLib.TriStore, the triangle mesh with its vertex and
// triangle lists, neighbour links and the length calculations.
using System;
using System.Collections.Generic;

namespace TTMLib.TriStore
{
    public class TTriVertex
    {
        public double X, Y, Z;

        public TTriVertex(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class TTriangle
    {
        private readonly TTriVertex[] FVertices;

        public TTriangle(TTriVertex v0, TTriVertex v1, TTriVertex v2)
        {
            FVertices = new[] { v0, v1, v2 };
        }

        public TTriVertex GetVertex(int index)
        {
            return FVertices[index];
        }

        /// <summary>
        /// Whether the point lies inside the triangle or on its boundary.
        /// </summary>
        public bool PointInTriangle(double x, double y)
        {
            double d0 = Side(FVertices[0], FVertices[1], x, y);
            double d1 = Side(FVertices[1], FVertices[2], x, y);
            double d2 = Side(FVertices[2], FVertices[0], x, y);
            bool hasNegative = d0 < 0 || d1 < 0 || d2 < 0;
            bool hasPositive = d0 > 0 || d1 > 0 || d2 > 0;
            return !(hasNegative && hasPositive);
        }

        private static double Side(TTriVertex a, TTriVertex b, double x, double y)
        {
            return (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X);
        }
    }

    public class TTriangles : List<TTriangle>
    {
        /// <summary>
        /// Adds a triangle; its Tag is its position in the list plus one.
        /// </summary>
        public TTriangle AddTriangle(TTriVertex v0, TTriVertex v1, TTriVertex v2)
        {
            TTTMTriangle triangle = new TTTMTriangle(v0, v1, v2);
            Add(triangle);
            triangle.Tag = Count;
            return triangle;
        }
    }

    public class TTriVertices : List<TTriVertex>
    {
        private const double Tolerance = 1e-6;
        private readonly Dictionary<(long, long), List<TTriVertex>> FSearch = new Dictionary<(long, long), List<TTriVertex>>();

        public void InitPointSearch(double minX, double minY, double maxX, double maxY, int expectedCount)
        {
            FSearch.Clear();
            foreach (TTriVertex vertex in this)
            {
                Cell(vertex.X, vertex.Y).Add(vertex);
            }
        }

        /// <summary>
        /// Returns the vertex already held at this XY (within 1e-6), or adds a new one.
        /// </summary>
        public TTriVertex AddPoint(double x, double y, double z)
        {
            long cx = (long)Math.Floor(x / Tolerance), cy = (long)Math.Floor(y / Tolerance);
            for (long i = cx - 1; i <= cx + 1; i++)
            {
                for (long j = cy - 1; j <= cy + 1; j++)
                {
                    List<TTriVertex> near;
                    if (FSearch.TryGetValue((i, j), out near))
                    {
                        foreach (TTriVertex vertex in near)
                        {
                            if (Math.Abs(vertex.X - x) <= Tolerance && Math.Abs(vertex.Y - y) <= Tolerance)
                            {
                                return vertex;
                            }
                        }
                    }
                }
            }
            TTriVertex result = new TTriVertex(x, y, z);
            Add(result);
            Cell(x, y).Add(result);
            return result;
        }

        private List<TTriVertex> Cell(double x, double y)
        {
            var key = ((long)Math.Floor(x / Tolerance), (long)Math.Floor(y / Tolerance));
            List<TTriVertex> cell;
            if (!FSearch.TryGetValue(key, out cell))
            {
                FSearch[key] = cell = new List<TTriVertex>();
            }
            return cell;
        }

        public void GetLimits(out double minX, out double minY, out double minZ, out double maxX, out double maxY, out double maxZ)
        {
            minX = minY = minZ = double.MaxValue;
            maxX = maxY = maxZ = double.MinValue;
            foreach (TTriVertex vertex in this)
            {
                minX = Math.Min(minX, vertex.X);
                minY = Math.Min(minY, vertex.Y);
                minZ = Math.Min(minZ, vertex.Z);
                maxX = Math.Max(maxX, vertex.X);
                maxY = Math.Max(maxY, vertex.Y);
                maxZ = Math.Max(maxZ, vertex.Z);
            }
        }
    }

    public class TTriangleMesh
    {
        public TTriangles Triangles = new TTriangles();
        public TTriVertices Vertices = new TTriVertices();

        /// <summary>
        /// Links each triangle to the triangle across each of its sides: neighbour j lies across
        /// the side from vertex j to vertex j+1 (null on the boundary).
        /// </summary>
        public void BuildTriangleLinks()
        {
            var sides = new Dictionary<(TTriVertex, TTriVertex), List<TTTMTriangle>>();
            foreach (TTTMTriangle triangle in Triangles)
            {
                for (int j = 0; j < 3; j++)
                {
                    var key = (triangle.GetVertex(j), triangle.GetVertex((j + 1) % 3));
                    List<TTTMTriangle> list;
                    if (!sides.TryGetValue(key, out list))
                    {
                        sides[key] = list = new List<TTTMTriangle>();
                    }
                    list.Add(triangle);
                }
            }
            foreach (TTTMTriangle triangle in Triangles)
            {
                for (int j = 0; j < 3; j++)
                {
                    TTriVertex a = triangle.GetVertex(j), b = triangle.GetVertex((j + 1) % 3);
                    TTTMTriangle neighbour = null;
                    List<TTTMTriangle> list;
                    if (sides.TryGetValue((b, a), out list))
                    {
                        neighbour = list.Find(t => t != triangle);
                    }
                    if (neighbour == null && sides.TryGetValue((a, b), out list))
                    {
                        neighbour = list.Find(t => t != triangle);
                    }
                    triangle.Neighbours[j] = neighbour;
                }
            }
        }
    }

    public static class TriCalcs
    {
        public static double Get3DLength(TXYZ a, TXYZ b)
        {
            double dz = (b.Z ?? 0) - (a.Z ?? 0);
            return Math.Sqrt(Math.Pow(Get2DLength(a, b), 2) + dz * dz);
        }

        public static double Get2DLength(TXYZ a, TXYZ b)
        {
            double dx = (b.X ?? 0) - (a.X ?? 0), dy = (b.Y ?? 0) - (a.Y ?? 0);
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
