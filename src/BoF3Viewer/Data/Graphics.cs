/*
 * Holds tiled pixel data and returns the palette index of a single pixel. Both constructors read
 * numTilesX tile columns, each 8 tiles of 32 rows at 64 bytes per row, so 16384 bytes per column.
 * The header constructor first checks a 10-byte header. The indexer maps a pixel in a
 * 256-pixel-wide block to its tile, row and byte, and for IM4 splits each byte into two 4-bit
 * pixels.
 */
using System;
using System.IO;

namespace BoF3Viewer.Data
{
    class Graphics
    {
        public enum GraphicsFormat
        {
            IM4, IM8
        }

        private byte[] data;
        private int numTilesX;

        public GraphicsFormat Format { get; set; }

        public int TileHeight
        {
            get 
            {
                return 32;
            }
        }

        public int TileWidth
        {
            get
            {
                // A tile row is always 64 bytes, which holds 64 one-byte IM8 pixels or 128
                // half-byte IM4 pixels.
                return Format == GraphicsFormat.IM8 ? 64 : 128;
            }
        }

        public int BlockCount
        {
            get
            {
                // Counts 256-pixel-wide blocks, which are four IM8 tiles or two IM4 tiles each.
                return Format == GraphicsFormat.IM8 ? numTilesX / 4 : numTilesX / 2;
            }
        }

        public byte this[int x, int y, int block]
        {
            get
            {
                // Rows past 256 continue in the next 256 columns, so y=300 reads row 44 at x+256.
                while (y >= 256)
                {
                    y -= 256;
                    x += 256;
                }

                int tileRow = y / TileHeight;
                int curTileRow = y % TileHeight;
                // curTileCol needs no block offset because 256 is a multiple of both tile widths.
                // For example, IM4 with x=300, y=40 and block 0 gives tile row 1, row 8 within it,
                // tile column 2 and column 44.
                int tileCol = (x + block * 256) / TileWidth;
                int curTileCol = x % TileWidth;

                if (tileCol >= numTilesX)
                {
                    throw new IndexOutOfRangeException("Combination of block number and x position out of bounds.");
                }

                int tileIdx = tileCol + tileRow * numTilesX;
                int tileStart = tileIdx * 64 * TileHeight; // 64 bytes = 128 pix, 32 rows
                int tileRowStart = tileStart + curTileRow * 64;
                if (Format == GraphicsFormat.IM8)
                {
                    return data[tileRowStart + curTileCol];
                }
                else
                {
                    // In the example, column 44 is even, so the pixel is the low nibble of byte 22
                    // of that tile row.
                    byte b = data[tileRowStart + curTileCol / 2];
                    return (curTileCol & 0x1) > 0 ? (byte)((b >> 4) & 0xF) : (byte)(b & 0xF);
                }
            }
        }

        public Graphics(BinaryReader reader, GraphicsFormat format, int nTilesX)
        {
            Format = format;
            numTilesX = nTilesX;
            data = reader.ReadBytes(numTilesX * 64 * 256);
        }

        public Graphics(BinaryReader reader, GraphicsFormat format)
        {
            Format = format;
            // The header is a flag byte, the tile column count, two skipped bytes, a ushort that
            // must be 3, and three ushorts that must be zero.
            int flag = reader.ReadByte();
            numTilesX = reader.ReadByte();
            if (flag != 0)
            {
                throw new InvalidDataException("Unsupported graphcs file: flag byte != 0");
            }
            reader.ReadByte();
            reader.ReadByte(); // unknown: counts?

            int three = reader.ReadUInt16();
            if (three != 3)
            {
                throw new InvalidDataException(string.Format("Value 'three' is not 3 but 0x{0:X4}", three));
            }

            for (int i = 0; i < 3; i++)
            {
                int zero = reader.ReadUInt16();
                if (zero != 0)
                {
                    throw new InvalidDataException(string.Format("Padding in gfx padding but 0x{0:X4}", zero));
                }
            }

            data = reader.ReadBytes(numTilesX * 64 * 256);
        }
    }
}
