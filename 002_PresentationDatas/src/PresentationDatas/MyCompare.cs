/*
 * Wraps a caller-supplied equality delegate as an IEqualityComparer for LINQ or hashed
 * collections; hashing uses each value's ToString, so values the delegate calls equal must also
 * print the same.
 */
namespace PresentationDatas
{
    using System.Collections.Generic;

    /// <summary>
    /// IEqualityComparer实现类,通过传委托的方式进行的扩展
    /// example:
    /// Compare&lt;Student> compt = new Compare&lt;Student>(delegate(Student s1, Student s2)
    /// {
    /// return s1.ID==s2.ID;
    /// });
    /// </summary>
    /// <typeparam name="T">要进行比较的类型</typeparam>
    public class MyCompare<T> : IEqualityComparer<T>
    {
        private MyCompareDelegate<T> _compare;

        public MyCompare(MyCompareDelegate<T> d)
        {
            _compare = d;
        }

        #region IEqualityComparer<T> 成员

        public bool Equals(T x, T y)
        {
            // With no delegate set, every pair compares unequal.
            return (_compare != null) && _compare.Invoke(x, y);
        }

        public int GetHashCode(T obj)
        {
            return obj.ToString().GetHashCode();
        }

        #endregion
    }
}
