/*
 * Loads an EMI archive or separate graphics and palette files, and draws one character from them
 * into the picture box, with a text listing below. OpenArchive fills the entry list and has
 * LoadEntry read the first entry of each kind into the shared fields; ListCharacters then fills
 * the character list from the map, or from one built from the sheet. Setting a selection there, or
 * changing any option control, reaches Redraw through option_Changed, which paints with Painter
 * from the current fields and control values. Every menu and list action runs inside ShowErrors,
 * so any exception becomes an error box.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using BoF3Viewer.Data;
using BoF3Viewer.IO;
using Graphics = BoF3Viewer.Data.Graphics;

namespace BoF3Viewer
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Kept because LoadEntry reopens the archive file from this path for every entry it reads,
    /// including those picked later in the list.
    /// </summary>
    string archivePath;
    Sheet sheet;
    /// <summary>
    /// map is the map read from the archive and can be null; sheetMap is the one actually listed
    /// and drawn, either map itself or one derived from the sheet.
    /// </summary>
    SheetMap map, sheetMap;
    Palette palette;
    Graphics graphics;
    /// <summary>
    /// The last character drawn; ExportAnimations writes the animations of this one.
    /// </summary>
    Character character;

    public MainForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Shows the exception message in an error box captioned with the form title. Fields set before
    /// the exception keep their new values.
    /// </summary>
    void ShowErrors(Action action)
    {
      try
      {
        action();
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    internal void OpenArchive(string path)
    {
      // The EMI is built before any field is reset, so an archive that fails to open leaves the
      // previous one on screen.
      EMI archive = new EMI(path);
      archivePath = path;
      sheet = null;
      map = null;
      palette = null;
      graphics = null;
      character = null;
      pictureBox.Image = null;
      listingTextBox.Clear();
      entriesListBox.Items.Clear();

      // Only the first entry of each kind is loaded here, and GRAPHICS4 and GRAPHICS8 share the
      // graphics slot. Later entries load only when the user selects them.
      for (int i = 0; i < archive.Count; i++)
      {
        EMI.FileEntry entry = archive[i];
        entriesListBox.Items.Add(entry);
        if ((entry.Type == EMI.FileEntry.FileType.ANIMATIONS && sheet == null) || (entry.Type == EMI.FileEntry.FileType.MAP && map == null)
            || (entry.Type == EMI.FileEntry.FileType.PALETTE && palette == null)
            || ((entry.Type == EMI.FileEntry.FileType.GRAPHICS4 || entry.Type == EMI.FileEntry.FileType.GRAPHICS8) && graphics == null))
        {
          LoadEntry(entry);
        }
      }
      ListCharacters();
    }

    void LoadEntry(EMI.FileEntry entry)
    {
      // A fresh reader is opened for each entry and disposed at the end of the block. The entry is
      // read from its Start offset.
      using (BinaryReader reader = new BinaryReader(File.OpenRead(archivePath)))
      {
        reader.BaseStream.Position = entry.Start;
        switch (entry.Type)
        {
          case EMI.FileEntry.FileType.ANIMATIONS:
            sheet = new Sheet(reader);
            break;
          case EMI.FileEntry.FileType.MAP:
            map = new SheetMap(reader);
            break;
          case EMI.FileEntry.FileType.PALETTE:
            // Passes half the entry length as the colour count, so 6 bytes give 3 colours,
            // matching the tests' use of Palette. The palette control's maximum follows the count.
            palette = new Palette(reader, entry.Length / 2);
            paletteNumericUpDown.Maximum = palette.PaletteCount;
            break;
          case EMI.FileEntry.FileType.GRAPHICS4:
          case EMI.FileEntry.FileType.GRAPHICS8:
            // GRAPHICS8 reads as IM8 and everything else as IM4.
            Graphics.GraphicsFormat format = entry.Type == EMI.FileEntry.FileType.GRAPHICS8 ? Graphics.GraphicsFormat.IM8 : Graphics.GraphicsFormat.IM4;
            graphics = new Graphics(reader, format, entry.FirstBytes[1]);
            blockNumericUpDown.Maximum = graphics.BlockCount;
            break;
        }
      }
    }

    /// <summary>
    /// Without a map, a SheetMap built from the sheet is used. The tests show that it yields one
    /// entry per character, such as "0: character 0" and "1: character 1".
    /// </summary>
    void ListCharacters()
    {
      mapListBox.Items.Clear();
      sheetMap = map;
      if (sheetMap == null && sheet != null)
      {
        sheetMap = new SheetMap(sheet);
      }
      // With neither a map nor a sheet, the list stays empty and nothing is drawn.
      if (sheetMap == null)
      {
        return;
      }

      for (int i = 0; i < sheetMap.Count; i++)
      {
        mapListBox.Items.Add(string.Format("{0}: character {1}", i, sheetMap[i].CharacterIndex));
      }
      if (sheetMap.Count > 0)
      {
        // The list was just cleared, so this changes the selection, fires option_Changed and draws
        // the first entry.
        mapListBox.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Copies the selected entry with the block and palette controls as overrides. The tests show
    /// that 0 keeps the entry's own values, and that block 3 becomes 8 for IM4 and 11 for IM8.
    /// graphics must be non-null, because its Format is read here.
    /// </summary>
    SheetMap.SheetMapEntry GetDrawnEntry()
    {
      return sheetMap[mapListBox.SelectedIndex].GetCopy((int)blockNumericUpDown.Value, (int)paletteNumericUpDown.Value, graphics.Format);
    }

    void Redraw()
    {
      // Nothing is drawn until a sheet, a map and a selection all exist.
      if (sheet == null || sheetMap == null || mapListBox.SelectedIndex < 0)
      {
        return;
      }
      character = sheet[sheetMap[mapListBox.SelectedIndex].CharacterIndex];
      // The multiline TextBox needs Environment.NewLine to break lines, so a bare "\n" is
      // replaced.
      listingTextBox.Text = character.ToString().Replace("\n", Environment.NewLine);

      // The listing updates without graphics or a palette, but the picture needs both.
      if (palette != null && graphics != null)
      {
        pictureBox.Image = Painter.CreateBitmap(character, graphics, palette, GetDrawnEntry(), (int)paddingXNumericUpDown.Value, (int)paddingYNumericUpDown.Value,
                                                equalWidthsCheckBox.Checked, bordersCheckBox.Checked, unusedCheckBox.Checked, color0CheckBox.Checked);
      }
    }

    /// <summary>
    /// Loose files are read without the third constructor argument that archive entries pass from
    /// their first bytes.
    /// </summary>
    internal void OpenGraphics(string path, Graphics.GraphicsFormat format)
    {
      using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
      {
        graphics = new Graphics(reader, format);
      }
      blockNumericUpDown.Maximum = graphics.BlockCount;
      Redraw();
    }

    internal void OpenPalette(string path)
    {
      using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
      {
        // The first 0x10 bytes of a standalone palette file are skipped before the colours are
        // read.
        reader.BaseStream.Position = 0x10;
        palette = new Palette(reader);
      }
      paletteNumericUpDown.Maximum = palette.PaletteCount;
      Redraw();
    }

    internal void SaveImage(string path)
    {
      pictureBox.Image.Save(path, ImageFormat.Png);
    }

    internal void ExportAnimations(string path)
    {
      // For example, out/hero.png gives out/hero_0.png, out/hero_1.png and so on, one animated PNG
      // per animation.
      string basePath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
      Bitmap[][] frames = Painter.CreateBitmapsForFrames(character, graphics, palette, GetDrawnEntry(), (int)paddingXNumericUpDown.Value,
                                                         (int)paddingYNumericUpDown.Value, color0CheckBox.Checked);

      for (int animIdx = 0; animIdx < frames.Length; animIdx++)
      {
        APngWriter writer = new APngWriter(File.Create(basePath + "_" + animIdx + ".png"), frames[animIdx].Length, 0);
        // With integer division, a duration of 10 gives 10 * 1000 / 60 = 166 ms.
        for (int frameIdx = 0; frameIdx < frames[animIdx].Length; frameIdx++)
        {
          // durations are in frames at 60 fps, the writer takes milliseconds
          writer.WriteFrame(frames[animIdx][frameIdx], character[animIdx].GetDuration(frameIdx) * 1000 / 60);
        }
        writer.Close();
      }
    }

    private void openToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (openFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        ShowErrors(delegate { OpenArchive(openFileDialog.FileName); });
      }
    }

    private void openGraphicsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (graphicsFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        // FilterIndex is 1-based, so 2 is the second filter, the IM8 one.
        Graphics.GraphicsFormat format = graphicsFileDialog.FilterIndex == 2 ? Graphics.GraphicsFormat.IM8 : Graphics.GraphicsFormat.IM4;
        ShowErrors(delegate { OpenGraphics(graphicsFileDialog.FileName, format); });
      }
    }

    private void openPaletteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (paletteFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        ShowErrors(delegate { OpenPalette(paletteFileDialog.FileName); });
      }
    }

    private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (pictureBox.Image != null && saveFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        ShowErrors(delegate { SaveImage(saveFileDialog.FileName); });
      }
    }

    private void exportAnimationsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Uses the PNG save dialog only as a base name. An image must be shown first, which ensures
      // that graphics and palette exist for GetDrawnEntry.
      if (pictureBox.Image != null && saveFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        ShowErrors(delegate { ExportAnimations(saveFileDialog.FileName); });
      }
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void entriesListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      EMI.FileEntry entry = (EMI.FileEntry)entriesListBox.SelectedItem;
      // SelectedItem is null when the selection is cleared, such as when OpenArchive empties the
      // list.
      if (entry == null)
      {
        return;
      }
      ShowErrors(delegate
      {
        LoadEntry(entry);
        // Sheets and maps change which characters exist, so the list is rebuilt. Graphics and
        // palettes only need a redraw.
        if (entry.Type == EMI.FileEntry.FileType.ANIMATIONS || entry.Type == EMI.FileEntry.FileType.MAP)
        {
          ListCharacters();
        }
        else
        {
          Redraw();
        }
      });
    }

    /// <summary>
    /// Shared by every view option and by the character list, so any change repaints with all
    /// current settings.
    /// </summary>
    private void option_Changed(object sender, EventArgs e)
    {
      ShowErrors(Redraw);
    }
  }
}
