using System;

namespace PresentationDatas
{
    /// <summary>
    /// 分类统计类型
    /// </summary>
    public enum ECategoryType
    {
        /// <summary>
        /// 不限
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// 大类
        /// </summary>
        BigCat = 1,
        /// <summary>
        /// 小类
        /// </summary>
        SmallCat = 2,
        /// <summary>
        /// 细目
        /// </summary>
        SubCat = 3
    }




    /// <summary>
    /// 设计器行数据
    /// </summary>
    public interface IRowData
    {
        /// <summary>
        /// 根据索引获取一个对象
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        Object GetObject(int nIndex);

        /// <summary>
        /// Its output depends on the implementing class.
        /// </summary>
        void DebugMyself();
    }

    /// <summary>
    /// Values step by 10 and Unset is 10, so a default zero is not any named mode.
    /// </summary>
    public enum HilightMode
    {
        /// <summary>
        /// 未设置标志位
        /// </summary>
        Unset = 10,
        /// <summary>
        /// 不加亮
        /// </summary>
        DoNotHilight = 20,
        /// <summary>
        /// 加亮零工程量
        /// </summary>
        HilightZeroQuants = 30,
        /// <summary>
        /// 加亮超量工程量
        /// </summary>
        HilightExceedings = 40
    }


    /// <summary>
    /// 数据单位类型
    /// </summary>
    public enum DEUnitType
    {

        /// <summary>
        /// The codes are not ordered by size: One_Meter is 5001 while One_Meter3 is 3200, so
        /// compare them only for equality.
        /// </summary>
        Ten_Meter = 100,

        Ten_Meter2 = 200,

        Ten_Meter3 = 300,
        Hundrund_Meter = 400,

        Hundrund_Meter2 = 500,

        Hundrund_Meter3 = 600,

        Thousand_Meter = 700,

        Thousand_Meter2 = 800,

        Thousand_Meter3 = 900,

        Thousand_Block = 1000,

        Thousand_Pipe = 1100,

        Ten_Thousand_Yuan = 1200,

        One_Ton = 2100,

        One_Meter = 5001,

        One_Meter2 = 5100,

        One_Meter3 = 3200,


    }
}
