/*
 * Shows a table of quantity differences through the fixed MELLALIN_2_3.rdlx template. It does this
 * by staging the rows in an Access file that the report then reads. BindDataSource first has
 * SaveData copy SimpleDb.mdb to SimpleDbForSee.mdb and insert each row into MELLALINBuffer,
 * together with a new GUID and a highlight flag. The flag comes from HillightJudger and
 * ReportSettings. BindDataSource then loads the template and swaps its data source and dataset for
 * an OLEDB pair pointing at the copy. The name setters, Create and BindEmptyDataSource do nothing
 * here, and ArReportViewer must be assigned before binding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
namespace BraroVel
{
    using GrapeCity.ActiveReports;
    using GrapeCity.ActiveReports.Document;
    using GrapeCity.ActiveReports.Extensibility;
    using GrapeCity.ActiveReports.Extensibility.Barcode;
    using GrapeCity.ActiveReports.Extensibility.Text;
    using GrapeCity.ActiveReports.Extensibility.Rendering;
    using GrapeCity.ActiveReports.Viewer.Win;
    using GrapeCity.ActiveReports.Viewer.Win.Extensibility;

    using GrapeCity.ActiveReports.PageReportModel;
    using System.Reflection;
    using GrapeCity.ActiveReports.Configuration;
    public class ARContianer : IReportContainer
    {
        public GrapeCity.ActiveReports.Viewer.Win.Viewer ArReportViewer { get; set; }
        public PresentationDatas.SettingDlgData ReportSettings { get; set; }
        public void Create(System.Windows.Forms.UserControl parentWnd)
        {
        }
        public void SetDataTableName(string name)
        {
        }
        public void SetReportTemplateFile(string file)
        {
        }
        public void BindEmptyDataSource()
        {
        }
        /// <summary>
        /// Writes the rows into a fresh copy of the Access database, then loads MELLALIN_2_3.rdlx and
        /// points its data source at that copy. Only a DataTable is accepted.
        /// </summary>
        public void BindDataSource(object dataSrc)
        {
            // A null or DataSet argument is ignored; only a DataTable is staged.
            if (ArReportViewer == null || !(dataSrc is DataTable))
            {
                return;
            }
            DataTable pTable = dataSrc as DataTable;
            string pConn = null;
            string pTargetDb;
            SaveData(pTable, out pTargetDb, out pConn);
            // Only a failed file copy returns an empty string; other exceptions from SaveData
            // propagate out of this method.
            if (pConn == "")
            {
                return;
            }
            // 此处有潜在的问题，你这样的设计的后果是导致，每次BindData的时候都需要重新赋值一次；
            //同时也导致了报表的数据源是动态的，使得报表模变得 很不方便
            PageReport def = LoadReportFromFile();
            //用返回的DataSource对reportx进行赋值
            DataSource pReportDs = new DataSource();
            // This name links the query to the source and also finds a same-named source in the
            // template, which is then replaced.
            pReportDs.Name = "MELLALIN23DS";
            pReportDs.ConnectionProperties.DataProvider = "OLEDB";
            // The connection string comes from SaveData, so the report reads the fresh copy rather
            // than SimpleDb.mdb.
            pReportDs.ConnectionProperties.ConnectString = pConn;
            //铺垫必要的DataSet和Field
            GrapeCity.ActiveReports.PageReportModel.DataSet pReportDSet = new GrapeCity.ActiveReports.PageReportModel.DataSet();
            Query pReporQuert = new Query();
            // A dataset with this name already in the template is removed below before this one is
            // added.
            pReportDSet.Name = "MELLALIN23Tbls";
            pReporQuert.DataSourceName = pReportDs.Name;
            // TableDirect reads the whole MELLALINBuffer table, so the field names below must match its
            // column names.
            pReporQuert.CommandType = QueryCommandType.TableDirect;
            pReporQuert.CommandText = GrapeCity.ActiveReports.Expressions.ExpressionInfo.FromString("MELLALINBuffer");
            pReportDSet.Query = pReporQuert;
            // Nine fields are declared; the GUID and flag columns written by SaveData are not
            // exposed as report fields.
            var pField = new Field("序号", "序号", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("项目编码", "项目编码", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("项目名称", "项目名称", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("项目特征", "项目特征", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("计量单位", "计量单位", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("工程量差", "工程量差", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("变更前", "变更前", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("变更后", "变更后", null);
            pReportDSet.Fields.Add(pField);
            pField = new Field("备注", "备注", null);
            pReportDSet.Fields.Add(pField);
            // Breaking right after Remove ends the foreach before the changed collection is
            // enumerated again; only the first match is removed.
            foreach (DataSource ds in def.Report.DataSources)//初始存在的dataSource为DataBase
            {
                if (ds.Name == pReportDs.Name)
                {
                    def.Report.DataSources.Remove(ds);
                    break;
                }
            }
            foreach (GrapeCity.ActiveReports.PageReportModel.DataSet ds in def.Report.DataSets)//初始存在的dataSet为DataBase
            {
                if (ds.Name == pReportDSet.Name)
                {
                    def.Report.DataSets.Remove(ds as IDataSet);
                    break;
                }
            }
            // Adding after removal leaves a single source and a single dataset with these names.
            def.Report.DataSources.Add(pReportDs);
            def.Report.DataSets.Add(pReportDSet as IDataSet);
            ArReportViewer.LoadDocument(def.Document);
        }

        private PageReport LoadReportFromFile()
        {
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string Fpath = (Directory.GetParent(path)).FullName
                + GetRelativeDir() + @"MELLALIN_2_3.rdlx";

            PageReport report = new PageReport();
            report.Load(new FileInfo(Fpath));
            return report;
        }

        private void SaveData(DataTable dataTbl, out string strTargetDb, out string strConn)
        {
            //MELLALIN_2_3.rdlx 模板使用单表时，在 MELLALIN_2_3.rdlx 模板内硬性规定数据库文件名
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // SimpleDb.mdb is only ever copied, so rows inserted by earlier binds are not carried
            // into a new copy.
            string Fpath = (Directory.GetParent(path)).FullName     
                + GetRelativeDir() + @"SimpleDb.mdb";
                strTargetDb = (Directory.GetParent(path)).FullName
                + GetRelativeDir() + @"SimpleDbForSee.mdb";
            PresentationDatas.HillightJudger pHillighter = new PresentationDatas.HillightJudger();
            pHillighter.ReportSettings = ReportSettings;
            try
            {
                // File.Copy without the overwrite flag throws if the target exists, so any old
                // copy is deleted first.
                if (File.Exists(strTargetDb))
                {
                    File.Delete(strTargetDb);
                }
                File.Copy(Fpath, strTargetDb);
            }
            catch (IOException iex)
            {
                // On a copy failure both outputs are empty, and the caller then loads no report.
                strTargetDb = "";
                strConn = "";
                MessageBox.Show(iex.Message);
                return;
            }
            // All values are converted before the database is opened, so a conversion error leaves
            // the copy with no inserted rows.
            List<object[]> pRows = new List<object[]>();
            foreach (DataRow myRow in dataTbl.Rows)
            {
                pHillighter.BaseQuant = Convert.ToDouble(myRow["变更前"].ToString());
                // These eleven values fill MELLALINBuffer by position, because the insert lists no
                // column names: GUID, nine columns, then the flag.
                object[] pValues = new object[] {
                    Guid.NewGuid().ToString(), myRow["序号"].ToString(), myRow["项目编码"].ToString(),
                    myRow["项目名称"].ToString(), myRow["项目特征"].ToString(), myRow["计量单位"].ToString(), myRow["工程量差"].ToString(),
                    myRow["变更前"].ToString(), myRow["变更后"].ToString(), myRow["备注"].ToString(),
                    pHillighter.IsHillightItem(myRow["工程量差"].ToString()).ToString() };
                pRows.Add(pValues);
            }
            // Requires the Access Database Engine OLEDB 12.0 provider to be installed.
            strConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strTargetDb;            
            using (System.Data.OleDb.OleDbConnection tmpCon = new System.Data.OleDb.OleDbConnection(strConn))
            {
                tmpCon.Open();
                using (System.Data.OleDb.OleDbCommand tmpCom = new System.Data.OleDb.OleDbCommand())
                {
                    tmpCom.Connection = tmpCon;
                    // OLEDB binds ? placeholders by position, so the order of values matters and
                    // parameter names do not.
                    tmpCom.CommandText = "insert into MELLALINBuffer VALUES (?,?,?,?,?,?,?,?,?,?,?)";
                    //用ADO.NET对资料进行更新
                    foreach (var tmpRow in pRows)
                    {
                        // Cleared for each row; otherwise parameters would pile up and the count
                        // would stop matching the eleven placeholders.
                        tmpCom.Parameters.Clear();
                        foreach (var tmpValue in tmpRow)
                        {
                            tmpCom.Parameters.AddWithValue("?", tmpValue);
                        }
                        tmpCom.ExecuteNonQuery();
                    }//foreach循环
                }//tmpCom using
                tmpCon.Close();

            }//OleDbConnection using
        }

        private string GetRelativeDir()
        {
            return @"\config\differenceReport\";
        }

        public void Hide()
        {
            this.ArReportViewer.Hide();
        }

        public void Show()
        {
            ArReportViewer.Show();
        }
    }
}
