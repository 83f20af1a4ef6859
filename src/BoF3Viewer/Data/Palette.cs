using System.IO;

namespace BoF3Viewer.Data
{
    class Palette
    {

        private int[] colors;

        // Indexer: 0-15 palette, 0-15 color within palette
        public int this[int palIndex, int colorIndex]
        {
            get
            {
                // 16 colors per sub-palette.
                return this[palIndex * 16 + colorIndex];
            }
        }

        // Indexer: single index for color
        public int this[int colorIndex]
        {
            get
            {
                // Indices wrap past the end instead of throwing.
                return colors[colorIndex % ColorCount];
            }
        }

        // Returns the number of colors in this palette
        public int ColorCount
        {
            get
            {
                return colors.Length;
            }
        }

        // Returns the number of palettes in this palette
        public int PaletteCount
        {
            get
            {
                return colors.Length / 16;
            }
        }


        public Palette(BinaryReader reader, int numColors)
        {
            colors = new int[numColors];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = bgr2argb(reader.ReadUInt16());
            }
        }

        // Constructor for a palette of unspecified length. 
        public Palette(BinaryReader reader)
            : this(reader, (int)((reader.BaseStream.Length - 0x10) / 2))
        {
        }


        // Converts from 16 bit BGR to ARGB (32 bit)
        private int bgr2argb(ushort bgr)
        {
            int A = 0xFF;
            int r = (bgr >> 0 ) & 0x1F;
            int g = (bgr >> 5 ) & 0x1F;
            int b = (bgr >> 10) & 0x1F;

            // + binds tighter than <<, so r lands at bit 19 and g at bit 11. Each 5-bit channel
            // fills the top of its byte, so 31 becomes 248. A<<24 sets the sign bit, so the int is
            // negative.
            return ((A << 24) | (r << 3 + 16) | (g << 3 + 8) | (b << 3));
        }
    }
}
