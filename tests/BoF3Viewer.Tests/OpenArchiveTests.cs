/*
 * Checks how an EMI archive is opened and typed. The form lists each entry with a type taken from
 * its table row. A wrong table header is refused and leaves the list empty, and a row not ending
 * in 0x2E2E is rejected. The archives come from TestFiles.WriteArchive, which pads each entry's
 * data to a 2048-byte boundary.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BoF3Viewer.Data;
using Xunit;

using FileType = BoF3Viewer.Data.EMI.FileEntry.FileType;

namespace BoF3Viewer.Tests
{
  public class OpenArchiveTests
  {
    [Fact]
    public void OpenListsTheEntriesWithTheirTypes()
    {
      MainForm form = TestFiles.OpenForm(TestFiles.WriteArchive());

      var entries = form.Find<ListBox>("entriesListBox").Items.Cast<EMI.FileEntry>().ToArray();
      Assert.Equal(new[] { FileType.ANIMATIONS, FileType.MAP, FileType.PALETTE, FileType.GRAPHICS4, FileType.SCRIPT }, entries.Select(entry => entry.Type).ToArray());
      // The 96-byte table pads to 0x800, where the sheet starts; the sheet is under 2048 bytes, so
      // the 20-byte map begins at 0x1000.
      Assert.Equal("FileEntry: type MAP, start @ 0x1000, length 0x14", entries[1].ToString());
    }

    [Fact]
    public void OpenOfAnotherFileGivesTheParsersMessageAndNoEntries()
    {
      MainForm form = new MainForm();
      string path = TestFiles.WriteFile(BitConverter.GetBytes(1), BitConverter.GetBytes(1), System.Text.Encoding.ASCII.GetBytes("NOT_ATBL"));

      var error = Assert.Throws<InvalidDataException>(() => form.OpenArchive(path));
      Assert.Equal("Table Header is not 'MATH_TBL' but 'NOT_ATBL'", error.Message);
      Assert.Empty(form.Find<ListBox>("entriesListBox").Items);
    }

    [Fact]
    public void EntryTypesFollowTwoOneAndThree()
    {
      // Each row gives One, Two, Three and the expected type. With Two 0x8003, One 0xB800 gives
      // animations, Three 0 gives a palette, Three 3 gives graphics (8-bit when One is 8), and
      // Three 0x8002 gives unknown.
      var rows = new[]
      {
        Tuple.Create(0, 0x8001, 0, FileType.SCRIPT),
        Tuple.Create(0, 0x800D, 0, FileType.ANIMATIONS),
        Tuple.Create(0xB800, 0x8003, 0, FileType.ANIMATIONS),
        Tuple.Create(0, 0x8003, 0, FileType.PALETTE),
        Tuple.Create(0, 0x800E, 0, FileType.MAP),
        Tuple.Create(0, 0x8002, 0, FileType.UNKNOWN),
        Tuple.Create(8, 0x8003, 3, FileType.GRAPHICS8),
        Tuple.Create(0, 0x8003, 3, FileType.GRAPHICS4),
        Tuple.Create(0, 0x8003, 0x8002, FileType.UNKNOWN)
      };

      EMI archive = new EMI(TestFiles.WriteArchive(rows.Select(row => Tuple.Create(row.Item1, row.Item2, row.Item3, new byte[1])).ToArray()));

      Assert.Equal(rows.Select(row => row.Item4), Enumerable.Range(0, archive.Count).Select(i => archive[i].Type));
      // The 16-byte header and nine 16-byte rows fit below 0x800, and each 1-byte entry pads to
      // the next 2048, so entry 2 starts at 0x1800.
      Assert.Equal(0x800 * 3, archive[2].Start);
    }

    [Fact]
    public void TableEntryNotEndingIn2E2EIsRefused()
    {
      // One declared entry follows the header, as a 16-byte row of zeros whose last u16 is 0.
      string path = TestFiles.WriteFile(BitConverter.GetBytes(1), BitConverter.GetBytes(1), System.Text.Encoding.ASCII.GetBytes("MATH_TBL"), new byte[16]);

      var error = Assert.Throws<InvalidDataException>(() => new EMI(path));
      Assert.Equal("Table Entry does not end in 0x2E2E but 0x0", error.Message);
    }
  }
}
