/*
 * Declares two Word document operations, printing and saving under a new name or format, called
 * late-bound by DispId. Each argument is a ref object marshalled as a VARIANT, so a caller holds
 * each value in a variable. An argument that is left out reaches Word as a missing parameter and
 * takes Word's default. The interface is matched to Word's by its GUID through TypeIdentifier.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    // Called through IDispatch by the DispIds below, so the members left out need no vtable slots.
    [DefaultMember("Name"), System.Runtime.InteropServices.Guid("0002096B-0000-0000-C000-000000000046"), ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

	public interface _Document
	{
		/// <summary>
		/// With Background false, the call returns only after Word has finished printing, so the
		/// document can be closed right away. OutputFileName with PrintToFile true sends the
		/// printer output to that file instead of a device. From and To limit the pages when Range
		/// asks for them.
		/// </summary>
		[DispId(446)]
        void PrintOut([In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Background, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Append, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Range, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object OutputFileName, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object From, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object To, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Item, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Copies, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Pages, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PageType, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PrintToFile, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Collate, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object ActivePrinterMacGX, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object ManualDuplexPrint, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PrintZoomColumn, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PrintZoomRow, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PrintZoomPaperWidth, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PrintZoomPaperHeight);
		
        /// <summary>
        /// FileName is the target path and FileFormat is a Word save-format number that chooses the
        /// output kind. The other arguments carry passwords, encoding and line-ending choices, and
        /// each can be left out.
        /// </summary>
        [DispId(0x178)]
        void SaveAs([In][Optional, MarshalAs(UnmanagedType.Struct)]ref object FileName, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object FileFormat, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object LockComments, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Password, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object AddToRecentFiles, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object WritePassword, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object ReadOnlyRecommended, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object EmbedTrueTypeFonts, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object SaveNativePictureFormat, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object SaveFormsData, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object SaveAsAOCELetter, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Encoding, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object InsertLineBreaks, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object AllowSubstitutions, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object LineEnding, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object AddBiDiMarks);
   }
}
