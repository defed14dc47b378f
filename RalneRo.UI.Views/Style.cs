/*
 * Holds one shared set of colours, brushes and two sizes of one typeface, all created once when
 * the type is first used, with each font's line height read once so callers need not ask the font
 * again.
 */
using System.Drawing;

namespace RalneRo.UI.Views
{
    /// <summary>
    /// Colours, brushes and fonts the lists draw with.
    /// </summary>
    internal static class Style
    {
        public static readonly Color BackColor = Color.FromArgb(58, 58, 58);
        public static readonly Color BorderColor = Color.FromArgb(200, 200, 200);
        public static readonly SolidBrush TextBrush = new SolidBrush(Color.Black);
        public static readonly SolidBrush SubTextBrush = new SolidBrush(Color.DimGray);
        public static readonly SolidBrush HighlightTextBrush = new SolidBrush(Color.White);
        public static readonly Font Font = new Font("Microsoft Sans Serif", 8.25f);
        public static readonly Font FontSmall = new Font("Microsoft Sans Serif", 6.75f);
        /// <summary>
        /// Static fields are initialized in the order they are written, so Font and FontSmall must
        /// stay above these heights. If they were moved below, they would still be null here and
        /// the type's initializer would throw.
        /// </summary>
        public static readonly int FontHeight = Font.Height;
        public static readonly int FontSmallHeight = FontSmall.Height;
    }
}
