/*
 * Sets up the report adapter for the price report, with a 26-column head and the tree template
 * names. The six extra columns are read from MELLALINPriceRowData. The base GetDataTable calls
 * InitHead, creates the columns and asks each row for the value at every position, so this head
 * and the rows passed in must agree on all 26 positions.
 */
using System;

using CLRBridgeImp;

namespace PresentationDatas
{
    class MELLALINPriceDataAdapter : MELLALINReportDataAdapter
    {
        public MELLALINPriceDataAdapter(int nLevel, Boolean bSearch) : base(nLevel, bSearch) { }

        /// <summary>
        /// The first twenty entries repeat the base order. Positions 20 to 25 must match the extra
        /// fields in MELLALINPriceRowData.GetObject, so the rows passed in must be MELLALINPriceRowData.
        /// Otherwise GetObject throws for index 20.
        /// </summary>
        protected override void InitHead()
        {
            // InitHead runs after GetDataTable clears _HeadType, so this list replaces the base
            // head entirely rather than adding to it.
            _HeadType.Add(Tuple.Create("axispos", System.Type.GetType("System.String")));        //轴号位置
            _HeadType.Add(Tuple.Create("comid", System.Type.GetType("System.String")));          //构件编号
            _HeadType.Add(Tuple.Create("units", System.Type.GetType("System.String")));          //单位
            // This column is typed Double, like beforechange and afterchange at positions 5 and 6.
            // Values put into these cells must convert to Double when the DataRow takes them.
            _HeadType.Add(Tuple.Create("quantitydiff", System.Type.GetType("System.Double")));       //综合单价-工程量差
            _HeadType.Add(Tuple.Create("inventoryunit", System.Type.GetType("System.String")));        //单位
            _HeadType.Add(Tuple.Create("beforechange", System.Type.GetType("System.Double")));        //变更前
            _HeadType.Add(Tuple.Create("afterchange", System.Type.GetType("System.Double")));        //变更后
            _HeadType.Add(Tuple.Create("remarks", System.Type.GetType("System.String")));        //备注
            _HeadType.Add(Tuple.Create("highrow", System.Type.GetType("System.String")));        //高亮显示行
            _HeadType.Add(Tuple.Create("componentname", System.Type.GetType("System.String")));  //构件名称
            _HeadType.Add(Tuple.Create("floorname", System.Type.GetType("System.String")));      //楼层名称
            _HeadType.Add(Tuple.Create("quotaitemname", System.Type.GetType("System.String")));  //定额子目名称
            _HeadType.Add(Tuple.Create("quotaitemfeature", System.Type.GetType("System.String"))); //定额项目特征
            _HeadType.Add(Tuple.Create("quotanumber", System.Type.GetType("System.String")));    //定额项目编号
            _HeadType.Add(Tuple.Create("inventoryitemname", System.Type.GetType("System.String"))); //工程量清单
            _HeadType.Add(Tuple.Create("inventoryitemfeature", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("inventorynumber", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("index", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("chapter", System.Type.GetType("System.String")));
            _HeadType.Add(Tuple.Create("precise", System.Type.GetType("System.String")));

            //综合单价报表多出来的内容
            _HeadType.Add(Tuple.Create("invenquantitydiff", System.Type.GetType("System.Double")));  //工程量清单-工程量差
            _HeadType.Add(Tuple.Create("invenbeforechange", System.Type.GetType("System.Double")));  //工程量清单-变更前
            _HeadType.Add(Tuple.Create("invenafterchange", System.Type.GetType("System.Double"))); //工程量清单-变更后
            // Position 23, quotadata_show, is the fourth extra Double column, after the three
            // inventory quantities at positions 20 to 22.
            _HeadType.Add(Tuple.Create("quotadatashow", System.Type.GetType("System.Double"))); //定额综合单价-数据
            _HeadType.Add(Tuple.Create("quotaindex", System.Type.GetType("System.String")));  //定额综合单价-数据序号
            // This last entry, position 25, matches InventoryPrecise, the last element of
            // MELLALINPriceRowData.GetObject. A 27th entry here would make every row throw.
            _HeadType.Add(Tuple.Create("invenprecise", System.Type.GetType("System.String"))); //精确度


        }

        /// <summary>
        /// These names equal the base class defaults, so the overrides keep the price report on the
        /// tree templates even if the base defaults change.
        /// </summary>
        protected override string AllExpandTemplateFile()
        {
            return "mellalin_tree.rdlx";
        }

        protected override string S1ExpandTemplateFile()
        {
            return "mellalin_tree_S1.rdlx";
        }

        protected override string S2ExpandTemplateFile()
        {
            return "mellalin_tree_S2.rdlx";
        }

        protected override string S3ExpandTemplateFile()
        {
            return "mellalin_tree_S3.rdlx";
        }

        /// <summary>
        /// Print variants are chosen by TemplateFile(Boolean) and never receive the Nor_ prefix.
        /// </summary>
        protected override string previewAllExpandTemplateFile()
        {
            return "mellalin_tree_print.rdlx";
        }

        protected override string previewS1ExpandTemplateFile()
        {
            return "mellalin_tree_print_S1.rdlx";
        }

        protected override string previewS2ExpandTemplateFile()
        {
            return "mellalin_tree_print_S2.rdlx";
        }

        protected override string previewS3ExpandTemplateFile()
        {
            return "mellalin_tree_print_S3.rdlx";
        }
    }
}
