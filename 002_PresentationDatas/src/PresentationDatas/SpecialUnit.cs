/*
 * Stores the decimal places set for each special DE unit, saved as part of SettingDlgData, and
 * provides three tables keyed by DEUnitType. NumberFormatter reverses the display-name table to
 * find the type of a unit string, builds format strings from the digit table, and divides raw
 * values by the divisor table. All digit properties default to 3.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.Serialization.Formatters.Binary;

namespace PresentationDatas
{
    [Serializable]
    public class SpecialUnit
    {
        /// <summary>
        /// 1m的小数点位数
        /// </summary>
        public int unit1m { get; set; }

        /// <summary>
        /// 1m2的小数点位数
        /// </summary>
        public int unit1m2 { get; set; }

        /// <summary>
        /// 1m3的小数点位数
        /// </summary>
        public int unit1m3 { get; set; }


        /// <summary>
        /// 10m的小数点位数
        /// </summary>
        public int unit10m { get; set; }

        /// <summary>
        /// 10m2的小数点位数
        /// </summary>
        public int unit10m2 { get; set; }

        /// <summary>
        /// 10m3的小数点位数
        /// </summary>
        public int unit10m3 { get; set; }

        /// <summary>
        /// 100m的小数点位数
        /// </summary>
        public int unit100m { get; set; }

        /// <summary>
        /// 100m2的小数点位数
        /// </summary>
        public int unit100m2 { get; set; }

        /// <summary>
        /// 100m3的小数点位数
        /// </summary>
        public int unit100m3 { get; set; }

        /// <summary>
        /// 1000m的小数点位数
        /// </summary>
        public int unit1000m { get; set; }

        /// <summary>
        /// 1000m2的小数点位数
        /// </summary>
        public int unit1000m2 { get; set; }

        /// <summary>
        /// 1000m3的小数点位数
        /// </summary>
        public int unit1000m3 { get; set; }


        /// <summary>
        /// 千块的小数点位数
        /// </summary>
        public int unit1000Block { get; set; }

        /// <summary>
        /// 千根的小数点位数
        /// </summary>
        public int unit1000Pipe { get; set; }

        /// <summary>
        /// 万元的小数点位数
        /// </summary>
        public int unit10000Yuan { get; set; }

        /// <summary>
        /// 吨的小数点位数
        /// </summary>
        public int unitOneTon { get; set; }

        /// <summary>
        /// All sixteen digit settings start at 3, so a new object formats every unit with three
        /// decimals.
        /// </summary>
        public SpecialUnit()
        {   
            this.unit1m = 3;
            this.unit1m2 = 3;
            this.unit1m3 = 3;

            this.unit10m = 3;
            this.unit10m2 = 3;
            this.unit10m3 = 3;

            this.unit100m = 3;
            this.unit100m2 = 3;
            this.unit100m3 = 3;

            this.unit1000m = 3;
            this.unit1000m2 = 3;
            this.unit1000m3 = 3;

            this.unit1000Block = 3;
            this.unit1000Pipe = 3;
            this.unit10000Yuan = 3;
            this.unitOneTon = 3;
        }

        /// <summary>
        /// Maps thirteen unit types to their decimal places; unit1m, unit1m2 and unit1m3 are not
        /// included, so meter, square-meter and cubic-meter values fall back to the natural digits
        /// in NumberFormatter.
        /// </summary>
        public Dictionary<DEUnitType, int> GetResultMapping()
        {
            Dictionary<DEUnitType, int> d = new Dictionary<DEUnitType, int>
            {
                {DEUnitType.Ten_Meter, this.unit10m},
                {DEUnitType.Ten_Meter2, this.unit10m2},
                {DEUnitType.Ten_Meter3, this.unit10m3},
                {DEUnitType.Hundrund_Meter, this.unit100m},
                {DEUnitType.Hundrund_Meter2, this.unit100m2},
                {DEUnitType.Hundrund_Meter3, this.unit100m3},
                {DEUnitType.Thousand_Meter, this.unit1000m},
                {DEUnitType.Thousand_Meter2, this.unit1000m2},
                {DEUnitType.Thousand_Meter3, this.unit1000m3},
                {DEUnitType.Thousand_Block, this.unit1000Block},
                {DEUnitType.Thousand_Pipe, this.unit1000Pipe},
                {DEUnitType.Ten_Thousand_Yuan, this.unit10000Yuan},
                {DEUnitType.One_Ton, this.unitOneTon}            
            };

            return d;
        }

         /// <summary>
         /// Maps all sixteen unit types to the display names used in reports. NumberFormatter
         /// builds its reverse table with Dictionary.Add, so each name must appear only once.
         /// </summary>
         public Dictionary<DEUnitType, string> GetStringMapping()
         {
             Dictionary<DEUnitType, string> d = new Dictionary<DEUnitType, string>
            {
                {DEUnitType.Ten_Meter, "10m"},
                {DEUnitType.Ten_Meter2, "10m2"},
                {DEUnitType.Ten_Meter3, "10m3"},
                {DEUnitType.Hundrund_Meter, "100m"},
                {DEUnitType.Hundrund_Meter2, "100m2"},
                {DEUnitType.Hundrund_Meter3, "100m3"},
                {DEUnitType.Thousand_Meter, "1000m"},
                {DEUnitType.Thousand_Meter2, "1000m2"},
                {DEUnitType.Thousand_Meter3, "1000m3"},
                {DEUnitType.Thousand_Block, "千块"},
                {DEUnitType.Thousand_Pipe, "千根"},
                {DEUnitType.Ten_Thousand_Yuan, "万元"},
                {DEUnitType.One_Ton, "吨"},
                {DEUnitType.One_Meter,"m"},
                {DEUnitType.One_Meter2,"m2"},
                {DEUnitType.One_Meter3,"m3"}
            };

             return d;
         }

         /// <summary>
         /// Divisors applied to raw values before display. For the meter families, each step from 1
         /// to 10, 100 and 1000 multiplies the divisor by ten, for example 1e6, 1e7, 1e8 and 1e9
         /// for the square units. A raw 12000 shown in "10m" becomes 1.2. One_Ton uses 1, so ton
         /// values are not scaled.
         /// </summary>
         public Dictionary<DEUnitType, double> GetDividerMapping()
         {
             Dictionary<DEUnitType, double> d = new Dictionary<DEUnitType, double>
            {
                {DEUnitType.Ten_Meter, 1e4},
                {DEUnitType.Ten_Meter2, 1e7},
                {DEUnitType.Ten_Meter3, 1e10},
                {DEUnitType.Hundrund_Meter, 1e5},
                {DEUnitType.Hundrund_Meter2, 1e8},
                {DEUnitType.Hundrund_Meter3, 1e11},
                {DEUnitType.Thousand_Meter, 1e6},
                {DEUnitType.Thousand_Meter2, 1e9},
                {DEUnitType.Thousand_Meter3, 1e12},
                {DEUnitType.Thousand_Block, 1e3},
                {DEUnitType.Thousand_Pipe, 1e3},
                {DEUnitType.Ten_Thousand_Yuan, 1e4},
                {DEUnitType.One_Ton, 1},
                {DEUnitType.One_Meter, 1e3},
                {DEUnitType.One_Meter2, 1e6},
                {DEUnitType.One_Meter3, 1e9},
            };

             return d;
         }
    }
}
