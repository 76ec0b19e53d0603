// Stand-in for the ActiveReports reporting component (not part of this project): the export and
// rendering types the export dialog names. A page export goes through Viewer.Render, which writes
// the shown rows as text; section reports are not part of the stand-in and their exports refuse.
using System;
using System.Collections.Specialized;
using System.IO;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Extensibility.Rendering;

namespace GrapeCity.ActiveReports.Design
{
    public enum DesignerReportType
    {
        Section,
        Page,
        Rdl,
    }
}

namespace GrapeCity.ActiveReports.Extensibility
{
    // Only names the namespace, which the report panel's using lines take.
    internal static class NamespaceMarker
    {
    }
}

namespace GrapeCity.ActiveReports.Extensibility.Barcode
{
    // Only names the namespace, which the report panel's using lines take.
    internal static class NamespaceMarker
    {
    }
}

namespace GrapeCity.ActiveReports.Extensibility.Text
{
    // Only names the namespace, which the report panel's using lines take.
    internal static class NamespaceMarker
    {
    }
}

namespace GrapeCity.ActiveReports.Extensibility.Rendering
{
    public interface IRenderingExtension
    {
    }

    public interface ISettings
    {
        NameValueCollection GetSettings();
    }

    public class RenderingSettings : ISettings
    {
        public NameValueCollection GetSettings()
        {
            return new NameValueCollection();
        }
    }
}

namespace GrapeCity.ActiveReports.Rendering.IO
{
    /// <summary>
    /// Names the output file: the base name in the folder, with a .txt extension.
    /// </summary>
    public class FileStreamProvider
    {
        public FileStreamProvider(DirectoryInfo destination, string baseName)
        {
            FilePath = Path.Combine(destination.FullName, baseName + ".txt");
        }

        internal string FilePath { get; private set; }
    }
}

namespace GrapeCity.ActiveReports.Export
{
    public interface IDocumentExportEx
    {
        void Export(SectionDocument document, string filePath);
    }

    public class SectionExport : IDocumentExportEx
    {
        public void Export(SectionDocument document, string filePath)
        {
            throw new NotSupportedException("Section reports are not part of the reporting stand-in.");
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Excel.Page
{
    public enum FileFormat
    {
        Xls,
        Xlsx,
    }

    public class ExcelRenderingExtension : IRenderingExtension
    {
    }

    public class ExcelTransformationDevice : IRenderingExtension
    {
    }

    public class ExcelRenderingExtensionSettings : RenderingSettings
    {
        public bool MultiSheet { get; set; }
        public bool Pagination { get; set; }
        public FileFormat FileFormat { get; set; }
    }

    public class Settings : RenderingSettings
    {
    }
}

namespace GrapeCity.ActiveReports.Export.Pdf.Page
{
    public class PdfRenderingExtension : IRenderingExtension
    {
    }

    public class Settings : RenderingSettings
    {
    }
}

namespace GrapeCity.ActiveReports.Export.Word.Page
{
    public class WordRenderingExtension : IRenderingExtension
    {
    }

    public class Settings : RenderingSettings
    {
    }
}

namespace GrapeCity.ActiveReports.Export.Image.Page
{
    public class ImageRenderingExtension : IRenderingExtension
    {
    }

    public class Settings : RenderingSettings
    {
    }
}

namespace GrapeCity.ActiveReports.Export.Excel.Section
{
    public enum FileFormat
    {
        Xls97Plus,
        Xlsx,
    }

    public class XlsExport : GrapeCity.ActiveReports.Export.SectionExport
    {
        public bool MultiSheet { get; set; }
        public bool UseCellMerging { get; set; }
        public FileFormat FileFormat { get; set; }
    }
}

namespace GrapeCity.ActiveReports.Export.Pdf.Section
{
    public class PdfExport : GrapeCity.ActiveReports.Export.SectionExport
    {
    }
}

namespace GrapeCity.ActiveReports.Export.Word.Section
{
    public class RtfExport : GrapeCity.ActiveReports.Export.SectionExport
    {
    }
}

namespace GrapeCity.ActiveReports.Export.Image.Tiff.Section
{
    public class TiffExport : GrapeCity.ActiveReports.Export.SectionExport
    {
    }
}
