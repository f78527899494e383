/*
 * A plain holder for a text field's display properties, with color defaulting to black and leading
 * to 2.
 */
using UnityEngine;
using pumpkin.swf;

namespace pumpkin.swf
{
    public class TextDisplayInfo
    {
        /// <summary>
        /// Each flag is a different power of two, so flags can be OR-ed into one mask. For example,
        /// FIELDBIT_text | FIELDBIT_color is 144.
        /// </summary>
        public static uint FIELDBIT_noChange = 1U;
        public static uint FIELDBIT_type = 2U;
        public static uint FIELDBIT_htmlText = 4U;
        public static uint FIELDBIT_align = 8U;
        public static uint FIELDBIT_text = 16U;
        public static uint FIELDBIT_multiline = 32U;
        public static uint FIELDBIT_selectable = 64U;
        public static uint FIELDBIT_color = 128U;
        public static uint FIELDBIT_maxChars = 256U;
        public static uint FIELDBIT_letterSpacing = 512U;
        public static uint FIELDBIT_size = 1024U;
        public static uint FIELDBIT_indent = 2048U;
        public static uint FIELDBIT_leading = 4096U;
        public static uint FIELDBIT_leftMargin = 8192U;
        public static uint FIELDBIT_rightMargin = 16384U;

        public int align;

        public string text;
        public string htmlText;

        public int type;

        public int multiline;

        public int selectable;

        public Color color = Color.black;

        public int maxChars;

        public float letterSpacing;

        public int size;

        public float leading = 2;

        public int indent;

        public int leftMargin;

        public int rightMargin;

        public short compatCachedSize;

    }
}
