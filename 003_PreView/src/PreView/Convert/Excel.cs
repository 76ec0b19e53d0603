/*
 * Loads an .xls or .xlsx workbook with NPOI and shows it, one sheet at a time, in a read-only
 * ReoGrid control that SetOwner places in a WPF host. ReadExcel parses the file, adds one grid
 * page per sheet name and draws the first sheet. Choosing another tab later calls ReadExcelSheet
 * with that tab's text, so page names must match sheet names. ReadExcelSheet rebuilds the grid
 * from the workbook, evaluator and current sheet kept in fields, copying values, fonts, fills,
 * alignment, merges, row heights and column widths. The date helpers turn an Excel number format
 * into a .NET format and then put the real AM/PM text into the formatted result.
 */
namespace PreView.Convert
{
    using System;
    using unvell.ReoGrid;
    using System.Windows.Forms;
    using System.IO;
    using System.Drawing;
    using NPOI.HSSF.UserModel;
    using NPOI.XSSF.UserModel;
    using NPOI.SS.UserModel;
    using System.Windows.Forms.Integration;
    using unvell.ReoGrid.Actions;

    public class Excel
    {
        /// <summary>
        /// The one grid reused for every file; ReadExcel and ReadExcelSheet reset it rather than
        /// replace it.
        /// </summary>
        ReoGridControl ReoGrid = new ReoGridControl();
        /// <summary>
        /// Set by ReadExcel and read by ReadExcelSheet, so a sheet can only be drawn after a
        /// successful load.
        /// </summary>
        IWorkbook ExcelBook;
        ISheet ExcelSheet;
        /// <summary>
        /// Evaluates formula cells of ExcelBook; it is built together with the workbook so both use
        /// the same file format.
        /// </summary>
        IFormulaEvaluator ExcelFormulaEva;
        public Excel()
        {
            // Tab changes redraw the grid from the workbook, because only the shown sheet's cells
            // are loaded into it.
            ReoGrid.TabSelectChange += new EventHandler<TabControlEventArgs>(ReoGridControlTabSeleted);
            ReoGrid.RemoveSetting(ReoGridSettings.EditingReadOnly);
            // Every cell edit is cancelled so the grid stays read-only.
            this.ReoGrid.BeforeCellEdit += (s, ee) =>
            {
                ee.IsCancelled = true;
            };
        }

        /// <summary>
        /// Only a TabControl sender with a selected tab triggers a redraw; any other sender is
        /// ignored.
        /// </summary>
        private void ReoGridControlTabSeleted(object sender, TabControlEventArgs e)
        {
            TabControl tab = sender as TabControl;
            if (tab != null && tab.SelectedTab != null)
            {
                this.ReadExcelSheet(tab.SelectedTab.Text);
            }
        }

        /// <summary>
        /// 说明  :设置控件父亲
        /// 日期  :2014-9-28
        /// </summary>
        public void SetOwner(WindowsFormsHost host)
        {
            host.Child = ReoGrid;
        }

        /// <summary>
        /// Returns false, after a message, when NPOI cannot parse the file. An error while opening
        /// the stream itself is outside the try, so it is not caught here and reaches the caller.
        /// </summary>
        public bool ReadExcel(String path)
        {
            ReoGrid.Reset();
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                int nSheetCount = 0;

                try
                {
                    // Only the .xlsx extension, in any letter case, selects the XML reader. Every
                    // other extension goes to the binary reader, and a failure there lands in the
                    // catch.
                    if (Path.GetExtension(path).ToUpper() == ".XLSX")
                    {
                        XSSFWorkbook xssBook = new XSSFWorkbook(stream);
                        ExcelBook = xssBook;
                        ExcelFormulaEva = new XSSFFormulaEvaluator(xssBook);
                        nSheetCount = xssBook.Count;
                    }
                    else
                    {
                        HSSFWorkbook hssBook = new HSSFWorkbook(stream);
                        ExcelBook = hssBook;
                        ExcelFormulaEva = new HSSFFormulaEvaluator(hssBook);
                        nSheetCount = hssBook.Count;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("支持Excel 2003之后版本保存的文件!");
                    return false;
                }

                // Pages are added in workbook order and named after their sheets, so a tab's text
                // can be passed straight to GetSheet later.
                for (int nSheet = 0; nSheet < nSheetCount; ++nSheet)
                {
                    ReoGrid.AddPage(ExcelBook.GetSheetAt(nSheet).SheetName);
                }
                // A workbook with no sheets leaves no sheet drawn but still returns true.
                if (0 < nSheetCount)
                {
                    ReadExcelSheet(ExcelBook.GetSheetAt(0).SheetName);
                }
            }
            return true;
        }

        private void ReadExcelSheet(string sheetname)
        {
            ExcelSheet = ExcelBook.GetSheet(sheetname);
            // LastRowNum is the zero-based index of the last row, so adding one gives a count; for
            // example, a last row at index 9 gives 10.
            int nRowCount = ExcelSheet.LastRowNum + 1, nColmnCount = 0;
            // A zero or negative count gives a one-cell grid, and nothing else is drawn.
            if (nRowCount == 0 || nRowCount < 0)
            {
                this.ReoGrid.Reset(1, 1);
                return;
            }
            // In this first pass, the widest row sets the column count. LastCellNum is one past
            // the last cell index, so a row using A to D yields 4. An error on a single row is
            // swallowed, so the scan goes on.
            for (int nRow = 0; nRow < nRowCount; ++nRow)
            {
                try
                {
                    IRow row = ExcelSheet.GetRow(nRow);
                    if (row != null && nColmnCount < row.LastCellNum)
                        nColmnCount = row.LastCellNum;
                }
                catch { }
            }
            // At least one column is kept, so the grid reset below never gets zero width.
            if (nColmnCount == 0)
                nColmnCount = 1;
            // The grid is sized once to the row count times the widest row, so every cell the
            // second pass writes lies inside it.
            this.ReoGrid.Reset(nRowCount, nColmnCount);
            for (int nRow = 0; nRow < nRowCount; ++nRow)
            {
                IRow row = ExcelSheet.GetRow(nRow);
                if (row != null)
                {
                    // Cells are read up to each row's own LastCellNum. A missing cell comes back
                    // null and is left empty and unstyled.
                    for (int nColumn = 0; nColumn < row.LastCellNum; ++nColumn)
                    {
                        var srcCell = row.GetCell(nColumn);
                        if (srcCell != null)
                        {
                            switch (srcCell.CellType)
                            {
                                case CellType.Numeric://数字
                                    string strFormat;
                                    // The Excel format string is used both to detect dates and,
                                    // for plain numbers, as a .NET custom format.
                                    strFormat = srcCell.CellStyle.GetDataFormatString();
                                    if (DateUtil.IsCellDateFormatted(srcCell) || bFormatIsDate(strFormat))//日期
                                    {
                                        DateTime dt = srcCell.DateCellValue;
                                        String strData = dt.ToString(ConvertDateFormat(strFormat));
                                        // The converted .NET format leaves a twelve-hour marker as
                                        // literal text, which ConvertDateValue swaps for the real
                                        // half of the day.
                                        strData = ConvertDateValue(strData, srcCell.DateCellValue);
                                        this.ReoGrid.SetCellData(nRow, nColumn, strData);
                                    }
                                    else
                                    {
                                        // For a non-date number, a format other than General is
                                        // passed to double.ToString as a .NET custom format, and
                                        // ConverToDouble then strips the result. For example,
                                        // 1234.5 with #,##0.00 gives 1,234.50 in a culture that
                                        // groups with commas, and the grid stores 1234.50.
                                        String strData = srcCell.NumericCellValue.ToString();
                                        if (strFormat != "General")
                                        {
                                            strData = srcCell.NumericCellValue.ToString(strFormat);
                                        }

                                        this.ReoGrid.SetCellData(nRow, nColumn, ConverToDouble(strData));
                                    }
                                    break;
                                case CellType.Formula://函数
                                    // The formula is replaced in the cell by its result, so a
                                    // numeric result is read below as a number or date; this
                                    // changes the loaded workbook in memory only.
                                    if (ExcelFormulaEva != null)
                                        ExcelFormulaEva.EvaluateInCell(srcCell);
                                    // A result that is no number (text, a truth value or an
                                    // error) is shown as its text.
                                    if (srcCell.CellType != CellType.Numeric)
                                    {
                                        this.ReoGrid.SetCellData(nRow, nColumn, srcCell.ToString());
                                        break;
                                    }
                                    // From here on, the evaluated numeric value goes through the
                                    // same date and number steps as a plain numeric cell.
                                    string Format;
                                    Format = srcCell.CellStyle.GetDataFormatString();
                                    if (DateUtil.IsCellDateFormatted(srcCell) || bFormatIsDate(Format))//日期
                                    {
                                        String strData = srcCell.DateCellValue.ToString(ConvertDateFormat(Format));
                                        strData = ConvertDateValue(strData, srcCell.DateCellValue);
                                        this.ReoGrid.SetCellData(nRow, nColumn, strData);
                                    }
                                    else
                                    {
                                        String strData = srcCell.NumericCellValue.ToString();
                                        if (Format != "General")
                                        {
                                            strData = srcCell.NumericCellValue.ToString(Format);
                                        }

                                        this.ReoGrid.SetCellData(nRow, nColumn, ConverToDouble(strData));
                                    }

                                    break;
                                // Text cells are copied as they are; boolean, blank and error
                                // cells fall to the default case and get only styling.
                                case CellType.String://字符串
                                    this.ReoGrid.SetCellData(nRow, nColumn, srcCell.StringCellValue);
                                    break;
                                default:
                                    break;
                            }
                            // Every non-null cell gets its font, fill and alignment copied,
                            // whatever its type.
                            ICellStyle style = srcCell.CellStyle;
                            IFont font = style.GetFont(this.ExcelBook);
                            bool isBold = font.IsBold;
                            // Bold is taken from IsBold or from a weight of 700; either one is
                            // enough.
                            if (font.Boldweight == 700)//bold;
                            {
                                isBold = true;
                            }
                            Color backcolor = Color.Empty;
                            // The fill colour's RGB bytes become the back colour, except pure
                            // white (255,255,255) and pure black (0,0,0), which are both treated
                            // as no fill.
                            if (style.FillForegroundColorColor != null)
                            {
                                int R = style.FillForegroundColorColor.RGB[0];
                                int G = style.FillForegroundColorColor.RGB[1];
                                int B = style.FillForegroundColorColor.RGB[2];
                                backcolor = Color.FromArgb(R, G, B);
                                if (R == 255 && B == 255 && G == 255)
                                {
                                    backcolor = Color.Empty;
                                }
                                else if (R == 0 && B == 0 && G == 0)
                                {
                                    backcolor = Color.Empty;
                                }
                            }
                            // The font name and point size come from the cell's own font, looked
                            // up in ExcelBook.
                            ReoGridRangeStyle _style = new ReoGridRangeStyle
                            {
                                Flag = PlainStyleFlag.FontColor | PlainStyleFlag.FontSize | PlainStyleFlag.FontBold | PlainStyleFlag.FontName | PlainStyleFlag.BackColor | PlainStyleFlag.HorizontalAlign,
                                FontName = font.FontName,
                                FontSize = font.FontHeightInPoints,
                                Bold = isBold,
                                BackColor = backcolor,
                                HAlign = CellStyleHorAlignToReoGridHorAlign(style.Alignment),
                                VAlign = CellStyleVerAlignToReoGridVerAlign(style.VerticalAlignment)
                            };
                            // The style is applied to a 1 × 1 range through DoAction, with one
                            // action per styled cell.
                            this.ReoGrid.DoAction(new RGSetRangeStyleAction(nRow, nColumn, 1, 1, _style));
                        }
                    }
                }
            }

            // Merged regions store inclusive bounds, so the span is last minus first plus one; for
            // example, rows 2 to 4 merge 3 rows.
            int nRegionCount = ExcelSheet.NumMergedRegions;
            for (int i = 0; i < nRegionCount; ++i)
            {
                var region = this.ExcelSheet.GetMergedRegion(i);
                int nMergeRows = region.LastRow - region.FirstRow;
                int nMergeCols = region.LastColumn - region.FirstColumn;
                this.ReoGrid.MergeRange(region.FirstRow, region.FirstColumn, nMergeRows + 1, nMergeCols + 1);
            }

            ////行高，隐藏的行，行高设置为0
            for (int nRow = 0; nRow < nRowCount; ++nRow)
            {
                IRow row = ExcelSheet.GetRow(nRow);
                if (row != null)
                {
                    // Hidden rows get height 0. Row.Height is in twentieths of a point, so
                    // multiplying by 0.05 gives points, and 300 gives 15. Rows that work out under
                    // 10 points are also collapsed to 0, and every other row keeps the height the
                    // grid gave it.
                    if (row.ZeroHeight)
                    {
                        this.ReoGrid.SetRowsHeight(nRow, 1, (ushort)0);
                    }
                    else
                    {
                        ushort nHeight = (ushort)(ExcelSheet.GetRow(nRow).Height * 0.05);
                        if (nHeight < 10)
                        {
                            this.ReoGrid.SetRowsHeight(nRow, 1, (ushort)0);
                        }
                    }
                }
            }

            //列宽，隐藏的列，列宽设置为0
            for (int nColmun = 0; nColmun < nColmnCount; ++nColmun)
            {
                // AutoSizeColumn changes the widths in the loaded workbook, so the width read next
                // is the autosized one rather than the file's. The pixel width is then rounded to
                // the nearest whole number.
                ExcelSheet.AutoSizeColumn(nColmun);
                float width = ExcelSheet.GetColumnWidthInPixels(nColmun);
                ushort usWidth = (ushort)((float)(width) + 0.5f);
                this.ReoGrid.SetColsWidth(nColmun, 1, usWidth);
                // Hidden columns are set to 0 after their autosized width, so this later call
                // decides their width.
                if (ExcelSheet.IsColumnHidden(nColmun))
                    this.ReoGrid.SetColsWidth(nColmun, 1, (ushort)0);
            }
        }

        /// <summary>
        /// Left, Center and Right map directly and Distributed maps to Justified. Every other
        /// value, such as Fill or Justify, becomes HorzGeneral.
        /// </summary>
        private ReoGridHorAlign CellStyleHorAlignToReoGridHorAlign(NPOI.SS.UserModel.HorizontalAlignment alignment)
        {
            ReoGridHorAlign align;
            switch (alignment)
            {
                case NPOI.SS.UserModel.HorizontalAlignment.Left:
                    align = ReoGridHorAlign.Left ;
                    break;
                case NPOI.SS.UserModel.HorizontalAlignment.Center:
                    align = ReoGridHorAlign.HorzCenter;
                    break ;
                case NPOI.SS.UserModel.HorizontalAlignment.Right:
                    align = ReoGridHorAlign.Right;
                    break ;
                case NPOI.SS.UserModel.HorizontalAlignment.Distributed:
                    align = ReoGridHorAlign.Justified;
                    break ;
                default:
                    align = ReoGridHorAlign.HorzGeneral;
                    break ;
            }
            return align;
        }

        /// <summary>
        /// Only Top and Bottom are kept; Center and every other vertical value become Middle.
        /// </summary>
        private ReoGridVerAlign CellStyleVerAlignToReoGridVerAlign(NPOI.SS.UserModel.VerticalAlignment alignment)
        {
            ReoGridVerAlign align ;
            switch (alignment)
            {
                case NPOI.SS.UserModel.VerticalAlignment.Top:
                    align = ReoGridVerAlign.Top;
                    break;
                case NPOI.SS.UserModel.VerticalAlignment.Bottom:
                    align = ReoGridVerAlign.Bottom;
                    break;
                default:
                    align = ReoGridVerAlign.Middle;
                    break;
            }
            return align;
        }

        private bool bFormatIsDate(string strFromat)
        {
            // Any format holding h, m or s outside quoted text counts as a date.
            strFromat = System.Text.RegularExpressions.Regex.Replace(strFromat, "\"[^\"]*\"", "");
            // For example, 0.00"h" loses its quoted part and becomes 0.00, which is not a date,
            // while yyyy-mm-dd is one because of its m. The Chinese year, month, day, hour and
            // minute characters also mark a date.
            if (strFromat.Contains("年") || strFromat.Contains("月") || strFromat.Contains("日") ||
                strFromat.Contains("时") || strFromat.Contains("分") ||
                strFromat.Contains("h") || strFromat.Contains("m") || strFromat.Contains("s") || strFromat.Contains("AM/PM"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leading text is kept as it is; after the first digit only digits, dots, exponent signs
        /// and the percent sign remain, so "$1,234.50" becomes "$1234.50" and "1.23E+05" stays.
        /// </summary>
        private string ConverToDouble(string strvalue)
        {
            String strNew = "";
            bool bStart = false;
            foreach (char c in strvalue)
            {
                // Once the first digit is seen, the flag stays set for the rest of the string.
                // After that, letters, spaces and commas are dropped, while signs, dots,
                // upper-case E and % are kept; a lower-case e is dropped.
                if (char.IsNumber(c))
                {
                    bStart = true;
                }
                if (bStart)
                {
                    if (char.IsNumber(c) || c == '.' || c == 'E' || c == '+' || c == '-' || c == '%')
                    {
                        strNew += c;
                    }
                }
                else
                {
                    strNew += c;
                }
            }

            return strNew;
        }

        private string ConvertDateFormat(String strDateFormat)
        {
            String strNew = strDateFormat;
            // A [h] marker becomes plain h only when no other h is present, so [h]:mm:ss becomes
            // h:mm:ss. Otherwise it becomes @, which is blanked out further down.
            if (strDateFormat.Contains("[h]"))
            {
                strNew = strDateFormat.Replace("[h]", "@");
                if (!strNew.Contains("h"))
                {
                    strNew = strDateFormat.Replace("[h]", "h");
                }
            }

            // Only the text after the last ] is kept, which drops leading bracket codes; for
            // example, [$-409]h:mm AM/PM becomes h:mm AM/PM.
            String[] arr = strNew.Split(new char[] { ']' });
            strNew = arr[arr.Length - 1];
            // With a [$-F400] code, AM/PM is replaced by a space. That leaves no marker, so the
            // h-to-H step below gives this format 24-hour hours.
            if (strDateFormat.Contains("[$-F400]"))
            {
                strNew = strNew.Replace("AM/PM", " ");
            }

            // With no AM/PM marker, hours are read as 24-hour, so h becomes .NET's H. The AM/PM
            // marker is quoted as the literal text "A12/P12" that ConvertDateValue replaces.
            if (!strNew.Contains("AM/PM") && !strNew.Contains("上午/下午"))
                strNew = strNew.Replace('h', 'H');
            strNew = strNew.Replace("AM/PM", "'A12/P12'");

            //".aaaa;@"
            strNew = strNew.Replace("aaaa;@", " ");
            // Semicolons and @ are blanked, so .NET treats what remains as a single format
            // section.
            strNew = strNew.Replace(';', ' ');
            strNew = strNew.Replace('@', ' ');

            //月份修改
            String strResult = "";
            // An m stands for month unless the last y, d, h or H before it was an hour letter, and
            // the flag starts as month. For example, yyyy/m/d h:mm has already become yyyy/m/d
            // H:mm above and leaves this loop as yyyy/M/d H:mm.
            bool bIsDate = true;
            foreach (char c in strNew)
            {
                if (c == 'y' || c == 'd')
                    bIsDate = true;
                else if (c == 'h' || c == 'H')
                    bIsDate = false;

                if (c == 'm')
                {
                    if (bIsDate)
                        strResult += 'M';
                    else
                        strResult += c;
                }
                else
                    strResult += c;
            }
            strNew = strResult;
            return strNew;
        }

        /// <summary>
        /// The marker becomes AM for hours 0 to 11 and for exactly 12:00:00, and PM otherwise; for
        /// example, 12:00:00 gives AM, while 12:00:01 and 13:05 give PM. Text without a marker is
        /// returned unchanged.
        /// </summary>
        private string ConvertDateValue(String strDate, DateTime time)
        {
            String strNew = strDate;
            if (strDate.Contains("A12/P12"))
            {
                string strPP = "PM";
                if ((0 <= time.Hour && time.Hour < 12))
                    strPP = "AM";
                else if (time.Hour == 12 && time.Minute == 0 && time.Second == 0)
                    strPP = "AM";
                strNew = strNew.Replace("A12/P12", strPP);
            }
            else if (strDate.Contains("上午/下午"))
            {
                string strPP = "下午";
                if ((0 <= time.Hour && time.Hour < 12))
                    strPP = "上午";
                else if (time.Hour == 12 && time.Minute == 0 && time.Second == 0)
                    strPP = "上午";

                strNew = strNew.Replace("上午/下午", strPP);
            }
            return strNew;
        }
    }
}
