/*
 * Declares the report kinds and the contract a report host implements: create inside a WinForms
 * user control, bind data or an empty source, set the table name and template file, and show or
 * hide.
 */
using System.Windows.Forms;

namespace BraroVel
{
    public enum EReportType{
        NotSet = 1,
        Sumary = 2,
        CalBook = 3,
        TableCal = 4,
    }
    public interface IReportContainer
    {
        void Create(UserControl parentWnd);

        void BindDataSource(object dataSrc);

        void BindEmptyDataSource();

        void SetDataTableName(string name);

        void SetReportTemplateFile(string file);

        void Hide();

        void Show();
    }
}
