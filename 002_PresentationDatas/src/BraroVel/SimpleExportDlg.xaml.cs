/*
 * A WPF dialog that exports an already built report to a file. On load it hosts a WinForms combo
 * box and fills it with the formats for the report kind: section reports get Excel, PDF, RTF and
 * TIFF exporters, while page and RDL reports get rendering extensions. The export button hides the
 * dialog and asks for a path using the chosen format's filter. It then removes any file already at
 * that path and sets the Excel file format from the file's extension. Section documents are
 * exported directly; page and RDL reports are rendered through the viewer into a file stream
 * provider. This flow depends on fields that only the four-argument constructor sets.
 */
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Design;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Export.Excel.Section;
using GrapeCity.ActiveReports.Export.Word.Section;
using GrapeCity.ActiveReports.Export.Pdf.Page;
using GrapeCity.ActiveReports.Export.Pdf.Section;
using GrapeCity.ActiveReports.Export.Word.Page;
using GrapeCity.ActiveReports.Export.Image.Page;
using GrapeCity.ActiveReports.Export.Image.Tiff.Section;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using GrapeCity.ActiveReports.Rendering.IO;
using GrapeCity.ActiveReports.Viewer.Win;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;

namespace BraroVel
{
    /// <summary>
    /// SimpleExportDlg.xaml 的交互逻辑
    /// </summary>
    public partial class SimpleExportDlg : Window
    {
        /// <summary>
        /// Set once by the constructor; it decides which format list the load handler builds and
        /// which branch the export button runs.
        /// </summary>
        private readonly DesignerReportType _reportType;
        /// <summary>
        /// The section branch casts this to SectionReport, so for a Section type it has to be one.
        /// </summary>
        private object _report;
        /// <summary>
        /// Page and RDL exports render through this viewer, so it has to be non-null for those
        /// types.
        /// </summary>
        private Viewer _reportViewer;
        private SectionReport _sectionReport;
        private PageDocument _runtime;
        /// <summary>
        /// Created in ExportDlg_Load, not in the constructor, so the format lists and the export
        /// click only work after the window has loaded.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbExportFormat;
        private string m_ReportName;
        /// <summary>
        /// One instance is reused for every click, so the AddExtension set in the page branch stays
        /// on for later exports.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog exportSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
        /// <summary>
        /// Read only when the page format list is built, so it must be set before the window loads
        /// to change Excel pagination.
        /// </summary>
        public bool bImportExcelPage = false;

        public SimpleExportDlg(DesignerReportType reportType, object report, Viewer reportViewer,string ReportName)
        {
            _reportType = reportType;
            _report = report;
            _reportViewer = reportViewer;
            m_ReportName = ReportName;
            InitializeComponent();
        }
        /// <summary>
        /// Stores only the page document; unlike the other constructor it does not load the XAML
        /// layout and leaves the report type, report and viewer unset.
        /// </summary>
        public SimpleExportDlg(PageDocument __runtime)
        {
            _runtime = __runtime;
        }

        /// <summary>
        /// Builds the list in this order: Excel, then the Excel transformation device for RDL only,
        /// then PDF, Word and image. An RDL report therefore gets five entries and a Page report
        /// four.
        /// </summary>
        private void AddPageReportExportTypes()
        {
            var pageReportExportTypes = new List<SimplePageExport>();
            // One settings object is shared by the Excel entry; button_Click later sets its
            // FileFormat before each export.
            var exportSettings = new ExcelRenderingExtensionSettings();
            exportSettings.MultiSheet = false;
            exportSettings.Pagination = bImportExcelPage;   //页模式导出
            pageReportExportTypes.Add(new SimplePageExport
            {
                DisplayName = _reportType == DesignerReportType.Rdl ? BraroVel.Properties.Resources.PageExcelRE : BraroVel.Properties.Resources.PageExcelString,
                DefaultFileName = m_ReportName,
                Settings = exportSettings,
                Filter = BraroVel.Properties.Resources.Excel2007Filter,
                RenderingExtension = new ExcelRenderingExtension()
            });
            if (_reportType == DesignerReportType.Rdl)
            {
                pageReportExportTypes.Add(new SimplePageExport
                {
                    DisplayName = BraroVel.Properties.Resources.PageTransformationDeviceString,
                    DefaultFileName = m_ReportName,
                    Settings = new GrapeCity.ActiveReports.Export.Excel.Page.Settings(),
                    Filter = BraroVel.Properties.Resources.ExcelFilter,
                    RenderingExtension = new ExcelTransformationDevice()
                });
            }
            pageReportExportTypes.Add(new SimplePageExport
            {
                DisplayName = BraroVel.Properties.Resources.PagePDFString,
                DefaultFileName = m_ReportName,
                Settings = new GrapeCity.ActiveReports.Export.Pdf.Page.Settings(),
                Filter = BraroVel.Properties.Resources.PDFFilter,
                RenderingExtension = new PdfRenderingExtension()
            });
            pageReportExportTypes.Add(new SimplePageExport
            {
                DisplayName = BraroVel.Properties.Resources.PageWordString,
                DefaultFileName = m_ReportName,
                Settings = new GrapeCity.ActiveReports.Export.Word.Page.Settings(),
                Filter = BraroVel.Properties.Resources.WordFilter,
                RenderingExtension = new WordRenderingExtension()
            });
            pageReportExportTypes.Add(new SimplePageExport
            {
                DisplayName = BraroVel.Properties.Resources.PageImageString,
                DefaultFileName = m_ReportName,
                Settings = new GrapeCity.ActiveReports.Export.Image.Page.Settings(),
                Filter = BraroVel.Properties.Resources.ImageFilter,
                RenderingExtension = new ImageRenderingExtension()
            });
            
            // With the list as DataSource and DisplayName as DisplayMember, SelectedItem is a
            // SimplePageExport, which button_Click casts it back to.
            cmbExportFormat.DataSource = pageReportExportTypes;
            cmbExportFormat.DisplayMember = "DisplayName";

            // Select the first item on the Export combobox
            cmbExportFormat.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the section list in this order: Excel, PDF, RTF, TIFF; only the Excel entry
        /// carries XlsExport settings.
        /// </summary>
        private void AddSectionReportExportTypes()
        {
            var sectionReportExportTypes = new List<SimpleSectionExport>();
            var exportSettings = new XlsExport();
            exportSettings.MultiSheet = false;
            // Cell merging is turned on for the single-sheet Excel output.
            exportSettings.UseCellMerging = true;
            sectionReportExportTypes.Add(new SimpleSectionExport
            {
                DisplayName = BraroVel.Properties.Resources.SectionExcelString,
                Filter = BraroVel.Properties.Resources.Excel2007Filter,
                DefaultFileName = m_ReportName,
                Settings = exportSettings
            });
            sectionReportExportTypes.Add(new SimpleSectionExport
            {
                DisplayName = BraroVel.Properties.Resources.SectionPDFString,
                Filter = BraroVel.Properties.Resources.PDFFilter,
                DefaultFileName = m_ReportName,
                Settings = new PdfExport()
            });
            sectionReportExportTypes.Add(new SimpleSectionExport
            {
                DisplayName = BraroVel.Properties.Resources.SectionRTFString,
                Filter = BraroVel.Properties.Resources.RtfFilter,
                DefaultFileName = m_ReportName,
                Settings = new RtfExport()
            });
            sectionReportExportTypes.Add(new SimpleSectionExport
            {
                DisplayName = BraroVel.Properties.Resources.SectionTIFFString,
                Filter = BraroVel.Properties.Resources.TiffFilter,
                DefaultFileName = m_ReportName,
                Settings = new TiffExport()
            });
            

            cmbExportFormat.DataSource = sectionReportExportTypes;
            cmbExportFormat.DisplayMember = "DisplayName";

            // Select the first item on the Export combobox
            cmbExportFormat.SelectedIndex = 0;
        }

        private void combox_SelectionChanged(object sender, EventArgs e)
        {
            switch (_reportType)
            {
                case DesignerReportType.Section:
                    break;
                case DesignerReportType.Page:
                    break;
                case DesignerReportType.Rdl:
                    break;
            }
        }

        /// <summary>
        /// Any exception from the cast, the file delete or the export is caught at the end and its
        /// message is shown; the dialog stays hidden either way.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (_reportType)
                {
                    case DesignerReportType.Section:
                        // Hiding comes before the save prompt, so the window is out of view during
                        // it and stays hidden whether the user saves or cancels.
                        this.Hide();

                        exportSaveFileDialog.Filter = ((SimpleSectionExport)cmbExportFormat.SelectedItem).Filter;
                        exportSaveFileDialog.FileName = ((SimpleSectionExport)cmbExportFormat.SelectedItem).DefaultFileName;
                        if (exportSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // If _report is not a SectionReport this cast throws, and the catch
                            // below shows the message.
                            _sectionReport = (SectionReport)_report;
                            // Any file already at the chosen path is removed before the export
                            // writes to it.
                            if (File.Exists(exportSaveFileDialog.FileName))
                            {
                                File.Delete(exportSaveFileDialog.FileName);
                            }
                            // Only the Excel entry matches here. For example, "Sales.XLSX" gives
                            // Xlsx and "Sales.xls" gives Xls97Plus.
                            var xlsExport = ((SimpleSectionExport)cmbExportFormat.SelectedItem).Settings as XlsExport;
                            if (xlsExport != null)
                            {
                                // Picks the Excel format by the chosen file's extension, in
                                // any case.
                                if (Path.GetExtension(exportSaveFileDialog.FileName).Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
                                {
                                    xlsExport.FileFormat = GrapeCity.ActiveReports.Export.Excel.Section.FileFormat.Xlsx;
                                }
                                else
                                {
                                    xlsExport.FileFormat = GrapeCity.ActiveReports.Export.Excel.Section.FileFormat.Xls97Plus;
                                }
                            }
                            ((SimpleSectionExport)cmbExportFormat.SelectedItem).Export(_sectionReport.Document, exportSaveFileDialog.FileName);
                            // The message joins the chosen format's display name and the
                            // completion text.
                            System.Windows.MessageBox.Show(((SimpleSectionExport)cmbExportFormat.SelectedItem).DisplayName + " " + BraroVel.Properties.Resources.ExportCompleteString);
                        }
                        break;
                    case DesignerReportType.Page:
                    case DesignerReportType.Rdl:
                        this.Hide();
                        // A name typed without an extension gets the chosen format's, which the
                        // Excel format is then picked by.
                        exportSaveFileDialog.AddExtension = true;

                        exportSaveFileDialog.Filter = ((SimplePageExport)cmbExportFormat.SelectedItem).Filter;
                        exportSaveFileDialog.FileName = ((SimplePageExport)cmbExportFormat.SelectedItem).DefaultFileName;
                        if (exportSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (File.Exists(exportSaveFileDialog.FileName))
                            {
                                File.Delete(exportSaveFileDialog.FileName);
                            }
                            // Only settings of this Excel type are adjusted. For example,
                            // "Sales.xlsx" gives Xlsx and "Sales.xls" gives Xls.
                            var settings = ((SimplePageExport)cmbExportFormat.SelectedItem).Settings as ExcelRenderingExtensionSettings;
                            if (settings != null)
                            {
                                // Same extension test as the section path; any other name gets the
                                // older Xls format.
                                if (Path.GetExtension(exportSaveFileDialog.FileName).Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
                                {
                                    settings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xlsx;
                                }
                                else
                                {
                                    settings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xls;
                                }
                            }
                            var simpleExportParameters = (SimplePageExport)cmbExportFormat.SelectedItem;
                            var filePath = exportSaveFileDialog.FileName;
                            // The provider gets the folder and the base name without extension.
                            // For example, "C:\out\Sales.xlsx" gives folder "C:\out" and name
                            // "Sales".
                            var streamProvider = new FileStreamProvider(new DirectoryInfo(Path.GetDirectoryName(filePath)), Path.GetFileNameWithoutExtension(filePath));
                            // Renders the report loaded in the viewer. GetSettings turns the
                            // chosen settings object into the form the rendering extension reads.
                            _reportViewer.Render(simpleExportParameters.RenderingExtension, streamProvider, simpleExportParameters.Settings.GetSettings());

                            System.Windows.MessageBox.Show(((SimplePageExport)cmbExportFormat.SelectedItem).DisplayName + " " + BraroVel.Properties.Resources.ExportCompleteString);
                        }
                        break;
                }
            }
            catch (Exception xe)
            {
                System.Windows.MessageBox.Show(xe.Message);
            }
        }

        /// <summary>
        /// Only hides the window; it is not closed, so ExportDlg_Closed does not run here.
        /// </summary>
        private void button_cancel(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Puts the combo into the cmbExportFormat_Host2 host, then fills it by report type; for
        /// any other type the list stays empty.
        /// </summary>
        private void ExportDlg_Load(object sender, RoutedEventArgs e)
        {
            cmbExportFormat = new System.Windows.Forms.ComboBox();
            // DropDownList lets the user pick only from the list and not type a value, so
            // SelectedItem is always one of the bound entries.
            cmbExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbExportFormat.SelectedIndexChanged += new System.EventHandler(this.combox_SelectionChanged);

            cmbExportFormat_Host2.Child = cmbExportFormat;

            

            if (_reportType == DesignerReportType.Section)
            {
                AddSectionReportExportTypes();
            }
            if (_reportType == DesignerReportType.Page || _reportType == DesignerReportType.Rdl)
            {
                AddPageReportExportTypes();
            }
        }

        /// <summary>
        /// Drops the references to the report, viewer, document and combo once the window has
        /// closed.
        /// </summary>
        private void ExportDlg_Closed(object sender, EventArgs e)
        {
            _report = null;
            _reportViewer = null;
            _sectionReport = null;
            _runtime = null;
            this.cmbExportFormat = null;
        }
    }

    /// <summary>
    /// One section export choice; Export forwards to Settings.Export, so Settings has to be set
    /// before it is called.
    /// </summary>
    internal class SimpleSectionExport
    {
        public string DisplayName { get; set; }

        public string Filter { get; set; }

        public string DefaultFileName { get; set; }

        public IDocumentExportEx Settings { get; set; }

        public void Export(SectionDocument sectionDocument, string filePath)
        {
            Settings.Export(sectionDocument, filePath);
        }
    }


    /// <summary>
    /// One page export choice; button_Click passes its RenderingExtension and Settings to the
    /// viewer's Render.
    /// </summary>
    internal class SimplePageExport
    {
        public string DisplayName { get; set; }

        public string Filter { get; set; }

        public IRenderingExtension RenderingExtension { get; set; }

        public string DefaultFileName { get; set; }

        /// <summary>
        /// Paired with RenderingExtension; its GetSettings result is what the renderer receives.
        /// </summary>
        public GrapeCity.ActiveReports.Extensibility.Rendering.ISettings Settings { get; set; }

    }

   
}
