// Stands in for IxMilia.Dxf (not served here): an ASCII DXF reader of the HEADER, TABLES (LAYER),
// BLOCKS and ENTITIES sections, with the members DxfToSnapIn reads.
using System.Collections.Generic;
using System.IO;
using System.Text;
using IxMilia.Dxf.Blocks;
using IxMilia.Dxf.Entities;

namespace IxMilia.Dxf
{
    /// <summary>
    /// A DXF drawing: header, layers, blocks and the entities of the ENTITIES section.
    /// </summary>
    public class DxfFile
    {
        public DxfHeader Header { get; } = new DxfHeader();
        public IList<DxfLayer> Layers { get; } = new List<DxfLayer>();
        public IList<DxfBlock> Blocks { get; } = new List<DxfBlock>();
        public IList<DxfEntity> Entities { get; } = new List<DxfEntity>();

        /// <summary>
        /// Reads an ASCII DXF file; anything else throws an InvalidDataException. The stream is left open.
        /// </summary>
        public static DxfFile Load(Stream stream)
        {
            DxfCodePairReader reader;
            // Only ASCII DXF is read by this stub, while IxMilia.Dxf also loads binary DXF files.
            using (var text = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            {
                reader = new DxfCodePairReader(text);
            }
            if (reader.AtEnd)
                throw new InvalidDataException("The file holds no DXF data.");

            var file = new DxfFile();
            while (!reader.AtEnd)
            {
                string name = reader.NextName();
                if (name == "EOF")
                    break;
                if (name != "SECTION")
                    throw new InvalidDataException(string.Format("DXF SECTION expected, found '{0}'.", name));
                var section = reader.Next();
                if (section.Code != 2)
                    throw new InvalidDataException(string.Format("DXF line {0}: section name expected.", section.Line));
                switch (section.Value.Trim())
                {
                    case "HEADER":
                        file.Header.Read(reader);
                        break;
                    case "TABLES":
                        file.ReadTables(reader);
                        break;
                    case "BLOCKS":
                        file.ReadBlocks(reader);
                        break;
                    case "ENTITIES":
                        DxfEntity.ReadEntities(reader, file.Entities, "ENDSEC");
                        break;
                    // Sections such as CLASSES, OBJECTS and THUMBNAILIMAGE are skipped whole here,
                    // while IxMilia.Dxf reads them into the file.
                    default:
                        reader.SkipObject();
                        while (reader.NextName() != "ENDSEC")
                            reader.SkipObject();
                        reader.SkipObject();
                        break;
                }
            }
            return file;
        }

        private void ReadTables(DxfCodePairReader reader)
        {
            string name;
            while ((name = reader.NextName()) != "ENDSEC")
            {
                if (name != "TABLE")
                {
                    reader.SkipObject();
                    continue;
                }
                string table = null;
                foreach (var pair in reader.ObjectPairs())
                {
                    if (pair.Code == 2 && table == null)
                        table = pair.Value.Trim();
                }
                while ((name = reader.NextName()) != "ENDTAB")
                {
                    // Only LAYER entries are kept, so line types, text styles and the other tables
                    // that IxMilia.Dxf reads are lost in this stub.
                    if (table == "LAYER" && name == "LAYER")
                    {
                        var layer = new DxfLayer();
                        foreach (var pair in reader.ObjectPairs())
                            layer.ApplyCodePair(pair);
                        Layers.Add(layer);
                    }
                    else
                    {
                        reader.SkipObject();
                    }
                }
                reader.SkipObject();
            }
            reader.SkipObject();
        }

        private void ReadBlocks(DxfCodePairReader reader)
        {
            string name;
            while ((name = reader.NextName()) != "ENDSEC")
            {
                if (name != "BLOCK")
                {
                    reader.SkipObject();
                    continue;
                }
                var block = new DxfBlock();
                foreach (var pair in reader.ObjectPairs())
                {
                    // Only the layer is kept, so the block's name and base point, which
                    // IxMilia.Dxf's DxfBlock holds, are dropped by this stub.
                    if (pair.Code == 8)
                        block.Layer = pair.Value;
                }
                DxfEntity.ReadEntities(reader, block.Entities, "ENDBLK");
                Blocks.Add(block);
            }
            reader.SkipObject();
        }
    }
}
