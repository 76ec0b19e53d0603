/*
 * Supplies the quota-quantity report template names to MELLALINReportDataAdapter, which picks one
 * by expand level and search flag. The base class handles columns and rows unchanged.
 */
using System;

using CLRBridgeImp;

namespace PresentationDatas
{
    /// <summary>
    /// Adapter for the quota quantity summary. It keeps the base columns and only switches to the
    /// mellalin_QuotaQuantity templates.
    /// </summary>
    class MELLALINQuotaDataAdapter : MELLALINReportDataAdapter
    {
        /// <summary>
        /// With bSearch true and level 3, TemplateFile() returns mellalin_QuotaQuantity_S3.rdlx.
        /// With bSearch false it returns Nor_mellalin_QuotaQuantity_S3.rdlx.
        /// </summary>
        public MELLALINQuotaDataAdapter(int nLevel, Boolean bSearch) : base(nLevel, bSearch) { }


        protected override string AllExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity.rdlx";
        }

        protected override string S1ExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_S1.rdlx";
        }

        protected override string S2ExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_S2.rdlx";
        }

        protected override string S3ExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_S3.rdlx";
        }

        /// <summary>
        /// These are the print names used by TemplateFile(Boolean), and the search flag does not
        /// change them.
        /// </summary>
        protected override string previewAllExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_print.rdlx";
        }

        protected override string previewS1ExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_print_S1.rdlx";
        }

        protected override string previewS2ExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_print_S2.rdlx";
        }

        protected override string previewS3ExpandTemplateFile()
        {
            return "mellalin_QuotaQuantity_print_S3.rdlx";
        }
    }
}
