/*
 * Checks that two message templates resolve to the expected text by formatting each with sample
 * arguments: one is looked up by key through AssemblyContext, the other read from a
 * StrongTypedStringTable property.
 */
using Brimeto.Data.Interface;
using Xunit;

namespace FileFlipper.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void ImportMessageResolvesThroughAssemblyContext()
        {
            Assert.Equal("Surface Ground has already been imported.",
                string.Format(AssemblyContext.GetResourceString("LandXml.Import.Surface.Loaded"), "Ground"));
        }

        [Fact]
        public void MachineExporterMessageResolvesThroughStrongTypedStringTable()
        {
            Assert.Equal("Failed to save file 'a.svd' - 'access denied'.",
                string.Format(StrongTypedStringTable.MachineExporter_FailedToSaveFile, "a.svd", "access denied"));
        }
    }
}
