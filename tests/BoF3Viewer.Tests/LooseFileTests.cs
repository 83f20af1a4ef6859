/*
 * Checks that graphics and a palette opened as loose files replace the archive's on the open form,
 * and that a bad graphics header is refused with the old graphics kept.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Xunit;

using Graphics = BoF3Viewer.Data.Graphics;

namespace BoF3Viewer.Tests
{
  public class LooseFileTests
  {
    /// <summary>
    /// TilesX sits at byte 1, and the u16 at byte 4 must be 3.
    /// </summary>
    static readonly byte[] GraphicsHeader = { 0, TestFiles.TilesX, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0 };

    [Fact]
    public void LooseGraphicsAndPaletteReplaceTheArchives()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      // block 0 now holds colour 2
      byte[] pixels = TestFiles.Graphics4().Select(b => (byte)(b == 0x11 ? 0x22 : b)).ToArray();

      form.OpenGraphics(TestFiles.WriteFile(GraphicsHeader, pixels), Graphics.GraphicsFormat.IM4);
      Assert.Equal(TestFiles.Color(0, 2), form.Pixel(12, 12));

      // Skipping 32 bytes, one 16-colour palette of 2-byte entries, makes the file's palette 0 the
      // fixture's palette 1, whose blue is 1.
      form.OpenPalette(TestFiles.WriteFile(new byte[0x10], TestFiles.Palette(5).Skip(32).ToArray()));
      Assert.Equal(TestFiles.Color(1, 2), form.Pixel(12, 12));
      Assert.Equal(4, form.Find<NumericUpDown>("paletteNumericUpDown").Maximum);
    }

    [Fact]
    public void GraphicsWithABadHeaderAreRefusedAndTheOldStay()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      byte[] header = (byte[])GraphicsHeader.Clone();
      header[4] = 5;

      var error = Assert.Throws<InvalidDataException>(() => form.OpenGraphics(TestFiles.WriteFile(header, TestFiles.Graphics4()), Graphics.GraphicsFormat.IM4));
      Assert.Equal("Value 'three' is not 3 but 0x0005", error.Message);
      form.Find<CheckBox>("color0CheckBox").Checked = true;
      // Block 0 still shows colour 1, so the failed load left the archive's graphics in place.
      Assert.Equal(TestFiles.Color(0, 1), form.Pixel(12, 12));
    }
  }
}
