// Stand-in for the MoonPdfLib PDF viewer panel (a PDF renderer that no registry here serves). It
// renders nothing: it only names the opened file, so that the preview control builds and runs.
using System.IO;
using System.Windows.Controls;

namespace MoonPdfLib
{
    public class MoonPdfPanel : UserControl
    {
        /// <summary>
        /// A missing file throws, as a real renderer's open would.
        /// </summary>
        public void OpenFile(string pdfFilename, string password)
        {
            if (!File.Exists(pdfFilename))
            {
                throw new FileNotFoundException(pdfFilename);
            }
            Content = new TextBlock { Text = Path.GetFileName(pdfFilename) };
        }
    }
}
