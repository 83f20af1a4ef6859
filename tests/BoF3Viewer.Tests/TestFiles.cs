using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BoF3Viewer.Tests
{
  // Writes the small EMI archives and loose files that the tests open.
  static class TestFiles
  {
    public const byte TilesX = 6;

    // An offset table (u32 or u16 offsets from its start) followed by the parts it points to.
    static byte[] Table(bool wide, params byte[][] parts)
    {
      MemoryStream stream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(stream);
      // Offsets count from the table's start, so the first one skips the table itself. Three parts
      // in a narrow table start at 6.
      int offset = parts.Length * (wide ? 4 : 2);
      foreach (byte[] part in parts)
      {
        if (wide)
        {
          writer.Write(offset);
        }
        else
        {
          writer.Write((ushort)offset);
        }
        offset += part.Length;
      }
      foreach (byte[] part in parts)
      {
        writer.Write(part);
      }
      return stream.ToArray();
    }

    /// <summary>
    /// x and y are signed and stored as two's-complement bytes; the fifth byte is always 0.
    /// </summary>
    public static byte[] Oam(byte size, sbyte x, sbyte y, byte xSource) => new byte[] { size, (byte)x, (byte)y, xSource, 0 };

    /// <summary>
    /// A count byte, then the 5-byte OAMs.
    /// </summary>
    public static byte[] Frame(params byte[][] oams) => new[] { (byte)oams.Length }.Concat(oams.SelectMany(oam => oam)).ToArray();

    // pairs: duration, frame index
    public static byte[] Animation(byte[] pairs, params byte[][] frames) => new byte[] { 2, (byte)(pairs.Length / 2) }.Concat(pairs).Concat(Table(false, frames)).ToArray();

    public static byte[] Character(params byte[][] animations) => Table(false, animations);

    // Character 0: an animation of frames 0 and 1 (8x8 at (0,0) and (-8,-8)), its frame 2 unused, and one of a 16x16 OAM at (-8,-16).
    // Character 1: one 8x8 frame.
    public static byte[] Sheet() => Table(true,
      Character(Animation(new byte[] { 10, 0, 20, 1, 0x80, 0 }, Frame(Oam(0, 0, 0, 0)), Frame(Oam(0, -8, -8, 8)), Frame(Oam(0, 0, 0, 16))),
                Animation(new byte[] { 30, 0 }, Frame(Oam(5, -8, -16, 0)))),
      Character(Animation(new byte[] { 8, 0 }, Frame(Oam(0, 0, 0, 0)))));

    // Entry 0: palette byte 0x80 (palette 0), block 6, character 0; entry 1: 0x81 (palette 2), block 6, character 1.
    public static byte[] Map() => new byte[] { 2, 0, 0, 0, 0, 0, 0x80, 0, 6, 0, 1, 0, 0, 0, 0x81, 0, 6, 0, 1, 1 };

    // Colour c of palette p: red c, blue p (in 5 bits)
    public static byte[] Palette(int count) => Enumerable.Range(0, count * 16).SelectMany(i => BitConverter.GetBytes((ushort)(i % 16 | i / 16 << 10))).ToArray();

    // Every pixel of IM4 block b (of 3) holds colour (b + 1) % 3.
    public static byte[] Graphics4() => Enumerable.Range(0, TilesX * 64 * 256).Select(i => (byte)(0x11 * ((i / 2048 % TilesX / 2 + 1) % 3))).ToArray();

    /// <summary>
    /// ARGB of a palette colour: the 5-bit red and blue are scaled by 8 into bits 16-23 and 0-7, so
    /// Color(1, 2) is 0xFF100008. unchecked lets 0xFF000000 become a negative int.
    /// </summary>
    public static int Color(int palette, int color) => unchecked((int)0xFF000000) | color << 19 | palette << 3;

    public static BinaryReader Reader(byte[] data) => new BinaryReader(new MemoryStream(data));

    public static int Pixel(this Form form, int x, int y) => ((System.Drawing.Bitmap)form.Find<PictureBox>("pictureBox").Image).GetPixel(x, y).ToArgb();

    // entries: One, Two, Three of the table entry, and the entry's data
    public static string WriteArchive(params Tuple<int, int, int, byte[]>[] entries)
    {
      string path = Path.GetTempFileName();
      using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
      {
        // The 16-byte header holds the entry count, a 1 and the "MATH_TBL" tag the parser
        // requires.
        writer.Write(entries.Length);
        writer.Write(1);
        writer.Write(Encoding.ASCII.GetBytes("MATH_TBL"));
        foreach (var entry in entries)
        {
          // Each table entry is 16 bytes: data length, One, Two, four bytes with TilesX second,
          // Three, then the 0x2E2E end mark the parser checks.
          writer.Write(entry.Item4.Length);
          writer.Write((ushort)entry.Item1);
          writer.Write((ushort)entry.Item2);
          writer.Write(new byte[] { 0, TilesX, 0, 0 });
          writer.Write((ushort)entry.Item3);
          writer.Write((ushort)0x2E2E);
        }
        foreach (var entry in entries)
        {
          // Pads to the next 2048-byte boundary; the outer % 2048 adds nothing when already
          // aligned. After the 96-byte header and table of five entries, 1952 zero bytes put entry
          // 0 at 0x800.
          writer.Write(new byte[(2048 - writer.BaseStream.Position % 2048) % 2048]);
          writer.Write(entry.Item4);
        }
      }
      return path;
    }

    public static string WriteArchive(bool withMap = true)
    {
      var entries = new[]
      {
        Tuple.Create(0, 0x800D, 0, Sheet()),
        Tuple.Create(0, 0x8004, 0, Map()),
        Tuple.Create(0, 0x8003, 0, Palette(3)),
        Tuple.Create(0, 0, 3, Graphics4()),
        Tuple.Create(0, 0x8001, 0, new byte[2])
      };
      // Only the map entry has Two 0x8004, so without it four entries remain.
      return WriteArchive(entries.Where(entry => withMap || entry.Item2 != 0x8004).ToArray());
    }

    public static string WriteFile(params byte[][] parts)
    {
      string path = Path.GetTempFileName();
      File.WriteAllBytes(path, parts.SelectMany(part => part).ToArray());
      return path;
    }

    public static MainForm OpenForm(string archivePath)
    {
      MainForm form = new MainForm();
      form.OpenArchive(archivePath);
      return form;
    }

    /// <summary>
    /// Big-endian, as PNG stores chunk lengths and CRCs.
    /// </summary>
    public static int ReadU32(byte[] bytes, int start) => bytes[start] << 24 | bytes[start + 1] << 16 | bytes[start + 2] << 8 | bytes[start + 3];

    /// <summary>
    /// CRC-32 with the reflected polynomial 0xEDB88320, starting from all ones and inverted at the
    /// end, as PNG uses.
    /// </summary>
    static uint Crc(byte[] bytes, int start, int count)
    {
      uint crc = 0xFFFFFFFF;
      for (int i = start; i < start + count; i++)
      {
        crc ^= bytes[i];
        for (int k = 0; k < 8; k++)
        {
          crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
      }
      return ~crc;
    }

    // The chunks of a PNG file, their CRCs checked: type and data.
    public static Tuple<string, byte[]>[] Chunks(byte[] png)
    {
      Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png.Take(8));
      var chunks = new System.Collections.Generic.List<Tuple<string, byte[]>>();
      // A chunk is length, type, data and CRC, so the next one starts length + 12 bytes on.
      for (int start = 8; start < png.Length; start += ReadU32(png, start) + 12)
      {
        int length = ReadU32(png, start);
        // The CRC covers the type and data but not the length field.
        Assert.Equal(Crc(png, start + 4, length + 4), (uint)ReadU32(png, start + 8 + length));
        chunks.Add(Tuple.Create(Encoding.ASCII.GetString(png, start + 4, 4), png.Skip(start + 8).Take(length).ToArray()));
      }
      return chunks.ToArray();
    }

    /// <summary>
    /// Searches nested controls too; an unknown name throws IndexOutOfRangeException at [0].
    /// </summary>
    public static T Find<T>(this Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];
  }
}
