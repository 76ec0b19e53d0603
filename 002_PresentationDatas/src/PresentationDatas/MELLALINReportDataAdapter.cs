/*
 * Converts a list of IRowData rows into a DataTable for a report and chooses the report template
 * file name. GetDataTable clears _HeadType and rebuilds it through the virtual InitHead, then adds
 * one typed column per head entry. It then fills each row by asking the row object for the value
 * at each column's position. The template choice depends on the expand level and search flag given
 * to the constructor. Subclasses change the names through the virtual template hooks and the
 * columns through InitHead.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CLRBridgeImp;

namespace PresentationDatas
{
    class MELLALINReportDataAdapter
    {
        /// <summary>
        /// This is the ordered column head. Each entry's position is the index passed to
        /// IRowData.GetObject for that column, and its Type becomes the DataColumn's type.
        /// </summary>
        protected List<System.Tuple<String, Type>> _HeadType = new List<Tuple<String, Type>>();

        #region 格式化数字
        private NumberFormatter _NumberFmt;
        #endregion

        /// <summary>
        /// The values 1, 2 and 3 select the S1, S2 and S3 templates. Any other value, including the
        /// 0 left by the parameterless constructor, selects the fully expanded one.
        /// </summary>
        private int _CurrExpandLevel;
        /// <summary>
        /// When false, SwitchFile adds the Nor_ prefix to the non-print template names.
        /// </summary>
        private Boolean _bNeedToSearchTemp;
        public string ReportTypeName { get { return ("Stastics"); } }

        /// <summary>
        /// Leaves the level at 0 and the search flag false, so TemplateFile() returns
        /// Nor_mellalin_tree.rdlx in this class.
        /// </summary>
        public MELLALINReportDataAdapter() { }
        public MELLALINReportDataAdapter(int nLevel , Boolean bNeedtoSearch)
        {
            _CurrExpandLevel = nLevel;
            _bNeedToSearchTemp = bNeedtoSearch;
        }

        /// <summary>
        /// Static, and independent of level and search flag.
        /// </summary>
        static public string EmptyTemplateFile()
        {
            return ("blank.rdlx");
        }

        public string TemplateFile()
        {
            // Level 2 with the search flag set yields mellalin_tree_S2.rdlx. Level 5 with the flag
            // cleared yields Nor_mellalin_tree.rdlx.
            if (1 == _CurrExpandLevel)
            {
                return SwitchFile(S1ExpandTemplateFile());
            }
            else if(2 == _CurrExpandLevel)
            {
                return SwitchFile(S2ExpandTemplateFile());
            }
            else if(3 == _CurrExpandLevel)
            {
                return SwitchFile(S3ExpandTemplateFile());
            }

            return SwitchFile(AllExpandTemplateFile());
        }

        /// <summary>
        /// When no search is needed, the plain variant is used. For example, "mellalin_tree_S1.rdlx"
        /// becomes "Nor_mellalin_tree_S1.rdlx".
        /// </summary>
        public string SwitchFile(string fileName)
        {
            if (_bNeedToSearchTemp)
            {
                return fileName;
            }
            else
            {
                return "Nor_" + fileName;
            }
        }

        /// <summary>
        /// The bPrintpreview value is not read, so this overload returns a print template for
        /// either value. These names never pass through SwitchFile.
        /// </summary>
        public string TemplateFile(Boolean bPrintpreview)
        {
            if (1 == _CurrExpandLevel)
            {
                return previewS1ExpandTemplateFile();
            }
            else if (2 == _CurrExpandLevel)
            {
                return previewS2ExpandTemplateFile();
            }
            else if (3 == _CurrExpandLevel)
            {
                return previewS3ExpandTemplateFile();
            }
            else 
            {
                return previewAllExpandTemplateFile();
            }
        }

        /// <summary>
        /// Virtual template hooks that subclasses override; the versions here name the tree
        /// templates.
        /// </summary>
        protected virtual string AllExpandTemplateFile()
        {
            return "mellalin_tree.rdlx";
        }

        protected virtual string S1ExpandTemplateFile()
        {
            return "mellalin_tree_S1.rdlx";
        }

        protected virtual string S2ExpandTemplateFile()
        {
            return "mellalin_tree_S2.rdlx";
        }

        protected virtual string S3ExpandTemplateFile()
        {
            return "mellalin_tree_S3.rdlx";
        }

        protected virtual string previewAllExpandTemplateFile()
        {
            return "mellalin_tree_print.rdlx";
        }

        protected virtual string previewS1ExpandTemplateFile()
        {
            return "mellalin_tree_print_S1.rdlx";
        }

        protected virtual string previewS2ExpandTemplateFile()
        {
            return "mellalin_tree_print_S2.rdlx";
        }

        protected virtual string previewS3ExpandTemplateFile()
        {
            return "mellalin_tree_print_S3.rdlx";
        }

        /// <summary>
        /// The twenty entries must stay in the same order as the array in MELLALINRowData.GetObject.
        /// Index 3 is quantitydiff, 5 is beforechange and 6 is afterchange, and these are typed
        /// Double.
        /// </summary>
        protected virtual void InitHead()
        {
            _HeadType.Add(Tuple.Create("axispos", System.Type.GetType("System.String")));                             //轴号位置
            _HeadType.Add(Tuple.Create("comid", System.Type.GetType("System.String")));                              //构件编号
            _HeadType.Add(Tuple.Create("units", System.Type.GetType("System.String")));                              //单位
            _HeadType.Add(Tuple.Create("quantitydiff", System.Type.GetType("System.Double")));       
            _HeadType.Add(Tuple.Create("inventoryunit", System.Type.GetType("System.String")));                 
            _HeadType.Add(Tuple.Create("beforechange", System.Type.GetType("System.Double")));                        
            _HeadType.Add(Tuple.Create("afterchange", System.Type.GetType("System.Double")));                        
            _HeadType.Add(Tuple.Create("remarks", System.Type.GetType("System.String")));                            //备注
            _HeadType.Add(Tuple.Create("highrow", System.Type.GetType("System.String")));                            //高亮显示行
            _HeadType.Add(Tuple.Create("componentname", System.Type.GetType("System.String")));                      //构件名称
            _HeadType.Add(Tuple.Create("floorname", System.Type.GetType("System.String")));                          //楼层名称
            _HeadType.Add(Tuple.Create("quotaitemname", System.Type.GetType("System.String")));                      //定额子目名称
            _HeadType.Add(Tuple.Create("quotaitemfeature", System.Type.GetType("System.String")));                   //定额项目特征
            _HeadType.Add(Tuple.Create("quotanumber", System.Type.GetType("System.String")));                        //定额项目编号
            _HeadType.Add(Tuple.Create("inventoryitemname", System.Type.GetType("System.String")));                  //工程量清单
            _HeadType.Add(Tuple.Create("inventoryitemfeature", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("inventorynumber", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("index", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("chapter", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("precise", System.Type.GetType("System.String")));
        }

        /* 根据给定的一组行数据和选项信息生成 DataTable */
        public DataTable GetDataTable(List<IRowData> dataList, SettingDlgData settings)
        {
            // The head list has to be filled afresh before CreateRows, because the columns are
            // created from it.
            _HeadType.Clear();
            InitHead();

            _NumberFmt = new NumberFormatter(settings);
            DataTable tbl = new DataTable();
            // Columns must exist before FillContents, because NewRow builds each row from the
            // table's columns at that moment.
            CreateRows(tbl);
            FillContents(dataList, tbl);
            return tbl;
        }
        private void CreateRows(DataTable tbl)
        {
            foreach (Tuple<String, Type> headPiece in _HeadType)
            {
                // DataColumnCollection.Add throws on a repeated name, so every head entry needs a
                // distinct name.
                tbl.Columns.Add(headPiece.Item1, headPiece.Item2);
            }
        }
        private void FillContents(List<IRowData> dataList, DataTable tbl)
        {
            foreach (var data in dataList)
            {
                var row = FillSingleRow(data, tbl);
                // The row joins the table only after every cell is set.
                tbl.Rows.Add(row);
            }
        }
        private DataRow FillSingleRow(IRowData dataSrc, DataTable tbl)
        {
            DataRow row = tbl.NewRow();

            foreach (Tuple<String, Type> headPiece in _HeadType)
            {
                // IndexOf finds the entry by Tuple value equality, which, with distinct names,
                // equals the loop position. For example, afterchange is found at 6, so
                // GetObject(6) supplies after_change. A GetObject that throws for any index aborts
                // the whole table.
                row[headPiece.Item1] = dataSrc.GetObject(_HeadType.IndexOf(headPiece));
            }

            return row;
        }
    }
}
