/*
 * Supplies the inventory-quantity report template names to MELLALINReportDataAdapter, whose
 * TemplateFile overloads pick one by expand level. The column head and the row filling are
 * inherited unchanged.
 */
using System;

using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// Adapter for the inventory quantity summary. It keeps the base columns and only switches to
    /// the mellalin_inventoryQuantity templates.
    /// </summary>
    class MELLALINInventoryDataAdapter : MELLALINReportDataAdapter
    {
        /// <summary>
        /// Levels 1 to 3 select the S1 to S3 names below, and any other level selects the full one.
        /// With bSearch false, the non-print names get the Nor_ prefix, e.g.
        /// Nor_mellalin_inventoryQuantity_S1.rdlx.
        /// </summary>
        public MELLALINInventoryDataAdapter(int nLevel, Boolean bSearch) : base(nLevel, bSearch) { }


        protected override string AllExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity.rdlx";
        }

        protected override string S1ExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_S1.rdlx";
        }

        protected override string S2ExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_S2.rdlx";
        }

        protected override string S3ExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_S3.rdlx";
        }

        /// <summary>
        /// Print names are returned as they are, without the Nor_ prefix.
        /// </summary>
        protected override string previewAllExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_print.rdlx";
        }

        protected override string previewS1ExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_print_S1.rdlx";
        }

        protected override string previewS2ExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_print_S2.rdlx";
        }

        protected override string previewS3ExpandTemplateFile()
        {
            return "mellalin_inventoryQuantity_print_S3.rdlx";
        }
    }
}
