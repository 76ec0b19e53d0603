using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BraroVel;

namespace ReportHost
{
    /// <summary>
    /// Does the host program's part: embeds the report panel in a window and drives it.
    /// Arguments: working folder, report type (2 summary, 3 drawing report, 4 table report),
    /// qd or de, and for type 3 the visible floors.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: ReportHost <working folder> <2|3|4> <qd|de> [floor ...]");
                return;
            }
            string folder = Path.GetFullPath(args[0]);
            int reportType = Convert.ToInt32(args[1]);
            bool bQdOrDe = args[2] != "de";

            Application.EnableVisualStyles();
            var form = new Form { Text = "ReportHost - " + folder, Width = 1100, Height = 700 };
            var panel = new ReportContainerForm { Dock = DockStyle.Fill };
            var menu = new MenuStrip();
            menu.Items.Add("报表设置", null, (s, e) =>
            {
                if (panel.ShowSettingDlg())
                {
                    panel.UpdateTreeIndependent();
                }
            });
            menu.Items.Add("条件统计", null, (s, e) => panel.PopConditionalSettingDlg());
            menu.Items.Add("高亮量差", null, (s, e) => panel.HighLightQuantityDiff());
            // The panel's own Load creates its report container, so it is driven only after that.
            panel.Load += (s, e) =>
            {
                panel.SetQdOrDeProject(bQdOrDe);
                panel.SetIntType(reportType);
                if (reportType == 3)
                {
                    panel.SetVisableFloors(args.Skip(3).ToList());
                }
                panel.UpdateWorkingDirectory(folder, bQdOrDe);
            };
            form.Controls.Add(panel);
            form.Controls.Add(menu);
            Application.Run(form);
        }
    }
}
