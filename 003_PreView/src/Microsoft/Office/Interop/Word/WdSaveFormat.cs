/*
 * Holds the single Word save-format value this code uses, identified as Word's enum.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSaveFormat")]
	public enum WdSaveFormat
	{
		wdFormatXPS = 18
	}
}
