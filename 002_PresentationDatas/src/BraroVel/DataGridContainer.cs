/*
 * Displays a DataTable read-only in a DataGridView. Create builds the grid, adds it to the parent
 * and sizes it to fill the parent. BindDataSource does nothing until Create has run, and it
 * ignores anything that is not a DataTable. The template and table-name setters are accepted but
 * unused.
 */
using System.Windows.Forms;

namespace BraroVel
{
    public class DataGridContainer : IReportContainer
    {
        public DataGridView ReportView
        {
            get;
            set;
        }

        public void Create(System.Windows.Forms.UserControl parentWnd)
        {
            this.ReportView = new System.Windows.Forms.DataGridView();
            this.ReportView.Name = "GridViewRep";
            // The parent must be a ReportContainerForm; any other control becomes null through
            // `as`, and the resize helper then fails.
            ContainerWindowHelper.AjustWindow(parentWnd as ReportContainerForm, this.ReportView);
            ReportView.ReadOnly = true;
			//该段易碎，粘贴备份。
			ReportView.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            ReportView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            ReportView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
           
            parentWnd.Controls.Add(this.ReportView);
        }

        public void SetDataTableName(string name)
        {
        }

        public void SetReportTemplateFile(string file)
        {
        }

        public void BindDataSource(object dataSrc)
        {
            if (ReportView == null)
            {
                return;
            }
            if (dataSrc is System.Data.DataTable)
            {
				//使工程变更单“工程量差”等项目显示完整。
				ReportView.SuspendLayout();
                ReportView.DataSource = dataSrc as System.Data.DataTable;
                // The fourth column, where there is one, is widened.
                if (ReportView.Columns.Count > 3)
                {
                    // Set after binding because the columns exist only once DataSource is
                    // assigned; 150 is a width in pixels.
                    ReportView.Columns[3].Width = 150;
                }
				ReportView.ResumeLayout();
            }
        }

        public void BindEmptyDataSource()
        {
        }

        public void Hide()
        {
            this.ReportView.Hide();
        }

        public void Show()
        {
            this.ReportView.Show();
        }
    }
}
