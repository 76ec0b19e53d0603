/*
 * Holds process-wide static state for the previewers: a user32 SetFocus import, the source
 * directory FileDir, a hidden temp directory created on first use, and a map from keys to file
 * names inside that directory. GetTempFile either copies a file from FileDir into the temp
 * directory or only looks up a name that SetFileRelation recorded. RemoveFileRelation and
 * DeleteTmpDir remove these entries, and DeleteTmpDir also deletes the directory, so the next
 * TemDir read creates a new one.
 */
namespace PreView
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;

    public class Global
    {
        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(
        IntPtr hWnd // 窗口句柄
        );

        public static string FileDir;
        /// <summary>
        /// Maps each key to a temp file name. A plain copy maps a name to itself, while a
        /// conversion maps its own key to a generated name.
        /// </summary>
        static Dictionary<string, string> files = new Dictionary<string, string>();//文件目录

        private static string temdir = "";
        /// <summary>
        /// The directory is created lazily as a GUID-named hidden folder under the current working
        /// directory and stored as a full path. If creation throws, the field stays empty and the
        /// next read tries again.
        /// </summary>
        public static string TemDir
        {
            get
            {
                if (temdir == "")
                {
                    try
                    {
                        Guid id = Guid.NewGuid() ;
                        String strDir = id.ToString();
                        if (!Directory.Exists(strDir))
                        {
                            Directory.CreateDirectory(strDir);
                        }
                        File.SetAttributes(strDir, FileAttributes.Hidden);
                        temdir = System.IO.Path.GetFullPath(strDir);
                    }
                    catch
                    {

                    }
                }
                return temdir;
            }
        }

        /// <summary>
        /// 说明  :获取临时文件路径
        /// 日期  :2014-10-20
        /// </summary>
        /// <param name="file">需要检查的文件名</param>
        /// <param name="badd">如果临时文件不存在是否需要创建</param>
        /// <returns>返回临时文件存在路径</returns>
        public static string GetTempFile(string file, bool badd = true)
        {
            // A recorded key is returned without checking that its file still exists. An
            // unrecorded key is copied from FileDir, overwriting any earlier copy, only when badd
            // is true. A failed copy, or badd set to false, returns an empty string.
            if (!files.ContainsKey(file))
            {
                if (badd)
                {
                    try
                    {
                        File.Copy(Path.Combine(FileDir, file), Path.Combine(TemDir, file), true);
                        File.SetAttributes(Path.Combine(TemDir, file), FileAttributes.Normal);
                        files[file] = file;
                    }
                    catch
                    {
                        return "";
                    }

                }
                else
                {
                    return "";
                }
            }
            return Path.Combine(TemDir, files[file]);
        }

        /// <summary>
        /// 说明  :设置文件对应关系
        /// 日期  :2014-10-20
        /// </summary>
        /// <param name="file">文件名</param>
        /// <param name="tempfile">临时文件名</param>
        public static void SetFileRelation(string file, string tempfile)
        {
            // Overwrites any relation already recorded for the key.
            files[file] = tempfile;
        }

        /// <summary>
        /// 说明  :移除文件对应关系
        /// 日期  :2014-10-20
        /// </summary>
        /// <param name="file">文件名</param>
        public static void RemoveFileRelation(string file)
        {
            if (files.ContainsKey(file))
            {
                files.Remove(file);
            }
        }

        public static void DeleteTmpDir()
        {
            try
            {
                // The map is cleared before deleting, so it ends empty even when the deletion
                // throws; temdir is reset either way.
                files.Clear();
                Directory.Delete(TemDir, true);
                temdir = "";
            }
            catch
            {
                temdir = "";
            }
        }
    }
}
