/*
 * Shows a Word or text file in a WPF DocumentViewer by converting it to XPS through Word
 * automation. ReadWordAndTxt looks up a cached conversion in Global, keyed by path and last write
 * time. When none is recorded, it converts into the temp directory and records the result, then
 * opens the XPS package and swaps it in for the one shown before. ConvertWordToXps saves as XPS
 * and, if that throws, prints to the XPS printer and polls IsFileInUse until the file is released.
 */
namespace PreView.Convert
{
    using System;
    using System.Windows.Markup;
    using System.IO;
    using System.Windows.Xps.Packaging;
    using Microsoft.Office.Interop.Word;
    using Document = Microsoft.Office.Interop.Word.Document;
    using Application = Microsoft.Office.Interop.Word.Application;
    using System.Windows.Controls;
    using System.Reflection;
    using System.Windows;

    public class XPS
    {
        /// <summary>
        /// The package currently shown; it stays open while the viewer uses its pages and is closed
        /// only when replaced.
        /// </summary>
        XpsDocument shownXps;

        public XPS()
        {
        }

        public void ReadWordAndTxt(DocumentViewer viewer, String path)
        {
            try
            {
                // A converted XPS copy for this file, as last written, is reused if one is
                // recorded; the false argument stops a raw copy from being made.
                string key = path + "|" + File.GetLastWriteTimeUtc(path).Ticks;
                string filepath = Global.GetTempFile(key, false);

                // When nothing is recorded, the file is converted to a new GUID-named file. The
                // relation is stored only when conversion reports success, so a failed conversion
                // is tried again on the next call.
                if (filepath == "")
                {
                    String filename = Guid.NewGuid().ToString() + ".xps";
                    filepath = Path.Combine(Global.TemDir, filename);
                    if (ConvertWordToXps(path, filepath))
                    {
                        Global.SetFileRelation(key, filename);
                    }
                }

                XpsDocument xps = new XpsDocument(filepath, FileAccess.Read);
                viewer.Document = xps.GetFixedDocumentSequence();
                // The package shown before is closed, so its temp file is released.
                if (shownXps != null)
                {
                    shownXps.Close();
                }
                shownXps = xps;
            }
            catch
            {
                // Any failure in this method, not only one from Word, shows this message, and the
                // viewer keeps the document it showed before.
                MessageBox.Show("请安装Microsoft Office Word!");
            }
        }

        /// <summary>
        /// Returns true once Word has saved or printed the file. Returns false if Word cannot be
        /// started or if opening or saving throws. Once Word has started, it is always asked to
        /// quit without saving.
        /// </summary>
        private bool ConvertWordToXps(string wordFilename, string xpsFilename)
        {
            Application wordApp = null;
            object isVisible = true;
            object missing = Missing.Value;
            try
            {
                // The COM object is created from a fixed class id and cast to Word's Application.
                // A failure returns false before the try and finally below are entered.
                wordApp = (Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));
            }
            catch
            {
                return false;

            }
            try
            {
                // In Word's Open argument order, true is passed as ReadOnly and false as
                // AddToRecentFiles.
                wordApp.Documents.Open(wordFilename, missing, isVisible, false, missing, missing, missing, missing,
                    missing, missing, missing, missing, missing, missing, missing, missing);
                wordApp.Application.Visible = false;
                wordApp.Application.ShowWindowsInTaskbar = false;
                Document document = wordApp.ActiveDocument;
                try
                {
                    // Saving directly in the XPS format is tried first.
                    document.SaveAs(xpsFilename,
                        WdSaveFormat.wdFormatXPS, missing, missing, missing, missing, missing, missing, missing, missing,
                        missing, missing, missing, missing, missing, missing);
                }
                catch
                {
                    // The fallback prints to the XPS writer with Background set to true and
                    // OutputFileName set, which is why the loop below waits for the file.
                    wordApp.ActivePrinter = "Microsoft XPS Document Writer";
                    object filepath = xpsFilename;
                    document.PrintOut(ref isVisible, ref missing, ref missing, ref filepath, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing
                        , ref missing, ref missing, ref missing);
                    // This busy-waits until the printer releases the output file; the loop ends
                    // once the file can be opened exclusively, or when no file has appeared
                    // within a minute (the print was cancelled or failed).
                    DateTime printStart = DateTime.Now;
                    do
                    {
                        ;
                    } while (IsFileInUse(xpsFilename) && (File.Exists(xpsFilename) || DateTime.Now - printStart < TimeSpan.FromMinutes(1)));
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                ((_Application)wordApp).Quit(Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges, missing, missing);
            }
        }

        public bool IsFileInUse(string fileName)
        {
            // The flag starts true, so any failure to open, including a file that does not exist
            // yet, counts as in use. Only an exclusive read open shows the file is free.
            bool inUse = true;
            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                inUse = false;
            }
            catch
            { }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return inUse;
        }
    }
}
