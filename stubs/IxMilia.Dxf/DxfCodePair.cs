// Stands in for IxMilia.Dxf (not served here): the group-code/value pairs of an ASCII DXF file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace IxMilia.Dxf
{
    /// <summary>
    /// One group code and its value; numeric values are parsed when read.
    /// </summary>
    internal class DxfCodePair
    {
        public int Code { get; }
        public string Value { get; }
        public double Number { get; }
        public int Line { get; }

        public DxfCodePair(int code, string value, int line)
        {
            Code = code;
            Line = line;
            Value = code == 0 ? value.Trim() : value;
            if (IsNumeric(code))
            {
                if (!double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                    throw new InvalidDataException(string.Format("DXF line {0}: '{1}' is not a number (group code {2}).", line, value, code));
                Number = number;
            }
        }

        public int Integer { get => (int)(long)Number; }

        private static bool IsNumeric(int code)
        {
            return (code >= 10 && code <= 99) || (code >= 110 && code <= 179) || (code >= 210 && code <= 299)
                || (code >= 370 && code <= 389) || (code >= 400 && code <= 409) || (code >= 420 && code <= 429)
                || (code >= 440 && code <= 469) || (code >= 1010 && code <= 1071);
        }
    }

    /// <summary>
    /// Reads the pairs of an ASCII DXF file (a code line, then a value line); 999 comments are dropped.
    /// </summary>
    internal class DxfCodePairReader
    {
        private readonly List<DxfCodePair> pairs = new List<DxfCodePair>();
        private int index;

        /// <summary>
        /// This stub reads only ASCII DXF, one code line then one value line; IxMilia.Dxf also
        /// reads binary DXF files.
        /// </summary>
        public DxfCodePairReader(TextReader reader)
        {
            int line = 0;
            string codeLine;
            while ((codeLine = reader.ReadLine()) != null)
            {
                line++;
                if (codeLine.Trim().Length == 0 && reader.Peek() < 0)
                    break;
                if (!int.TryParse(codeLine.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int code))
                    throw new InvalidDataException(string.Format("DXF line {0}: '{1}' is not a group code.", line, codeLine));
                string value = reader.ReadLine();
                line++;
                if (value == null)
                    throw new InvalidDataException(string.Format("DXF line {0}: the file ends after group code {1}.", line, code));
                if (code != 999)
                    pairs.Add(new DxfCodePair(code, value, line));
            }
        }

        public bool AtEnd { get => index >= pairs.Count; }

        public DxfCodePair Next()
        {
            if (AtEnd)
                throw new InvalidDataException("The DXF file ends before its sections are closed.");
            return pairs[index++];
        }

        /// <summary>
        /// Reads the name of the next object (a code 0 pair).
        /// </summary>
        public string NextName()
        {
            var pair = Next();
            if (pair.Code != 0)
                throw new InvalidDataException(string.Format("DXF line {0}: group code 0 expected, found {1}.", pair.Line, pair.Code));
            return pair.Value;
        }

        /// <summary>
        /// Reads the pairs of the current object, up to the next code 0.
        /// </summary>
        public IEnumerable<DxfCodePair> ObjectPairs()
        {
            while (!AtEnd && pairs[index].Code != 0)
                yield return pairs[index++];
        }

        public bool IsNext(string name)
        {
            return !AtEnd && pairs[index].Code == 0 && pairs[index].Value == name;
        }

        public void SkipObject()
        {
            foreach (var pair in ObjectPairs())
            {
            }
        }
    }
}
