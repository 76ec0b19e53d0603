/*
 * Loads calculation results for a working directory, builds a buffered MellalinRootTree from them,
 * filters it by visible floors or a condition filter, and binds the resulting data set to the
 * embedded ActiveReports viewer through an IReportContainer. The Load event must run before
 * anything is displayed, because it loads the shared report settings and creates _reportContainer.
 * UpdateWorkingDirectory fills _calResultData and _bufferedMellalinTree. UpdateDisplay then
 * chooses a filter path by report type and passes the result to ShowMELLALIN, which chooses an
 * adapter from the combo box selection and the expand level. Toolbar buttons change the expand
 * level or open a preview, while the combo box and the condition dialog reset the filter or level
 * and redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;

using System.Data;
using System.IO;
using PresentationDatas;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

namespace BraroVel
{
    public partial class ReportContainerForm : UserControl
    {
        /// <summary>
        /// Holds the path set by UpdateWorkingDirectory; the database and XML paths that get loaded
        /// are derived from it.
        /// </summary>
        private DirectoryMgr _workingDirectory = new DirectoryMgr();
        /// <summary>
        /// Replaced on every UpdateWorkingDirectory. Its PrevRecs and CurrentRecs are handed to the
        /// convertor so that rows can be compared between rounds. It is assigned before
        /// _bufferedMellalinTree in both loading paths, so it is set whenever the tree is non-null.
        /// </summary>
        private ClassicCalData _calResultData;
        /// <summary>
        /// Static, so every instance shares one settings object. Each instance's Load event reloads
        /// it, ShowSettingDlg passes this same object to the dialog, and adapters and
        /// HillightJudger read it.
        /// </summary>
        private static SettingDlgData _reportSettingData;
        /// <summary>
        /// Assigned only in ReportContainerForm_Load, so every display call depends on that event
        /// having run first.
        /// </summary>
        private IReportContainer _reportContainer;
        /// <summary>
        /// The unfiltered tree that every filter starts from. Null means nothing is loaded, and
        /// UpdateDisplay, UnionWithTableCal and PopConditionalSettingDlg then return without
        /// drawing.
        /// </summary>
        private MellalinRootTree _bufferedMellalinTree;
        /// <summary>
        /// Used only for the CalBook type; while it is empty, CalBook draws nothing.
        /// </summary>
        private List<string> _currFloors;
        /// <summary>
        /// Condition filter that UpdateDisplay applies. It is cleared on a report type switch and
        /// on a directory change, and replaced by the condition dialog.
        /// </summary>
        public CCInitData _filterData { get; set; }
        /// <summary>
        /// Last built data set: the report table plus ParametersTable. Expand, shrink and preview
        /// reuse it without rebuilding.
        /// </summary>
        private DataSet _ReportDataset;

        /// <summary>
        /// Adapter from the most recent ShowMELLALIN; it stays null until the first display, which
        /// is why ShowPreview checks it.
        /// </summary>
        private MELLALINReportDataAdapter _adapter;

        /// <summary>
        /// In QD/DE projects, SelectedIndex maps directly onto the ReportSwitchType values 0 to 2.
        /// </summary>
        ToolStripComboBox _toolCombox;
        private EReportType _eReportType = EReportType.NotSet;
        /// <summary>
        /// With _CurrExpandLevel, gives the range 0 to 3 that is passed to each adapter's
        /// constructor.
        /// </summary>
        private int _MaxExpandLevel = 3;
        private int _CurrExpandLevel = 0;
        /// <summary>
        /// Read only when ParametersTable is built, where it chooses the HighLightColor value.
        /// </summary>
        private bool _HighLightQuantityDiff = false;
        /// <summary>
        /// True lists all three report types in the combo box; false lists only the last one and
        /// forces DeNumber.
        /// </summary>
        private bool _bQdOrDeProject = true;
        /// <summary>
        /// Set false during expand and shrink so that ShowMELLALIN keeps _ReportDataset instead of
        /// rebuilding it.
        /// </summary>
        private bool _ToRefreshReportData = true;
        /// <summary>
        /// Index order matches the ReportSwitchType values, so entry i in a QD/DE project selects
        /// type i.
        /// </summary>
        private string[] _ReportTypeName = new string[]{"清单数量","清单报价","定额数量"};
        /// <summary>
        /// The toolbar is not customised here; SetQdOrDeProject does that once the viewer exists.
        /// </summary>
        public ReportContainerForm()
        {
            _currFloors = new List<string>();
            _bQdOrDeProject = true;
            _filterData = new CCInitData();
            SetWinformStyle();
            InitializeComponent();
        }
        /// <summary>
        /// Builds _toolCombox as well, which ReportEventAction and UpdateWorkingDirectory
        /// dereference, so this must be called before them.
        /// </summary>
        public void SetQdOrDeProject(bool bQdOrDe)
        {
            _bQdOrDeProject = bQdOrDe;
            CustomizeToolBar();
        }
        /// <summary>
        /// Redraws with the refresh flag set, so the data set and the parameters row are rebuilt
        /// with the toggled colour.
        /// </summary>
        public void HighLightQuantityDiff()
        {
            _HighLightQuantityDiff = !_HighLightQuantityDiff;
            ReportEventAction();
        }
        public bool IsHighLightQuantityDiff()
        {
            return _HighLightQuantityDiff;
        }
        /// <summary>
        /// Order matters because every step uses indexes. The preview swap at index 2 acts on the
        /// viewer's own layout, then index 0 is removed, and each later insert at 0 pushes the
        /// earlier ones right. The toolbar ends up as combo, expand, shrink, followed by the rest.
        /// </summary>
        private void CustomizeToolBar()
        {
            InitPrintpreviewButton();
            RemoveToolbarItem();
            InitShrinkToolButton(0);
            InitExpandToolButton(0);
            InitReportTypeCombox(0);
        }
        private void RemoveToolbarItem()
        {
            viewer1.Toolbar.ToolStrip.Items.RemoveAt(0);
        }
        /// <summary>
        /// The handler is attached after SelectedIndex is set to 0, so the initial selection does
        /// not trigger a redraw. In a non-QD project the single item sits at index 0, and
        /// ReportEventAction maps that to DeNumber rather than QdNumber.
        /// </summary>
        private void InitReportTypeCombox(int Pos)
        {
            _toolCombox = new ToolStripComboBox();
            _toolCombox.DropDownStyle = ComboBoxStyle.DropDownList;

            _toolCombox.Name = "";
            _toolCombox.Enabled = true;
            _toolCombox.ToolTipText = "";
            if (this._bQdOrDeProject)
            {
                _toolCombox.Items.Add(_ReportTypeName[0]);
                _toolCombox.Items.Add(_ReportTypeName[1]);
                _toolCombox.Items.Add(_ReportTypeName[2]);
            }
            else
            {
                _toolCombox.Items.Add(_ReportTypeName[2]);
            }
            _toolCombox.SelectedIndex = 0;
            this.viewer1.Toolbar.ToolStrip.Items.Insert(Pos, _toolCombox);
            _toolCombox.SelectedIndexChanged += new EventHandler(combox_selectchanged);
        }

        /// <summary>
        /// Clicking raises _CurrExpandLevel by one, up to _MaxExpandLevel.
        /// </summary>
        private void InitShrinkToolButton(int pos)
        {
            ToolStripButton toolBtnShrink = new ToolStripButton();
            toolBtnShrink.ImageScaling = ToolStripItemImageScaling.None;
            toolBtnShrink.Name = "Shrink";
            toolBtnShrink.Enabled = true;
            toolBtnShrink.ToolTipText = Properties.Resources.ShrinkToolTipText;
            toolBtnShrink.Image = Properties.Resources.Shrink;
            viewer1.Toolbar.ToolStrip.Items.Insert(pos, toolBtnShrink);
            toolBtnShrink.Click += ShrinkButton_Click;
        }
        /// <summary>
        /// Clicking lowers _CurrExpandLevel by one, down to 0.
        /// </summary>
        private void InitExpandToolButton(int pos)
        {
            ToolStripButton toolBtnExpand = new ToolStripButton();
            toolBtnExpand.ImageScaling = ToolStripItemImageScaling.None;
            toolBtnExpand.Name = "Expand";
            toolBtnExpand.Enabled = true;
            toolBtnExpand.ToolTipText = Properties.Resources.ExpandToolTipText;
            toolBtnExpand.Image = Properties.Resources.Expand;
            viewer1.Toolbar.ToolStrip.Items.Insert(pos, toolBtnExpand);
            toolBtnExpand.Click += ExpondButton_Click;
        }
        /// <summary>
        /// Replaces the viewer's own item at index 2 with a preview button in the same position.
        /// </summary>
        private void InitPrintpreviewButton()
        {
            int pos = 2;
            viewer1.Toolbar.ToolStrip.Items.RemoveAt(pos);
            ToolStripButton toolBtnPreview = new ToolStripButton();
            toolBtnPreview.ImageScaling = ToolStripItemImageScaling.None;
            toolBtnPreview.Name = "Preview";
            toolBtnPreview.Enabled = true;
            toolBtnPreview.ToolTipText = Properties.Resources.PreviewToolTipText;
            toolBtnPreview.Image = Properties.Resources.Preview;
            viewer1.Toolbar.ToolStrip.Items.Insert(pos, toolBtnPreview);
            toolBtnPreview.Click += PreviewButton_Click;
        }
        /// <summary>
        /// Builds a second container on the preview form's viewer with the preview template, and
        /// binds it to the same _ReportDataset the panel shows. Owner stays null when the parent is
        /// not a Form. Before any report has been shown there is nothing to preview.
        /// </summary>
        private void ShowPreview()
        {
            if (_adapter == null)
            {
                return;
            }
            ReportpreviewForm previewform = new ReportpreviewForm();
            previewform.Owner = this.Parent as Form;
            ARContainerBase reportContainer = new ARContainerBase();
            reportContainer.ArReportViewer = previewform.Reportviewer;
            reportContainer.SetDataTableName(_adapter.ReportTypeName);
            reportContainer.SetReportTemplateFile(_adapter.TemplateFile(true));
            reportContainer.BindDataSource(this._ReportDataset);
            // The preview form takes the new container's report definition and the same title used
            // in ParametersTable.
            previewform._report = reportContainer._def;
            previewform._strTableName = GetReportTitle();
            previewform.ShowDialog();
            previewform.Dispose();
        }
        private delegate void ShowTask();
        private void PreviewButton_Click(object sender, EventArgs e)
        {

            // Invoke on the current thread's dispatcher runs ShowPreview synchronously, and
            // ShowDialog blocks until the preview closes.
            Dispatcher.CurrentDispatcher.Invoke(new ShowTask(ShowPreview));
        }
        /// <summary>
        /// Expand moves the level down toward 0 and Shrink moves it up toward _MaxExpandLevel.
        /// Refresh is disabled around the call, so ShowMELLALIN reuses the existing _ReportDataset. Only
        /// the adapter, built with the new level, and its template are reapplied.
        /// </summary>
        private void ExpondButton_Click(object sender, EventArgs e)
        {
            BeginDisableDataRefresh();
            // At level 0 nothing is redrawn, but the refresh flag is still restored below.
            if (_CurrExpandLevel > 0)
            {
                _CurrExpandLevel--;
                ReportEventAction();
            }
            EndDisableDataRefresh();
        }
        /// <summary>
        /// Same pattern as ExpondButton_Click. At level 3 further clicks change nothing.
        /// </summary>
        private void ShrinkButton_Click(object sender, EventArgs e)
        {
            BeginDisableDataRefresh();
            if (_CurrExpandLevel < _MaxExpandLevel)
            {
                _CurrExpandLevel++;
                ReportEventAction();
            }
            EndDisableDataRefresh();
        }
        private void BeginDisableDataRefresh()
        {
            this._ToRefreshReportData = false;
        }
        private void EndDisableDataRefresh()
        {
            this._ToRefreshReportData = true;
        }
        /// <summary>
        /// Values 0 to 2 match the combo indexes. ReportEventAction's range check never produces
        /// RST_NONE (3), but GetPresenttionResult and GetDataAdapter still handle it.
        /// </summary>
        enum ReportSwitchType : int
        {
            QdNumber = 0,
            QdPrice = 1,
            DeNumber = 2,
            RST_NONE
        };
        /// <summary>
        /// Defaults to QdNumber (0) until ReportEventAction or UpdateWorkingDirectory sets it from
        /// the combo box.
        /// </summary>
        private ReportSwitchType _CurrReporttype;
        /// <summary>
        /// A report type switch drops the condition filter and resets the level. The refresh flag
        /// is true here, so the data set is rebuilt.
        /// </summary>
        private void combox_selectchanged(object sender, EventArgs e)
        {
            _filterData.Clear();
            SetInitLevel();
            ReportEventAction();
        }
        /// <summary>
        /// Summary starts at the maximum level 3, while CalBook and every other type start at 0.
        /// </summary>
        private void SetInitLevel()
        {
            if (EReportType.CalBook == _eReportType)
            {
                _CurrExpandLevel = 0;
            }
            else if (EReportType.Sumary == _eReportType)
            {
                _CurrExpandLevel = 3;
            }
            else
            {
                _CurrExpandLevel = 0;
            }
        }
        /// <summary>
        /// Returns without drawing when the selection is outside 0 to 2 (for example -1), or when
        /// CalBook has no floors.
        /// </summary>
        private void ReportEventAction()
        {
            if (this._toolCombox.SelectedIndex < 0 || _toolCombox.SelectedIndex > 2)
                return;
            if (EReportType.CalBook == _eReportType && !_currFloors.Any())
                return;
            // For example, in a QD/DE project index 1 gives QdPrice, while a DE-only project
            // always gives DeNumber.
            this._CurrReporttype = (this._bQdOrDeProject? ((ReportSwitchType)_toolCombox.SelectedIndex): ReportSwitchType.DeNumber);
            this.SetVisableFloors(this._currFloors);
            this.UpdateDisplay();
        }
        /// <summary>
        /// Places both the control and the viewer at the origin and gives each the size cx by cy.
        /// </summary>
        public void SetSizeFromOutSide(int cx,int cy)
        {
            this.Location = new System.Drawing.Point(0, 0);
            this.Size = new System.Drawing.Size(cx, cy);
            viewer1.Location = new System.Drawing.Point(0, 0);
            viewer1.Size = new System.Drawing.Size(cx, cy);
        }
        /// <summary>
        /// Filters with ccData but does not store it in _filterData, so a later UpdateDisplay goes
        /// back to _filterData. The report type used is the current one.
        /// </summary>
        public void UpdateTreeDependent(CCInitData ccData)
        {
            var filterDataPro = new FilterByConditialCounting();
            SetInitLevel();
            var mellalin = filterDataPro.FilterByNameFloorCats(this._bufferedMellalinTree, ccData);
            ShowMELLALIN(mellalin, this._CurrReporttype);
        }
        public void UpdateTreeIndependent()
        {
            this.UpdateDisplay();
        }
        /// <summary>
        /// Ignored unless the type is CalBook. The list is stored by reference, not copied.
        /// </summary>
        public void SetVisableFloors(List<string> visibleFlrs)
        {
            if (this._eReportType == EReportType.CalBook)
            {
                this._currFloors = visibleFlrs;
            }
        }
        /// <summary>
        /// Restores floors on the shared result data before any filtering. CalBook filters by
        /// floors, then applies the condition filter in place on that result, then removes empty
        /// nodes. Other types filter by name, floor and category in one call.
        /// </summary>
        public void UpdateDisplay()
        {
            if (this._bufferedMellalinTree == null) return;
            _calResultData.RestoreFloors();
            if (this._eReportType == EReportType.CalBook)
            {
                if (this._currFloors.Any())
                {
                    var fltresult = new FilterByConditialCounting();
                    var mellalinResult = fltresult.FilterFloors(this._bufferedMellalinTree, this._currFloors);
                    if (_filterData != null)
                    {
                        fltresult.FilterByNameCatsNoneCopy(mellalinResult, _filterData);
                    }
                    mellalinResult.RemoveEmptyNodesForMELLALIN();
                    ShowMELLALIN(mellalinResult, this._CurrReporttype);
                }
            }
            else
            {
                if (_filterData != null)
                {
                    var filterDataPro = new FilterByConditialCounting();
                    var mellalinResult = filterDataPro.FilterByNameFloorCats(this._bufferedMellalinTree, _filterData);
                    ShowMELLALIN(mellalinResult, this._CurrReporttype);
                }
                else
                {
                    // Without a filter, a clone is passed rather than _bufferedMellalinTree itself.
                    ShowMELLALIN((this._bufferedMellalinTree.Clone() as MellalinRootTree), this._CurrReporttype);
                }
            }
        }
        /// <summary>
        /// ConvertReportType maps between the integer code and EReportType, and GetIntType applies
        /// the reverse mapping.
        /// </summary>
        public void SetIntType(int iType)
        {
            _eReportType = ConvertReportType.Convert(iType);
        }
        public int GetIntType()
        {
            return ConvertReportType.Convert(_eReportType);
        }
        private void KillCad()
        {
        }
        /// <summary>
        /// Non-TableCal types load the database, and a missing result shows the empty template.
        /// TableCal builds its tree from the XML file instead. Each successful path then clears the
        /// filter, reads the type from the combo box, resets the level and redraws.
        /// </summary>
        public void UpdateWorkingDirectory(string newDir, bool bQdOrDe)
        {
            KillCad();
            this._bQdOrDeProject = bQdOrDe;
            _workingDirectory.WorkingPath = newDir;
            _bufferedMellalinTree = null;
            if (EReportType.TableCal != _eReportType)
            {
                // Passed as null, so the loaded result data's preAnaFlrs is null.
                List<List<int>> preAnaFlrs = null;
                LoadCalResult(_workingDirectory.GetDiffDbPath(), preAnaFlrs);
                // LoadCalResult always creates a ClassicCalData, so a missing database file shows
                // up here as null ResultData.
                if (_calResultData == null || _calResultData.ResultData == null)
                {
                    ShowMELLALINNothing(_CurrReporttype);
                    return;
                }
                if (EReportType.Sumary == _eReportType)
                {
                    // Only the Summary type asks for floors to be rematched.
                    _calResultData.NeedRematchFloors = true;
                }
            }
            if (_eReportType == EReportType.TableCal)
            {
                // For TableCal, QdPriceData builds the tree from the XML path, and the result data
                // is created fresh rather than loaded.
                var classicFloors = new QdPriceData();
                classicFloors._IsQdOrDeProject = bQdOrDe;
                _calResultData = new ClassicCalData();
                _calResultData.NeedRematchFloors = true;
                _bufferedMellalinTree = null;
                _bufferedMellalinTree = classicFloors.CreateMemoryTree(_workingDirectory.GetDiffXmlPath()) as MellalinRootTree;
                if (_bufferedMellalinTree != null)
                {
                    // Copies the record field of each current and previous item into the result
                    // data's sets, so the convertor can compare the two rounds.
                    _calResultData.CurrentRecs.UnionWith
                        (from xx in classicFloors._CurrentSet select xx._oneRec);
                    _calResultData.PrevRecs.UnionWith
                        (from xx in classicFloors._PreviousSet select xx._oneRec);

                    // The tree keeps a reference to the result data, and the differing standard
                    // floors are analysed from the table floors and then applied to the tree.
                    _bufferedMellalinTree._ClassicDataRef = _calResultData;
                    _calResultData.DiffStdFloor = new AnalyseDiffFloors();
                    _calResultData.DiffStdFloor.Analyse(classicFloors._tableFloors);
                    _calResultData.GetDiffStdFloors(_bufferedMellalinTree);

                }
                else
                {
                    ShowMELLALINNothing(_CurrReporttype);
                    return;
                }
            }
            else
            {
                // The provider factory builds the tree from the loaded results, and
                // MakeResult2Chapter is then applied using the same data.
                var pro = DataProviderFac.CreateMaker(_calResultData);
                _bufferedMellalinTree = pro.GetReportTreeModel();          
                _bufferedMellalinTree.MakeResult2Chapter(_calResultData);
            }
            // Cleared after loading, so a filter chosen for the previous directory is not applied
            // to the new data.
            _filterData.Clear();
            if (_bufferedMellalinTree != null)
            {
                // Same type mapping as ReportEventAction, done here without that method's guards.
                this._CurrReporttype = (this._bQdOrDeProject ? ((ReportSwitchType)_toolCombox.SelectedIndex) : ReportSwitchType.DeNumber);
                this.SetVisableFloors(this._currFloors);
                SetInitLevel();
                this.UpdateDisplay();
            }
            else
            {
                ShowMELLALINNothing(_CurrReporttype);
                return;
            }
        }
        /// <summary>
        /// Runs only for Summary, and only when both trees are loaded. Floors are restored on both
        /// result sets, then otherForm's tree and record sets are merged into this one and the
        /// differing standard floors are recomputed on the merged tree before redrawing.
        /// </summary>
        public void UnionWithTableCal(ReportContainerForm otherForm)
        {
            if (_eReportType != EReportType.Sumary 
                || _bufferedMellalinTree == null || otherForm._bufferedMellalinTree == null)
            {
                return;
            }
            _calResultData.RestoreFloors();
            otherForm._calResultData.RestoreFloors();
            _bufferedMellalinTree.TreeUnion(otherForm._bufferedMellalinTree);
            _calResultData.PrevRecs.UnionWith(otherForm._calResultData.PrevRecs);
            _calResultData.CurrentRecs.UnionWith(otherForm._calResultData.CurrentRecs);
            _calResultData.GetDiffStdFloors(_bufferedMellalinTree);
            SetInitLevel();
            UpdateDisplay();
        }

        /// <summary>
        /// Stretches the viewer to the control's current size once it loads.
        /// </summary>
        private void viewer1_Load(object sender, EventArgs e)
        {
            if (sender is GrapeCity.ActiveReports.Viewer.Win.Viewer)
            {
                GrapeCity.ActiveReports.Viewer.Win.Viewer viewer = this.viewer1;
                viewer.Location = new System.Drawing.Point(0, 0);
                viewer.Size = this.Size;
            }  
        }

        /// <summary>
        /// Always replaces _calResultData, even when dbPath does not exist; in that case nothing is
        /// loaded into it.
        /// </summary>
        private void LoadCalResult(string dbPath,List<List<int>> preAnaFlrs)
        {
            _calResultData = new ClassicCalData();
            _calResultData.preAnaFlrs = preAnaFlrs;
            if (File.Exists(dbPath))
            {
                _calResultData.IsQdOrDe = this._bQdOrDeProject;
                _calResultData.LoadClassicCalDataBase(dbPath);
            }
        }

        /// <summary>
        /// Binds the plain UI table directly, without a data set or parameters table, and passes
        /// the shared settings to an ARContianer container.
        /// </summary>
        private void ShowMELLALIN(MellalinRootTree mellalinTree)
        {
            var cvt = new MELLALINTreeToDisplayListConvertor();
            cvt.Before = _calResultData.PrevRecs;  //将上轮计算结果传递给调价表格，以标记比较。
            cvt.Current = _calResultData.CurrentRecs;
            var res = cvt.GetPresentationResult(mellalinTree);
            var previewTable = new MELLALINUiDataAdapter();
            var displaydt = previewTable.GetDataTable(res,_reportSettingData);
            if (this._reportContainer is ARContianer)
            {
                var ar_container = this._reportContainer as ARContianer;
                ar_container.ReportSettings = _reportSettingData;
            }
            Thread.Sleep(200);
            this._reportContainer.BindDataSource(displaydt);
            Thread.Sleep(200);
        }

        /// <summary>
        /// The adapter is rebuilt on every call, so a changed expand level always picks a new
        /// template. The data is rebuilt only when _ToRefreshReportData is true; otherwise the
        /// previous _ReportDataset and table name are reused.
        /// </summary>
        private void ShowMELLALIN(MellalinRootTree mellalinTree, ReportSwitchType rsType)
        {
            _adapter = this.GetDataAdapter(rsType);
            if (this._ToRefreshReportData)
            {
                var cvt = new MELLALINTreeToDisplayListConvertor();
                cvt.Before = _calResultData.PrevRecs;  //将上轮计算结果传递给调价表格，以标记比较。
                cvt.Current = _calResultData.CurrentRecs;
                var presentationResult = this.GetPresenttionResult(cvt, mellalinTree, rsType);
                // A null tree or an unmatched type returns before the template is set, so the view
                // does not change, even though _adapter has already been replaced.
                if (presentationResult == null) return;
                var tbl = _adapter.GetDataTable(presentationResult, _reportSettingData);
                // The data set holds the report table, named by the adapter's ReportTypeName, and
                // a single-row ParametersTable.
                this._ReportDataset = new DataSet();
                tbl.TableName = _adapter.ReportTypeName;
                this._ReportDataset.Tables.Add(tbl);
                var tblParams = GetParametersData();
                this._ReportDataset.Tables.Add(tblParams);
                this._reportContainer.SetDataTableName(_adapter.ReportTypeName);
            }
            this._reportContainer.SetReportTemplateFile(_adapter.TemplateFile());
            this._reportContainer.BindDataSource(this._ReportDataset);
        }

        private void ShowMELLALINNothing(ReportSwitchType rsType)
        {
            // Shows the adapter's empty template with an empty data source.
            this._reportContainer.SetReportTemplateFile(MELLALINReportDataAdapter.EmptyTemplateFile());
            this._reportContainer.BindEmptyDataSource();
        }

        /// <summary>
        /// Builds one row of seven string columns whose values are added in the same order as the
        /// columns. Only HighLightColor depends on the highlight toggle; the rest come from the
        /// shared settings.
        /// </summary>
        private DataTable GetParametersData()
        {
            DataTable deaitabl = new DataTable();
            deaitabl.TableName = "ParametersTable";
            deaitabl.Columns.Add("ReportTitle", System.Type.GetType("System.String"));
            deaitabl.Columns.Add("ConditionZero", System.Type.GetType("System.String"));
            deaitabl.Columns.Add("ConditionAbs", System.Type.GetType("System.String"));
            deaitabl.Columns.Add("ConditionPer", System.Type.GetType("System.String"));
            deaitabl.Columns.Add("HighLightColor", System.Type.GetType("System.String"));
            deaitabl.Columns.Add("ParamAbs", System.Type.GetType("System.String"));
            deaitabl.Columns.Add("ParamPer", System.Type.GetType("System.String"));

            HillightJudger jg = new HillightJudger();
            jg.ReportSettings = _reportSettingData;
            List<string> inputitems = new List<string>();
            inputitems.Add(GetReportTitle());
            inputitems.Add(jg.ConditionZero());
            inputitems.Add(jg.ConditionAbs());
            inputitems.Add(jg.ConditionPer());
            inputitems.Add(jg.HighLightColor(_HighLightQuantityDiff));
            inputitems.Add(jg.ParamAbs());
            inputitems.Add(jg.ParamPer());
            deaitabl.Rows.Add(inputitems.ToArray());
            return deaitabl;
        }
        /// <summary>
        /// Summary and CalBook each have their own title, and every other type, including TableCal,
        /// gets the third.
        /// </summary>
        private string GetReportTitle()
        {
            if (_eReportType == EReportType.Sumary)
            {
                return "工程变更工程量汇总表";
            }
            if (_eReportType == EReportType.CalBook)
            {
                return "工程图形变更工程量汇总表";
            }
            return "工程非图形变更工程量汇总表";
        }
        /// <summary>
        /// Sets _clsCal before choosing the convertor method by type. Returns null for a null tree
        /// or RST_NONE.
        /// </summary>
        private List<IRowData> GetPresenttionResult(MELLALINTreeToDisplayListConvertor treeDataPro, MellalinRootTree mellalinTree, ReportSwitchType rsType)
        {
            if (mellalinTree == null)
            {
                return null;
            }
            treeDataPro._clsCal = _calResultData;
            if (ReportSwitchType.QdNumber == rsType)
            {
                return treeDataPro.GetDataForQdNumber(mellalinTree, _reportSettingData);

            }
            if (ReportSwitchType.QdPrice == rsType)
            {
                return treeDataPro.GetDataForQdPrice(mellalinTree, _reportSettingData);
            }
            if (ReportSwitchType.DeNumber == rsType)
            {
                
                return treeDataPro.GetDataForDeNumber(mellalinTree, _reportSettingData);
            }
            return null;
        }
        /// <summary>
        /// Any type other than QdNumber or QdPrice, including RST_NONE, gets the quota adapter. The
        /// second argument is true only for CalBook.
        /// </summary>
        private MELLALINReportDataAdapter GetDataAdapter(ReportSwitchType rsType)
        {
            if (ReportSwitchType.QdNumber == rsType)
            {
                return new MELLALINInventoryDataAdapter(_CurrExpandLevel, NeedToSearchReport());
            }
            if (ReportSwitchType.QdPrice == rsType)
            {
                return new MELLALINPriceDataAdapter(_CurrExpandLevel, NeedToSearchReport());
            }
            return new MELLALINQuotaDataAdapter(_CurrExpandLevel, NeedToSearchReport());
        }
        private Boolean NeedToSearchReport()
        {
            return _eReportType == EReportType.CalBook;
        }
        /// <summary>
        /// Returns true only on OK and does not redraw, so the caller must refresh the display
        /// itself.
        /// </summary>
        public bool ShowSettingDlg()
        {
            var setDg = new ReportSettings();
            setDg._settingDlgData = ReportContainerForm._reportSettingData;
            var dgResult = setDg.ShowDialog();
            setDg.Dispose();
            return dgResult == DialogResult.OK;
        }
        /// <summary>
        /// The dialog is seeded from the current results and the buffered tree, with floors sorted
        /// before it is shown. On OK it replaces _filterData, resets the expand level and returns
        /// true with the new filter.
        /// </summary>
        public KeyValuePair<bool, CCInitData> PopConditionalSettingDlg()
        {
            // Returned unchanged (false, null) when nothing is loaded or the dialog is cancelled.
            KeyValuePair<bool, CCInitData> res = new KeyValuePair<bool, CCInitData>(false, null);
            if (_bufferedMellalinTree == null)
            {
                return res;
            }
            var conditionDlg = new ConditionalCountingDlg();
            var makeProbe = new MakeCCInit();
            conditionDlg._initData = makeProbe.Make(_calResultData, "allcats.xml",_bufferedMellalinTree);
            conditionDlg._initData.SortFloors();
            if (conditionDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (this._bufferedMellalinTree == null)
                {
                    var treeDataPro = DataProviderFac.CreateMaker(_calResultData);
                    this._bufferedMellalinTree = treeDataPro.GetReportTreeModel();
                }
                var filterData = new FilterByConditialCounting();
                SetInitLevel();
                _filterData = conditionDlg._initData;
                this.UpdateDisplay();
                res = new KeyValuePair<bool, CCInitData>(true, _filterData);
            }
            conditionDlg.Dispose();
            return res;
        }
        /// <summary>
        /// Turns on double buffering and user painting for the control.
        /// </summary>
        private void SetWinformStyle()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        #region
        /// <summary>
        /// Must run before any display call. It loads the settings into the static field and binds
        /// a new container to viewer1.
        /// </summary>
        private void ReportContainerForm_Load(object sender, EventArgs e)
        {
            SettingDlgDataIO settingDataIO = new SettingDlgDataIO();
            ReportContainerForm._reportSettingData = settingDataIO.Load();
            ARContainerBase reportContainer = new ARContainerBase();
            reportContainer.ArReportViewer = this.viewer1;
            this._reportContainer = reportContainer;
        }
        #endregion
    }
}
