// Stand-in for the host CAD framework (Brimeto.Vce.Gem): surfaces (Model3D) and the batch builder.
// A surface built through GemBatchBuilder keeps its vertices and the triangles its faces give (each
// face arrives as its closed chain of edges); there is no triangulation engine.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Gem
{
    public partial interface IModel3D
    {
        string Name { get; set; }

        void AddInfluences(ICollectionOfEntities influences);
    }

    public enum SurfaceClassification
    {
        Design,
        Existing,
        Rehabilitate
    }

    [Flags]
    public enum DisplayMode
    {
        None = 0,
        ShowInterior = 1,
        ShowTransparency = 2,
        Contour = 4,
        ZeroContour = 8,
        Breaklines = 16,
        ZeroBreaklines = 32,
        ShowEdges = 64,
        ZeroEdges = 128
    }

    public partial struct GemMaterialMap
    {
    }

    /// <summary>
    /// A surface: its vertices and triangles (vertex index triples), and the entities it is built from.
    /// </summary>
    public partial class Model3D : SnapInTransact, IModel3D, IViewMember
    {
        private readonly List<Point3D> vertices = new List<Point3D>();
        private readonly List<int[]> triangles = new List<int[]>();
        private readonly List<uint> influences = new List<uint>();

        public Model3D()
        {
            FileNames = new string[0];
        }

        public static bool DeleteWhenLastDependentObjectRemoved { get; set; } = true;

        public string Name { get; set; }

        public System.Drawing.Color Color { get; set; }

        public string[] FileNames { get; set; }

        public SurfaceClassification Classification { get; set; }

        public DisplayMode Mode { get; set; }

        public uint AlignmentSerialNumber { get; set; }

        public List<Point3D> Vertices
        {
            get { return vertices; }
        }

        public List<int[]> Triangles
        {
            get { return triangles; }
        }

        /// <summary>
        /// The entities (breaklines, points, cross sections, alignments...) the surface is built from.
        /// </summary>
        public List<ISnapIn> Influences
        {
            get { return influences.Select(s => OwnerProject.Lookup(s)).Where(e => e != null).ToList(); }
        }

        public void SetAndTransactDisplayMode(DisplayMode mode)
        {
            Mode = mode;
        }

        public GemBatchBuilder GetGemBatchBuilder()
        {
            return new GemBatchBuilder(this);
        }

        public void AddInfluences(ICollectionOfEntities entities)
        {
            foreach (ISnapIn entity in entities)
            {
                if (!influences.Contains(entity.SerialNumber))
                {
                    influences.Add(entity.SerialNumber);
                    OwnerProject.Concordance.AddObserver(SerialNumber, entity.SerialNumber);
                }
            }
        }

        /// <summary>
        /// The name, or the name followed by "(2)", "(3)"... so that no other surface of the container has it.
        /// </summary>
        public static string GetUniqueName(string name, Model3D model, WorldView worldView)
        {
            string unique = name;
            for (int i = 2; !ICollectionHelpers.IsUniqueNameInImitationCategory(unique, ImitationTypeCategories.Model3D, model, worldView); i++)
            {
                unique = name + "(" + i + ")";
            }
            return unique;
        }
    }

    /// <summary>
    /// Collects vertices and edges. Consecutive breakline edges that close a chain (a-b, b-c, c-a) form a
    /// face; faces of more than three vertices are split into triangles. CommitGem stores them in the surface.
    /// </summary>
    public partial class GemBatchBuilder
    {
        private readonly Model3D model;
        private readonly List<Point3D> vertices = new List<Point3D>();
        private readonly List<int[]> faces = new List<int[]>();
        private readonly List<int> chain = new List<int>();
        private readonly List<int[]> drapelines = new List<int[]>();
        private uint materialSerial;
        private GemMaterialMap materialMap;

        internal GemBatchBuilder(Model3D model)
        {
            this.model = model;
        }

        public int AddVertex(ref Point3D point)
        {
            vertices.Add(point);
            return vertices.Count - 1;
        }

        public void AddBreakline(int material, int from, int to)
        {
            if (chain.Count > 0 && chain[chain.Count - 1] == from)
            {
                if (to == chain[0])
                {
                    for (int i = 1; i + 1 < chain.Count; i++)
                    {
                        faces.Add(new int[] { chain[0], chain[i], chain[i + 1] });
                    }
                    chain.Clear();
                }
                else
                {
                    chain.Add(to);
                }
            }
            else
            {
                chain.Clear();
                chain.Add(from);
                chain.Add(to);
            }
        }

        public void AddDrapeline(int from, int to)
        {
            drapelines.Add(new int[] { from, to });
        }

        public int NumberOfVertices()
        {
            return vertices.Count;
        }

        public Point3D GetVertexPoint(int index)
        {
            return vertices[index];
        }

        /// <summary>
        /// True when every face refers to existing vertices.
        /// </summary>
        public bool Construction()
        {
            return faces.TrueForAll(f => f.All(v => v >= 0 && v < vertices.Count));
        }

        /// <summary>
        /// True when there are triangles and none repeats a vertex.
        /// </summary>
        public bool CheckIntegrity()
        {
            return faces.Count > 0 && faces.TrueForAll(f => f[0] != f[1] && f[1] != f[2] && f[0] != f[2]);
        }

        public void CommitWarningFlags()
        {
        }

        public bool FormDrapelinesFromBreaklines(out int numberOfDrapelines, out int breaklineBreaklineIntersections, out int breaklineVertexIntersections)
        {
            numberOfDrapelines = 0;
            breaklineBreaklineIntersections = 0;
            breaklineVertexIntersections = 0;
            return true;
        }

        public bool SetMaterialToBreaklineTriangles(uint materialSerial, ref GemMaterialMap materialMap, bool onlyBreaklineEdges)
        {
            return true;
        }

        public void GetMaterialCurrent(out uint materialSerial, out GemMaterialMap materialMap)
        {
            materialSerial = this.materialSerial;
            materialMap = this.materialMap;
        }

        public void SetMaterialCurrent(uint materialSerial, GemMaterialMap materialMap)
        {
            this.materialSerial = materialSerial;
            this.materialMap = materialMap;
        }

        public void CommitGem()
        {
            model.Vertices.Clear();
            model.Vertices.AddRange(vertices);
            model.Triangles.Clear();
            model.Triangles.AddRange(faces);
        }
    }
}
