using System;
using System.Collections.Generic;
using System.Data;

using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// Builds the flat table for the UI summary grid from MELLALIN_2_3 rows. The column names are the
    /// grid's Chinese headers.
    /// </summary>
    public class MELLALINUiDataAdapter
    {
        #region 格式化数字
        private NumberFormatter _NumberFmt;
        #endregion

        /// <summary>
        /// The formatter is rebuilt on every call, so each table uses the settings passed with that
        /// call.
        /// </summary>
        public DataTable GetDataTable(List<MELLALIN_2_3> dataList, SettingDlgData settings)
        {
            _NumberFmt = new NumberFormatter(settings);
            DataTable tbl = new DataTable();
            CreateRows(tbl);
            FillContents(dataList, tbl);
            return tbl;
        }
        private void CreateRows(DataTable tbl)
        {
            // All nine columns are strings. The quantities arrive in the engine's units and are
            // formatted in FillSingleRow.
            tbl.Columns.Add("序号", Type.GetType("System.String"));
            tbl.Columns.Add("项目编码", Type.GetType("System.String"));
            tbl.Columns.Add("项目名称", Type.GetType("System.String"));
            tbl.Columns.Add("项目特征", Type.GetType("System.String"));
            tbl.Columns.Add("计量单位", Type.GetType("System.String"));
            tbl.Columns.Add("工程量差", Type.GetType("System.String"));
            tbl.Columns.Add("变更前", Type.GetType("System.String"));
            tbl.Columns.Add("变更后", Type.GetType("System.String"));
            tbl.Columns.Add("备注", Type.GetType("System.String"));
        }
        private void FillContents(List<MELLALIN_2_3> dataList, DataTable tbl)
        {
            foreach (var data in dataList)
            {
                var row = FillSingleRow(data, tbl);
                tbl.Rows.Add(row);
            }
        }
        private DataRow FillSingleRow(MELLALIN_2_3 dataSrc, DataTable tbl)
        {
            DataRow row = tbl.NewRow();
            row["序号"] = dataSrc.XuHao;
            row["项目编码"] = dataSrc.XiangMuBianMa;
            row["项目名称"] = dataSrc.XiangMuName;
            row["项目特征"] = dataSrc.Feature;
            row["计量单位"] = dataSrc.DanWei;
            // Chapter heading rows carry no quantity, and their quantity cells stay empty.
            if (dataSrc.LiangCha != null)
            {
                row["工程量差"] = _NumberFmt.FormatString(dataSrc.LiangCha, dataSrc.DanWei, true, true);
                row["变更前"] = _NumberFmt.FormatString(dataSrc.LiangBianQian, dataSrc.DanWei, true, true);
                row["变更后"] = _NumberFmt.FormatString(dataSrc.LiangBianHou, dataSrc.DanWei, true, true);
            }
            row["备注"] = dataSrc.BeiZhu;
            return row;
        }
    }
}
