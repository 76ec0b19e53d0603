/*
 * Holds a tree of chapters and a lookup from each result record to its chapter, which is filled
 * from a calculation table before trees are merged. Trees merge by chapter name and nested levels
 * merge recursively. Clones copy the chapter list but share the lookup and the data reference. A
 * bottom-up prune removes branches left without records, and a flatten collects the distinct
 * records still reachable.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using BraroVel;
using PresentationDatas;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Data.SqlClient;
using CLRBridgeImp;

namespace PresentationDatas
{
    public class MellalinRootTree : ICloneable
    {
        public ClassicCalData _ClassicDataRef { get; set; }//加的这个属性为了方便能获得楼栋信息
        public List<QdDeChapterInfo> _QdDeChapters { get; set; }//Name,Qds
        public Dictionary<SLBDMOneRecN, SQdDeChapterN> _Result2Chapter { get; set; }//每个成果对应几个章节的字典...为了加速查找..
        public MellalinRootTree()
        {
            _QdDeChapters = new List<QdDeChapterInfo>();
        }
        /// <summary>
        /// The lookup must already exist on both trees. Dictionary.Add throws if otherOne holds a
        /// record key that this tree already has.
        /// </summary>
        public void TreeUnion(MellalinRootTree otherOne)
        {
            // With no chapters in otherOne, its lookup entries are not copied either.
            if (!otherOne._QdDeChapters.Any())
                return;
            foreach (var x in otherOne._Result2Chapter)
                _Result2Chapter.Add(x.Key, x.Value);//把章节与成果的对应关系加进去....
            // Unmatched chapters are added only after the loop, so two same-named chapters from
            // otherOne both get appended and are not merged with each other.
            var cloneChapter = new List<QdDeChapterInfo>();
            foreach (var oneCh in otherOne._QdDeChapters)
            {
                var toF = from x in _QdDeChapters where x._QdDeChapter.m_wcsName == oneCh._QdDeChapter.m_wcsName select x;//这边认为 不会出现两个大章节名称类似的情况..
                // Only the first chapter whose name matches absorbs oneCh.
                if (toF.Any())
                    toF.First().TreeUnion(oneCh);//相当于Qd层自己合并去
                else
                    cloneChapter.Add(oneCh);
            }
            // Appended chapters are the same objects as in otherOne, not copies.
            _QdDeChapters.AddRange(cloneChapter);
        }

        public object Clone()
        {
            var clsT = new MellalinRootTree();
            foreach (var xxx in _QdDeChapters)
                clsT._QdDeChapters.Add(xxx.Clone() as QdDeChapterInfo);
            // This dictionary is shared, not copied, so a later TreeUnion on either tree changes
            // the lookup for both.
            clsT._Result2Chapter = _Result2Chapter;//这个是成果对应章节的..
            clsT._ClassicDataRef = _ClassicDataRef;
            return clsT;
        }
        public void RemoveEmptyNodesForMELLALIN()//删除那些参照范围内没构件的空子节点..(请一定要在MakeBuildingFloorNode之后调用)
        {
            // Levels are emptied from the deepest up, so each outer RemoveAll sees its children
            // already pruned. For example, a floor whose attributes hold only record-less
            // components loses every attribute and is then removed.
            foreach (var qdOne in _QdDeChapters)
            {
                foreach (var qd in qdOne._QdInfos)
                {
                    foreach (var deInfo in qd.DeInfos)
                    {
                        foreach (var floor in deInfo.FloorNodes)
                        {
                            foreach (var attrN in floor.AttrNames)
                                attrN._ComponantOnAxis.RemoveAll(xx => !xx._OneCompRecs.Any());
                            floor.AttrNames.RemoveAll(xx => !xx._ComponantOnAxis.Any());
                        }
                        deInfo.FloorNodes.RemoveAll(xx => !xx.AttrNames.Any());
                    }
                    qd.DeInfos.RemoveAll(xx => !xx.FloorNodes.Any());//再删除..
                }
                // A Qd with QdCalItems is kept even when all its DeInfos were removed.
                qdOne._QdInfos.RemoveAll(xx => !xx.DeInfos.Any() && !xx.QdCalItems.Any());//把工程量清单也没的删除..
            }
            //为了图面简化..需要删除没有子节点的章节..
            _QdDeChapters.RemoveAll(xx => !xx._QdInfos.Any());
        }
        public void MakeResult2Chapter(ClassicCalData clsCal)
        {
            // The lookup is rebuilt from scratch. A row with both a mapping and a shadow mapping
            // adds two keys for the same chapter.
            _Result2Chapter = new Dictionary<SLBDMOneRecN, SQdDeChapterN>();
            foreach (var x in clsCal.ChangeInfo.m_cVCalTable)
            {
                if (x.m_cIndexToMapping!=null)
                    _Result2Chapter.Add(x.m_cIndexToMapping, x.m_cQdDeChapterInfo);
                if (x.m_cIndexToShadowMapping != null)
                    _Result2Chapter.Add(x.m_cIndexToShadowMapping, x.m_cQdDeChapterInfo);
            }
        }
        public List<SLBDMOneRecN> GetAllCalFromSelf()
        {
            var retL = (from r in _QdDeChapters
                       from q in r._QdInfos
                       from d in q.DeInfos
                       from f in d.FloorNodes
                       from a in f.AttrNames
                       from x in a._ComponantOnAxis
                       from m in x._OneCompRecs
                       select m).Distinct().ToList();
            retL.AddRange((from r in _QdDeChapters
                           from q in r._QdInfos
                           from m in q.QdCalItems
                           select m).Distinct().ToList());
            // Records can be reached both through the floor path and through QdCalItems, so the
            // joined list is de-duplicated again.
            return retL.Distinct().ToList();
        }
    }
}
