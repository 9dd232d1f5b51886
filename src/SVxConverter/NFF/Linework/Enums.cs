using System;

namespace SVxConverter.NFF.Linework
{
    public enum TNFFLineworkArcTransitDirection
    {
        atdUnknown = 0,     // unknown start to end transit direction. Arc is too small to detect a reliable value
        atdStartToEnd = 1,  // arc is transitted from the start to the end
        atdEndToStart = 2,  // arc is transitted from the end to the start

        /// <summary>
        /// Takes the value 3, one past the last real direction, so it can serve as a count or loop
        /// bound.
        /// </summary>
        LAST
    };

    /// <summary>
    /// Each style is a separate bit, so styles combine with OR; zero means plain.
    /// </summary>
    [Flags]
    public enum TFontStyles : byte
    {
        fsUnderline = 1,         // Underlined font style
        fsBold = 2,              // Bold font style
        fsStrikeOut = 4,         // Strike through font style
        fsItalic = 8,            // Italic font style
    };
}
