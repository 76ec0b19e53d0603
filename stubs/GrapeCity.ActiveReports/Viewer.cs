// Stand-in for the ActiveReports reporting component (not part of this project): its WinForms
// viewer, with only the members the report panel calls. It asks a loaded document for its data as
// the real viewer does and shows that table read-only in a grid, under the template's name and the
// report title; it lays out no pages.
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using GrapeCity.ActiveReports.Rendering.IO;

namespace GrapeCity.ActiveReports.Viewer.Win
{
    public class Viewer : UserControl
    {
        private readonly Label _caption = new Label();
        private readonly DataGridView _grid = new DataGridView();

        public Viewer()
        {
            Toolbar = new ViewerToolbar();
            Toolbar.ToolStrip.Items.Add("Sidebar");
            Toolbar.ToolStrip.Items.Add("Print");
            Toolbar.ToolStrip.Items.Add("Copy");
            Sidebar = new ViewerSidebar();
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _caption.Dock = DockStyle.Top;
            _caption.Height = 40;
            Controls.Add(_grid);
            Controls.Add(_caption);
            Controls.Add(Toolbar.ToolStrip);
        }

        public ViewerToolbar Toolbar { get; private set; }
        public ViewerSidebar Sidebar { get; private set; }
        public int CurrentPage { get; set; }
        public int PreviewPages { get; set; }

        /// <summary>
        /// Shows the table the document's data handler gives; no handler shows an empty grid.
        /// </summary>
        public void LoadDocument(PageDocument document)
        {
            var title = document.Parameters.FirstOrDefault(xx => xx.Name == "ReportTitle");
            _caption.Text = document.Report.TemplateName
                + (title == null ? string.Empty : "\n" + title.CurrentValue);
            _grid.DataSource = document.LocateData() as DataTable ?? new DataTable();
        }

        /// <summary>
        /// Writes the shown rows as tab-separated plain text into the provider's file.
        /// </summary>
        public void Render(IRenderingExtension renderingExtension, FileStreamProvider streamProvider, NameValueCollection settings)
        {
            var table = (DataTable)_grid.DataSource;
            var text = new StringBuilder();
            text.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(xx => xx.ColumnName)));
            foreach (DataRow row in table.Rows)
            {
                text.AppendLine(string.Join("\t", row.ItemArray));
            }
            File.WriteAllText(streamProvider.FilePath, text.ToString(), Encoding.UTF8);
        }
    }

    public class ViewerToolbar
    {
        public ToolStrip ToolStrip { get; } = new ToolStrip();
    }

    public class SidebarPanel
    {
        public ContextMenu ContextMenu { get; set; }
        public string Text { get; set; }
        public int Width { get; set; }
    }

    public class ViewerSidebar
    {
        public SidebarPanel ParametersPanel { get; } = new SidebarPanel();
        public SidebarPanel SearchPanel { get; } = new SidebarPanel();
        public SidebarPanel ThumbnailsPanel { get; } = new SidebarPanel();
        public SidebarPanel TocPanel { get; } = new SidebarPanel();
        public int Width { get; set; }
    }
}

namespace GrapeCity.ActiveReports.Viewer.Win.Extensibility
{
    // Only names the namespace, which the report panel's using lines take.
    internal static class NamespaceMarker
    {
    }
}
