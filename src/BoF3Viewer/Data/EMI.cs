/*
 * Reads a container file's header and table into FileEntry records that hold offsets, lengths and
 * guessed types, without reading the data of the files themselves. The constructor checks a count,
 * a constant 1 and an 8-character "MATH_TBL" tag, then reads one 16-byte table entry per file.
 * Each entry's start is computed, not read. Data begins after the table, and each file starts at
 * the previous file's end rounded up to a 2048-byte boundary. The reader is closed at the end of
 * the constructor.
 */
using System.IO;

namespace BoF3Viewer.Data
{
  public class EMI
  {
    public class FileEntry
    {
      public enum FileType
      {
        UNKNOWN = 0,
        MAP,
        ANIMATIONS,
        PALETTE,
        GRAPHICS4,
        GRAPHICS8,
        SCRIPT
      }

      public FileType Type { get; private set; }
      public int Length { get; private set; }
      public long Start { get; private set; }
      public ushort One { get; private set; }
      public ushort Two { get; private set; }
      public byte[] FirstBytes { get; private set; }
      public ushort Three { get; private set; }

      /// <summary>
      /// Consumes exactly 16 bytes (4 length, 2 + 2 fields, 4 raw bytes, 2 field, 2 marker), which
      /// is the table stride the EMI constructor assumes; the start offset comes from the caller.
      /// </summary>
      public FileEntry(BinaryReader reader, long fileStart)
      {
        this.Start = fileStart;
        this.Length = reader.ReadInt32();
        this.One = reader.ReadUInt16();
        this.Two = reader.ReadUInt16();
        FirstBytes = reader.ReadBytes(4);
        this.Three = reader.ReadUInt16();
        ushort end = reader.ReadUInt16();

        // A mismatched trailing marker aborts the whole EMI load with an exception.
        if (end != 0x2E2E)
        {
          throw new InvalidDataException("Table Entry does not end in 0x2E2E but 0x" + end.ToString("X"));
        }

        // try and determine the file type
        Type = FileType.UNKNOWN;
        // When Three is 0 the type depends on Two. When Three is 3 the entry is an image whose
        // depth comes from bit 3 of One. Any other value, including 0x8002, stays UNKNOWN.
        // Example: Three 3 with One 0x0009 has bit 3 set, so the type is GRAPHICS8.
        switch (Three)
        {
          case 0:
            switch (Two)
            {
              case 0x8001:
                Type = FileType.SCRIPT;
                break;
              case 0x800D:
                Type = FileType.ANIMATIONS;
                break;
              case 0x8003:
                // Two = 0x8003 is shared by two types, so One decides: exactly 0xB800 gives
                // ANIMATIONS and any other value gives PALETTE.
                if (One == 0xB800)
                {
                  Type = FileType.ANIMATIONS;
                }
                else
                {
                  Type = FileType.PALETTE;
                }
                break;
              case 0x8004:
              case 0x800E:
                Type = FileType.MAP;
                break;
              case 0x8002:
              default:
                break;
            }
            break;
          case 3:
            // This is an image
            if ((One & 8) > 0)
            {
              Type = FileType.GRAPHICS8;
            }
            else
            {
              Type = FileType.GRAPHICS4;
            }
            break;
          case 0x8002:
          default:
            break;
        }
      }

      public override string ToString()
      {
        return string.Format("FileEntry: type {0}, start @ 0x{1:X}, length 0x{2:X}", this.Type, this.Start, this.Length);
      }
    }

    FileEntry[] entries;

    public FileEntry this[int index]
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

    public EMI(string filename)
    {
      BinaryReader reader = new BinaryReader(File.OpenRead(filename));
      int numEntries = reader.ReadInt32();

      int one = reader.ReadInt32();
      if (one != 1)
      {
        throw new InvalidDataException("Second u32 is not 1 but 0x" + one.ToString("X"));
      }

      string tableHeader = new string(reader.ReadChars(8));
      if (tableHeader != "MATH_TBL")
      {
        throw new InvalidDataException("Table Header is not 'MATH_TBL' but '" + tableHeader + "'");
      }

      entries = new FileEntry[numEntries];

      // The header is 16 bytes (the count, the 1 and the tag), so the first data can start at 16 +
      // 16·n. Example: 3 entries give 64, padded to 2048; a first file of length 5000 puts the
      // next candidate at 7048, padded to 8192.
      long currentFileStart = reader.BaseStream.Position + numEntries * 16; // each table entry is 16 byte
      for (int i = 0; i < numEntries; i++)
      {
        currentFileStart = padTo(currentFileStart, 2048);
        entries[i] = new FileEntry(reader, currentFileStart);
        currentFileStart += entries[i].Length;
      }

      reader.Close();
    }

    private long padTo(long value, int blockSize)
    {
      // Rounds up to the next multiple of blockSize, and exact multiples (including 0) come back
      // unchanged. Example: 7048 % 2048 = 904, so the result is 7048 + 2048 − 904 = 8192.
      if (value % blockSize != 0)
      {
        return value + blockSize - (value % blockSize);
      }
      return value;
    }
  }
}
