/*
 * Decodes one 5-byte sprite piece: a size/flags byte, signed x and y offsets from the frame
 * origin, and source x and y in the graphics data. Width, height and both flips are derived from
 * the size byte.
 */
using System.IO;

namespace BoF3Viewer.Data
{
  public class OAM
  {
    sbyte xpos, ypos;
    byte xSource, ySource, width, height, size;

    public sbyte XPos
    {
      get
      {
        return xpos;
      }
    }

    public sbyte YPos
    {
      get
      {
        return ypos;
      }
    }

    public byte XSource
    {
      get
      {
        return xSource;
      }
    }

    public byte YSource
    {
      get
      {
        return ySource;
      }
    }

    public byte Width
    {
      get
      {
        return width;
      }
    }

    public byte Height
    {
      get
      {
        return height;
      }
    }

    public bool FlipX
    {
      get
      {
        return (size & 0x80) > 0;
      }
    }

    public bool FlipY
    {
      get
      {
        return (size & 0x40) > 0;
      }
    }

    public OAM(BinaryReader reader)
    {
      size = reader.ReadByte();
      xpos = reader.ReadSByte();
      ypos = reader.ReadSByte();
      xSource = reader.ReadByte();
      ySource = reader.ReadByte();

      // Bits 0–1 and 2–3 give width and height in 8-pixel steps from 8 to 32, and bits 7 and 6 are
      // the flips. Example: size 0x86 gives width 2·8+8 = 24, height 1·8+8 = 16, and FlipX set.
      width = (byte)((size & 0x3) * 8 + 8);
      height = (byte)(((size >> 2) & 0x3) * 8 + 8);
    }

    public override string ToString()
    {
      return string.Format("({0,4:g},{1,4:g})\t<{2:X2},{3:X2}> [{4:X2},{5:X2}] {6:X2} ((tx,ty),<sx,sy>,[w,h],size)", xpos, ypos, xSource, ySource, width, height, size);
    }
  }
}
