using System.IO;

namespace SVxConverter
{
    internal class StreamExtensions
    {
        /// <summary>
        /// Read the Nff file data embedded in the compressed Nff file
        /// </summary>
        /// <param name="stream">The compressed Nff file stream</param>
        /// <returns></returns>
        public static MemoryStream ReadAndDecompressData(Stream stream)
        {
            // Layout: an unused flag, a compressed flag, a 16-bit block size, the block, a 4-byte
            // key, then the payload.
            var reader = new BinaryReader(stream);

            // Read the header of the first block.
            reader.ReadBoolean();
            var isCompressed = reader.ReadBoolean();
            var blockSize = reader.ReadUInt16();

            // Read the block
            var buffer = new byte[blockSize];
            // With throwOnEndOfStream false, a short stream leaves the remaining bytes zero
            // instead of throwing.
            reader.BaseStream.ReadAtLeast(buffer, blockSize, false);

            var headerBuf = new byte[4];
            reader.BaseStream.ReadAtLeast(headerBuf, 4, false);

            // Decrypt this block
            for (var i = 0; i < blockSize; i++)
            {
                // Byte i uses key byte i % 4, e.g. a 6-byte block uses key bytes 0,1,2,3,0,1.
                buffer[i] ^= headerBuf[i % 4];
            }

            // The first block is the header
            var headerReader = new BinaryReader(new MemoryStream(buffer, false));
            // A length-prefixed BinaryReader string.
            headerReader.ReadString(); // ignore header string

            var resultStream = new MemoryStream();

            // Following data is the NFF file itself
            if (isCompressed)
            {
                // The payload starts straight after the 4 key bytes.
                Inflater.Inflate(reader.BaseStream, resultStream);
            }
            else
            {
                CopyStream(reader.BaseStream, resultStream);
            }

            // Rewound so callers read from the start.
            resultStream.Position = 0;
            return resultStream;
        }

        /// <summary>
        /// Copies the contents of input stream into output stream
        /// </summary>
        /// <param name="input">Input Stream</param>
        /// <param name="output">Output Stream</param>
        private static void CopyStream(Stream input, Stream output)
        {
            var buffer = new byte[4096];
            int bytesRead;

            // Read returns 0 only at end of stream.
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
