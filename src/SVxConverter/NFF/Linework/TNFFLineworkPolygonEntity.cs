/*
 * Represents a filled linework polygon, extending the polyline entity with a fill colour and two
 * ways to store it. SaveToNFFStream and LoadFromNFFStream handle the NFF layout: header, optional
 * guidance ID, colours, flags, bounding box and vertex list. SaveToStream and LoadFromStream add
 * the fill colour after the base record. DumpToText writes the same data as indented text.
 * EnsurePolygonClockwise uses the private convexity and orientation tests to reverse the vertex
 * order in place when the points do not run clockwise.
 */
using System;
using System.Linq;
using System.IO;

using SVxConverter.NFF.Types;
using TTMLib;
using SVxConverter.NFF.Utils;

namespace SVxConverter.NFF.Linework
{
    /// Linework polygon element


    public class TNFFLineworkPolygonEntity : TNFFLineworkPolyLineEntity
    {
        /// <summary>
        /// Fill colour index, 1 by default; the NFF stream stores it as a single byte.
        /// </summary>
        private int FFillColour;
        /// <summary>
        /// Results of GetPolygonConvexity, which IsPolygonClockwise tests to choose how the
        /// orientation is found.
        /// </summary>
        private const int ConcavePolygon = 1;
        private const int ConvexPolygon = 2;
        private const int NotAPolygon = 3;
        
        public override void Assign(TNFFLineWorkEntity Entity)
        {
            // Copies the polyline data first. Entity must be a TNFFLineworkPolygonEntity, because
            // the as-cast gives null for any other type and reading FillColour from it then
            // throws.
            base.Assign(Entity);
            FillColour = (Entity as TNFFLineworkPolygonEntity).FillColour;
        }
        
        /// Color of the panel fill
        
        public int FillColour
        {
            get { return FFillColour; }
            set { FFillColour = value; }
        }

        /// Constructs a new linework polygon element
        
        protected TNFFLineworkPolygonEntity()
        {
            // New polygons start with fill colour 1 and carry the wetPolygon element type.
            FFillColour = 1;
            FElementType = TNFFLineWorkElementType.wetPolygon;
        }

        /// <summary>
        /// Hides the polyline factory so that this Create returns a polygon; with the constructor
        /// protected, this is how code outside derived classes builds one.
        /// </summary>
        public static new TNFFLineworkPolygonEntity Create()
        {
            return new TNFFLineworkPolygonEntity();
        }

        /// Dumps linework polygon element information to text
        
        public override void DumpToText(TTextDumpStream stream, double OriginX, double OriginY)
        {
            TNFFBoundingBox BB = new TNFFBoundingBox();
            int I;
            // The 3D and cross-slope states are captured once, so every vertex line uses the same
            // choice of optional fields.
            bool ThreeD = Is3D;
            bool CrossSloped = IsCrossSloped;
            if (!ThreeD)
                Is3D = false;
            if (!CrossSloped)
                IsCrossSloped = false;
            stream.WriteLine(this.GetType().Name);
            stream.Indent();
            // The finally block keeps Indent and Unindent paired even if a write throws, so later
            // output is not left indented.
            try
            {
                stream.WriteColour(Colour);
                stream.WriteColour(FFillColour);
                
                // dump bounding box
                BB = BoundingBox();
                stream.WriteRect(BB.MinX, BB.MinY, BB.MaxX, BB.MaxY, OriginX, OriginY);
                stream.WriteLine(string.Format("Number of vertices: {0}", Vertices.Count));

                // loop through all vertices
                I = 0;
                while (I < Vertices.Count)
                {
                    TNFFLineworkPolyLineVertexEntity Vertex;
                    Vertex = Vertices[I];

                    // Coordinates are written relative to OriginX and OriginY, followed by
                    // elevation and cross slopes only when the captured flags are set.
                    stream.WriteCoord(Vertex.X, Vertex.Y, OriginX, OriginY);
                    if (ThreeD)
                        stream.WriteElevation(Vertex.Z);
                    if (CrossSloped)
                        stream.WriteCrossSlopeInformation(Vertex.LeftCrossSlope, Vertex.RightCrossSlope);
                    
                    // next vertex index
                    I += 1;
                }                
            }
            finally
            {
                stream.Unindent();
            }
        }
        
        /// Saves linework polygon element to NFF file
        
        public override void SaveToNFFStream(Stream stream, double OriginX, double OriginY, TNFFFileVersions FileVersion)
        {
            TNFFBoundingBox BB = new TNFFBoundingBox();
            int I;
            bool ThreeD = Is3D;
            bool CrossSloped = IsCrossSloped;
            if (!ThreeD)
                Is3D = false;
            if (!CrossSloped)
                IsCrossSloped = false;
            // write the type and guidance information
            SaveHeaderToNFFStream(stream, FileVersion);
            // A GuidanceID of -1 means none, so no word is written; the loader learns this from
            // its HasGuidanceID argument, not from the stream.
            if (GuidanceID != -1)
                StreamHelper.WriteWordToStream(stream, (UInt16) GuidanceID);
            
            // write the general information
            StreamHelper.WriteByteToStream(stream, 1); 
            // The colours are cast to byte, so a value above 255 keeps only its low eight bits.
            NFFUtils.WriteColourToStream(stream, (byte) Colour);
            NFFUtils.WriteColourToStream(stream, (byte) FFillColour);
            StreamHelper.WriteByteToStream(stream, EntityFlags);

            // write the bounding box
            BB = BoundingBox();
            NFFUtils.WriteRectToStream(stream, BB.MinX, BB.MinY, BB.MaxX, BB.MaxY, OriginX, OriginY);
            // The count is written as a 16-bit word, and the cast keeps only the low 16 bits of a
            // larger count, while the loop below still writes every vertex.
            StreamHelper.WriteWordToStream(stream,(UInt16)Vertices.Count);

            // loop through all vertices
            I = 0;
            while (I < Vertices.Count)
            {
                TNFFLineworkPolyLineVertexEntity Vertex;
                Vertex = Vertices[I];

                NFFUtils.WriteCoordToStream(stream, Vertex.X, Vertex.Y, OriginX, OriginY);
                // LoadFromNFFStream decides from HeaderFlags whether elevation and cross slopes
                // follow each coordinate. A round trip therefore relies on the header written by
                // SaveHeaderToNFFStream matching Is3D and IsCrossSloped.
                if (ThreeD)
                    NFFUtils.WriteElevationToStream(stream, Vertex.Z);

                if (CrossSloped)
                    NFFUtils.WriteCrossSlopeInformationToStream(stream, Vertex.LeftCrossSlope, Vertex.RightCrossSlope);
                
                // next vertex index
                I += 1;
            }
        }

        /// Loads linework polygon element from NFF file
        
        public override void LoadFromNFFStream(Stream stream, double? OriginX, double? OriginY, bool HasGuidanceID, TNFFFileVersions FileVersion)
        {
            int NumberOfVertices = default(int);
            double X;
            double Y;
            double? Z;
            double? LeftSlope;
            double? RightSlope;
            int VertexIndex;
            
            if (HasGuidanceID)
            {
                GuidanceID = StreamHelper.ReadWordFromStream(stream);
            }
            // Skips the byte that SaveToNFFStream writes as a constant 1 before the colours.
            StreamHelper.ReadByteFromStream(stream);

            // read the information
            Colour = NFFUtils.ReadColourFromStream(stream);
            FFillColour = NFFUtils.ReadColourFromStream(stream);

            // linework polygon flags
            EntityFlags = StreamHelper.ReadByteFromStream(stream) ;

            double XMin;
            double YMin;
            double XMax;
            double YMax;
            // read the bounding box
            NFFUtils.ReadRectFromStream(stream, out XMin, out YMin, out XMax, out YMax, OriginX, OriginY);
            NumberOfVertices = StreamHelper.ReadWordFromStream(stream);

            VertexIndex = 0;
            while (VertexIndex < NumberOfVertices)
            {
                NFFUtils.ReadCoordFromStream(stream, out X, out Y, OriginX, OriginY);
                
                // Z is null when the header lacks the height flag, and both slopes are null
                // without the cross-slope flag, so a 2D vertex carries no elevation rather than
                // zero.
                if ((HeaderFlags & NFFConstants.kNFFHasHeight) != 0)
                    Z = NFFUtils.ReadFixedPoint32FromStream(stream);
                else
                    Z = null;
                
                if ((HeaderFlags & NFFConstants.kNFFHasCrossSlope) != 0)
                    NFFUtils.ReadCrossSlopeInformationFromStream(stream, out LeftSlope, out RightSlope);
                else
                {
                    LeftSlope = null;
                    RightSlope = null;
                }
                // Each vertex is created with this polygon as owner, then given its slopes and
                // Parent. Vertices are appended after any already in the list.
                Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(this, X, Y, Z, null));
                Vertices.Last().LeftCrossSlope=LeftSlope;
                Vertices.Last().RightCrossSlope = RightSlope;
                Vertices.Last().Parent = this;
                // next index
                VertexIndex += 1;
            }
        }

        public override void SaveToStream(Stream stream)
        {
            // The fill colour follows the base record, so LoadFromStream must read the base part
            // first to stay aligned.
            base.SaveToStream(stream);
            StreamHelper.WriteIntegerToStream(stream, FFillColour);
        }

        /// Loads the linework polygon element information from the open machine control data file
        /// <param name="stream">Open Machine Control data file stream</param>
        
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            FFillColour = StreamHelper.ReadIntegerFromStream(stream);
        }

        // determines the orientation of a polygon. returns 1 if concave, 2 if convex, 3 if not a polygon
        private int GetPolygonConvexity(TNFFLineworkPolygonEntity Polygon)
        {
            int A;
            int B;
            double CrossProduct;
            byte Convexity;
            int I;
            int N;
            
            // N is the last index; an empty list never enters the loop and yields NotAPolygon.
            N = Polygon.Vertices.Count - 1;
            Convexity = 0;
            for (I = 0; I <= N; I = I + 1)
            {
                // A and B are the next two vertices, wrapping by the modulus so the turns at the
                // end of the list back to its start are checked too.
                A = (I + 1) % Polygon.Vertices.Count;
                B = (A + 1) % Polygon.Vertices.Count;
                // The z part of the cross product of edges I→A and A→B; its sign gives the turn
                // direction at A. For the square (0,0),(1,0),(1,1),(0,1), I=0 gives 1·1 − 0·0 = 1.
                // Every turn there is positive, so the result is ConvexPolygon.
                CrossProduct = (Polygon.Vertices[A].X - Polygon.Vertices[I].X) * (Polygon.Vertices[B].Y - Polygon.Vertices[A].Y) - (Polygon.Vertices[A].Y - Polygon.Vertices[I].Y) * (Polygon.Vertices[B].X - Polygon.Vertices[A].X);
                // Bit 1 records a negative turn and bit 2 a positive one; a zero product, from
                // collinear points, sets neither.
                if (CrossProduct < 0.0)
                    Convexity = (byte)(Convexity | 1);
                else if (CrossProduct > 0.0)
                    Convexity = (byte)(Convexity | 2);
                // Once both turn directions have been seen, the scan stops early and reports
                // concave.
                if (Convexity == 3)
                    return ConcavePolygon;                
            }
            // Only collinear or coincident points leave Convexity at 0.
            if (Convexity != 0)
                return ConvexPolygon;
            else
                return NotAPolygon;
        }

        // returns true if the polygon is defined in a clockwise direction
        private bool IsPolygonClockwise(TNFFLineworkPolygonEntity Polygon)
        {
            int I;
            int J;
            int VertexCount;
            int Convexity;
            bool IsConvex;
            bool IsConcave;
            double Sum;
            double XA,YA,XB,YB,C,D,X,Y;
            IsConvex = false;
            IsConcave = false;
            Sum = 0.0;
            // Fewer than three vertices cannot be oriented and count as not clockwise.
            if (Polygon.Vertices.Count < 3)
                return false;

            // have a look at the convexity to determine how the direction is found
            Convexity = GetPolygonConvexity(Polygon);
            if (Convexity == ConcavePolygon)
                IsConcave = true;
            else if (Convexity == ConvexPolygon)
                IsConvex = true;

            // In a convex polygon every turn has the overall orientation, so the first three
            // points are enough.
            if (IsConvex)
            {
                XA = Polygon.Vertices[0].X;
                XB = Polygon.Vertices[1].X;
                C = Polygon.Vertices[2].X;
                YA = Polygon.Vertices[0].Y;
                YB = Polygon.Vertices[1].Y;
                D = Polygon.Vertices[2].Y;
                X = XA - XB;
                Y = YA - YB;
                C = C - XB;
                D = D - YB;
                // (A−B)×(C−B) is positive for a clockwise run when y grows upward. For
                // (0,0),(1,0),(1,1): X=−1, Y=0, C=0, D=1 gives −1, so that anticlockwise run is
                // not clockwise.
                if ((X * D - Y * C) > 0.0)
                    return true;
                return false;
            }
            
            // A concave outline has turns of both signs, so the signed shoelace area is used
            // instead.
            if (IsConcave)
            {
                VertexCount = Polygon.Vertices.Count;
                I = 0;
                while (I < Polygon.Vertices.Count)
                {
                    J = (I + 1) % VertexCount;
                    // Adds x_I·y_J − y_I·x_J for each edge, with J wrapping to 0 at the end.
                    // Halved, this is the signed area, positive for anticlockwise order.
                    Sum =  Sum -Polygon.Vertices[I].Y * Polygon.Vertices[J].X + Polygon.Vertices[I].X* Polygon.Vertices[J].Y;
                    I = I + 1;
                }
                Sum = Sum / 2.0;
                // if the sum is negative, the polygon is directed clockwise
                if (Sum < 0.0)
                    return true;    
            }
            // Collinear outlines and non-negative areas fall through to false.
            return false;
        }

        /// Ensures that the points of the polygon are defined in a clockwise order
        
        public void EnsurePolygonClockwise()
        {
            int I=0,J=0;

            // make sure we've got a clockwise list of points
            if (!(this.IsPolygonClockwise(this)))
            {
                I = 0;
                J = Vertices.Count - 1;
                while (I < J)
                {
                    // Exchanging the ends and moving inward reverses the list in place. With four
                    // vertices this does 0↔3, then 1↔2, and stops once the indices cross.
                    NFFGlobals.Exchange(Vertices, I, J);
                    I +=1;
                    J -=1;
                }   
            }
        }
    }
}
