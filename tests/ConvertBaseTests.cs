/*
 * Checks the BaseFunction conversion helpers by calling their static members directly and
 * asserting exact results. It covers text to bytes and numbers, number bases, byte swaps, an image
 * round trip, and copying rows and items out of Windows Forms controls. No state is shared between
 * the tests, and Row slices one row out of a two-dimensional string table so it can be compared
 * with an array.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BaseFunction;
using Xunit;

namespace Tests
{
    public class ConvertBaseTests
    {
        [Fact]
        public void TextAndNumberConversions()
        {
            Assert.Equal(new byte[] { 0x0A, 0x1B }, ConvertBase.HexStringToBytes("0A 1B"));
            // Each decimal digit becomes its own byte and the space is skipped, so "23" yields 2
            // and 3, not 23.
            Assert.Equal(new byte[] { 1, 2, 3 }, ConvertBase.DecimalStringToBytes("1 23"));
            // High byte first: 0x1A * 256 + 0x2B = 0x1A2B.
            Assert.Equal(0x1A2B, ConvertBase.Tool.HexString2Ushort("1A 2B"));
            Assert.Equal("00:1A:2B:3C:4D:5E", ConvertBase.Tool.MacToString(ConvertBase.Tool.StringToMac("00:1a:2b:3c:4d:5e")));
            Assert.Equal(255, ConvertBase.Tool.HexStringToInt("FF", 0));
            // Spaces are ignored and the digits pair up as AB; the lone trailing C is expected to
            // give no byte, though an odd digit count throws in HexStringToBytes below.
            Assert.Equal(new byte[] { 0xAB }, ConvertBase.Tool.HexStringToByte("A B C", 0));
            Assert.Equal("AB", ConvertBase.Tool.bytes2String(new byte[] { 0, 65, 66 }, 1, 2));
            Assert.Equal("12AB", ConvertBase.Tool.ushortToHexString(new ushort[] { 0x12AB }, 0, 1));
            Assert.Equal("110", ConvertBase.MyConvert.DtoB(6));
            Assert.Equal("100", ConvertBase.MyConvert.DtoO(64));
            Assert.Equal("1F4", ConvertBase.MyConvert.DtoX(500));

            Assert.Equal(new byte[] { 0x34, 0x12 }, StringChange.Swap16Bytes(new byte[] { 0x12, 0x34 }));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, StringChange.HexStrTorbytes("0A FF"));
            Assert.Equal("1a", StringChange.Binary2HexString("00011010"));
            Assert.Equal("0A FF ", StringChange.bytesToHexStr(new byte[] { 0x0A, 0xFF }, 2));
            // The expected 0x10 is the low byte of 0xF0 + 0x20 = 0x110.
            Assert.Equal(0x10, StringChange.CalculateCRC(new byte[] { 0xF0, 0x20 }, 2));
            // Each character becomes % and its code in hex without a leading zero: 'A' is 41 and
            // the line feed is a.
            Assert.Equal("%41%a", StringChange.StringToHexString("A\n", Encoding.ASCII));
            Assert.Equal("A\n", StringChange.HexStringToString("%41%a", Encoding.ASCII));
            Assert.Equal(0x78563412, 0x12345678.SwapInt32());
            // 0x3A is 00111010; row 0 holds its bits least significant first, giving 0 1 0 1 1 1 0
            // 0.
            Assert.Equal(new[] { "0", "1", "0", "1", "1", "1", "0", "0" }, Row(StringChange.HexString2BinString("3A"), 0));
            // Only the first two bytes are compared, so the differing third byte doesn't count.
            Assert.True(StringChange.CompareBytes(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }, 2));
        }

        private static string[] Row(string[,] table, int row)
        {
            string[] cells = new string[table.GetLength(1)];
            for (int i = 0; i < cells.Length; i++) cells[i] = table[row, i];
            return cells;
        }

        [Fact]
        public void BadTextIsRefused()
        {
            Assert.ThrowsAny<Exception>(() => ConvertBase.HexStringToBytes("ABC"));
            Assert.ThrowsAny<Exception>(() => ConvertBase.DecimalStringToBytes("1x"));
            Assert.Null(ConvertBase.Tool.StringToMac("00:1A:2B"));
            Assert.Null(ConvertBase.Tool.HexStringToByte("0G", 0, 1));
            Assert.Equal(0, ConvertBase.Tool.HexStringToInt("XYZ", 0));
        }

        [Fact]
        public void ImagesToBytesAndBack()
        {
            using (Bitmap bitmap = new Bitmap(3, 2))
            {
                bitmap.SetPixel(2, 1, Color.FromArgb(255, 10, 20, 30));
                Image copy = ConvertBase.byteArrayToImage(ConvertBase.ImageToByteArray(bitmap));
                Assert.Equal(new Size(3, 2), copy.Size);
                Assert.Equal(Color.FromArgb(255, 10, 20, 30), ((Bitmap)copy).GetPixel(2, 1));
            }
        }

        [Fact]
        public void GridAndListControlsToData()
        {
            // AllowUserToAddRows is true by default, so the grid also shows an empty new row; both
            // readers are expected to leave it out, and turning it off below still gives two rows.
            DataGridView grid = new DataGridView();
            grid.Columns.Add("a", "Name");
            grid.Columns.Add("b", "Value");
            grid.Rows.Add("x", 1);
            grid.Rows.Add("y", null);

            DataTable table = ConvertBase.GetDataTableFromDataGridView(grid);
            // Column names come from the header text, not from the column name a.
            Assert.Equal("Name", table.Columns[0].ColumnName);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("y", table.Rows[1][0]);
            DataTable set = ConvertBase.GetDataSetFromDataGridView(grid).Tables[0];
            Assert.Equal("Value", set.Columns[1].ColumnName);
            Assert.Equal("1", set.Rows[0][1]);
            // The DataSet version holds cell values as text: 1 becomes "1" and the null cell an
            // empty string.
            Assert.Equal("", set.Rows[1][1]);
            grid.AllowUserToAddRows = false;
            Assert.Equal(2, ConvertBase.GetDataTableFromDataGridView(grid).Rows.Count);

            ListBox list = new ListBox();
            list.Items.AddRange(new object[] { "a", 2 });
            Assert.Equal(new[] { "a", "2" }, ConvertBase.GetStringsFromListBox(list));
            ComboBox combo = new ComboBox();
            combo.Items.Add("c");
            Assert.Equal(new[] { "c" }, ConvertBase.GetStringsFromComboBox(combo));
            ListView view = new ListView();
            view.Items.Add("old");
            // The two new items replace the existing one, so old is gone.
            ConvertBase.AddStringsToListView(view, new[] { "p", "q" });
            Assert.Equal("q", view.Items[1].Text);
            Assert.Equal(2, view.Items.Count);
        }
    }
}
