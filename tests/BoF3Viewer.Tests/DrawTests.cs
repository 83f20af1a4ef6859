/*
 * Drives MainForm the way a user would, opening a generated archive, changing its controls and
 * checking the picture's size and pixels. Expected sizes come from a Character read separately
 * from the same sheet. The later tests feed small byte arrays straight to the map entry, graphics,
 * palette, animation and painter code, and check the values decoded from them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BoF3Viewer.Data;
using Xunit;

using Graphics = BoF3Viewer.Data.Graphics;

namespace BoF3Viewer.Tests
{
  public class DrawTests
  {
    /// <summary>
    /// Reads the sheet again, apart from the form, so expected sizes don't depend on the form's own
    /// state.
    /// </summary>
    static Character ReadCharacter(int index) => new Sheet(TestFiles.Reader(TestFiles.Sheet()))[index];

    [Fact]
    public void OpenDrawsTheFirstCharacterAndBordersAroundItsFrames()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      Image sheet = form.Find<PictureBox>("pictureBox").Image;

      // 4 is the designer's default padding, and equal widths start checked, hence the arguments
      // 4, true and false.
      Assert.Equal(ReadCharacter(0).GetWidth(4, true, false), sheet.Width);
      Assert.Equal(ReadCharacter(0).GetHeight(4), sheet.Height);
      // frame 0 has its origin at padding 4 less the animation's minimum -8
      Assert.Equal(TestFiles.Color(0, 1), form.Pixel(12, 12));

      // Setting Checked fires option_Changed, so the picture is redrawn before the pixels are
      // read.
      form.Find<CheckBox>("bordersCheckBox").Checked = true;
      Assert.Equal(Painter.DefaultBorderColor, form.Pixel(3, 3));
      Assert.Equal(Painter.DefaultBorderColor, form.Pixel(5, 4 + 16 + 4 + 16));
    }

    [Fact]
    public void UnusedFramesFollowTheUsedOnesWithTheirOwnBorder()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      // Turns equal widths off and unused frames on, which matches the GetWidth(4, false, true)
      // expectation.
      form.Find<CheckBox>("equalWidthsCheckBox").Checked = false;
      form.Find<CheckBox>("bordersCheckBox").Checked = true;
      form.Find<CheckBox>("unusedCheckBox").Checked = true;

      Assert.Equal(ReadCharacter(0).GetWidth(4, false, true), form.Find<PictureBox>("pictureBox").Image.Width);
      // two frames 8 wide after padding 4, then twice the padding
      Assert.Equal(Painter.DefaultUnusedColor, form.Pixel(4 + 2 * 12 + 8 - 1, 3));
    }

    [Fact]
    public void PickingAMapEntryDrawsItsCharacterWithItsPalette()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      // Selecting entry 1 redraws with that entry's character and palette, expected here as the
      // colour from palette 2.
      form.Find<ListBox>("mapListBox").SelectedIndex = 1;

      Assert.Equal(ReadCharacter(1).GetWidth(4, true, false), form.Find<PictureBox>("pictureBox").Image.Width);
      Assert.Equal(TestFiles.Color(2, 1), form.Pixel(4, 4));
    }

    [Fact]
    public void OverridesDrawFromAnotherBlockAndPalette()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());

      // A nonzero block overrides the entry's own block, and the palette control then overrides
      // the palette as well.
      form.Find<NumericUpDown>("blockNumericUpDown").Value = 2;
      Assert.Equal(TestFiles.Color(0, 2), form.Pixel(12, 12));
      form.Find<NumericUpDown>("paletteNumericUpDown").Value = 2;
      Assert.Equal(TestFiles.Color(1, 2), form.Pixel(12, 12));
      // The maximum was set from PaletteCount when the archive's palette loaded.
      Assert.Equal(3, form.Find<NumericUpDown>("paletteNumericUpDown").Maximum);
    }

    [Fact]
    public void Colour0IsDrawnOnlyWhenAsked()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());
      form.Find<NumericUpDown>("blockNumericUpDown").Value = 3;
      // With colour 0 off, this pixel stays fully transparent and reads as 0.
      Assert.Equal(0, form.Pixel(12, 12));

      form.Find<CheckBox>("color0CheckBox").Checked = true;
      Assert.Equal(TestFiles.Color(0, 0), form.Pixel(12, 12));
    }

    [Fact]
    public void TheListingShowsTheCharacter()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());

      string listing = form.Find<TextBox>("listingTextBox").Text;
      Assert.Equal(ReadCharacter(0).ToString().Replace("\n", Environment.NewLine), listing);
      Assert.Contains("<10,0> <20,1>", listing);
    }

    [Fact]
    public void AnArchiveWithoutMapGetsOneEntryPerCharacter()
    {
      // With no map entry, the character list comes from the sheet, as ListCharacters does.
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive(withMap: false));

      Assert.Equal(new object[] { "0: character 0", "1: character 1" }, form.Find<ListBox>("mapListBox").Items.Cast<object>());
      Assert.Equal(TestFiles.Color(0, 1), form.Pixel(12, 12));
    }

    /// <summary>
    /// Builds an 8-byte map entry with the palette byte at offset 2 and the block at offset 4.
    /// </summary>
    static SheetMap.SheetMapEntry ReadMapEntry(byte paletteByte, byte block) => new SheetMap.SheetMapEntry(TestFiles.Reader(new byte[] { 0, 0, paletteByte, 0, block, 0, 1, 0 }));

    /// <summary>
    /// The eight accepted palette bytes paired with the offsets decoded from them.
    /// </summary>
    [Theory]
    [InlineData(0x13, 0x30)]
    [InlineData(0x23, 0x18)]
    [InlineData(0x43, 0x0C)]
    [InlineData(0x53, 0x4C)]
    [InlineData(0x83, 0x06)]
    [InlineData(0x93, 0x26)]
    [InlineData(0xA3, 0x46)]
    [InlineData(0xB3, 0x66)]
    public void MapEntryPaletteByteIsDecoded(byte paletteByte, int paletteOffset)
    {
      Assert.Equal(paletteOffset, ReadMapEntry(paletteByte, 6).PaletteOffset);
    }

    [Fact]
    public void MapEntryWithUnknownPaletteByteOrBlockBelow6IsRefused()
    {
      // An unknown palette byte throws a plain Exception, while a block under 6 throws
      // InvalidDataException.
      Assert.Equal("Unhandled palette offset byte 0x30", Assert.Throws<Exception>(() => ReadMapEntry(0x30, 6)).Message);
      Assert.Equal("Block index < 6! (=5)", Assert.Throws<InvalidDataException>(() => ReadMapEntry(0x80, 5)).Message);
    }

    [Fact]
    public void GetCopyOverridesBlockByFormatAndPalette()
    {
      SheetMap.SheetMapEntry entry = ReadMapEntry(0x81, 9);

      // Block 3 gives 3 - 1 + 6 = 8 for IM4 and (3 - 1) * 2 + 7 = 11 for IM8. Zeros keep block 9
      // and the offset 2 from byte 0x81.
      Assert.Equal(3 - 1 + 6, entry.GetCopy(3, 0, Graphics.GraphicsFormat.IM4).BlockNumber);
      Assert.Equal((3 - 1) * 2 + 7, entry.GetCopy(3, 0, Graphics.GraphicsFormat.IM8).BlockNumber);
      Assert.Equal(4, entry.GetCopy(0, 5, Graphics.GraphicsFormat.IM4).PaletteOffset);
      SheetMap.SheetMapEntry copy = entry.GetCopy(0, 0, Graphics.GraphicsFormat.IM8);
      Assert.Equal(new[] { 9, 2 }, new int[] { copy.BlockNumber, copy.PaletteOffset });
    }

    [Fact]
    public void GraphicsReadTilesRowsAndNibbles()
    {
      // In IM4 the low nibble comes first, so 0x21 yields 1 and then 2. Byte 64 holds row 1, byte
      // 2048 holds x 128, and byte 4096 holds row 256.
      byte[] data = new byte[4 * 64 * 256];
      data[0] = 0x21;
      data[64] = 0x04;
      data[2048] = 0x05;
      data[4096] = 0x03;

      Graphics graphics = new Graphics(TestFiles.Reader(data), Graphics.GraphicsFormat.IM4, 4);
      Assert.Equal(new byte[] { 1, 2, 4, 5 }, new[] { graphics[0, 0, 0], graphics[1, 0, 0], graphics[0, 1, 0], graphics[128, 0, 0] });
      // rows from 256 on wrap to the next 256 pixels
      Assert.Equal(3, graphics[0, 256, 0]);
      var error = Assert.Throws<IndexOutOfRangeException>(() => graphics[0, 0, 2]);
      Assert.Equal("Combination of block number and x position out of bounds.", error.Message);

      // In IM8 each byte is one pixel, so byte 2048 is now x 64.
      graphics.Format = Graphics.GraphicsFormat.IM8;
      Assert.Equal(0x21, graphics[0, 0, 0]);
      Assert.Equal(5, graphics[64, 0, 0]);
    }

    [Fact]
    public void PaletteTurns15BitColoursIntoArgb()
    {
      // 0x001F, 0x03E0 and 0x7C00 carry 31 in the red, green and blue fields, and 31 shifted left
      // by 3 gives 0xF8.
      Palette palette = new Palette(TestFiles.Reader(new byte[] { 0x1F, 0x00, 0xE0, 0x03, 0x00, 0x7C }), 3);

      Assert.Equal(new[] { 0xFFF80000, 0xFF00F800, 0xFF0000F8 }, new[] { (uint)palette[0], (uint)palette[1], (uint)palette[2] });
      // Palette 1, colour 0 is colour 16, which wraps modulo the 3 colours to colour 1.
      Assert.Equal(palette[16 % 3], palette[1, 0]);
    }

    [Fact]
    public void AnimationEndsBefore0x80AndKnowsItsUnusedFrames()
    {
      byte[][] frames = { TestFiles.Frame(), TestFiles.Frame(), TestFiles.Frame() };
      // Reading stops at 0x80 after two entries, the second lasting 20. Of the three frames, only
      // the third is left unused.
      Animation animation = new Animation(TestFiles.Reader(TestFiles.Animation(new byte[] { 10, 0, 20, 4, 0x80, 2 }, frames)));

      Assert.Equal(2, animation.Count);
      Assert.Equal(20, animation.GetDuration(1));
      Assert.Same(animation.GetUniqueFrame(1), animation[1]);
      Assert.Equal(1, animation.UnusedCount);
      Assert.Same(animation.GetUniqueFrame(2), animation.GetUnusedFrame(0));
    }

    [Theory]
    [InlineData(0x0000, 0xFF040404)]
    [InlineData(0x0001, 0xFF0C0404)]
    public void AColourEqualToColour0IsDrawnAsAShade(int color, uint shade)
    {
      // All 16 colours equal colour 0, so every drawn pixel would match it. The expected shade
      // shows that the painter alters such colours instead of leaving them transparent.
      Palette palette = new Palette(TestFiles.Reader(Enumerable.Repeat(BitConverter.GetBytes((ushort)color), 16).SelectMany(bytes => bytes).ToArray()), 16);
      Graphics graphics = new Graphics(TestFiles.Reader(TestFiles.Graphics4()), Graphics.GraphicsFormat.IM4, TestFiles.TilesX);

      // Padding 1 with equal widths on, and borders, unused frames and colour 0 all off.
      Bitmap sheet = Painter.CreateBitmap(ReadCharacter(1), graphics, palette, new SheetMap.SheetMapEntry(0), 1, 1, true, false, false, false);
      Assert.Equal(shade, (uint)sheet.GetPixel(1, 1).ToArgb());
    }
  }
}
