/*
 * A read-only, unwrapped, multi-line text box that loads a whole file and can be set as the child
 * of a WPF WindowsFormsHost.
 */
namespace PreView
{
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Shows a text file read-only.
    /// </summary>
    public class TextControl : TextBox
    {
        public TextControl()
        {
            Multiline = true;
            ReadOnly = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
        }

        public void SetValue(string path)
        {
            // Reads with the system's default encoding, and a missing file throws.
            Text = File.ReadAllText(path, Encoding.Default);
        }

        public void SetOwner(WindowsFormsHost host)
        {
            host.Child = this;
        }
    }
}
