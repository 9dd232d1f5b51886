/*
 * Round-trips NFF files through TNFFFile and its subclasses. Surfaces made by Tin and linework
 * made by Linework are saved, reloaded through CreateFromFile, LoadFromFile or the header and
 * gestalt loads, then compared with the originals. Meshes are compared by Triangles' vertex
 * strings and linework by Dump's text. Each test instance gets its own temporary folder, made in
 * the constructor and removed with all its contents in Dispose. The last tests corrupt a saved
 * file to check that loading fails, and feed hand-built bit streams to Inflater and
 * ReadAndDecompressData, including through a stream that returns short reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;
using TTMLib;
using TTMLib.TriStore;
using Xunit;

namespace FileFlipper.Tests
{
    public class NffTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test writes into a fresh folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "NffTests" + Guid.NewGuid().ToString("N"));

        public NffTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static TNFFFile.SaveInfo Info()
        {
            // The user name set here comes back as Gestalt.UserIdentity after a load. Files are
            // created through the given function.
            return new TNFFFile.SaveInfo { createFileStreamFunc = n => File.Create(n), LocalUserName = "tester", LocalComputerName = "bench" };
        }

        private static Stream Open(string name, bool readOnly)
        {
            // Fits the open function the loaders take. readOnly is ignored, and the file is opened
            // for reading.
            return File.OpenRead(name);
        }

        // A grid of n x n points, step apart, two triangles per square
        private static TBrimetoTINModel Tin(double x0, double y0, int n, double step)
        {
            TBrimetoTINModel tin = TBrimetoTINModel.Create();
            // Heights follow 100 + i - 0.5 j, so the 6 by 6 grid used below runs from 97.5 to 105.
            // AddPoint is called for each corner of each triangle, so a shared grid point is
            // passed in once per triangle that uses it.
            Func<int, int, TTriVertex> at = (i, j) => tin.Vertices.AddPoint(x0 + i * step, y0 + j * step, 100 + i - 0.5 * j);
            for (int i = 0; i + 1 < n; i++)
            {
                for (int j = 0; j + 1 < n; j++)
                {
                    // Each square (i, j) is split along its diagonal from (i, j) to (i+1, j+1).
                    // With n = 6 that gives 25 squares and 50 triangles.
                    tin.Triangles.AddTriangle(at(i, j), at(i + 1, j), at(i + 1, j + 1));
                    tin.Triangles.AddTriangle(at(i, j), at(i + 1, j + 1), at(i, j + 1));
                }
            }
            tin.BuildTriangleLinks();
            return tin;
        }

        private static HashSet<string> Triangles(TTriangleMesh mesh)
        {
            // Each triangle becomes its three vertices formatted to three decimals and sorted. The
            // resulting set ignores triangle order, vertex order and vertex identity, so meshes
            // are compared by geometry alone.
            return new HashSet<string>(mesh.Triangles.Select(t => string.Join(";", Enumerable.Range(0, 3)
                .Select(k => string.Format("{0:F3},{1:F3},{2:F3}", t.GetVertex(k).X, t.GetVertex(k).Y, t.GetVertex(k).Z)).OrderBy(s => s))));
        }

        private string SaveSurface(out TBrimetoTINModel tin)
        {
            string path = Path.Combine(folder, "ground.svd");
            // err starts at a failure value, so the assert after SaveToFile shows the save itself
            // reported nffe_OK. The other save tests use the same pattern.
            TNFFErrorStatus err = TNFFErrorStatus.nffe_FileSysError;
            // The 6 by 6 grid with step 45 spans 225 each way from 1000.5, 2000.25, which is the
            // extent passed to CalcGridOrigin. With cell size 100 it covers several cells, which
            // the round-trip test requires.
            tin = Tin(1000.5, 2000.25, 6, 45);
            TNFFFile file = TNFFFile.Create(TNFFFileType.detail, TNFFFileVersions.nffVer2_000, 100);
            Assert.True(file.CalcGridOrigin(1000.5, 2000.25, 1225.5, 2225.25));
            Assert.True(file.AddTIN(tin, "Ground"));
            // A related stream named Notes, version 2, holding three bytes that the round-trip
            // test reads back.
            file.RelatedStreams.CreateNewRelatedStream("Notes", 2).Stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
            file.SaveToFile(path, Info(), ref err);
            Assert.Equal(TNFFErrorStatus.nffe_OK, err);
            return path;
        }

        private static string Dump(IEnumerable<TNFFLineWorkEntity> entities)
        {
            // All entities write their text form into one dump over a memory stream. Comparing
            // these strings compares entities as far as the dump shows them, not by reference.
            MemoryStream memory = new MemoryStream();
            TTextDumpStream dump = TTextDumpStream.Create(memory);
            foreach (TNFFLineWorkEntity entity in entities)
            {
                entity.DumpToText(dump, 0, 0);
            }
            dump.Flush();
            return System.Text.Encoding.UTF8.GetString(memory.ToArray());
        }

        private static TNFFLineWorkEntityList Linework(bool threeD, double x, double y)
        {
            // A 3D request gets a polygon and a 2D request a plain polyline, both filled with the
            // same three vertices.
            TNFFLineworkPolyLineEntity polyline = threeD ? TNFFLineworkPolygonEntity.Create() : TNFFLineworkPolyLineEntity.Create();
            foreach (double[] p in new[] { new[] { 0.0, 0, 5 }, new[] { 20.0, 0, 6 }, new[] { 20.0, 15, 7 } })
            {
                polyline.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polyline, x + p[0], y + p[1], p[2], null));
            }
            TNFFLineWorkEntityList list = TNFFLineWorkEntityList.Create();
            // One entity of each kind: line, polyline or polygon, arc, circle, point and text. All
            // are offset by x and y, so the 2D and 3D sets can sit apart.
            list.AddRange(new TNFFLineWorkEntity[]
            {
                TNFFLineworkLineEntity.Create(1, x, y, 10.25, x + 30, y + 40, 11.5),
                polyline,
                TNFFLineworkArcEntity.Create(3, x + 50, y, 9, x + 40, y + 10, 8, x + 40, y, 7, false, false),
                TNFFLineworkCircleEntity.Create(4, x + 60, y + 60, 12, 5),
                TNFFLineworkPointEntity.Create(5, x + 1, y + 2, 3),
                TNFFLineworkTextEntity.Create(6, x + 10, y + 70, 4, "Kerb", 1.5, 30),
            });
            foreach (TNFFLineWorkEntity entity in list)
            {
                entity.Is3D = threeD;
            }
            // Only the 3D set carries cross slopes: the line gets start and end slopes, and the
            // polygon a start slope.
            if (threeD)
            {
                // The chained assignment sets IsCrossSloped on both the line and the polygon.
                list[0].IsCrossSloped = polyline.IsCrossSloped = true;
                list[0].SetStartCrossSlope(0.02);
                list[0].SetEndCrossSlope(-0.03);
                polyline.SetStartCrossSlope(0.04);
            }
            return list;
        }

        [Fact]
        public void SvlLineworkRoundTrips2DInCellsAnd3DInTheTrimModel()
        {
            string path = Path.Combine(folder, "lines.svl");
            TNFFErrorStatus err = TNFFErrorStatus.nffe_FileSysError;
            TNFFLineWorkEntityList flat = Linework(false, 1200, 800), solid = Linework(true, 1500, 900);
            TNFFFile file = new TNFFSiteBackgroundFile();
            TNFFLineWorkEntityList all = TNFFLineWorkEntityList.Create();
            // Both sets and a 2D square go into one list, so a single AddLineworkEntities call has
            // to split them by dimension.
            all.AddRange(flat.Concat(solid));
            TNFFLineworkPolygonEntity square = TNFFLineworkPolygonEntity.Create();
            foreach (int k in new[] { 0, 1, 2, 3 })
            {
                // Trace: k = 0 to 3 gives (1300,900), (1300,910), (1310,910), (1310,900). The null
                // heights make it a 2D polygon.
                square.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(square, 1300 + 10 * (k / 2), 900 + 10 * ((k + 1) / 2 % 2), null, null));
            }
            all.Add(square);
            file.AddLineworkEntities(all, false);
            file.SaveToFile(path, Info(), ref err);
            Assert.Equal(TNFFErrorStatus.nffe_OK, err);

            TNFFFile loaded = TNFFFile.CreateFromFile(path, TNFFFileType.background, Open);
            // 3D entities are expected in the three-D line design file in their original order.
            // The 2D ones are expected in the grid cells, first the flat set and then the square.
            Assert.Equal(Dump(solid), Dump(loaded.ThreeDLineDesignGridFile.Entities));
            List<TNFFLineWorkEntity> cells = loaded.Grids.SelectMany(g => g.LineWorkGridFile.Entities).ToList();
            Assert.Equal(Dump(flat), Dump(cells.Take(flat.Count)));
            TNFFLineworkPolyLineEntity closed = (TNFFLineworkPolyLineEntity)cells.Last();
            // The square comes back in the order given, with its first vertex repeated at the end
            // to make five vertices.
            Assert.Equal(new[] { 1300.0, 900, 1300, 910, 1310, 910, 1310, 900, 1300, 900 }, closed.Vertices.SelectMany(v => new[] { v.X, v.Y }));
        }

        [Fact]
        public void BackgroundLineworkKeepsItsHeightsInTheCells()
        {
            string path = Path.Combine(folder, "background.svl");
            TNFFErrorStatus err = TNFFErrorStatus.nffe_FileSysError;
            TNFFLineWorkEntityList solid = TNFFLineWorkEntityList.Create();
            solid.Add(TNFFLineworkLineEntity.Create(1, 1200, 800, 10.25, 1230, 840, 11.5));
            solid.Add(TNFFLineworkCircleEntity.Create(4, 1260, 860, 12, 5));
            solid.ForEach(e => e.Is3D = true);
            TNFFFile file = new TNFFSiteBackgroundFile();
            // With true, the 3D entities are stored in the grid cells with their heights. The load
            // below finds them there, dump for dump.
            file.AddLineworkEntities(solid, true);
            file.SaveToFile(path, Info(), ref err);
            Assert.Equal(TNFFErrorStatus.nffe_OK, err);

            TNFFFile loaded = TNFFFile.CreateFromFile(path, TNFFFileType.background, Open);
            Assert.Equal(Dump(solid), Dump(loaded.Grids.SelectMany(g => g.LineWorkGridFile.Entities)));
            // After loading, the single grid cell still accepts the circle again.
            Assert.True(loaded.Grids.Single().AddLineworkEntity(solid[1]));
        }

        [Fact]
        public void PolygonsAreMadeClockwise()
        {
            // convex anticlockwise; convex clockwise; an L clockwise, its first three vertices on one edge
            double[][] given = { new double[] { 0, 0, 10, 0, 10, 10, 0, 10 }, new double[] { 0, 0, 0, 10, 10, 10, 10, 0 }, new double[] { 10, 5, 10, 2, 10, 0, 0, 0, 0, 10, 5, 10, 5, 5 } };
            // The anticlockwise square is expected in reverse order. The two clockwise inputs must
            // come back unchanged.
            double[][] clockwise = { new double[] { 0, 10, 10, 10, 10, 0, 0, 0 }, given[1], given[2] };
            for (int i = 0; i < given.Length; i++)
            {
                TNFFLineworkPolygonEntity polygon = TNFFLineworkPolygonEntity.Create();
                for (int k = 0; k < given[i].Length; k += 2)
                {
                    polygon.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polygon, given[i][k], given[i][k + 1], null, null));
                }
                // The L's first three vertices are collinear, so its orientation cannot be read
                // from the turn at its first corner.
                polygon.EnsurePolygonClockwise();
                Assert.Equal(clockwise[i], polygon.Vertices.SelectMany(v => new[] { v.X, v.Y }));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AlignmentFilesRoundTripTheirGuidanceAlignmentsAndSurface(bool roading)
        {
            string path = Path.Combine(folder, roading ? "road.svd" : "paving.svl");
            TNFFErrorStatus err = TNFFErrorStatus.nffe_FileSysError;
            // roading chooses an SVD roading file and otherwise an SVL paving file. Both take the
            // same surface and guidance alignment calls.
            TNFFFile file = roading ? TNFFSVDRoadingFile.Create() : TNFFSVLPavingFile.Create();
            Assert.True(file.CalcGridOrigin(1000, 2000, 1225, 2225));
            Assert.True(file.AddTIN(Tin(1000, 2000, 4, 75), "Road"));
            var names = new[] { "CL", "Kerb" };
            var kinds = new[] { TTMGuidanceAlignmentType.MainGuidanceAlignment, TTMGuidanceAlignmentType.gtSubAlignment };
            var alignments = new List<TNFFGuidableAlignmentEntity>();
            for (int i = 0; i < 2; i++)
            {
                alignments.Add(TNFFGuidableAlignmentEntity.Create(file));
                alignments[i].Entities.AddRange(Linework(true, 1010 + 5 * i, 2010).Take(3));
                // CL is saved as the main alignment with ID 7 and Kerb as a sub-alignment with ID
                // 3. Each holds the first three 3D entities of Linework (line, polygon and arc),
                // shifted 5 apart.
                file.AddGuidanceAlignment(new TNFFNamedGuidanceID { ID = 7 - 4 * i, Name = names[i], GuidanceAlignmentType = kinds[i] }, alignments[i]);
            }
            file.SaveToFile(path, Info(), ref err);
            Assert.Equal(TNFFErrorStatus.nffe_OK, err);

            TNFFFile loaded = roading ? TNFFSVDRoadingFile.Create() : TNFFSVLPavingFile.Create();
            Assert.True(loaded.LoadFromFile(path, Open));
            // Kerb, saved with ID 3, comes back first and CL, saved with 7, second. Both are
            // renumbered to their index, so loaded index id matches alignments[1 - id].
            Assert.Equal(new[] { "Kerb", "CL" }, loaded.NamedGuidanceIDs.Select(n => n.Name));
            for (int id = 0; id < 2; id++)
            {
                TNFFNamedGuidanceID named = loaded.NamedGuidanceIDs[id];
                Assert.Equal(id, named.ID);
                Assert.Equal(id, named.GuidanceAlignment.GuidanceID);
                // Bit 2 of HeaderFlags is expected only on CL in the roading file. It is clear on
                // Kerb and on both paving alignments.
                Assert.Equal(roading && named.Name == "CL" ? 2 : 0, named.GuidanceAlignment.HeaderFlags & 2);
                Assert.Equal(Dump(alignments[1 - id].Entities), Dump(named.GuidanceAlignment.Entities));
            }
            Assert.Equal("Road", loaded.Surfaces.Single().Name);
        }

        [Fact]
        public void SurfaceSvdRoundTripsAcrossGridCells()
        {
            TBrimetoTINModel tin;
            string path = SaveSurface(out tin);

            TNFFFile loaded = TNFFFile.CreateFromFile(path, TNFFFileType.detail, Open);
            Assert.True(loaded.HasData);
            // More than one cell holds data, so ConvertSurfaceToTTM has to join the surface across
            // cells to match the original set of triangles.
            Assert.True(loaded.Grids.Count(g => g.HasData) > 1);
            TBrimetoTINModel back = TBrimetoTINModel.Create();
            loaded.ConvertSurfaceToTTM(loaded.Grids, loaded.Surfaces.Single(), back);
            Assert.Equal(tin.Vertices.Count, back.Vertices.Count);
            Assert.Equal(Triangles(tin), Triangles(back));
            Assert.Equal("tester", loaded.Gestalt.UserIdentity);
            // Loaded related streams are looked up by moniker and version and come back as memory
            // streams.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)loaded.RelatedStreams.Single(r => r.Moniker == "Notes" && r.Version == 2).Stream).ToArray());

            // A header-only load must still give the file version, the grid origin, the cell size
            // of 100 and the surface name.
            TNFFFile header = TNFFFile.Create(TNFFFileType.detail);
            Assert.True(header.LoadHeaderFromFile(path, Open));
            Assert.Equal(TNFFFileVersions.nffVer2_000, header.FileVersion);
            Assert.Equal(new[] { loaded.GridOriginX, loaded.GridOriginY, 100 }, new[] { header.GridOriginX, header.GridOriginY, header.GridSize });
            Assert.Equal("Ground", header.Surfaces.Single().Name);

            Stream opened = null;
            TNFFFile gestalt = TNFFFile.Create(TNFFFileType.detail);
            // The lambda keeps the stream handed to the loader. CanRead being false afterwards
            // shows that LoadGestaltFromFile closed it.
            Assert.True(gestalt.LoadGestaltFromFile(path, (n, readOnly) => opened = Open(n, readOnly)));
            Assert.Equal("tester", gestalt.Gestalt.UserIdentity);
            Assert.False(opened.CanRead);
        }

        [Fact]
        public void DumpNamesTheContentAndCellSurfacesExportAsTtm()
        {
            TBrimetoTINModel tin;
            TNFFFile loaded = TNFFFile.CreateFromFile(SaveSurface(out tin), TNFFFileType.detail, Open);
            TNFFErrorStatus err = TNFFErrorStatus.nffe_FileSysError;
            MemoryStream memory = new MemoryStream();
            loaded.DumpToText(memory, ref err);
            string text = System.Text.Encoding.UTF8.GetString(memory.ToArray());
            Assert.Equal(TNFFErrorStatus.nffe_OK, err);
            // Nine cells: the surface spans 225 by 225 over cells of size 100, three each way. The
            // nine .ttm files below match that count.
            foreach (string part in new[] { "ground.svd", "Name = Ground", "Boundary.Count = 1", "TNFFGridList.Count = 9", "triangles:", "TNFFLineworkPolyLineEntity" })
            {
                Assert.Contains(part, text);
            }
            // Coordinates in the dump use three decimals and keep their sign.
            Assert.Contains("(-0.250,1524.025)", Dump(new[] { TNFFLineworkPointEntity.Create(1, -0.25, 1524.025, 0) }));
            Assert.Equal("Min:     99.5 Max:   104.25", TElevationBoundingExtent.Create(99.5, 104.25).AsText());

            // One .ttm file is written per cell. Together their triangles must equal the original
            // set, so splitting by cell loses or alters none.
            loaded.Grids.SaveSurfacesAsTTMFiles(folder, n => File.Create(n));
            string[] files = Directory.GetFiles(folder, "*.ttm");
            Assert.Equal(9, files.Length);
            HashSet<string> all = new HashSet<string>();
            foreach (string name in files)
            {
                TBrimetoTINModel cell = TBrimetoTINModel.Create();
                using (Stream stream = File.OpenRead(name))
                {
                    cell.LoadFromFile(stream);
                }
                all.UnionWith(Triangles(cell));
            }
            Assert.Equal(Triangles(tin), all);
        }

        [Theory]
        [InlineData("garbage")]
        [InlineData("truncated")]
        [InlineData("version")]
        public void FilesThatAreNotReadableNffFailToLoad(string kind)
        {
            TBrimetoTINModel tin;
            string path = SaveSurface(out tin);
            byte[] bytes = File.ReadAllBytes(path);
            // garbage replaces the whole file, truncated keeps the first half, and version
            // overwrites two bytes eight past the kNFFIndexFileMajicNumber text. The version case
            // is expected to be reported as an unsupported version.
            if (kind == "garbage")
            {
                bytes = System.Text.Encoding.ASCII.GetBytes("This is not an NFF file at all.");
            }
            else if (kind == "truncated")
            {
                Array.Resize(ref bytes, bytes.Length / 2);
            }
            else
            {
                // ASCII decoding maps each byte to one char, so the index found in the string is
                // also the byte offset.
                int at = System.Text.Encoding.ASCII.GetString(bytes).IndexOf(NFFConstants.kNFFIndexFileMajicNumber) + 8;
                bytes[at] = bytes[at + 1] = 9;
            }
            File.WriteAllBytes(path, bytes);

            // All three corruptions make CreateFromFile throw with the same message and make
            // LoadFromFile return false. Only the version case sets UnsupportedFileVersion.
            ENFFFileException error = Assert.Throws<ENFFFileException>(() => TNFFFile.CreateFromFile(path, TNFFFileType.detail, Open));
            Assert.Equal("Failed to load the NFF file", error.Message);
            TNFFFile file = TNFFFile.Create(TNFFFileType.detail);
            Assert.False(file.LoadFromFile(path, Open));
            Assert.Equal(kind == "version", file.UnsupportedFileVersion);
        }

        // Bits in h's block format: fields least significant bit first, Huffman codes most significant bit first
        private static void Put(List<bool> bits, int value, int count, bool huffman = false)
        {
            for (int i = 0; i < count; i++)
            {
                // Trace: Put(bits, 6, 3) appends 0,1,1, while Put(bits, 6, 3, true) appends 1,1,0.
                bits.Add(((value >> (huffman ? count - 1 - i : i)) & 1) == 1);
            }
        }

        // A stream that, as a network stream may, returns fewer bytes than asked for
        private sealed class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] data) : base(data)
            {
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // Returns at most two bytes per call, so a reader must loop until it has all the
                // bytes it needs.
                return base.Read(buffer, offset, Math.Min(count, 2));
            }
        }

        [Fact]
        public void InflaterInflatesAStoredAndAFixedHuffmanBlock()
        {
            List<bool> bits = new List<bool>();
            // First block: fields written before the five bytes of Hello, which follow as plain
            // 8-bit values.
            Put(bits, 0, 1);
            Put(bits, 2, 3);
            Put(bits, 0, 4);
            Put(bits, 5 ^ 63041, 16);
            foreach (char ch in "Hello")
            {
                Put(bits, ch, 8);
            }
            // Second block: the literals a, b and c as 8-bit Huffman codes of 0x30 plus the byte.
            // Then come a 7-bit code of 260 - 256, a 5-bit code of 2 and a 7-bit zero. The
            // expected output shows the pair repeats abc twice, giving abcabcabc.
            Put(bits, 1, 1);
            Put(bits, 1, 3);
            foreach (char ch in "abc")
            {
                Put(bits, 0x30 + ch, 8, true);
            }
            Put(bits, 260 - 256, 7, true);
            Put(bits, 2, 5, true);
            Put(bits, 0, 7, true);
            // Bits are packed least significant first, and the byte count rounds up; for example,
            // 20 bits need 3 bytes.
            byte[] data = new byte[(bits.Count + 7) / 8];
            for (int i = 0; i < bits.Count; i++)
            {
                data[i / 8] |= (byte)(bits[i] ? 1 << (i % 8) : 0);
            }

            MemoryStream output = new MemoryStream();
            Inflater.Inflate(new MemoryStream(data), output);
            Assert.Equal("Helloabcabcabc", System.Text.Encoding.ASCII.GetString(output.ToArray()));
            MemoryStream trickled = new MemoryStream();
            // Inflating through TrickleStream must give the same bytes as reading the full stream.
            Inflater.Inflate(new TrickleStream(data), trickled);
            Assert.Equal(output.ToArray(), trickled.ToArray());

            MemoryStream header = new MemoryStream(), file = new MemoryStream();
            // BinaryWriter writes the string with a length prefix, and each resulting byte is
            // XORed with the four-byte key, repeated.
            new BinaryWriter(header).Write("NFF");
            byte[] key = { 7, 1, 9, 3 }, block = header.ToArray().Select((b, i) => (byte)(b ^ key[i % 4])).ToArray();
            BinaryWriter writer = new BinaryWriter(file);
            // The wrapper read by ReadAndDecompressData: two bools, the block length as a ushort,
            // the XORed block, the key, then the compressed data from above.
            writer.Write(false);
            writer.Write(true);
            writer.Write((ushort)block.Length);
            writer.Write(block);
            writer.Write(key);
            writer.Write(data);
            file.Position = 0;
            // Both the seekable memory stream and a trickling copy must yield the same inflated
            // text as Inflater alone.
            Assert.Equal(output.ToArray(), SVxConverter.StreamExtensions.ReadAndDecompressData(file).ToArray());
            Assert.Equal(output.ToArray(), SVxConverter.StreamExtensions.ReadAndDecompressData(new TrickleStream(file.ToArray())).ToArray());
        }
    }
}
