/*
 * Loads a page-report template from the config\differenceReport folder beside the running assembly
 * into an ActiveReports viewer, either bound to a DataSet or with no data. The caller first
 * assigns ArReportViewer, the template file name and the table name, then calls BindDataSource.
 * That call stores the DataSet and builds a PageDocument. It copies every column of the first row
 * of ParametersTable into report string parameters. It then hooks LocateDataSource, so the report
 * later pulls the table named by GetTableDataName from the stored DataSet.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

    using GrapeCity.ActiveReports;
    using GrapeCity.ActiveReports.Document;
    using GrapeCity.ActiveReports.Extensibility;
    using GrapeCity.ActiveReports.Extensibility.Barcode;
    using GrapeCity.ActiveReports.Extensibility.Text;
    using GrapeCity.ActiveReports.Extensibility.Rendering;
    using GrapeCity.ActiveReports.Viewer.Win;
    using GrapeCity.ActiveReports.Viewer.Win.Extensibility;
    using GrapeCity.ActiveReports.PageReportModel;
    using GrapeCity.ActiveReports.Configuration;
namespace BraroVel
{
    /// <summary>
    /// 将ReportContainerBase作用为一个基类，是用作ViewContainer，Container的接口
    /// 的基类实现，是概括接口功能的，负责BD数据的处理的。
    /// </summary>
    class ARContainerBase : IReportContainer
    {
        /// <summary>
        /// Stays empty until SetReportTemplateFile is called; the template path is built from it at
        /// each bind.
        /// </summary>
        private string _ReportTemplateFile = "";
        public GrapeCity.ActiveReports.Viewer.Win.Viewer ArReportViewer { get; set; }
        public PresentationDatas.SettingDlgData ReportSettings { get; set; }
        /// <summary>
        /// Replaced on every bind, so it holds only the report loaded last.
        /// </summary>
        public GrapeCity.ActiveReports.PageReport _def { get; set; }
        /// <summary>
        /// Kept in a field because the LocateDataSource handler reads it after BindDataSource has
        /// returned.
        /// </summary>
        private System.Data.DataSet _ReportDataSet;
        private string _ReportTableName { get; set; }
        public void SetDataTableName(string name)
        {
            _ReportTableName = name;
        }
        public void SetReportTemplateFile(string file)
        {
            _ReportTemplateFile = file;
        }
        public void Create(UserControl parentWnd)
        {
        }
        public void BindDataSource(object dataSrc)
        {
            // A null argument also fails the `is` test, so it is ignored in the same way as a
            // missing viewer.
            if (ArReportViewer == null || !(dataSrc is System.Data.DataSet))
            {
                return;
            }
            _ReportDataSet = dataSrc as System.Data.DataSet;
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // For an assembly at C:\app\x.dll and template a.rdlx, this gives
            // C:\app\config\differenceReport\a.rdlx.
            string Fpath = (Directory.GetParent(path)).FullName
                + GetRelativeDir() + GetReportTemplateFile();
            FileInfo fiReport = new FileInfo(Fpath);
            _def = new PageReport(fiReport);
            _def.ConfigurationProvider = new DefaultConfigurationProvider();//解决打印时中文乱码的问题。
            PageDocument pdDoc = new PageDocument(_def);
            // The document raises this when it needs data; the handler answers from
            // _ReportDataSet.
            pdDoc.LocateDataSource += new LocateDataSourceEventHandler(Container_LocateDataSourceEventHandler);
            // Parameters are filled before LoadDocument, so their values are in place when the
            // viewer renders.
            GetTableParameters("ParametersTable", _ReportDataSet, pdDoc.Parameters);
            ArReportViewer.LoadDocument(pdDoc);
        }
        /// <summary>
        /// Unlike BindDataSource, this adds no parameters and no data handler, and leaves
        /// _ReportDataSet unchanged.
        /// </summary>
        public void BindEmptyDataSource()
        {
            if (ArReportViewer == null)
            {
                return;
            }
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string Fpath = (Directory.GetParent(path)).FullName
                + GetRelativeDir() + GetReportTemplateFile();
            FileInfo fiReport = new FileInfo(Fpath);
            _def = new PageReport(fiReport);
            _def.ConfigurationProvider = new DefaultConfigurationProvider();//解决打印时中文乱码的问题。
            PageDocument pdDoc = new PageDocument(_def);
            ArReportViewer.LoadDocument(pdDoc);
        }
        /// <summary>
        /// 从TableName为ParamTableName的DataTable中获取变量，并加入到pcol的ParameterCollection中。
        /// </summary>
        /// <param name="ParamTableName">DataTable名字。</param>
        /// <param name="ReportData">报表数据。</param>
        /// <param name="Pcol">ParameterCollection类型。</param>
        private void GetTableParameters(string ParamTableName, System.Data.DataSet ReportData, GrapeCity.ActiveReports.Expressions.ExpressionObjectModel.ParameterCollection Pcol)
        {
            // The DataSet must contain this table with at least one row; only row 0 is read and
            // any later rows are ignored.
            DataTable bufferTbl = ReportData.Tables[ParamTableName];
            for (int i = 0; i < bufferTbl.Columns.Count; i++)
            {
                String LablePara = bufferTbl.Columns[i].ColumnName;
                Object ValuePara = bufferTbl.Rows[0][i];
                //由于ColumnDefSettingOptions这张表的数据类型都是文本型，可以先只考虑字符型的参数。
                GrapeCity.ActiveReports.Expressions.ExpressionObjectModel.Parameter pPara =
                    GrapeCity.ActiveReports.Expressions.ExpressionObjectModel.Parameter.Create(
                    LablePara, "", GrapeCity.ActiveReports.Expressions.ExpressionObjectModel.ParameterType.String,
                    default(GrapeCity.ActiveReports.Expressions.ExpressionObjectModel.ParameterState),
                    true, false, true, false, false, false, true);
                // The cell value is assigned as it is, with no conversion to string.
                pPara.CurrentValue = ValuePara;
                Pcol.Add(pPara);
            }
        }
        private void Container_LocateDataSourceEventHandler(
            object sender, LocateDataSourceEventArgs args)
        {
            // Because GetTableDataName is virtual, a subclass can choose another table; a name
            // absent from the DataSet yields null here.
            args.Data = _ReportDataSet.Tables[GetTableDataName()];
        }

        public void Hide()
        {
            ArReportViewer.Hide();
        }

        public void Show()
        {
            ArReportViewer.Show();
        }
        protected virtual string GetReportTemplateFile()
        {
            return _ReportTemplateFile;
        }
        public virtual string GetTableDataName()
        {
            return _ReportTableName;
        }

       protected  void OutputTestData()
        {
        }

        /// <summary>
        /// Both backslashes are needed because the parent folder's FullName has no trailing
        /// separator and the file name is appended directly.
        /// </summary>
        private string GetRelativeDir()
        {
            return @"\config\differenceReport\";
        }
    }
}
