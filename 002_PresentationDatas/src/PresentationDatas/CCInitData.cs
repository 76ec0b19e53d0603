/*
 * Holds a floor tree, a category tree and filter text, and resets all three to empty trees and an
 * empty string on construction or Clear. Only the floor tree can be sorted.
 */
using System;

namespace PresentationDatas
{
    public class CCInitData
    {
        /// <summary>
        /// 정렬 적용함
        /// </summary>
        public TreeLikedObject _Floors { get; set; }

        /// <summary>
        /// 정렬 적용안함
        /// </summary>
        public TreeLikedObject _Cats { get; set; }
 
        /// <summary>
        /// 층 카테고리 필터 텍스트
        /// </summary>
        public string _FilterText { get; set; }

        /// <summary>
        /// ctor
        /// </summary>
        public CCInitData()
        {
            Init();
        }

        public void SortFloors()
        {
            // Public setters allow null here, so the check skips sorting. Only the direct children
            // list is sorted with the given comparer.
            if (this._Floors != null)            
                this._Floors._subItems.Sort(new SortTreeNodeObject());            
        }        
        public void Clear()
        {
            Init();
        }

        public void ClearFlr()
        {
            // Assigns a new instance instead of emptying the old one, so callers holding the
            // previous tree keep its contents.
            this._Floors = new TreeLikedObject();
        }

        public void ClearCat()
        {
            this._Cats = new TreeLikedObject();
        }

        /// <summary>
        /// Shared by the constructor and Clear so both reset the same three fields.
        /// </summary>
        private void Init()
        {
            this._Floors = new TreeLikedObject();
            this._Cats = new TreeLikedObject();
            this._FilterText = string.Empty;
        }
    }
}
