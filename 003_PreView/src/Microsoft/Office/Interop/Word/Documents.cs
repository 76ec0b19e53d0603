/*
 * Declares the part of Word's document collection that this program uses: opening a file as a
 * Document, plus enumeration. Because the interface is a TypeIdentifier with a fixed GUID, it
 * stands for Word's own Documents interface without a reference to the Word interop assembly.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.InteropServices;

    // Called through IDispatch by the DispIds below, so the members left out need no vtable slots.
    [DefaultMember("Item"), System.Runtime.InteropServices.Guid("0002096C-0000-0000-C000-000000000046"), ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

	public interface Documents: IEnumerable
	{
		/// <summary>
		/// Only FileName is required. Every other argument is a VARIANT that may be left out, and
		/// Word then uses its own default; for example, ReadOnly true opens the file without write
		/// access. The call returns the opened document.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
        [DispId(19)]
        Document Open([In][MarshalAs(UnmanagedType.Struct)]ref object FileName, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object ConfirmConversions, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object ReadOnly, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object AddToRecentFiles, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PasswordDocument, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object PasswordTemplate, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Revert, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object WritePasswordDocument, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object WritePasswordTemplate, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Format, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Encoding, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object Visible, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object OpenAndRepair, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object DocumentDirection, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object NoEncodingDialog, [In][Optional, MarshalAs(UnmanagedType.Struct)]ref object XMLTransform);
    }
}
