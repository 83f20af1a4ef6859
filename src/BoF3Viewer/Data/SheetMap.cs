/*
 * Holds the per-character drawing parameters: a palette offset, a graphics block number, a source
 * row offset and the character index. A SheetMap is either read as a u32 count followed by 8-byte
 * entries, or synthesized for a Sheet with one default entry per character (palette 0, size 2,
 * block 6). GetCopy builds an adjusted entry from 1-based overrides. Painter.DrawOAM turns the
 * block number, row offset and palette offset into source positions.
 */
using System;
using System.IO;

namespace BoF3Viewer.Data
{
  class SheetMap
  {
    public class SheetMapEntry
    {
      ushort unknown;
      byte palIndex;
      byte palSize;
      byte col;
      byte ystart;
      ushort padding;

      public byte PaletteOffset
      {
        get
        {
          return palIndex;
        }
      }
      public int PaletteSize
      {
        get
        {
          return palSize;
        }
      }

      public byte BlockNumber
      {
        get
        {
          return col;
        }
      }


      public byte YOffset
      {
        get
        {
          return ystart;
        }
      }

      public byte CharacterIndex { get; private set; }

      /// <summary>
      /// Used only by GetCopy, which fills every field itself.
      /// </summary>
      private SheetMapEntry()
      {

      }

      public SheetMapEntry(BinaryReader reader)
      {
        unknown = reader.ReadUInt16();
        palIndex = reader.ReadByte();

        // The high nibble picks a scale and a base for the low nibble. Example: 0x23 gives 3·8 =
        // 24, and 0x95 gives 5·2 + 0x20 = 42. Any other high nibble, including 0, throws.
        switch (palIndex & 0xF0)
        {
          case 0x10:
            palIndex = (byte)((palIndex & 0xF) * 16);
            break;
          case 0x20:
            palIndex = (byte)((palIndex & 0xF) * 8);
            break;
          case 0x40:
            palIndex = (byte)((palIndex & 0xF) * 4);
            break;
          case 0x50:
            palIndex = (byte)((palIndex & 0xF) * 4 + 0x40);
            break;
          case 0x80:
            palIndex = (byte)((palIndex & 0xF) * 2);
            break;
          case 0x90:
            palIndex = (byte)((palIndex & 0xF) * 2 + 0x20);
            break;
          case 0xA0:
            palIndex = (byte)((palIndex & 0xF) * 2 + 0x40);
            break;
          case 0xB0:
            palIndex = (byte)((palIndex & 0xF) * 2 + 0x60);
            break;
          default:
            throw new Exception("Unhandled palette offset byte 0x" + palIndex.ToString("X2"));
        }

        // This byte is skipped, and padding is never read, so each entry takes 8 bytes.
        reader.ReadByte();
        col = reader.ReadByte();

        // DrawOAM subtracts 6 (IM4) or 7 (IM8) from the block number, so values below 6 are
        // rejected here.
        if (col < 6)
        {
          throw new InvalidDataException("Block index < 6! (=" + col + ")");
        }

        ystart = reader.ReadByte();

        palSize = reader.ReadByte();

        CharacterIndex = reader.ReadByte();
      }

      public SheetMapEntry(int idx)
      {
        palIndex = 0;
        palSize = 2;
        CharacterIndex = (byte)idx;
        col = 6;
      }

      /// <summary>
      /// An override of 0 or less keeps the original value, and a positive override is 1-based. The
      /// palette override is stored as given, without the nibble decoding. A block override n
      /// becomes n−1+6 for IM4 and (n−1)·2+7 for IM8. So n=1 maps to graphicsBase 0 in DrawOAM in
      /// both formats, and IM8 n=2 gives block 9, which is base 256.
      /// </summary>
      public SheetMapEntry GetCopy(int blockIdxOverride, int palIdxOverride, Graphics.GraphicsFormat format)
      {
        SheetMapEntry copy = new SheetMapEntry();
        copy.unknown = this.unknown;
        copy.palIndex = this.palIndex;
        if (palIdxOverride > 0)
        {
          copy.palIndex = (byte)(palIdxOverride - 1);
        }
        copy.palSize = this.palSize;
        copy.col = this.col;
        if (blockIdxOverride > 0)
        {
          copy.col = (byte)(blockIdxOverride - 1);
          if (format == Graphics.GraphicsFormat.IM4)
          {
            copy.col += 0x6;
          }
          else if (format == Graphics.GraphicsFormat.IM8)
          {
            copy.col = (byte)(copy.col * 2 + 7);
          }
        }
        copy.ystart = this.ystart;
        copy.padding = this.padding;
        copy.CharacterIndex = this.CharacterIndex;
        return copy;
      }
    }

    SheetMapEntry[] entries;

    public SheetMapEntry this[int index]
    {
      get
      {
        return entries[index];
      }
    }

    public int Count
    {
      get
      {
        return entries.Length;
      }
    }

    public SheetMap(BinaryReader reader)
    {
      int num = reader.ReadInt32();
      entries = new SheetMapEntry[num];

      for (int i = 0; i < num; i++)
      {
        entries[i] = new SheetMapEntry(reader);
      }
    }

    public SheetMap(Sheet sheet)
    {
      int num = sheet.Count;
      entries = new SheetMapEntry[num];

      for (int i = 0; i < num; i++)
      {
        entries[i] = new SheetMapEntry(i);
      }
    }
  }
}
