using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SVxConverter.NFF;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using TTMLib;
using TTMLib.TriStore;
using Xunit;

namespace FileFlipper.Tests
{
    public class NffTests : IDisposable
    {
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
            return new TNFFFile.SaveInfo { createFileStreamFunc = n => File.Create(n), LocalUserName = "tester", LocalComputerName = "bench" };
        }

        private static Stream Open(string name, bool readOnly)
        {
            return File.OpenRead(name);
        }

        // A grid of n x n points, step apart, two triangles per square
        private static TBrimetoTINModel Tin(double x0, double y0, int n, double step)
        {
            TBrimetoTINModel tin = TBrimetoTINModel.Create();
            Func<int, int, TTriVertex> at = (i, j) => tin.Vertices.AddPoint(x0 + i * step, y0 + j * step, 100 + i - 0.5 * j);
            for (int i = 0; i + 1 < n; i++)
            {
                for (int j = 0; j + 1 < n; j++)
                {
                    tin.Triangles.AddTriangle(at(i, j), at(i + 1, j), at(i + 1, j + 1));
                    tin.Triangles.AddTriangle(at(i, j), at(i + 1, j + 1), at(i, j + 1));
                }
            }
            tin.BuildTriangleLinks();
            return tin;
        }

        private static HashSet<string> Triangles(TTriangleMesh mesh)
        {
            return new HashSet<string>(mesh.Triangles.Select(t => string.Join(";", Enumerable.Range(0, 3)
                .Select(k => string.Format("{0:F3},{1:F3},{2:F3}", t.GetVertex(k).X, t.GetVertex(k).Y, t.GetVertex(k).Z)).OrderBy(s => s))));
        }

        private string SaveSurface(out TBrimetoTINModel tin)
        {
            string path = Path.Combine(folder, "ground.svd");
            TNFFErrorStatus err = TNFFErrorStatus.nffe_FileSysError;
            tin = Tin(1000.5, 2000.25, 6, 45);
            TNFFFile file = TNFFFile.Create(TNFFFileType.detail, TNFFFileVersions.nffVer2_000, 100);
            Assert.True(file.CalcGridOrigin(1000.5, 2000.25, 1225.5, 2225.25));
            Assert.True(file.AddTIN(tin, "Ground"));
            file.SaveToFile(path, Info(), ref err);
            Assert.Equal(TNFFErrorStatus.nffe_OK, err);
            return path;
        }

        [Fact]
        public void SurfaceSvdRoundTripsAcrossGridCells()
        {
            TBrimetoTINModel tin;
            string path = SaveSurface(out tin);

            TNFFFile loaded = TNFFFile.CreateFromFile(path, TNFFFileType.detail, Open);
            Assert.True(loaded.HasData);
            Assert.True(loaded.Grids.Count(g => g.HasData) > 1);
            TBrimetoTINModel back = TBrimetoTINModel.Create();
            loaded.ConvertSurfaceToTTM(loaded.Grids, loaded.Surfaces.Single(), back);
            Assert.Equal(tin.Vertices.Count, back.Vertices.Count);
            Assert.Equal(Triangles(tin), Triangles(back));
            Assert.Equal("tester", loaded.Gestalt.UserIdentity);

            TNFFFile header = TNFFFile.Create(TNFFFileType.detail);
            Assert.True(header.LoadHeaderFromFile(path, Open));
            Assert.Equal(TNFFFileVersions.nffVer2_000, header.FileVersion);
            Assert.Equal(new[] { loaded.GridOriginX, loaded.GridOriginY, 100 }, new[] { header.GridOriginX, header.GridOriginY, header.GridSize });
            Assert.Equal("Ground", header.Surfaces.Single().Name);
        }
    }
}
