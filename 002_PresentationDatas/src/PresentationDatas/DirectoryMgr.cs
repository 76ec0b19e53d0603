/*
 * Builds paths inside a per-instance working directory named by a new GUID. The directory name is
 * joined with a backslash to a fixed file name, one for the diff database and one for the table
 * XML. The resulting paths are relative, not rooted.
 */
using System;

namespace PresentationDatas
{
    public class DirectoryMgr
    {
        public string WorkingPath { get; set; }//格式为"guid"

        public DirectoryMgr()
        {
            WorkingPath = System.Guid.NewGuid().ToString();
        }

        public string GetDiffDbPath()//格式为"guid/diff.mdb"
        {
            return WorkingPath + "\\" + GetDiffFileDefaultName();
        }

        public string GetDiffXmlPath()
        {
            return WorkingPath + "\\" + GetDiffTableXmlName();
        }

        //工作目录下保存默认的diff.mdb文件
        private string GetDiffFileDefaultName()
        {
            return "diff.mdb";
        }

        private string GetDiffTableXmlName()
        {
            return "bgsl.xml";
        }
    }
}
