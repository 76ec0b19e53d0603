/*
 * Writes a report DataSet to a binary file named ardata.ar in the application's base directory,
 * using BinaryFormatter. The file name is appended directly to the directory string, and a DataSet
 * with no tables is skipped so that nothing is written.
 */
using System.IO;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;

namespace BraroVel
{
    class ReportDataOutStream
    {
        static string OutputDirPath()
        {
            var d = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            return d;
        }

        static string FileName()
        {
            return "ardata.ar";
        }

        public static void Save(DataSet _ReportData)
        {
            // With no tables the method returns before opening the stream, so any file from an
            // earlier save is left as it was.
            if (_ReportData.Tables.Count == 0)
            {
                return;
            }

            BinaryFormatter bf = new BinaryFormatter();
            // FileMode.Create replaces any existing file, so each save holds only the latest
            // DataSet.
            using (FileStream fs = new FileStream(OutputDirPath() + FileName(), FileMode.Create, FileAccess.Write))
            {
                bf.Serialize(fs, _ReportData);
                fs.Flush();
                fs.Close();
            }
        }
    }
}
