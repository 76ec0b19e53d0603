using System;

namespace PresentationDatas
{
    /// <summary>
    /// One row of the UI summary grid. Every value is kept as text, the quantities in the engine's
    /// units.
    /// </summary>
    public class MELLALIN_2_3
    {
        public string XuHao { get; set; }       //112 序号
        public string XiangMuBianMa { get; set; }  //413050123 项目编码
        public string XiangMuName { get; set; }  //180 项目名称
        public string Feature { get; set; }  //950 项目特征
        public string DanWei { get; set; }  //u
        public string LiangCha { get; set; }  //-2683.46
        public string LiangBianQian { get; set; }  //0
        public string LiangBianHou { get; set; }  //0
        public string BeiZhu { get; set; }  //    备注
        public HilightMode HillightMode { get; set; }
        public string GuidString { get; set; }
        /// <summary>
        /// Each row gets a new GUID so it can be told apart, and it starts without highlighting.
        /// </summary>
        public MELLALIN_2_3()
        {
            GuidString = System.Guid.NewGuid().ToString();
            HillightMode = HilightMode.DoNotHilight;
        }
    }
}
