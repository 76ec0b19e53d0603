/*
 * Builds the selection trees used by the filter settings. The floor tree is gathered from the
 * floor records of a quantity tree. The category tree has three levels and is read from
 * category.xml in config\System beside the executing assembly. Make places both trees in a new
 * CCInitData, whose check states FilterByConditialCounting later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace PresentationDatas
{
    /// <summary>
    /// 从分类表和计算书生成配置界面相关数据
    /// </summary>
    public class MakeCCInit
    {
        public CCInitData Make(ClassicCalData calData, string CatsFile, MellalinRootTree rootTree)
        {
            return new CCInitData()
            {
                _Floors = GetFloorData(calData, rootTree),
                _Cats = GetCats(CatsFile),
            };
        }

        /// <summary>
        /// The root holds one child per distinct floor name. Names containing a comma of either
        /// width or a slash also get children for the floors they cover, taken from SplitStdFloor.
        /// For example, "3,5" gets 3, 4 and 5, while "3/5" gets 3 and 5. A comma name with other
        /// than two numbers gets no children.
        /// </summary>
        private TreeLikedObject GetFloorData(ClassicCalData classicData, MellalinRootTree rootTree)
        {
            TreeLikedObject retTree = new TreeLikedObject();
            retTree._nodeName = "全部楼层";
            SortTreeNodeObject sortFlrr = new SortTreeNodeObject();
            List<string> floorNames = GetAllFloors(rootTree);
            List<string> subFlrName = new List<string>();
            foreach (var name in floorNames)
            {
                TreeLikedObject oneFLr = new TreeLikedObject();
                oneFLr._nodeName = name;
                retTree._subItems.Add(oneFLr);
                if (sortFlrr.IsCommonFloor(name))
                    continue;
                var subStr = sortFlrr.SplitStdFloor(name);
                subFlrName.AddRange(subStr);
                foreach (var aa in subStr)
                {
                    TreeLikedObject bb = new TreeLikedObject();
                    bb._nodeName = aa;
                    oneFLr._subItems.Add(bb);
                }
            }
            return retTree;
        }

        private List<string> GetAllFloors(MellalinRootTree rootTree)
        {
            // Floor attributes come from two places: each floor node under a sub-item, and each
            // calculation item's ciFloorRecIndex.
            var floorRecs= rootTree._QdDeChapters.SelectMany(xx => xx._QdInfos, (aa, bb) => new { aa, bb })
                                .SelectMany(cc => cc.bb.DeInfos, (d, cc) => new { d, cc })
                                .SelectMany(dd => dd.cc.FloorNodes, (d, dd) => dd.FloorAttr);

            var oneFloorRecs = rootTree._QdDeChapters.SelectMany(a1 => a1._QdInfos, (a1, a2) => new { a1, a2 })
                                .SelectMany(b1 => b1.a2.QdCalItems, (b1, a3) => a3.ciFloorRecIndex);
            var allFloors= floorRecs.Union(oneFloorRecs);
            // Distinct on strEngFloor leaves each name once even when both sources hold the same
            // floor. The order is the order in which names are first seen.
            return allFloors.Select(xx => xx.strEngFloor).Distinct().ToList();
        }

        private TreeLikedObject GetCats(string configFile)
        {
            TreeLikedObject retTree = new TreeLikedObject();
            retTree._nodeName = "全部构件";

            // Expected layout: root children are big categories with name and bigcat attributes.
            // Their children are small categories with name and smallcat attributes, and those
            // have sub categories, also with name and smallcat. A missing attribute throws on
            // .Value, and a non-integer id throws FormatException.
            XElement rootEle = XElement.Load(GetCatFile());
            foreach (var aa in rootEle.Elements())
            {
                TreeLikedObject oneBig = new TreeLikedObject();
                oneBig._nodeName = aa.Attribute("name").Value.ToString();
                oneBig._eCatType = ECategoryType.BigCat;
                oneBig._iTypeId = Convert.ToInt32(aa.Attribute("bigcat").Value.ToString());
                retTree._subItems.Add(oneBig);
                var smallCats = aa.Elements().Select(xx => xx);
                foreach (var bb in smallCats)
                {
                    TreeLikedObject oneSmall = new TreeLikedObject();
                    oneSmall._nodeName = bb.Attribute("name").Value.ToString();
                    oneSmall._eCatType = ECategoryType.SmallCat;
                    oneSmall._iTypeId = Convert.ToInt32(bb.Attribute("smallcat").Value.ToString());
                    oneBig._subItems.Add(oneSmall);
                    var subCats = bb.Elements().Select(xx => xx);
                    foreach (var cc in subCats)
                    {
                        TreeLikedObject subOne = new TreeLikedObject();
                        subOne._nodeName = cc.Attribute("name").Value.ToString();
                        subOne._eCatType = ECategoryType.SubCat;
                        subOne._iTypeId = Convert.ToInt32(cc.Attribute("smallcat").Value.ToString());
                        oneSmall._subItems.Add(subOne);
                    }
                }
            }
            return retTree;
        }

        private string GetCatFile()
        {
            string strExeFile = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string strExePath = Directory.GetParent(strExeFile).FullName;
            // The path is joined with a literal backslash, and the file must sit in config\System
            // under the assembly's folder.
            string strCatCfg = strExePath + @"\config\System\category.xml";
            return strCatCfg;
        }
    }
}
