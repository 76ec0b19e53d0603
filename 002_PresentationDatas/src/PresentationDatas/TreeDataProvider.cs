/*
 * Base for report tree providers: subclasses read the calculation data in _CalData, and the
 * default tree is null.
 */
using CalResultORM;

namespace PresentationDatas
{
    /// <summary>
    /// 提供报表树形结构
    /// </summary>
    public class TreeDataProvider
    {
        public ClassicCalData _CalData { get; set; }
        public virtual MellalinRootTree GetReportTreeModel() { return null; }
        protected TreeDataProvider() { }
    }
}
