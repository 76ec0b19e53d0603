/*
 * Sorts floor numbers into standard-floor groups and names them. Each Analyse overload fills
 * _newIntSeparatedFloors: the first from floor strings, the second from calculation records whose
 * floors have identical results, and the third from an earlier grouping. The last two also add
 * missing floors and split each group into consecutive runs, pooling lone floors into one list.
 * Every overload then sorts the groups by first floor and copies them as strings into
 * _newStrSeparatedFloors. IsInStdSet and GetFlrName read the finished groups, so they only see
 * results after an Analyse call.
 */
using CLRBridgeImp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PresentationDatas
{
    //简单分析标准层和实际的过程,生成可读取的数据
    public class AnalyseDiffFloors
    {
        public SortTreeNodeObject _strUtil
        {
            get;
            set;
        }

        public GenerateMd5Codes _md5Tool
        {
            get;
            set;
        }

        //标准层
        public List<List<int>> _newIntSeparatedFloors
        {
            get;
            set;
        }

        //标准层
        public List<List<string>> _newStrSeparatedFloors
        {
            get;
            set;
        }

        //孤立的层
        public HashSet<List<int>> _discreteFloors
        {
            get;
            set;
        }

        public AnalyseDiffFloors()
        {
            _strUtil = new SortTreeNodeObject();
            _md5Tool = new GenerateMd5Codes();
            _newIntSeparatedFloors = new List<List<int>>();
            _newStrSeparatedFloors = new List<List<string>>();
            _discreteFloors = new HashSet<List<int>>();
        }

        public bool HasStdFloor
        {
            get
            {
                return _newIntSeparatedFloors.Any();
            }
        }

        /// <summary>
        /// Each floor string that is not common becomes one group as split by SplitStdFloor2Int.
        /// The complement and split steps of the other overloads are not applied.
        /// </summary>
        public void Analyse(List<string> allFlrs)
        {
            foreach (var oneF in allFlrs)
            {
                if (!_strUtil.IsCommonFloor(oneF))
                {
                    _newIntSeparatedFloors.Add(_strUtil.SplitStdFloor2Int(oneF));
                }
            }
            // First() throws on an empty group, so every group must hold at least one floor.
            _newIntSeparatedFloors.Sort((x, y) => { return x.First().CompareTo(y.First()); });
            MakeOthers(_newIntSeparatedFloors);
        }

        //按构件系数进行分析,生成标准层的List
        public void Analyse(ClassicCalData clsData)
        {
            // Only records whose engineering floor is not common take part, and they are bucketed
            // by quality floor.
            var qdSorted = from xx in clsData.ResultData.sOneRecAry where !_strUtil.IsCommonFloor(xx.ciFloorRecIndex.strEngFloor) group xx by xx.ciFloorRecIndex.strQualityFloor
                           into yy select new { quantName = yy.First().ciFloorRecIndex.strQualityFloor, obj = yy };//按算量层分组
            // Floors join one group when they have the same record count and the same MD5 from
            // HashFloor, e.g. floors 3 and 4 with identical components and master quantities.
            var qdHashSorted = from xx in qdSorted group xx by new { nCount = xx.obj.Count(), strMd5 = HashFloor(xx.obj) };
            foreach (var oneFlr in qdHashSorted)
            {
                var oneStdFlr = new List<int>();
                foreach (var oneFlrName in oneFlr)
                {
                    // Quality-floor names must be integer strings, or Convert.ToInt32 throws
                    // FormatException.
                    oneStdFlr.Add(Convert.ToInt32(oneFlrName.quantName));
                }
                oneStdFlr.Sort();
                _newIntSeparatedFloors.Add(oneStdFlr);
            }
            // Missing floors are added before the split so they are cut into runs too, and sorting
            // comes last because the split reorders groups.
            ComplementStdFloors(_newIntSeparatedFloors, clsData);
            _newIntSeparatedFloors = FissionIntFloors(_newIntSeparatedFloors);
            _newIntSeparatedFloors.Sort((x, y) => { return x.First().CompareTo(y.First()); });
            MakeOthers(_newIntSeparatedFloors);
        }

        //按照曾用的界面进行重新生成
        public void Analyse(ClassicCalData clsData, List<List<int>> preAna)
        {
            // preAna itself becomes the state, so it also receives the groups that
            // ComplementStdFloors appends.
            _newIntSeparatedFloors = preAna;
            ComplementStdFloors(_newIntSeparatedFloors, clsData);
            _newIntSeparatedFloors = FissionIntFloors(_newIntSeparatedFloors);
            _newIntSeparatedFloors.Sort((x, y) => { return x.First().CompareTo(y.First()); });
            MakeOthers(_newIntSeparatedFloors);
        }

        //补足标准层中未完成的楼层号
        private void ComplementStdFloors(List<List<int>> allNewStds, ClassicCalData clsData)
        {
            // The floors to add come from the distinct engineering-floor strings of all records,
            // including records skipped by the grouping.
            var allStdFloors = clsData.ResultData.sOneRecAry.Select(xx =>
                xx.ciFloorRecIndex.strEngFloor).Distinct().ToList();//分组后只需要1层的数据
            var strAll = new List<List<int>>();
            foreach (var oneStr in allStdFloors)
            {
                if (!_strUtil.IsCommonFloor(oneStr))
                {
                    strAll.Add(_strUtil.SplitStdFloor2Int(oneStr));
                }
            }
            //移除同样的层
            foreach (var currStd in allNewStds)
            {
                // Numbers already in any group are removed, e.g. a split [1,2,3,4,5,6] against
                // group [2,3,4] leaves [1,5,6], appended and later cut into [5,6] and [1].
                strAll.ForEach(xx =>
                {
                    xx.RemoveAll(yy => { return currStd.Contains(yy); });
                });
            }
            // Fully emptied lists are dropped so no empty group reaches First().
            strAll.RemoveAll(xx => { return !xx.Any(); });
            if (strAll.Any())
            {
                allNewStds.AddRange(strAll);
            }
        }

        //将异形柱子分离出去,当它为孤立的
        private List<List<int>> FissionIntFloors(List<List<int>> intStdFloors)
        {
            var finalRet = new List<List<int>>();
            foreach (var oneStd in intStdFloors)
            {
                finalRet.AddRange(FissionIntFloors(oneStd));
            }
            return finalRet;
        }

        //将异形柱子分离出去,当它为孤立的
        public List<List<int>> FissionIntFloors(List<int> intStdFloors)
        {
            var finalGroups = new List<List<int>>();
            // Input must be non-empty and ascending, because First() throws on an empty list and a
            // run continues only while each value is one more than the one before it.
            int curr = intStdFloors.First();
            int start = 0;
            int i = 1;
            for (; i < intStdFloors.Count(); ++i)
            {
                // For [1,2,3,5,7,8] the runs are [1,2,3], [5] and [7,8].
                if (intStdFloors[i - 1] + 1 == intStdFloors[i])
                {//如果不为孤立的,则合并之
                    curr++;
                    continue;
                }
                else
                {//把前面的合并为一个
                    var flrs = new List<int>();
                    flrs.AddRange(intStdFloors.GetRange(start, i - start));
                    flrs.Sort();
                    finalGroups.Add(flrs);
                    curr = intStdFloors[i];
                    start = i;
                }
            }
            // A run is only closed when a break is found, so the last run is added here.
            if (start < i)
            {
                var flrs = new List<int>();
                flrs.AddRange(intStdFloors.GetRange(start, i - start));
                flrs.Sort();
                finalGroups.Add(flrs);
            }
            //分离出单独的异形柱层(孤立的)
            var abnmFloors = (from xx in finalGroups where xx.Count() == 1 select xx.First()).ToList();
            if (abnmFloors.Any())
            {
                finalGroups.RemoveAll(xx => { return xx.Count() == 1; });
                finalGroups.Add(abnmFloors);
                // This same list instance is stored, which is how GetFlrName recognises it later.
                this._discreteFloors.Add(abnmFloors);
            }
            return finalGroups;
        }

        //根据输入的量计算的输出数据MD5码，作为相似性的判断标准
        private string HashFloor(IGrouping<string, SLBDMOneRecN> aQuantFloor)
        {
            List<SLBDMOneRecN> calcs = aQuantFloor.ToList();

            calcs.Sort((x, y) => { return x.ciComponentRecIndex.strCompGUID.CompareTo(y.ciComponentRecIndex.strCompGUID); });//为了计算一样，这个必须排序

            var allCompReses = from xx in calcs select new { strId = xx.ciComponentRecIndex.strCompGUID, dMasterQuant = xx.ciResultRecIndex.m_dMasterResult };
            string tmp = string.Empty;
            foreach (var one in allCompReses)
            {
                // Each GUID is joined with the default ToString text of its master quantity, so
                // floors match only when both print identically.
                tmp += one.strId;
                tmp += one.dMasterQuant.ToString();
            }
            return _md5Tool.Md5FromString(tmp);
        }

        //构建字符串名
        private void MakeOthers(List<List<int>> intFlrs)
        {
            // One string list per group is appended, in the order of intFlrs, and existing entries
            // are kept.
            foreach (var oneFlr in intFlrs)
            {
                var oneStrGroup = new List<string>();
                oneFlr.ForEach(xx => { oneStrGroup.Add(xx.ToString()); });
                _newStrSeparatedFloors.Add(oneStrGroup);
            }
        }

        //根据index来获取分组后的层的名字
        public string GetFlrName(int index)
        {
            // -1, the not-found result of IsInStdSet, gives an empty name, and any other
            // out-of-range index throws.
            if (-1 == index)
            {
                return string.Empty;
            }
            var cspFlrs = _newIntSeparatedFloors[index];
            return GetFlrName(cspFlrs);
        }

        public string GetFlrName(List<int> cspFlrs)
        {
            // [5] is named "5", a run [7,8,9] gives "7,9", and a pooled lone-floor list [1,6]
            // gives "1/6".
            if (1 == cspFlrs.Count())
            {
                var first = cspFlrs.First();
                return first.ToString();
            }
            else
            {
                // The HashSet compares lists by reference, so only the instance stored by
                // FissionIntFloors gets slashes, and an equal copy gets "first,last".
                if (!_discreteFloors.Contains(cspFlrs))
                {
                    var first = cspFlrs.First();
                    return first.ToString() + "," + (cspFlrs.Last().ToString());
                }
                else
                {
                    string strSlash = string.Empty;
                    cspFlrs.ForEach(xx => { strSlash += xx + "/"; });
                    // Every element adds a slash, so the trailing one is removed.
                    if ('/' == strSlash.Last())
                    {
                        strSlash = strSlash.Remove(strSlash.Count() - 1);
                    }
                    return strSlash;
                }
            }
        }

        //判别是否为标准层,是的话返回标准层序号,否则返回-1
        public int IsInStdSet(string strQuantName)
        {
            var iQuantName = Convert.ToInt32(strQuantName);
            for (int i = 0; i < _newIntSeparatedFloors.Count(); ++i)
            {
                var oneStdFlr = _newIntSeparatedFloors[i];
                // The position of the first group holding the number is returned.
                var flag = (from xx in oneStdFlr where oneStdFlr.Contains(iQuantName) select xx).Any();
                if (flag)
                {
                    return i;
                }
            }
            return -1;
        }

    }
}
