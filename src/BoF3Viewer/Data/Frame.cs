/*
 * Holds one frame as a list of OAM sprite pieces, read as a count byte followed by that many OAM
 * records. It also measures the box the pieces cover relative to the frame origin. Width and
 * Height recompute that box on every access.
 */
using System;
using System.IO;

namespace BoF3Viewer.Data
{
  public class Frame
  {
    OAM[] oams;
    public OAM this[int index]
    {
      get
      {
        return oams[index];
      }
    }

    public int Count
    {
      get
      {
        return oams.Length;
      }
    }

    public int Height
    {
      get
      {
        int xMin, xMax, yMin, yMax;
        GetBounds(out xMin, out xMax, out yMin, out yMax);
        return yMax - yMin;
      }
    }

    public int Width
    {
      get
      {
        int xMin, xMax, yMin, yMax;
        GetBounds(out xMin, out xMax, out yMin, out yMax);
        return xMax - xMin;
      }
    }

    public Frame(BinaryReader reader)
    {
      byte numSprites = reader.ReadByte();
      oams = new OAM[numSprites];

      for (int i = 0; i < numSprites; i++)
      {
        oams[i] = new OAM(reader);
      }
    }

    public void GetBounds(out int xMin, out int xMax, out int yMin, out int yMax)
    {
      // The bounds start at 0, so the origin is always inside them and an empty frame gives all
      // zeros. Example: one 16-wide piece at x −8 yields xMin −8, xMax 8 and Width 16.
      xMin = 0;
      xMax = 0;
      yMin = 0;
      yMax = 0;
      foreach (var oam in oams)
      {
        xMin = Math.Min(xMin, oam.XPos);
        xMax = Math.Max(xMax, oam.XPos + oam.Width);
        yMin = Math.Min(yMin, oam.YPos);
        yMax = Math.Max(yMax, oam.YPos + oam.Height);
      }
    }

    public override string ToString()
    {
      string s = string.Format("Frame: ({0:g} OAMs)\n", this.Count);
      for (int i = 0; i < this.Count; i++)
      {
        s += string.Format("\t{0:s}\n", this[i]);
      }

      return s;
    }
  }
}
