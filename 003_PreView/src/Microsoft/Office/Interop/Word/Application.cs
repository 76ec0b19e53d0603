/*
 * Declares Word's Application COM interface, tied to Word's own type by GUID through ComImport and
 * TypeIdentifier.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    [System.Runtime.InteropServices.Guid("00020970-0000-0000-C000-000000000046"), ComImport, TypeIdentifier]

    public interface Application : _Application
    {
    }
}
