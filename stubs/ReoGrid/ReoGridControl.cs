// Stand-in for the ReoGrid spreadsheet control (unvell.ReoGrid, not served by any registry here),
// with only the members the Excel preview calls. Each sheet is a tab holding a DataGridView: the
// grid of the selected tab takes the cell data, styles, merges and sizes.
using System;
using System.Drawing;
using System.Windows.Forms;
using unvell.ReoGrid.Actions;

namespace unvell.ReoGrid
{
    [Flags]
    public enum ReoGridSettings
    {
        EditingReadOnly = 1,
    }

    [Flags]
    public enum PlainStyleFlag
    {
        FontColor = 1,
        FontSize = 2,
        FontBold = 4,
        FontName = 8,
        BackColor = 16,
        HorizontalAlign = 32,
    }

    public enum ReoGridHorAlign
    {
        HorzGeneral,
        Left,
        HorzCenter,
        Right,
        Justified,
    }

    public enum ReoGridVerAlign
    {
        Top,
        Middle,
        Bottom,
    }

    public class ReoGridRangeStyle
    {
        public PlainStyleFlag Flag { get; set; }
        public string FontName { get; set; }
        public double FontSize { get; set; }
        public bool Bold { get; set; }
        public Color BackColor { get; set; }
        public ReoGridHorAlign HAlign { get; set; }
        public ReoGridVerAlign VAlign { get; set; }
    }

    public class CellBeforeEditEventArgs : EventArgs
    {
        public bool IsCancelled { get; set; }
    }

    public class ReoGridControl : UserControl
    {
        private readonly TabControl _tabs = new TabControl();
        private bool _readOnly = true;

        public event EventHandler<TabControlEventArgs> TabSelectChange;
        public event EventHandler<CellBeforeEditEventArgs> BeforeCellEdit;

        public ReoGridControl()
        {
            _tabs.Dock = DockStyle.Fill;
            _tabs.SelectedIndexChanged += (s, e) =>
            {
                if (TabSelectChange != null)
                {
                    TabSelectChange(_tabs, new TabControlEventArgs(_tabs.SelectedTab, _tabs.SelectedIndex, TabControlAction.Selected));
                }
            };
            Controls.Add(_tabs);
        }

        private DataGridView CurrentGrid
        {
            get { return (DataGridView)_tabs.SelectedTab.Controls[0]; }
        }

        public void RemoveSetting(ReoGridSettings setting)
        {
            if ((setting & ReoGridSettings.EditingReadOnly) != 0)
            {
                _readOnly = false;
            }
        }

        /// <summary>
        /// Drops every sheet.
        /// </summary>
        public void Reset()
        {
            _tabs.TabPages.Clear();
        }

        /// <summary>
        /// Empties the current sheet and gives it the size.
        /// </summary>
        public void Reset(int rows, int cols)
        {
            DataGridView grid = CurrentGrid;
            grid.Rows.Clear();
            grid.ColumnCount = cols;
            grid.RowCount = rows;
        }

        public void AddPage(string name)
        {
            var grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = _readOnly;
            grid.AllowUserToAddRows = false;
            grid.CellBeginEdit += (s, e) =>
            {
                var args = new CellBeforeEditEventArgs();
                if (BeforeCellEdit != null)
                {
                    BeforeCellEdit(this, args);
                }
                e.Cancel = args.IsCancelled;
            };
            grid.CellPainting += Grid_CellPainting;
            var page = new TabPage(name);
            page.Controls.Add(grid);
            _tabs.TabPages.Add(page);
        }

        public void SetCellData(int row, int col, object data)
        {
            CurrentGrid[col, row].Value = data;
        }

        public void DoAction(RGSetRangeStyleAction action)
        {
            ReoGridRangeStyle style = action.Style;
            DataGridView grid = CurrentGrid;
            for (int row = action.Row; row < action.Row + action.Rows; row++)
            {
                for (int col = action.Col; col < action.Col + action.Cols; col++)
                {
                    DataGridViewCellStyle cellStyle = grid[col, row].Style;
                    if ((style.Flag & (PlainStyleFlag.FontName | PlainStyleFlag.FontSize | PlainStyleFlag.FontBold)) != 0)
                    {
                        cellStyle.Font = new Font(style.FontName ?? grid.Font.Name, style.FontSize > 0 ? (float)style.FontSize : grid.Font.Size,
                            style.Bold ? FontStyle.Bold : FontStyle.Regular);
                    }
                    if ((style.Flag & PlainStyleFlag.BackColor) != 0 && !style.BackColor.IsEmpty)
                    {
                        cellStyle.BackColor = style.BackColor;
                    }
                    if ((style.Flag & PlainStyleFlag.HorizontalAlign) != 0)
                    {
                        cellStyle.Alignment = ToAlignment(style.HAlign, style.VAlign);
                    }
                }
            }
        }

        /// <summary>
        /// Joins the range into its top-left cell: the other cells are emptied, point at it through
        /// their Tag and are drawn without the borders inside the range.
        /// </summary>
        public void MergeRange(int row, int col, int rows, int cols)
        {
            // This stub keeps the range as separate grid cells, so the origin's value shows only
            // in its own cell and only the inner borders disappear; ReoGrid draws a merged range
            // as one cell spanning all of it.
            DataGridView grid = CurrentGrid;
            DataGridViewCell origin = grid[col, row];
            for (int r = row; r < row + rows; r++)
            {
                for (int c = col; c < col + cols; c++)
                {
                    if (r != row || c != col)
                    {
                        grid[c, r].Value = null;
                        grid[c, r].Tag = origin;
                    }
                }
            }
        }

        public void SetRowsHeight(int row, int count, ushort height)
        {
            for (int i = row; i < row + count; i++)
            {
                DataGridViewRow gridRow = CurrentGrid.Rows[i];
                gridRow.Visible = height > 0;
                gridRow.Height = Math.Max(height, gridRow.MinimumHeight);
            }
        }

        public void SetColsWidth(int col, int count, ushort width)
        {
            for (int i = col; i < col + count; i++)
            {
                DataGridViewColumn column = CurrentGrid.Columns[i];
                column.Visible = width > 0;
                column.Width = Math.Max(width, column.MinimumWidth);
            }
        }

        private static void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            var grid = (DataGridView)sender;
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
            DataGridViewCell origin = cell.Tag as DataGridViewCell ?? cell;
            if (e.ColumnIndex + 1 < grid.ColumnCount && grid[e.ColumnIndex + 1, e.RowIndex].Tag == origin)
            {
                e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
            }
            if (e.RowIndex + 1 < grid.RowCount && grid[e.ColumnIndex, e.RowIndex + 1].Tag == origin)
            {
                e.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            }
        }

        private static DataGridViewContentAlignment ToAlignment(ReoGridHorAlign hAlign, ReoGridVerAlign vAlign)
        {
            int column = hAlign == ReoGridHorAlign.HorzCenter ? 1 : (hAlign == ReoGridHorAlign.Right ? 2 : 0);
            int row = vAlign == ReoGridVerAlign.Top ? 0 : (vAlign == ReoGridVerAlign.Bottom ? 2 : 1);
            // DataGridViewContentAlignment values are 1, 2, 4 across a row and step by 16 per row.
            return (DataGridViewContentAlignment)((1 << column) << (4 * row));
        }
    }
}

namespace unvell.ReoGrid.Actions
{
    public class RGSetRangeStyleAction
    {
        public RGSetRangeStyleAction(int row, int col, int rows, int cols, ReoGridRangeStyle style)
        {
            Row = row;
            Col = col;
            Rows = rows;
            Cols = cols;
            Style = style;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }
        public int Rows { get; private set; }
        public int Cols { get; private set; }
        public ReoGridRangeStyle Style { get; private set; }
    }
}
