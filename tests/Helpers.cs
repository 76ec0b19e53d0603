using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BraroVel;
using CLRBridgeImp;
using Xunit;

// WinForms runs on one thread at a time here.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Writes working folders in the calculation engine stand-in's diff.mdb format.
    /// </summary>
    static class EngineData
    {
        public const string QdGuid = "{99c415fb-a7b6-4781-9651-189d69df5139}";
        public const string DeGuid = "{47acdb60-0df6-46c7-aadd-0fca59802a7d}";

        /// <summary>
        /// One bill item (010502001, 立方米) with its quota item (5-12, 10立方米) on one component of
        /// the floor: the current quantity and, unless null, the previous one.
        /// </summary>
        public static DiffDbSummary Summary(string floor, double current, double? previous, string qdGuid = QdGuid)
        {
            var data = new SLBDMResultDataN
            {
                sEngRecAry = new List<SLBDMEngRecN> { new SLBDMEngRecN() },
                sFloorRecAry = new List<SLBDMFloorRecN> { new SLBDMFloorRecN { lID = 1, strEngFloor = floor, strQualityFloor = floor } },
                sComponentRecAry = new List<SLBDMComponentRecN> { new SLBDMComponentRecN { strCompGUID = "c1", strAxisPosition = "A/1", nCompType = 101 } },
                sAttrRecAry = new List<SLBDMAttrRecN> { new SLBDMAttrRecN { strDispName = "KZ1", nSubCompType = -1,
                    sAttrIdentity = new SLBDMAttrIdentityN { strCompGUID = "c1", strAttrGUID = "a1", strKuaIndex = "0" } } },
                sAttrRecordRecAry = new List<SLBDMAttrRecordRecN>
                {
                    new SLBDMAttrRecordRecN { strIndex = "010502001", strName = "矩形柱", strUnit = "立方米" },
                    new SLBDMAttrRecordRecN { strIndex = "5-12", strName = "现浇混凝土柱", strUnit = "10立方米" },
                },
                sResultRecAry = new List<SLBDMResultRecN>(),
                sOneRecAry = new List<SLBDMOneRecN>(),
            };
            var changes = new SChangeSheetsTablesN
            {
                m_cVCalTable = new List<SVCalRowN>(),
                m_cQdDeChapterTbl = new List<SQdDeChapterN> { new SQdDeChapterN { m_bQdOrDe = true, m_wcsName = "混凝土及钢筋混凝土工程", m_wcsOrder = "5" } },
            };
            var values = previous.HasValue ? new[] { current, previous.Value } : new[] { current };
            foreach (double value in values)
            {
                AddRec(data, true, value);
                AddRec(data, false, value / 10);
            }
            for (int i = 0; i < 2; i++)
            {
                changes.m_cVCalTable.Add(new SVCalRowN { m_iIndexToMapping = i, m_iIndexToShadowMapping = previous.HasValue ? i + 2 : -1 });
            }
            return new DiffDbSummary { QdGuid = qdGuid, DeGuid = DeGuid, ResultData = data, ChangeInfo = changes };
        }

        private static void AddRec(SLBDMResultDataN data, bool bQd, double value)
        {
            data.sResultRecAry.Add(new SLBDMResultRecN { bQDRec = bQd, m_dMasterResult = value,
                sQdItemFeature = new SLBDMQdItemFeatureN { bIsTextItemFeature = true, strTextItemFeature = "C30" } });
            data.sOneRecAry.Add(new SLBDMOneRecN { iAttrRecordRecIndex = bQd ? 0 : 1, iResultRecIndex = data.sResultRecAry.Count - 1 });
        }

        /// <summary>
        /// A new working folder whose diff.mdb holds the summaries.
        /// </summary>
        public static string WriteFolder(params DiffDbSummary[] summaries)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var file = new DiffDbFile();
            file.Summaries.AddRange(summaries);
            using (var stream = File.Create(Path.Combine(dir, "diff.mdb")))
            {
                new XmlSerializer(typeof(DiffDbFile)).Serialize(stream, file);
            }
            return dir;
        }
    }

    /// <summary>
    /// Hosts the report panel in a shown window, as the host program does, and reads what its viewer
    /// shows.
    /// </summary>
    static class Ui
    {
        public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
        private static readonly List<Form> _opened = new List<Form>();

        public static ReportContainerForm OpenPanel(int reportType, bool bQdOrDe)
        {
            var form = new Form { Width = 900, Height = 600 };
            var panel = new ReportContainerForm { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            _opened.Add(form);
            form.Show();
            Application.DoEvents();
            panel.SetQdOrDeProject(bQdOrDe);
            panel.SetIntType(reportType);
            return panel;
        }

        /// <summary>
        /// Closes the windows a test opened, on the test's own thread.
        /// </summary>
        public static void CloseAll()
        {
            _opened.ForEach(xx => xx.Dispose());
            _opened.Clear();
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                var found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The rows the viewer shows.
        /// </summary>
        public static DataTable Shown(Control parent)
        {
            return (DataTable)Find<DataGridView>(parent).DataSource;
        }

        /// <summary>
        /// The template name and report title above the viewer's grid.
        /// </summary>
        public static string Caption(Control parent)
        {
            return Find<Label>(parent).Text;
        }

        public static ToolStrip Toolbar(Control parent)
        {
            return Find<ToolStrip>(parent);
        }

        /// <summary>
        /// Runs a call that shows a modal dialog of type T, and drives the dialog once it is open.
        /// </summary>
        public static void RunModal<T>(Action show, Action<T> drive) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(xx => xx.Visible);
                if (dialog != null)
                {
                    timer.Stop();
                    drive(dialog);
                    if (dialog.Visible)
                    {
                        dialog.Close();
                    }
                }
            };
            timer.Start();
            show();
            timer.Dispose();
        }

        public static void Click(Form dialog, string buttonName)
        {
            ((Button)dialog.Controls.Find(buttonName, true).Single()).PerformClick();
            Application.DoEvents();
        }
    }
}
