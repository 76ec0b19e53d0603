/*
 * A check-box tree node holds a name, a checked flag, a type id, a category and its children. Two
 * recursive walks collect data from the descendants: one gathers the names of checked nodes and
 * the other gathers the type ids of checked nodes that have a category. Both start from the
 * children, so the node they are called on is never included.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PresentationDatas
{
    public class TreeLikedObject
    {
        public string _nodeName { set; get; }
        public bool _bChecked { set; get; }

        public int _checkStat { set; get; }
        public List<TreeLikedObject> _subItems { set; get; }
        public int _iTypeId { set; get; }
        public ECategoryType _eCatType;

        /// <summary>
        /// This is true when the node has no children.
        /// </summary>
        public bool Empty
        {
            get
            {
                return !_subItems.Any();
            }
        }
        public TreeLikedObject()
        {
            _bChecked = true;
            _subItems = new List<TreeLikedObject>();
            _iTypeId = -999999;
            _eCatType = ECategoryType.NotSet;
            _checkStat = -1;
        }

        public HashSet<String> GetCheckedFloor()
        {
            var resultSet = new HashSet<String>();

            // The traversal does not stop at unchecked nodes, so a checked child under an
            // unchecked parent is still collected.
            foreach (var node in _subItems)
            {
                GetCheckedFloor(resultSet, node);
            }
            return resultSet;
        }
        public void GetCheckedFloor(HashSet<String> checkedSet, TreeLikedObject currNode)
        {
            if (currNode._bChecked )
            {
                // Names are stored in a set, so equal names on different branches are collected
                // once.
                checkedSet.Add(currNode._nodeName);
            }
            foreach (var node in currNode._subItems)
            {
                GetCheckedFloor(checkedSet, node);
            }
        }

        public HashSet<int> GetCheckedCats()
        {
            var resultSet = new HashSet<int>();
            foreach (var node in _subItems)
            {
                GetCheckedCats(resultSet, node);
            }
            return resultSet;
        }
        /// <summary>
        /// 获取选中的构件类型或者部位类型
        /// </summary>
        /// <param name="checkSet"></param>
        /// <param name="currNode"></param>
        public void GetCheckedCats(HashSet<int> checkSet, TreeLikedObject currNode)
        {
            // Checked nodes whose category is still NotSet are skipped, but their children are
            // still visited.
            if (currNode._eCatType != ECategoryType.NotSet && currNode._bChecked )
            {
                checkSet.Add(Convert.ToInt32(currNode._iTypeId));
            }
            foreach (var node in currNode._subItems)
            {
                GetCheckedCats(checkSet, node);
            }
        }
    }

}
