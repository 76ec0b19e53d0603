/*
 * Checks the preview side of the program. An xlsx file built with NPOI is read by
 * PreView.Convert.Excel into the ReoGrid stub, and the test inspects that stub's tabs and
 * DataGridViews. The other two tests check that TextControl shows a file read-only, and how Global
 * copies, maps and deletes temporary files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using PreView;
using Xunit;

namespace Tests
{
    public class PreviewTests
    {
        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ExcelFileIsReadIntoTheGridWithItsMerges()
        {
            string path = Path.Combine(TempDir(), "book.xlsx");
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("清单");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("名称");
            sheet.CreateRow(1).CreateCell(1).SetCellValue(12.5);
            sheet.CreateRow(2).CreateCell(0).SetCellValue("合计");
            sheet.AddMergedRegion(new CellRangeAddress(2, 2, 0, 1));
            // A formula with a text result (on no other cell: NPOI 2.4.1 under Mono at times fails to track
            // those), a percentage, a number in scientific notation and a twelve-hour time.
            IRow row = sheet.CreateRow(3);
            row.CreateCell(0).SetCellFormula("\"名称\"&\"!\"");
            ICellStyle percent = book.CreateCellStyle();
            percent.DataFormat = book.CreateDataFormat().GetFormat("0.0%");
            ICell share = row.CreateCell(1);
            share.SetCellValue(0.125);
            share.CellStyle = percent;
            ICellStyle scientific = book.CreateCellStyle();
            scientific.DataFormat = book.CreateDataFormat().GetFormat("0.00E+00");
            ICell large = row.CreateCell(2);
            large.SetCellValue(123000);
            large.CellStyle = scientific;
            ICellStyle clock = book.CreateCellStyle();
            clock.DataFormat = book.CreateDataFormat().GetFormat("h:mm AM/PM");
            ICell time = row.CreateCell(3);
            time.SetCellValue(new DateTime(2026, 3, 5, 14, 30, 0));
            time.CellStyle = clock;
            // The empty second sheet must still get a tab, after the first, in workbook order.
            book.CreateSheet("定额");
            using (var stream = File.Create(path))
            {
                book.Write(stream);
            }

            var excel = new PreView.Convert.Excel();
            Assert.True(excel.ReadExcel(path));

            // Excel keeps its grid control in a non-public instance field named ReoGrid, read here
            // by reflection, so renaming that field breaks this test.
            var control = (Control)typeof(PreView.Convert.Excel).GetField("ReoGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(excel);
            TabControl tabs = Ui.Find<TabControl>(control);
            Assert.Equal(new[] { "清单", "定额" }, tabs.TabPages.Cast<TabPage>().Select(xx => xx.Text));
            DataGridView grid = Ui.Find<DataGridView>(tabs.TabPages[0]);
            // The highest row used is index 3, so the sheet has four rows.
            Assert.Equal(4, grid.RowCount);
            Assert.Equal("名称", grid[0, 0].Value);
            // The number 12.5 is expected back as its display text, not as a double.
            Assert.Equal("12.5", grid[1, 1].Value);
            // The region spans columns 0 and 1 of row 2, so the stub's MergeRange leaves cell
            // [1,2] with a Tag pointing at cell [0,2].
            Assert.Same(grid[0, 2], grid[1, 2].Tag);
            // Each value is expected as Excel would display it: the formula gives 名称!, 0.125 under
            // 0.0% gives 12.5%, 123000 under 0.00E+00 gives 1.23E+05, and 14:30 under h:mm AM/PM
            // gives 2:30 PM.
            Assert.Equal(new object[] { "名称!", "12.5%", "1.23E+05", "2:30 PM" }, Enumerable.Range(0, 4).Select(xx => grid[xx, 3].Value));
        }

        [Fact]
        public void TextControlShowsTheFileReadOnly()
        {
            string path = Path.Combine(TempDir(), "note.ini");
            // The CRLF line break must survive unchanged into the control's text.
            File.WriteAllText(path, "[m_count]\r\ncount=2");
            var text = new TextControl();

            text.SetValue(path);

            Assert.Equal("[m_count]\r\ncount=2", text.Text);
            Assert.True(text.ReadOnly);
        }

        [Fact]
        public void TempFilesAreCopiedMappedAndDeleted()
        {
            // FileDir must be set first, because GetTempFile copies a.doc from it.
            Global.FileDir = TempDir();
            File.WriteAllText(Path.Combine(Global.FileDir, "a.doc"), "word");

            string copy = Global.GetTempFile("a.doc");
            Assert.Equal("word", File.ReadAllText(copy));
            // b.doc was never written, so the call with false is expected to give empty text;
            // after SetFileRelation the same call gives the b.xps path under TemDir.
            Assert.Equal("", Global.GetTempFile("b.doc", false));
            Global.SetFileRelation("b.doc", "b.xps");
            Assert.Equal(Path.Combine(Global.TemDir, "b.xps"), Global.GetTempFile("b.doc", false));

            // TemDir is read before deletion so the test can check the folder is gone, and the
            // a.doc copy is no longer found afterwards.
            string dir = Global.TemDir;
            Global.DeleteTmpDir();
            Assert.False(Directory.Exists(dir));
            Assert.Equal("", Global.GetTempFile("a.doc", false));
        }
    }
}
