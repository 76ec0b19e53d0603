/*
 * Drives report panels, their dialogs and helper converters through their public surface and,
 * where needed, through reflection on private fields and methods. Most tests open a panel with a
 * report type and the bQdOrDe flag, load the sample folder, then check the rows of the shown
 * DataTable and the caption's leading template name. Several tests reach into private members
 * (_adapter, _bufferedMellalinTree, _ReportDataset, ShowPreview), so renaming them breaks these
 * tests. Modal dialogs are driven through Ui.RunModal with a callback that acts on the open
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BraroVel;
using PresentationDatas;
using Xunit;

namespace Tests
{
    public class ReportPanelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of this class for each test and disposes it afterwards, so
        /// this runs after every test.
        /// </summary>
        public void Dispose()
        {
            Ui.CloseAll();
        }

        /// <summary>
        /// Convert.ToString turns a DBNull cell into an empty string, so callers can compare
        /// against string.Empty rather than DBNull.
        /// </summary>
        private static List<string> Column(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().Select(xx => Convert.ToString(xx[name])).ToList();
        }

        /// <summary>
        /// The same bQdOrDe flag is passed both when opening the panel and when loading the folder.
        /// </summary>
        private static ReportContainerForm OpenSample(int reportType, bool bQdOrDe)
        {
            ReportContainerForm panel = Ui.OpenPanel(reportType, bQdOrDe);
            panel.UpdateWorkingDirectory(Ui.Sample, bQdOrDe);
            return panel;
        }

        [Fact]
        public void SummaryReportShowsTheChangedQuantities()
        {
            // The KZ1 row below checks afterchange minus beforechange: 1.2 - 1.0 = 0.2, compared
            // to six decimal places.
            ReportContainerForm panel = OpenSample(2, true);

            DataTable shown = Ui.Shown(panel);
            Assert.Equal(new[] { "KL1", "KZ1", "KZ2", "Q1" }, Column(shown, "componentname").OrderBy(xx => xx));
            DataRow kz1 = shown.Rows.Cast<DataRow>().Single(xx => (string)xx["componentname"] == "KZ1");
            Assert.Equal(1.0, (double)kz1["beforechange"], 6);
            Assert.Equal(1.2, (double)kz1["afterchange"], 6);
            Assert.Equal(0.2, (double)kz1["quantitydiff"], 6);
            Assert.StartsWith("Nor_mellalin_inventoryQuantity_S3.rdlx\n工程变更工程量汇总表", Ui.Caption(panel));
            // The panel's adapter builds the same columns when asked for a table again.
            object adapter = typeof(ReportContainerForm).GetField("_adapter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            MethodInfo getDataTable = adapter.GetType().GetMethod("GetDataTable");
            getDataTable.Invoke(adapter, new object[] { new List<IRowData>(), new SettingDlgData() });
            DataTable again = (DataTable)getDataTable.Invoke(adapter, new object[] { new List<IRowData>(), new SettingDlgData() });
            Assert.Equal(shown.Columns.Count, again.Columns.Count);
        }

        [Fact]
        public void ReportTypeComboSwitchesReports()
        {
            ReportContainerForm panel = OpenSample(2, true);
            ToolStripComboBox combo = Ui.Toolbar(panel).Items.OfType<ToolStripComboBox>().Single();
            Assert.Equal(new[] { "清单数量", "清单报价", "定额数量" }, combo.Items.Cast<string>());
            // A bill item with quota items but no calculation items of its own is listed before the others.
            var tree = (MellalinRootTree)typeof(ReportContainerForm).GetField("_bufferedMellalinTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            QdInfo bill = tree._QdDeChapters[0]._QdInfos[0];
            // The quota items are cloned, so the inserted bill does not share DeInfo objects with
            // the bill it copies from. The edit goes into the panel's buffered tree, and the new
            // code 010101001 shows up only after the combo index changes.
            tree._QdDeChapters[0]._QdInfos.Insert(0, new QdInfo { AttrRecRecQd = new CLRBridgeImp.SLBDMAttrRecordRecN { strIndex = "010101001", strName = "平整场地", strUnit = "平方米" },
                DeInfos = bill.DeInfos.Select(xx => (DeInfo)xx.Clone()).ToList() });

            combo.SelectedIndex = 1;
            Assert.StartsWith("Nor_mellalin_tree_S3.rdlx", Ui.Caption(panel));
            Assert.Contains("010101001", Column(Ui.Shown(panel), "inventorynumber"));
            combo.SelectedIndex = 2;
            Assert.StartsWith("Nor_mellalin_QuotaQuantity_S3.rdlx", Ui.Caption(panel));
            Assert.Contains("10立方米", Column(Ui.Shown(panel), "units"));

            ReportContainerForm quotaPanel = OpenSample(2, false);
            combo = Ui.Toolbar(quotaPanel).Items.OfType<ToolStripComboBox>().Single();
            Assert.Equal(new[] { "定额数量" }, combo.Items.Cast<string>());
            Assert.StartsWith("Nor_mellalin_QuotaQuantity_S3.rdlx", Ui.Caption(quotaPanel));
            Assert.Equal(4, Ui.Shown(quotaPanel).Rows.Count);
        }

        [Fact]
        public void TableReportReadsTheTableFile()
        {
            ReportContainerForm panel = OpenSample(4, true);

            // Floor 3's quantitydiff of -3.5 is the row the test names deleted.
            DataTable shown = Ui.Shown(panel);
            Assert.Equal(new[] { "1层", "2层", "3层" }, Column(shown, "floorname").OrderBy(xx => xx));
            DataRow deleted = shown.Rows.Cast<DataRow>().Single(xx => (string)xx["floorname"] == "3层");
            Assert.Equal(-3.5, (double)deleted["quantitydiff"], 6);
            Assert.Contains("工程非图形变更工程量汇总表", Ui.Caption(panel));

            // The modified bill and its modified quota item on the standard floor 1,2.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "bgsl.xml"), File.ReadAllText(Path.Combine(Ui.Sample, "bgsl.xml")).Replace("层=\"1\"", "层=\"1,2\""));
            panel.UpdateWorkingDirectory(dir, true);
            Assert.Equal(new[] { "1,2层", "2层", "3层" }, Column(Ui.Shown(panel), "floorname").OrderBy(xx => xx));
        }

        [Fact]
        public void DrawingReportShowsOnlyTheVisibleFloors()
        {
            // The visible floors are set before the folder is loaded, so the first load is already
            // filtered: floor 2 is absent, and floor 1 contributes two rows.
            ReportContainerForm panel = Ui.OpenPanel(3, true);
            panel.SetVisableFloors(new List<string> { "1", "3" });
            panel.UpdateWorkingDirectory(Ui.Sample, true);

            Assert.Equal(new[] { "1层", "1层", "3层" }, Column(Ui.Shown(panel), "floorname").OrderBy(xx => xx));
            Assert.StartsWith("mellalin_inventoryQuantity.rdlx", Ui.Caption(panel));
        }

        [Fact]
        public void ExpandAndShrinkStepThroughTheLevelTemplates()
        {
            ReportContainerForm panel = OpenSample(2, true);
            ToolStrip toolbar = Ui.Toolbar(panel);
            var templates = new List<string>();
            // Each press records only the template name, which is the caption text before its
            // first line break.
            Action<string> press = name =>
            {
                toolbar.Items[name].PerformClick();
                templates.Add(Ui.Caption(panel).Split('\n')[0]);
            };

            // The recorded order shows Shrink at S3 leaving S3, each Expand moving S3 to S2 to S1
            // to the plain template, a further Expand staying on the plain template, and Shrink
            // going back to S1. The row count stays at 4 throughout.
            press("Shrink");
            press("Expand");
            press("Expand");
            press("Expand");
            press("Expand");
            press("Shrink");

            Assert.Equal(new[] { "Nor_mellalin_inventoryQuantity_S3.rdlx", "Nor_mellalin_inventoryQuantity_S2.rdlx",
                "Nor_mellalin_inventoryQuantity_S1.rdlx", "Nor_mellalin_inventoryQuantity.rdlx",
                "Nor_mellalin_inventoryQuantity.rdlx", "Nor_mellalin_inventoryQuantity_S1.rdlx" }, templates);
            Assert.Equal(4, Ui.Shown(panel).Rows.Count);
        }

        [Fact]
        public void PreviewShowsThePrintTemplateWithTheRows()
        {
            ReportContainerForm panel = OpenSample(2, true);
            MethodInfo showPreview = typeof(ReportContainerForm).GetMethod("ShowPreview", BindingFlags.NonPublic | BindingFlags.Instance);
            string caption = null;
            int rows = -1;
            string title = null;

            // The callback's results are captured in outer variables and asserted after the modal
            // call returns.
            Ui.RunModal<ReportpreviewForm>(() => showPreview.Invoke(panel, null), preview =>
            {
                caption = Ui.Caption(preview.Reportviewer);
                rows = Ui.Shown(preview.Reportviewer).Rows.Count;
                title = preview.Text;
                Assert.NotNull(preview._report);
            });

            Assert.StartsWith("mellalin_inventoryQuantity_print_S3.rdlx", caption);
            Assert.Equal(4, rows);
            Assert.Equal("工程变更工程量汇总表", title);

            // Before any working folder is shown there is nothing to preview.
            showPreview.Invoke(Ui.OpenPanel(2, true), null);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), xx => xx is ReportpreviewForm);
        }

        [Fact]
        public void HighlightTogglesTheHighlightColour()
        {
            ReportContainerForm panel = OpenSample(2, true);
            FieldInfo dataset = typeof(ReportContainerForm).GetField("_ReportDataset", BindingFlags.NonPublic | BindingFlags.Instance);
            // The colour is read from the first row of ParametersTable in the private dataset.
            Func<object> colour = () => ((DataSet)dataset.GetValue(panel)).Tables["ParametersTable"].Rows[0]["HighLightColor"];

            Assert.Equal("Transparent", colour());
            // Each call flips the value between Transparent and #ff0000, so two calls return it to
            // Transparent.
            panel.HighLightQuantityDiff();
            Assert.Equal("#ff0000", colour());
            panel.HighLightQuantityDiff();
            Assert.Equal("Transparent", colour());
        }

        [Fact]
        public void SettingsDialogRefusesBadDigitsAndSavesGoodOnes()
        {
            ReportContainerForm panel = OpenSample(2, true);
            // The dialog writes its settings to this file; it is deleted in finally so saved
            // digits and limits don't carry over into later runs.
            string saved = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "differenceReport", "reportSettings.dat");
            bool stayedOpen = false;
            bool accepted = false;
            try
            {
                Ui.RunModal<ReportSettings>(() => accepted = panel.ShowSettingDlg(), dialog =>
                {
                    TextBox digits = (TextBox)dialog.Controls.Find("textBox_Natural_Unit", true).Single();
                    // A non-numeric digit count must keep the dialog open when OK is clicked.
                    digits.Text = "x";
                    Ui.Click(dialog, "button_DlgOK");
                    stayedOpen = dialog.Visible;
                    digits.Text = "4";
                    ((CheckBox)dialog.Controls.Find("checkBox_HilightExceedings", true).Single()).Checked = true;
                    TextBox limit = (TextBox)dialog.Controls.Find("textBoxExceedAbs", true).Single();
                    // With the exceedings check box on, a negative absolute limit is also refused;
                    // stayedOpen &= makes the final assertion require that both refusals kept the
                    // dialog visible.
                    limit.Text = "-1";
                    Ui.Click(dialog, "button_DlgOK");
                    stayedOpen &= dialog.Visible;
                    // The third OK, with 4 digits and a limit of 1.25, closes the dialog; both
                    // values are then read back with SettingDlgDataIO.Load.
                    limit.Text = "1.25";
                    Ui.Click(dialog, "button_DlgOK");
                });

                Assert.True(stayedOpen);
                Assert.True(accepted);
                Assert.Equal(4, new SettingDlgDataIO().Load().NaturalDigits);
                Assert.Equal(1.25, new SettingDlgDataIO().Load().ExceedingAbs);
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void SpecialUnitDialogKeepsTheUnitsWhenADigitIsRefused()
        {
            var units = new SpecialUnit();
            var dialog = new SpecialUnitDlg { _specUnits = units };
            dialog.Show();
            DataGridView grid = Ui.Find<DataGridView>(dialog);
            grid.Rows[0].Cells[1].Value = "5";
            // Row 0 gets a valid 5 but row 1 gets -1, and the refusal must leave every unit at its
            // prior value, so unit1m stays 3 rather than taking the 5.
            grid.Rows[1].Cells[1].Value = "-1";

            Ui.Click(dialog, "button_DlgOK");
            Assert.True(dialog.Visible);
            Assert.Equal(3, units.unit1m);

            // Zero is accepted as a digit count, so the second OK sets DialogResult to OK and
            // writes both rows: unit1m becomes 5, unit1m2 becomes 0.
            grid.Rows[1].Cells[1].Value = "0";
            Ui.Click(dialog, "button_DlgOK");
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(5, units.unit1m);
            Assert.Equal(0, units.unit1m2);
        }

        [Fact]
        public void ConditionalCountingDropsTheUncheckedFloor()
        {
            ReportContainerForm panel = OpenSample(2, true);

            Ui.RunModal<ConditionalCountingDlg>(() => panel.PopConditionalSettingDlg(), dialog =>
            {
                var floors = (TreeViewSolveDbClickBug)dialog.Controls.Find("treeView_Floors", true).Single();
                TreeNode floor2 = floors.Nodes[0].Nodes.Cast<TreeNode>().Single(xx => xx.Text == "2");
                // Unchecking one child of the root floor node makes the root PartlyChecked. After
                // OK the objects in the node tags record 0 for the unchecked floor and 2 for the
                // partly checked root.
                floors.ToggleNode(floor2);
                Assert.Equal(TriStateTreeView.PartlyChecked, TriStateTreeView.GetState(floors.Nodes[0]));
                Ui.Click(dialog, "button_OK");
                Assert.Equal(0, ((TreeLikedObject)floor2.Tag)._checkStat);
                Assert.Equal(2, ((TreeLikedObject)floors.Nodes[0].Tag)._checkStat);
            });

            // Floor 2's rows disappear from the shown table, and floor 2 is the only unchecked
            // sub-item left in the panel's _filterData.
            Assert.Equal(new[] { "1层", "1层", "3层" }, Column(Ui.Shown(panel), "floorname").OrderBy(xx => xx));
            Assert.Equal("2", panel._filterData._Floors._subItems.Single(xx => !xx._bChecked)._nodeName);
        }

        [Fact]
        public void ConditionalCountingFiltersByCategoryAndItemName()
        {
            ReportContainerForm panel = OpenSample(2, true);
            // The filter is built straight from the panel's buffered tree and applied with
            // UpdateTreeDependent, without opening the dialog.
            CCInitData filter = new MakeCCInit().Make(null, "allcats.xml",
                (MellalinRootTree)typeof(ReportContainerForm).GetField("_bufferedMellalinTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel));
            // Unchecking the 梁 category drops KL1; the name filter keeps the items named 矩形*.
            TreeLikedObject beams = filter._Cats._subItems.SelectMany(xx => xx._subItems).Single(xx => xx._nodeName == "梁");
            foreach (TreeLikedObject small in filter._Cats._subItems.SelectMany(xx => xx._subItems))
            {
                // Every second-level category node is set to checked (1) except the 梁 node, which
                // is set to 0.
                small._checkStat = small == beams ? 0 : 1;
            }
            filter._FilterText = "矩形";

            panel.UpdateTreeDependent(filter);

            // Only KZ1 and KZ2 remain: KL1 drops out with its category and Q1 with the name
            // filter.
            Assert.Equal(new[] { "KZ1", "KZ2" }, Column(Ui.Shown(panel), "componentname").OrderBy(xx => xx));
        }

        [Fact]
        public void SummaryPanelMergesATableReportPanel()
        {
            ReportContainerForm summary = OpenSample(2, true);
            ReportContainerForm table = OpenSample(4, true);

            summary.UnionWithTableCal(table);

            DataTable shown = Ui.Shown(summary);
            // The seven rows are the summary panel's four plus the table panel's three; three of
            // them have an empty comid, which Column also yields for DBNull.
            Assert.Equal(7, shown.Rows.Count);
            Assert.Equal(3, Column(shown, "comid").Count(xx => xx == string.Empty));
        }

        [Fact]
        public void FolderWithNoDataShowsTheEmptyTemplate()
        {
            ReportContainerForm panel = Ui.OpenPanel(2, true);
            string empty = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(empty);

            // An empty folder still loads without error; the caption is then exactly blank.rdlx
            // and no rows are shown.
            panel.UpdateWorkingDirectory(empty, true);

            Assert.Equal("blank.rdlx", Ui.Caption(panel));
            Assert.Equal(0, Ui.Shown(panel).Rows.Count);
        }

        [Fact]
        public void DataGridContainerShowsTheFlatSummaryTable()
        {
            // The table is built from an engine folder through the same chain the panel uses:
            // classic data, tree maker, display-list convertor, adapter.
            string dir = EngineData.WriteFolder(EngineData.Summary("1", 1.2, 1.0));
            var calData = new ClassicCalData { IsQdOrDe = true };
            calData.LoadClassicCalDataBase(Path.Combine(dir, "diff.mdb"));
            MellalinRootTree tree = DataProviderFac.CreateMaker(calData).GetReportTreeModel();
            var convertor = new MELLALINTreeToDisplayListConvertor { Before = calData.PrevRecs, Current = calData.CurrentRecs };
            DataTable table = new MELLALINUiDataAdapter().GetDataTable(convertor.GetPresentationResult(tree), new SettingDlgData());

            ReportContainerForm panel = Ui.OpenPanel(2, true);
            var container = new DataGridContainer();
            container.Create(panel);
            container.BindDataSource(table);

            DataGridView view = container.ReportView;
            Assert.Equal(new[] { "序号", "项目编码", "项目名称", "项目特征", "计量单位", "工程量差", "变更前", "变更后", "备注" },
                view.Columns.Cast<DataGridViewColumn>().Select(xx => xx.Name));
            // Row 0 is a chapter row: its name sits in the code column and its 工程量差 is DBNull.
            Assert.Equal("混凝土及钢筋混凝土工程", table.Rows[0]["项目编码"]);
            DataRow bill = table.Rows[1];
            Assert.Equal(new object[] { "1", "010502001", "矩形柱", "C30", "立方米" }, bill.ItemArray.Take(5));
            // The bill row stores its values as text with two decimals: 0.20 = 1.20 - 1.00. The
            // quota row at index 2 uses three decimals: 0.020 = 0.120 - 0.100.
            Assert.Equal(new object[] { "0.20", "1.00", "1.20" }, bill.ItemArray.Skip(5).Take(3));
            Assert.Equal(DBNull.Value, table.Rows[0]["工程量差"]);
            Assert.Equal(new object[] { "5-12", "0.020", "0.100", "0.120" },
                new[] { "项目编码", "工程量差", "变更前", "变更后" }.Select(xx => table.Rows[2][xx]));

            // Binding a one-column table replaces the grid's columns rather than adding to them,
            // so only one column remains.
            var narrow = new DataTable();
            narrow.Columns.Add("序号");
            container.BindDataSource(narrow);
            Assert.Single(view.Columns.Cast<DataGridViewColumn>());
        }

        [Fact]
        public void QuantityInAChineseUnitIsConvertedThroughTheIni()
        {
            var convert = new TableQuantUnitConvert();
            // Init is called before any Convert call.
            convert.Init();

            // Tolerances differ per call: 0 decimal places for the large 10立方米 result, 9 for 米,
            // and 个 returns 7 unchanged.
            Assert.Equal(2.5e10, convert.Convert("10立方米", 2.5), 0);
            Assert.Equal(3000, convert.Convert("米", 3), 9);
            Assert.Equal(7, convert.Convert("个", 7));
        }
    }
}
