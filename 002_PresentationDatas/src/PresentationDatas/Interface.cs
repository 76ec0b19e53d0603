
namespace PresentationDatas
{
    /// <summary>
    /// Returns a bool for two values of the same type; what true means is left to each caller.
    /// </summary>
    public delegate bool MyCompareDelegate<T>(T x, T y);

    /// <summary>
    /// 把从文件得到的层次树转换为内存树的数据提供者
    /// </summary>
    public interface ITableDataProvider
    {
        /// <summary>
        /// 创建内存树
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        MellalinRootTree CreateMemoryTree(string strPath);
    }
}
