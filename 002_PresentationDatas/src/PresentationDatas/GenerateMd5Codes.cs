/*
 * Computes MD5 codes of records' ToStringCalItem text and stores them in strMd5. One overload
 * covers every record in a result set, and the other covers each key of a tree's _Result2Chapter.
 * GenerateMd5QD also hashes a class's DE records and then hashes the joined DE codes into
 * strMd5AllSubDes. That code therefore depends on the order of the DE list.
 */
using System;
using System.Linq;
using System.Text;

namespace PresentationDatas
{
    public class GenerateMd5Codes
    {
        /// <summary>
        /// 在后台生成MD5码
        /// </summary>
        /// <param name="bQdOrDe"></param>
        /// <param name="resultData"></param>
        public void Generate(bool bQdOrDe, CLRBridgeImp.SLBDMResultDataN resultData)
        {
            foreach(var oneRec in resultData.sOneRecAry)
            {
                // The hash is recomputed on every call, so it reflects the record text as it is at
                // that moment.
                oneRec.strMd5   = Md5FromString(oneRec.ToStringCalItem());
            }
        }

        public void Generate(MellalinRootTree treeData)
        {
            foreach(var each in treeData._Result2Chapter)
            {
                each.Key.strMd5   = Md5FromString(each.Key.ToStringCalItem());
            }
        }
        private void GenerateMd5QD(CLRBridgeImp.SLBDMQdDeClassRecN oneCls)
        {
            oneCls.cnQdOneRecIndex.strMd5 = Md5FromString(oneCls.cnQdOneRecIndex.ToStringCalItem());

            var subStrings = new StringBuilder();
            foreach (var oneRec in oneCls.ccDeOneRecIndexVec)
            {
                oneRec.strMd5 = Md5FromString(oneRec.ToStringCalItem());
                subStrings.Append(oneRec.strMd5);
            }

            string allMd5 = subStrings.ToString();
            // The input here is the DE codes joined in list order, with no separator, and not the
            // records' text.
            oneCls.strMd5AllSubDes  = Md5FromString(allMd5);
        }

        /// <summary>
        /// 把字符串转化为MD5码
        /// </summary>
        /// <param name="src">转化源</param>
        /// <returns></returns>
        public string Md5FromString(String src)
        {
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // The text is encoded as GB2312 before hashing, so the same string always hashes to
            // the same bytes.
            byte[] qSrcBuff = System.Text.Encoding.GetEncoding("GB2312").GetBytes(src);

            byte[] data = md5.ComputeHash(qSrcBuff);
            md5.Dispose();
            var sbult = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // Each of the 16 hash bytes becomes two lowercase hex digits, giving a
                // 32-character string.
                sbult.Append(data[i].ToString("x2"));
            }

            return sbult.ToString();
        }

    }
}
