/*
 * Checks how the form writes pictures out. It saves the drawn sheet as a still image and exports
 * animations as animated PNGs, and the tests also drive APngWriter on its own. The form tests open
 * the fixture archive and read the results back from disk. The writer tests split its stream with
 * TestFiles.Chunks, which also checks each CRC. A writer is told its frame count up front, takes
 * no more WriteFrame calls than that, and throws on Close if it got fewer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BoF3Viewer.IO;
using Xunit;

namespace BoF3Viewer.Tests
{
  public class ExportTests
  {
    [Fact]
    public void SaveImageWritesTheDrawnSheet()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      Bitmap drawn = (Bitmap)form.Find<PictureBox>("pictureBox").Image;
      string path = Path.GetTempFileName();

      form.SaveImage(path);
      // Reading the file back and comparing every pixel fails on any resized or lossy save.
      using (Bitmap saved = new Bitmap(path))
      {
        Assert.Equal(drawn.Size, saved.Size);
        for (int y = 0; y < saved.Height; y++)
        {
          for (int x = 0; x < saved.Width; x++)
          {
            Assert.Equal(drawn.GetPixel(x, y), saved.GetPixel(x, y));
          }
        }
      }
    }

    [Fact]
    public void ExportWritesAnAnimatedPngPerAnimationWithItsDurations()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

      // One path yields a file per animation, with _0 and _1 put before the extension.
      form.ExportAnimations(Path.Combine(directory, "chara.png"));

      Assert.Equal(new[] { "chara_0.png", "chara_1.png" }, Directory.GetFiles(directory).Select(Path.GetFileName).OrderBy(name => name));
      var chunks = TestFiles.Chunks(File.ReadAllBytes(Path.Combine(directory, "chara_0.png")));
      // The first four bytes of acTL hold the frame count; the first animation shows frames 0 and
      // 1.
      Assert.Equal(2, TestFiles.ReadU32(chunks.Single(chunk => chunk.Item1 == "acTL").Item2, 0));
      // delays in ms, durations 10 and 20 at 60 a second
      var frameControls = chunks.Where(chunk => chunk.Item1 == "fcTL").Select(chunk => chunk.Item2).ToArray();
      // Bytes 20 and 21 of an fcTL hold the delay numerator: 10 × 1000 / 60 = 166.7 and 20 × 1000
      // / 60 = 333.3, both truncated.
      Assert.Equal(new[] { 166, 333 }, frameControls.Select(data => data[20] << 8 | data[21]));
      // Bytes 4 to 7 hold the width: 8x8 OAMs at (0,0) and (-8,-8) together span 16 pixels.
      Assert.Equal(16, TestFiles.ReadU32(frameControls[0], 4));
    }

    /// <summary>
    /// Only pixel (1,1) is set, so frames differ in that one colour.
    /// </summary>
    static Bitmap Frame(Color color)
    {
      Bitmap frame = new Bitmap(2, 2);
      frame.SetPixel(1, 1, color);
      return frame;
    }

    [Fact]
    public void WriterPutsTheChunksInOrderWithRisingSequenceNumbers()
    {
      MemoryStream stream = new MemoryStream();
      APngWriter writer = new APngWriter(stream, 2, 0);
      writer.WriteFrame(Frame(Color.Red), 100);
      writer.WriteFrame(Frame(Color.Blue), 200);
      writer.Close();

      var chunks = TestFiles.Chunks(stream.ToArray());
      Assert.Equal(new[] { "IHDR", "acTL", "fcTL", "IDAT", "fcTL", "fdAT", "IEND" }, chunks.Select(chunk => chunk.Item1));
      // fcTL and fdAT share one counter in their first four bytes, while IDAT carries none.
      Assert.Equal(new[] { 0, 1, 2 }, chunks.Where(chunk => chunk.Item1 == "fcTL" || chunk.Item1 == "fdAT").Select(chunk => TestFiles.ReadU32(chunk.Item2, 0)));
      // A plain PNG decoder shows only IDAT, so it must get the first, red, frame.
      using (Bitmap first = new Bitmap(new MemoryStream(stream.ToArray())))
      {
        Assert.Equal(Color.Red.ToArgb(), first.GetPixel(1, 1).ToArgb());
      }
    }

    [Fact]
    public void WriterCopiesEveryImageDataChunkOfALargeFrame()
    {
      // The fixed seed makes the noise the same each run, and noise compresses badly, so the data
      // is large.
      Random random = new Random(1);
      Bitmap frame = new Bitmap(128, 128);
      for (int y = 0; y < frame.Height; y++)
      {
        for (int x = 0; x < frame.Width; x++)
        {
          frame.SetPixel(x, y, Color.FromArgb(random.Next()));
        }
      }
      MemoryStream png = new MemoryStream();
      frame.Save(png, ImageFormat.Png);
      byte[] data = TestFiles.Chunks(png.ToArray()).Where(chunk => chunk.Item1 == "IDAT").SelectMany(chunk => chunk.Item2).ToArray();

      MemoryStream stream = new MemoryStream();
      APngWriter writer = new APngWriter(stream, 2, 0);
      writer.WriteFrame(frame, 100);
      writer.WriteFrame(frame, 100);
      writer.Close();

      var chunks = TestFiles.Chunks(stream.ToArray());
      // For the second frame, each fdAT must carry the same compressed bytes after its 4-byte
      // sequence number.
      Assert.Equal(data, chunks.Where(chunk => chunk.Item1 == "IDAT").SelectMany(chunk => chunk.Item2));
      Assert.Equal(data, chunks.Where(chunk => chunk.Item1 == "fdAT").SelectMany(chunk => chunk.Item2.Skip(4)));
    }

    [Fact]
    public void WriterRefusesFramesPastItsCountAndClosingBeforeIt()
    {
      APngWriter writer = new APngWriter(new MemoryStream(), 1, 0);
      writer.WriteFrame(Frame(Color.Red), 100);
      Assert.Throws<IOException>(() => writer.WriteFrame(Frame(Color.Red), 100));

      writer = new APngWriter(new MemoryStream(), 2, 0);
      writer.WriteFrame(Frame(Color.Red), 100);
      // Closing one frame short throws and names both counts.
      var error = Assert.Throws<IOException>(() => writer.Close());
      Assert.Equal("Number of written frames (1) is not the same as the indicated total number of frames (2)", error.Message);
    }
  }
}
