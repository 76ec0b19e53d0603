using System;
using System.Windows.Forms;

using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Design;

namespace BraroVel
{
    /// <summary>
    /// Shows the print template of the current report; its export button opens the export dialog.
    /// </summary>
    public partial class ReportpreviewForm : Form
    {
        /// <summary>
        /// The report shown, handed on to the export dialog.
        /// </summary>
        public PageReport _report;

        /// <summary>
        /// The report title: the form's caption and the export's default file name.
        /// </summary>
        public string _strTableName;

        public ReportpreviewForm()
        {
            InitializeComponent();
            ToolStripButton toolBtnExport = new ToolStripButton();
            toolBtnExport.ImageScaling = ToolStripItemImageScaling.None;
            toolBtnExport.Name = "Export";
            toolBtnExport.Image = Properties.Resources.export;
            Reportviewer.Toolbar.ToolStrip.Items.Add(toolBtnExport);
            toolBtnExport.Click += ExportButton_Click;
        }

        private void ReportpreviewForm_Load(object sender, EventArgs e)
        {
            Text = _strTableName;
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            new SimpleExportDlg(DesignerReportType.Page, _report, Reportviewer, _strTableName).ShowDialog();
        }
    }
}
