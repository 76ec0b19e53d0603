/*
 * Checks how an engine working folder becomes report data. EngineData writes a diff.mdb file into
 * a new temporary folder for each test. ClassicCalData loads it, with IsQdOrDe set beforehand, and
 * DataProviderFac or RegroupMELLALINTree turn it into the report tree. The last two tests run
 * EvalExpre on expressions that use named values instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CLRBridgeImp;
using PresentationDatas;
using Xunit;

namespace Tests
{
    public class BridgeTests
    {
        /// <summary>
        /// IsQdOrDe must be set before LoadClassicCalDataBase, because the flag decides which
        /// summary of the file the load reads, as the tests at the end of this class show.
        /// </summary>
        private static ClassicCalData Load(string dir, bool bQdOrDe)
        {
            var calData = new ClassicCalData { IsQdOrDe = bQdOrDe };
            calData.LoadClassicCalDataBase(Path.Combine(dir, "diff.mdb"));
            return calData;
        }

        [Fact]
        public void SummaryDataGivesChaptersAndItemsWithCurrentAndPreviousApart()
        {
            // With current 1.2 and previous 1.0 on floor "1", each bill and quota item gets two
            // records, which CurrentRecs and PrevRecs are expected to tell apart.
            string dir = EngineData.WriteFolder(EngineData.Summary("1", 1.2, 1.0));
            ClassicCalData calData = Load(dir, true);

            MellalinRootTree tree = DataProviderFac.CreateMaker(calData).GetReportTreeModel();

            QdDeChapterInfo chapter = tree._QdDeChapters.Single();
            Assert.Equal("混凝土及钢筋混凝土工程", chapter._QdDeChapter.m_wcsName);
            QdInfo bill = chapter._QdInfos.Single();
            Assert.Equal("010502001", bill.AttrRecRecQd.strIndex);
            Assert.Equal("5-12", bill.DeInfos.Single().AttrRecRecDe.strIndex);
            // 立方米 is read in the engine's unit, m3 being 1e9.
            Assert.Equal(1.2e9, bill.QdCalItems.Single(calData.CurrentRecs.Contains).ciResultRecIndex.m_dMasterResult, 1);
            Assert.Equal(1.0e9, bill.QdCalItems.Single(calData.PrevRecs.Contains).ciResultRecIndex.m_dMasterResult, 1);
        }

        [Fact]
        public void CombinedFloorIsSplitIntoItsFloors()
        {
            // The floor "3,5" with no previous quantity stands for floors 3 to 5, so one bill and
            // one quota record on each of three floors gives the six current records checked
            // below.
            string dir = EngineData.WriteFolder(EngineData.Summary("3,5", 1.0, null));
            ClassicCalData calData = Load(dir, true);

            Assert.Equal(new[] { "3", "4", "5" }, calData.ResultData.sFloorRecAry.Select(xx => xx.strQualityFloor).OrderBy(xx => xx));
            Assert.All(calData.ResultData.sFloorRecAry, xx => Assert.Equal("3,5", xx.strEngFloor));
            Assert.Equal(6, calData.CurrentRecs.Count);
            Assert.Equal(new[] { "3", "3", "4", "4", "5", "5" },
                calData.CurrentRecs.Select(xx => xx.ciFloorRecIndex.strQualityFloor).OrderBy(xx => xx));
            // The bill item stays a bill item on each of the floors.
            QdInfo bill = DataProviderFac.CreateMaker(calData).GetReportTreeModel()._QdDeChapters.Single()._QdInfos.Single();
            Assert.Equal(new[] { "3", "4", "5" }, bill.QdCalItems.Select(xx => xx.ciFloorRecIndex.strQualityFloor).OrderBy(xx => xx));
            // Regrouping keeps the name of a standard floor that has no records left.
            FloorInfo floor = bill.DeInfos.Single().FloorNodes.Single();
            SLBDMOneRecN onFloor5 = floor.AttrNames.SelectMany(xx => xx._ComponantOnAxis).SelectMany(xx => xx._OneCompRecs).First(xx => xx.ciFloorRecIndex.strQualityFloor == "5");
            floor.AttrNames.ForEach(xx => xx._ComponantOnAxis.ForEach(yy => yy._OneCompRecs.Remove(onFloor5)));
            var floors = new List<FloorInfo> { floor, new FloorInfo { FloorAttr = onFloor5.ciFloorRecIndex } };
            // Once the floor-5 record is moved to a node of its own, floors 3 and 4 are expected
            // to regroup under the name "3,4", while the emptied node keeps "5".
            Assert.Equal(new[] { "3,4", "5" }, new RegroupMELLALINTree(calData.DiffStdFloor).RegroupDE(floors).Select(xx => xx.FloorAttr.strQualityFloor));
        }

        [Fact]
        public void MissingSummaryOrFileGivesFalse()
        {
            // The file holds a bill-and-quota summary only; a quota project asks for the quota GUID alone.
            string dir = EngineData.WriteFolder(EngineData.Summary("1", 1.2, 1.0));
            // The file holds only the summary under the bill GUID, so a quota project finds
            // nothing: the load gives false and leaves ResultData null.
            var calData = new ClassicCalData { IsQdOrDe = false };
            Assert.False(calData.LoadClassicCalDataBase(Path.Combine(dir, "diff.mdb")));
            Assert.Null(calData.ResultData);

            Assert.False(new ClassicCalData { IsQdOrDe = true }.LoadClassicCalDataBase(Path.Combine(dir, "none.mdb")));
        }

        [Fact]
        public void QuotaProjectReadsTheSummaryOfItsQuotaGuid()
        {
            // The second summary has no bill GUID and only the quota GUID, so loading with false
            // must pick it, which the floor "2" proves.
            string dir = EngineData.WriteFolder(EngineData.Summary("1", 1.2, 1.0),
                EngineData.Summary("2", 5.0, null, qdGuid: null));
            ClassicCalData calData = Load(dir, false);

            Assert.Equal("2", calData.ResultData.sFloorRecAry.Single().strQualityFloor);
        }

        private static EvResult Evaluate(string expression)
        {
            // The values go in as text formatted with the current culture, and the names can be
            // non-ASCII.
            var values = new List<ValueTrip>
            {
                new ValueTrip { _strName = "L", _strValue = 3.0.ToString() },
                new ValueTrip { _strName = "高度", _strValue = 2.5.ToString() },
            };
            return new EvalExpre().Evaluation(expression, values);
        }

        [Fact]
        public void EvaluationComputesWithNamedValues()
        {
            // (3 + 1) * 2.5 / 2 is 5, and minus -0.5 adds 0.5, which gives 5.5. The unary minus
            // after a binary one must parse.
            EvResult result = Evaluate("(L + 1) * 高度 / 2 - -0.5");

            Assert.True(result._bSuc);
            Assert.Equal(5.5, result._dResult, 9);
            // 3 - 6 - 1.5 is -4.5 only if multiplication binds before subtraction and subtraction
            // runs left to right.
            Assert.Equal(-4.5, Evaluate("L - 2 * L - 1.5")._dResult, 9);
        }

        [Fact]
        public void EvaluationFailsOnUnknownNameSyntaxErrorOrEmptyText()
        {
            // W has no value, the bracket is unclosed, the operator lacks its right operand, and
            // the text is empty.
            Assert.False(Evaluate("L * W")._bSuc);
            Assert.False(Evaluate("(L + 1")._bSuc);
            Assert.False(Evaluate("L +")._bSuc);
            Assert.False(Evaluate("")._bSuc);
        }
    }
}
