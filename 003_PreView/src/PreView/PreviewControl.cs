/*
 * Shows a preview of one file from a chosen folder inside a WPF control, picking the viewer by the
 * file's extension. SetFileDir stores the folder in the shared Global.FileDir and hides the hosted
 * views. PreviewFile then joins the file name to that folder, hides every viewer and makes only
 * the matching one visible. The Word, Excel and text viewers are built lazily by InitControl on
 * first use and kept in fields for reuse, while the PDF and image viewers come from the XAML
 * layout. Global.DeleteTmpDir runs at construction, on a folder change and at finalization.
 */
using PreView.Convert;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System;

namespace PreView
{
    /// <summary>
    /// PreviewControl.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewControl : UserControl
    {
        /// <summary>
        /// Created on the first Word preview and reused afterwards; it stays null until then, or if
        /// creating it threw.
        /// </summary>
        XPS previewXPS;

        Excel previewExcel;

        TextControl textControl;

        public PreviewControl()
        {
            InitializeComponent();
            InitPreview();
        }

        /// <summary>
        /// Runs on the finalizer thread at an unpredictable time after the control becomes
        /// unreachable, so this cleanup is not tied to closing the view.
        /// </summary>
        ~PreviewControl()
        {
            Global.DeleteTmpDir();
        }

        private void InitPreview()
        {
            Global.DeleteTmpDir();
        }

        /// <summary>
        /// 设置文件路径
        /// </summary>
        /// <param name="path"></param>
        public void SetFileDir(string path)
        {
            // Temp copies and conversions of another folder's files are dropped.
            if (Global.FileDir != path)
            {
                Global.DeleteTmpDir();
            }
            Global.FileDir = path;
            View.Visibility = Visibility.Hidden;
            WordView.Visibility = Visibility.Hidden;
        }

        public void SetParent(IntPtr hWnd)
        {
            previewPicture.m_hParent = hWnd;
        }

        /// <summary>
        /// Creates the viewer for index 0 (Word), 1 (Excel) or 2 (text) if it does not exist yet,
        /// and reports whether it is usable. A constructor that throws leaves the field null and
        /// returns false, so the next call tries again. Any other index returns true without doing
        /// anything.
        /// </summary>
        private bool InitControl(int nIndex)
        {
            switch (nIndex)
            {
                case 0:
                    // Word预览控件
                    if (previewXPS == null)
                    {
                        try
                        {
                            previewXPS = new XPS();
                        }
                        catch
                        {
                            // Only the Word case tells the user; an Excel or text failure is
                            // silent and the preview simply stays hidden.
                            MessageBox.Show("请安装Microsoft Office Word!");
                            return false;
                        }
                    } 
                    break;
                case 1:
                    // Excel预览控件
                    if (previewExcel == null)
                    {
                        try
                        {
                            previewExcel = new PreView.Convert.Excel();
                        }
                        catch
                        {
                            return false;
                        } 
                    }
                    break;
                case 2:
                    // Text预览控件
                    if (textControl == null)
                    {
                        try
                        {
                            textControl = new TextControl();
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    break;
            }    
    
            return true;
        }

        public void PreviewFile(string file)
        {
            try
            {
                if (View.Child != null)
                {
                    View.Child.Visible = false;
                }

                View.Visibility = Visibility.Hidden;
                WordView.Visibility = Visibility.Hidden;
                ImagePreview.Visibility = Visibility.Hidden;
                moonPdfPanel.Visibility = Visibility.Hidden;

                // An empty name leaves all viewers hidden, which clears the preview.
                if (file.Length == 0)
                {
                    return;
                }

                // Upper-casing makes the match case-blind: "Report.Docx" gives ".DOCX", which is
                // found in wordExtList. A name with no extension gives an empty string, matches no
                // list and goes to Explorer.
                string fileExt = Path.GetExtension(file).ToUpper();

                Predicate<string> predicate = delegate(string list)
                {
                    if (list.Equals(fileExt))
                    {
                        return true;
                    }
                    return false;
                };

                List<string> wordExtList = new List<string>() { ".DOC", ".DOCX", ".RTF" };
                List<string> txtExtList = new List<string>() { ".TXT", ".H", ".CPP", ".XML", ".INI" };
                List<string> excelExtList = new List<string>() { ".XLSX", ".XLS" };
                List<string> pdfExtList = new List<string>() { ".PDF" };
                List<string> imageExtList = new List<string>() { ".JPG", ".JPEG", ".PNG", ".BMP", ".GIF", ".TIFF", ".EMF" };

                /// Word
                if (-1 != wordExtList.FindIndex(predicate))
                {
                    if (InitControl(0))
                    {
                        WordView.Visibility = Visibility.Visible;
                        // Path.Combine joins the name to the folder. An absolute file path is used
                        // as it is, because Combine drops the folder in that case.
                        previewXPS.ReadWordAndTxt(WordView, Path.Combine(Global.FileDir, file));
                    }
                }
                /// Excel
                else if (-1 != excelExtList.FindIndex(predicate))
                {
                    if (InitControl(1))
                    {
                        View.Visibility = Visibility.Visible;
                        previewExcel.ReadExcel(Path.Combine(Global.FileDir, file));
                        previewExcel.SetOwner(View);
                    }
                }
                /// Pdf
                else if (-1 != pdfExtList.FindIndex(predicate))
                {
                    moonPdfPanel.Visibility = Visibility.Visible;
                    moonPdfPanel.OpenFile(Path.Combine(Global.FileDir, file), null);
                }
                // Image
                else if (-1 != imageExtList.FindIndex(predicate))
                {
                    ImagePreview.Visibility = Visibility.Visible;
                    previewPicture.LoadImage(Path.Combine(Global.FileDir, file));
                }
                // Text
                else if (-1 != txtExtList.FindIndex(predicate))
                {
                    if (InitControl(2))
                    {
                        View.Visibility = Visibility.Visible;
                        textControl.SetValue(Path.Combine(Global.FileDir, file));
                        textControl.SetOwner(View);
                    }
                }
                else
                {
                    // A file that cannot be previewed is shown in Explorer, never run.
                    Process.Start("explorer.exe", "/select,\"" + Path.Combine(Global.FileDir, file) + "\"");
                }
            }
            catch (Exception ex)
            {
                // Any failure while choosing or loading a viewer is reported in a message box
                // rather than thrown to the caller.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// When the media ends, the position is moved forward by one millisecond from where
        /// playback stopped.
        /// </summary>
        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            ((MediaElement)sender).Position = ((MediaElement)sender).Position.Add(TimeSpan.FromMilliseconds(1));
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // View.Child stays null until a Windows Forms control is hosted, so the refresh runs
            // only once one is.
            if (View.Child != null)
            {
                View.Child.Refresh();
            }

            // Keeps the Word preview scaled to the new width on every resize.
            if (WordView != null)
            {
                WordView.FitToWidth();
            }
        }
    }
}
