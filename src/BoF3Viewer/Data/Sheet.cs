/*
 * Parses a block that begins with a table of u32 offsets, relative to the block start, and builds
 * a Character at each offset. The count is inferred from the first offset, because the first
 * character's data directly follows the table. Example: a first offset of 12 means 3 entries, and
 * 0 means none.
 */
using System.IO;

namespace BoF3Viewer.Data
{
  class Sheet
  {
    Character[] charas;

    public Character this[int index]
    {
      get
      {
        return charas[index];
      }
    }

    public int Count
    {
      get
      {
        return charas.Length;
      }
    }

    public Sheet(BinaryReader reader)
    {
      long sheetStart = reader.BaseStream.Position;

      uint firstOffset = reader.ReadUInt32();
      int numCharacters = (int)(firstOffset / 4);

      charas = new Character[numCharacters];

      // Steps back 4 bytes so the loop rereads the first offset into offsets[0].
      reader.BaseStream.Position -= 4;
      uint[] offsets = new uint[numCharacters];
      for (int i = 0; i < numCharacters; i++)
      {
        offsets[i] = reader.ReadUInt32();
      }

      for (int i = 0; i < numCharacters; i++)
      {
        // Each offset is applied from the block start, so characters can sit in the data in any
        // order.
        reader.BaseStream.Position = sheetStart + offsets[i];
        charas[i] = new Character(reader);
      }
    }

    public override string ToString()
    {
      string s = string.Format("Sheet: ({0:g} characters)\n", this.Count);

      for (int i = 0; i < this.Count; i++)
      {
        s = s + i + ": ";
        s = s + this[i];
        s += "\n==============================================================================================\n";
      }

      return s;
    }
  }
}
