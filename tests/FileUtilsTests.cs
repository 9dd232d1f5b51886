/*
 * Checks FileUtilsBase: that ValidateFileName accepts an ordinary name and rejects each bad form,
 * and which extensions GetRequiredFileTypes demands for design and calibration file types.
 */
using Brimeto.LANMEREX.FileFlipper.Utilities;
using Xunit;

namespace FileFlipper.Tests
{
    public class FileUtilsTests
    {
        [Fact]
        public void ValidateFileNameAcceptsAPlainName()
        {
            Assert.True(FileUtilsBase.ValidateFileName("Road 12 design.svd"));
        }

        /// <summary>
        /// Rejected cases, in order: empty, blank, a star, a backslash, a less-than sign and a
        /// trailing dot; each must fail on its own.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        [InlineData("a*b")]
        [InlineData("a\\b")]
        [InlineData("a<b")]
        [InlineData("design.")]
        public void ValidateFileNameRejectsEachRule(string name)
        {
            Assert.False(FileUtilsBase.ValidateFileName(name));
        }

        [Fact]
        public void RequiredFileTypesForDesignsAndCalibration()
        {
            Assert.Equal(new[] { ".svd", ".svl", ".dsz", ".xml", ".ttm", ".vcl", ".dxf" }, FileUtilsBase.GetRequiredFileTypes(FileType.DesignFiles));
            Assert.Equal(new[] { ".cal", ".dc" }, FileUtilsBase.GetRequiredFileTypes(FileType.CalibrationForNextGen));
        }
    }
}
