// Stand-in for the host program's native calculation engine (not part of this project), which
// writes a working folder's diff.mdb and reads it back. No Access engine runs here, so this
// stand-in keeps the tables as XML: each summary holds the public index fields of
// SLBDMResultDataN and SChangeSheetsTablesN as XmlSerializer writes them, marked with the 清单 GUID
// and the 定额 GUID it was computed for (a 定额 project has the 定额 GUID alone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CLRBridgeImp
{
    public class DiffDbSummary
    {
        [XmlAttribute]
        public string QdGuid;
        [XmlAttribute]
        public string DeGuid;
        public SLBDMResultDataN ResultData;
        public SChangeSheetsTablesN ChangeInfo;
    }

    [XmlRoot("DiffDb")]
    public class DiffDbFile
    {
        [XmlElement("Summary")]
        public List<DiffDbSummary> Summaries = new List<DiffDbSummary>();

        /// <summary>
        /// Fills the given objects with the summary for the GUIDs; every list is present afterwards.
        /// A missing or unreadable file, or no such summary, gives false.
        /// </summary>
        internal static bool FillSummary(string strDbPath, string strQdGuid, string strDeGuid, bool bQdOrDe,
            SChangeSheetsTablesN changeInfo, SLBDMResultDataN resultData)
        {
            DiffDbFile file;
            try
            {
                using (var stream = File.OpenRead(strDbPath))
                {
                    file = (DiffDbFile)new XmlSerializer(typeof(DiffDbFile)).Deserialize(stream);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                return false;
            }
            string qdGuid = bQdOrDe ? strQdGuid : string.Empty;
            DiffDbSummary found = file.Summaries.Find(xx => (xx.QdGuid ?? string.Empty) == qdGuid
                && xx.DeGuid == strDeGuid && xx.ResultData != null && xx.ChangeInfo != null);
            if (found == null)
            {
                return false;
            }
            CopyFields(found.ResultData, resultData);
            CopyFields(found.ChangeInfo, changeInfo);
            return true;
        }

        private static void CopyFields<T>(T from, T to)
        {
            foreach (var field in typeof(T).GetFields())
            {
                object value = field.GetValue(from);
                if (value == null && typeof(IList).IsAssignableFrom(field.FieldType))
                {
                    value = Activator.CreateInstance(field.FieldType);
                }
                field.SetValue(to, value);
            }
        }
    }
}
