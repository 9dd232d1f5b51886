/*
 * Shared helpers for the NFF code. They swap items in lists or variables, convert between integer
 * hundredths or thousandths and nullable doubles, take a 2D hypotenuse and compare text ignoring
 * case. They also build an empty linework entity for an element type and copy streams with an
 * optional byte limit. None of the helpers keeps state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SVxConverter.NFF
{
    public static class NFFGlobals
    {
        public const double ZeroLineLength = 1.0e-3;

        /// <summary>
        /// Swaps two list items in place through the list indexer; an index outside the list makes
        /// the indexer throw before anything is written.
        /// </summary>
        public static void Exchange<T>(this List<T> list, int indexA, int indexB)
        {
            var tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
        }

        /// <summary>
        /// Zero stands for "no value" and gives null; any other value is divided by 100, so 250
        /// gives 2.5 and -5 gives -0.05.
        /// </summary>
        internal static double? ToNullableHundredths(int value)
        {
            return (value == 0) ? (double?)null : value / 100.0;
        }

        // The value in thousandths of its unit (micrometres of a value in millimetres); null gives 0
        internal static int ToMicrometers(double? value)
        {
            // Math.Round here uses its default midpoint rule, which rounds exact halves to the
            // nearest even integer.
            return value.HasValue ? (int)Math.Round(value.Value * 1000.0) : 0;
        }

        /// <summary>
        /// Swaps through the references, so the caller's own variables or fields change.
        /// </summary>
        public static void Swap<T>(ref T x, ref T y)
        {
            var t = y;
            y = x;
            x = t;
        }

        /// <summary>
        /// Euclidean length of the vector (x, y); for example, (3, 4) gives 5.
        /// </summary>
        public static double Hypot(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Ordinal comparison ignoring case; two nulls count as equal, and null against a string
        /// does not.
        /// </summary>
        public static bool SameText(string A, string B)
        {
            return String.Compare(A, B, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Maps each element type to a new entity of the matching class; the point and circle
        /// entities use their own factory names.
        /// </summary>
        public static Linework.TNFFLineWorkEntity CreateLineworkEntity(Types.TNFFLineWorkElementType type)
        {
            switch (type)
            {
                case Types.TNFFLineWorkElementType.kNFFLineWorkLineElement:
                    return Linework.TNFFLineworkLineEntity.Create();
                case Types.TNFFLineWorkElementType.kNFFLineWorkPolyLineElement:
                    return Linework.TNFFLineworkPolyLineEntity.Create();
                case Types.TNFFLineWorkElementType.kNFFLineWorkPolygonElement:
                    return Linework.TNFFLineworkPolygonEntity.Create();
                case Types.TNFFLineWorkElementType.kNFFLineWorkSmoothedPolyLineElement:
                    return Linework.TNFFLineworkSmoothedPolyLineEntity.Create();
                case Types.TNFFLineWorkElementType.kNFFLineWorkArcElement:
                    return Linework.TNFFLineworkArcEntity.Create();
                case Types.TNFFLineWorkElementType.kNFFLineWorkPointElement:
                    return Linework.TNFFLineworkPointEntity.CreateEmpty();
                case Types.TNFFLineWorkElementType.kNFFLineWorkTextElement:
                    return Linework.TNFFLineworkTextEntity.Create();
                case Types.TNFFLineWorkElementType.kNFFLineWorkCircleElement:
                    return Linework.TNFFLineworkCircleEntity.CreateInstance();
                case Types.TNFFLineWorkElementType.kNFFLineworkEndElement:
                    // The end marker is rejected with its own ArgumentException rather than
                    // falling to the default case.
                    throw new ArgumentException("must not be kNFFLineworkEndElement");
                default:
                    throw new ArgumentOutOfRangeException("type", "Unknown type");
            }
        }

        public static void CopyStream(Stream input, Stream output)
        {
            // A limit of 0 means copy until the input runs out.
            CopyStream(input, output, 0);
        }

        public static void CopyStream(Stream input, Stream output, long bytesToCopy)
        {
            // Zero and negative limits both mean "no limit", and the loop below tests for that
            // with "< 0".
            if (bytesToCopy == 0)
                bytesToCopy = -1;

            var buf = new byte[1024];
            int read;

            // With a limit of 2500, the reads ask for 1024, 1024 and 452 bytes, then for 0, so
            // Read returns 0 and the loop stops; an input that ends early also stops it.
            while ((read = input.Read(buf, 0, (bytesToCopy < 0) ? buf.Length : (int)Math.Min(buf.Length, bytesToCopy))) > 0)
            {
                output.Write(buf, 0, read);
                bytesToCopy -= read;
            }
        }
    }
}
