// Stand-in for CrystalDecisions.CrystalReports.Engine.ReportDocument (Crystal Reports runtime, not on NuGet): holds the template path, the SQL command, the parameter values and the selection formula; it renders nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        private readonly Dictionary<string, ReportDocument> _subreports = new Dictionary<string, ReportDocument>(StringComparer.OrdinalIgnoreCase);

        public ReportDocument()
        {
            ReportClientDocument = new ISCDReportClientDocument();
            Database = new Database(ReportClientDocument.DatabaseController.Database);
        }

        /// <summary>The template file the document was loaded from.</summary>
        public string FileName { get; private set; }

        public bool IsLoaded { get; private set; }

        /// <summary>The record selection formula, in Crystal syntax.</summary>
        public string RecordSelectionFormula { get; set; } = string.Empty;

        public DataDefinition DataDefinition { get; } = new DataDefinition();

        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        public Database Database { get; }

        public ISCDReportClientDocument ReportClientDocument { get; }

        public Subreports Subreports { get; } = new Subreports();

        /// <summary>
        /// Loads a template. The runtime that reads .rpt files is not here, so the document gets the
        /// one SQL command a template built on a command holds ("Command"), with no text until the
        /// caller sets it.
        /// </summary>
        public void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("Report template not found.", filename);
            FileName = filename;
            ReportClientDocument.DatabaseController.Database.Tables.Clear();
            ReportClientDocument.DatabaseController.Database.Tables.Add(new ReportAppServer.DataDefModel.CommandTable { Name = "Command" });
            IsLoaded = true;
        }

        /// <summary>Sets a parameter's current value; a parameter first named here is added.</summary>
        public void SetParameterValue(string name, object val)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A parameter needs a name.", nameof(name));
            DataDefinition.ParameterFields.GetOrAdd(name).CurrentValue = val;
        }

        /// <summary>The data the report shows instead of running its command.</summary>
        public void SetDataSource(System.Data.DataSet dataSet)
        {
            DataSource = dataSet ?? throw new ArgumentNullException(nameof(dataSet));
        }

        internal System.Data.DataSet DataSource { get; private set; }

        /// <summary>The subreport of that name, added on first use.</summary>
        public ReportDocument OpenSubreport(string subreportName)
        {
            if (!_subreports.TryGetValue(subreportName, out var subreport))
            {
                subreport = new ReportDocument { Name = subreportName };
                _subreports.Add(subreportName, subreport);
                Subreports.Add(subreport);
            }
            return subreport;
        }

        /// <summary>The name a subreport is known by.</summary>
        public string Name { get; private set; }

        /// <summary>Checks that the document has a command to run.</summary>
        public void VerifyDatabase()
        {
            if (!IsLoaded)
                throw new InvalidOperationException("Load a report template first.");
            if (ReportClientDocument.DatabaseController.Database.Tables.Count == 0)
                throw new InvalidOperationException("The report has no table.");
        }

        /// <summary>Exporting needs the Crystal Reports rendering engine, which is not here.</summary>
        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            throw new NotSupportedException("The Crystal Reports engine, which renders reports, is not installed.");
        }

        public void Close()
        {
            IsLoaded = false;
        }
    }

    /// <summary>Base of the typed reports the report designer generates.</summary>
    public abstract class ReportClass : ReportDocument
    {
        public abstract string ResourceName { get; set; }

        public abstract bool NewGenerator { get; set; }

        public abstract string FullResourceName { get; set; }
    }

    public class Subreports : List<ReportDocument>
    {
    }
}
