// Stand-in for the ActiveReports reporting component (not part of this project): the page report,
// its document and its model, with only the members the report panel calls. A template file is read
// as RDL XML for the data sources and data sets it declares; nothing is laid out or rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GrapeCity.ActiveReports.Configuration;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Expressions.ExpressionObjectModel;
using GrapeCity.ActiveReports.PageReportModel;

namespace GrapeCity.ActiveReports
{
    public class PageReport
    {
        public PageReport()
        {
            Report = new Report();
        }

        public PageReport(FileInfo file) : this()
        {
            Load(file);
        }

        public Report Report { get; private set; }
        public DefaultConfigurationProvider ConfigurationProvider { get; set; }
        internal string TemplateName { get; private set; }

        public PageDocument Document
        {
            get { return new PageDocument(this); }
        }

        /// <summary>
        /// Reads the data sources and data sets that the template declares; a missing file throws.
        /// </summary>
        public void Load(FileInfo file)
        {
            // Unlike ActiveReports, whose Load reads the whole report definition, this stub keeps
            // only the file name and the names of the declared data sources and data sets, and
            // drops queries, fields and layout.
            XElement root;
            using (FileStream stream = file.OpenRead())
            {
                root = XElement.Load(stream);
            }
            TemplateName = file.Name;
            foreach (XElement source in root.Descendants().Where(xx => xx.Name.LocalName == "DataSource"))
            {
                var dataSource = new DataSource { Name = (string)source.Attribute("Name") };
                Report.DataSources.Add(dataSource);
            }
            foreach (XElement set in root.Descendants().Where(xx => xx.Name.LocalName == "DataSet"))
            {
                var dataSet = new PageReportModel.DataSet { Name = (string)set.Attribute("Name") };
                Report.DataSets.Add(dataSet);
            }
        }
    }

    public class SectionReport
    {
        public SectionDocument Document
        {
            get { return new SectionDocument(); }
        }
    }
}

namespace GrapeCity.ActiveReports.Document
{
    public delegate void LocateDataSourceEventHandler(object sender, LocateDataSourceEventArgs args);

    public class LocateDataSourceEventArgs : EventArgs
    {
        public object Data { get; set; }
    }

    public class PageDocument
    {
        public PageDocument(PageReport report)
        {
            Report = report;
            Parameters = new ParameterCollection();
        }

        internal PageReport Report { get; private set; }
        public ParameterCollection Parameters { get; private set; }
        public event LocateDataSourceEventHandler LocateDataSource;

        /// <summary>
        /// Asks the handler for the document's data, as the viewer does when it renders; null
        /// without a handler.
        /// </summary>
        internal object LocateData()
        {
            var args = new LocateDataSourceEventArgs();
            if (LocateDataSource != null)
            {
                LocateDataSource(this, args);
            }
            return args.Data;
        }
    }

    public class SectionDocument
    {
    }
}

namespace GrapeCity.ActiveReports.Configuration
{
    public class DefaultConfigurationProvider
    {
    }
}

namespace GrapeCity.ActiveReports.Expressions
{
    public class ExpressionInfo
    {
        public static ExpressionInfo FromString(string text)
        {
            // This stub ignores the text and returns an empty expression; the library's FromString
            // parses the text.
            return new ExpressionInfo();
        }
    }
}

namespace GrapeCity.ActiveReports.Expressions.ExpressionObjectModel
{
    public enum ParameterType
    {
        String,
    }

    public enum ParameterState
    {
        Unknown,
    }

    public class Parameter
    {
        public string Name { get; private set; }
        public object CurrentValue { get; set; }

        public static Parameter Create(string name, string prompt, ParameterType type, ParameterState state,
            bool b1, bool b2, bool b3, bool b4, bool b5, bool b6, bool b7)
        {
            // This stub keeps only the name and drops the prompt, type, state and flags.
            return new Parameter { Name = name };
        }
    }

    public class ParameterCollection : List<Parameter>
    {
    }
}

namespace GrapeCity.ActiveReports.PageReportModel
{
    public class Report
    {
        public List<DataSource> DataSources { get; } = new List<DataSource>();
        public List<IDataSet> DataSets { get; } = new List<IDataSet>();
    }

    public class ConnectionProperties
    {
        public string DataProvider { get; set; }
        public string ConnectString { get; set; }
    }

    public class DataSource
    {
        public string Name { get; set; }
        public ConnectionProperties ConnectionProperties { get; } = new ConnectionProperties();
    }

    public interface IDataSet
    {
    }

    public enum QueryCommandType
    {
        TableDirect,
    }

    public class Query
    {
        public string DataSourceName { get; set; }
        public QueryCommandType CommandType { get; set; }
        public Expressions.ExpressionInfo CommandText { get; set; }
    }

    public class Field
    {
        /// <summary>
        /// This stub ignores all three arguments; the library's Field keeps its name and data
        /// field.
        /// </summary>
        public Field(string name, string dataField, object value)
        {
        }
    }

    public class DataSet : IDataSet
    {
        public string Name { get; set; }
        public Query Query { get; set; } = new Query();
        public List<Field> Fields { get; } = new List<Field>();
    }
}
