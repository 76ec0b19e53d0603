/*
 * Holds one report row as untyped values and hands them out by position through GetObject, which
 * the report adapter calls once for each column of its head. MELLALINRowData answers positions 0
 * to 19, and MELLALINPriceRowData extends the same sequence to 25 with six more values. Each
 * GetObject call rebuilds the whole array from the current property values and returns one
 * element, so a property change shows up in the next call. Any position outside the array raises a
 * plain Exception rather than returning null.
 */
using System;
using System.Linq;

using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// One report row. GetObject exposes the properties by column position for
    /// MELLALINReportDataAdapter.
    /// </summary>
    public class MELLALINRowData : IRowData
    {
        /// <summary>
        /// Properties are typed object, and the adapter's DataTable converts them to each column's
        /// type. Values at positions 3, 5 and 6, which the head types as Double, must convert to
        /// Double, while the others go into String columns.
        /// </summary>
        public object axis_pos { get; set; }//轴号位置                                          
        public object attr_id { get; set; }//构件编号                                           
        public object units { get; set; }//单位                                                 
        public object quantity_diff { get; set; }//工程量-工程量差                             
        public object inventory_unit { get; set; }        //计量                                 
        public object before_change { get; set; }//工程量-变更前                               
        public object after_change { get; set; }//工程量-变更后                                 
        public object remarks { get; set; }//备注                                               
        public object highrow { get; set; }//高亮标记                                           
        public object conponent_name { get; set; }//构件名称                                    
        public object floor_name { get; set; }  //楼层名称                                            
        public object quota_item_name { get; set; }  //定额子目名称                               
        public object quota_item_features { get; set; }  //定额项目特征                            
        public object quota_number { get; set; }  //定额项目编号                                  
        public object inventory_item_name { get; set; }  //工程量清单名称                          
        public object inventory_item_features { get; set; }  //工程量清单特征                      
        public object inventory_number { get; set; }  //工程量清单编码                             
        /// <summary>
        /// Positions 17 and 18, read by the index and chapter String columns.
        /// </summary>
        public object index { get; set; }
        public object chapter { get; set; }
        /// <summary>
        /// Position 19, the last one this class answers; MELLALINPriceRowData continues at 20.
        /// </summary>
        public object precise { get; set; }  //精确度                                            

        /// <summary>
        /// The array order defines the column index and must match MELLALINReportDataAdapter.InitHead.
        /// </summary>
        public virtual object GetObject(int nIndex)
        {
            // Element order fixes the positions: axis_pos is 0, quantity_diff 3, before_change 5,
            // after_change 6 and precise 19. Reordering the elements silently moves values into
            // other columns.
            object[] allDatas = {
                                            axis_pos,                                          
                                            attr_id,                                           
                                            units,                                                      
                                            quantity_diff,                                        
                                            inventory_unit,        
                                            before_change,                                        
                                            after_change,                                       
                                            remarks,                                           
                                            highrow,                                           
                                            conponent_name,                                    
                                            floor_name,                                              
                                            quota_item_name,                                       
                                            quota_item_features,
                                            quota_number,                                          
                                            inventory_item_name,                                   
                                            inventory_item_features,                               
                                            inventory_number,                                      
                                            index,                                                 
                                            chapter,                                               
                                            precise
            };

            // Valid positions are 0 to 19. A head with more than twenty entries, such as the price
            // head, throws here at position 20 for rows of this class.
            if (nIndex < 0 || nIndex >= allDatas.Count()) throw new Exception("MELLALINRowData out of range");

            // The element is returned as stored, so null stays null.
            return allDatas[nIndex];
        }

        public void DebugMyself()
        {
            string strOut = "";

            for (int aa = 0; aa < 19; aa++)
			{
                if (GetObject(aa) != null)
                {
                    strOut += GetObject(aa).ToString();
                    strOut += ";     ";
                }
			}
        }
    }

    /// <summary>
    /// Price report row: positions 0 to 19 are as in the base class, followed by six values read by
    /// the extra columns of MELLALINPriceDataAdapter.
    /// </summary>
    public class MELLALINPriceRowData : MELLALINRowData
    {
        /// <summary>
        /// Position 20; the next five follow in declaration order, up to InventoryPrecise at 25.
        /// </summary>
        public object Inventory_quantity_diff { get; set; }  //工程量清单-工程量差
        public object Inventory_before_change  { get; set; }   //工程量清单-变更前
        public object Inventory_after_change  { get; set; }  //工程量清单-变更后
        public object quotadata_show  { get; set; }  //定额综合单价-数据
        public object quotaindex  { get; set; }   //定额综合单价-数据序号
        public object InventoryPrecise  { get; set; }  //工程量清单-精确度

        /// <summary>
        /// Indexes 20 to 25 hold the extra fields, in the same order as
        /// MELLALINPriceDataAdapter.InitHead.
        /// </summary>
        public override object GetObject(int nIndex)
        {
            // The first twenty elements repeat the base array instead of calling base.GetObject,
            // so any reorder in the base must be copied here.
            object[] allDatas = {
                                            axis_pos,                                          
                                            attr_id,                                           
                                            units,                                                      
                                            quantity_diff,                                        
                                            inventory_unit,        
                                            before_change,                                        
                                            after_change,                                       
                                            remarks,                                           
                                            highrow,                                           
                                            conponent_name,                                    
                                            floor_name,                                              
                                            quota_item_name,                                       
                                            quota_item_features,
                                            quota_number,                                          
                                            inventory_item_name,                                   
                                            inventory_item_features,                               
                                            inventory_number,                                      
                                            index,                                                 
                                            chapter,                                               
                                            precise,
                                            Inventory_quantity_diff,      
                                            Inventory_before_change, 
                                            Inventory_after_change,  
                                            quotadata_show,          
                                            quotaindex,              
                                            InventoryPrecise                       
            };

            // Valid positions are 0 to 25; the message is the same as in the base class.
            if (nIndex < 0 || nIndex >= allDatas.Count()) throw new Exception("MELLALINRowData out of range");

            return allDatas[nIndex];
        }

    }
}
