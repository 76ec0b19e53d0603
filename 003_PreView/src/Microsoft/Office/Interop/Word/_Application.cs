/*
 * Exposes the Word application members declared for late-bound calls through IDispatch: the open
 * documents, the active document, window visibility, the printer and shutdown. Documents leads to
 * Open, which yields a Document that can be printed or saved.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    // Called through IDispatch by the DispIds below, so the members left out need no vtable slots.
    [DefaultMember("Name"), System.Runtime.InteropServices.Guid("00020970-0000-0000-C000-000000000046"), ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]

    public interface _Application
    {
        Application Application
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(0x3e8)]
            get;
        }

        Documents Documents
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(6)]
            get;
        }

        Document ActiveDocument
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(3)]
            get;
        }

        /// <summary>
        /// Set to false to keep Word's window hidden while it works for the caller.
        /// </summary>
        bool Visible
        {
            [DispId(0x17)]
            get;
            [DispId(0x17)]
            [param: In]
            set;
        }

        /// <summary>
        /// Marshalled as a BSTR in both directions, so the printer name crosses COM as a
        /// length-prefixed Unicode string.
        /// </summary>
        string ActivePrinter
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0x42)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [DispId(0x42)]
            set;
        }

        /// <summary>
        /// SaveChanges takes a WdSaveOptions value; for example, wdDoNotSaveChanges (0) ends Word
        /// and discards edits in its open documents.
        /// </summary>
        [DispId(0x451)]
        void Quit([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);

        bool ShowWindowsInTaskbar
        {
            [DispId(0x1c4)]
            get;
            [param: In]
            [DispId(0x1c4)]
            set;
        }
    }
}
