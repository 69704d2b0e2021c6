using System;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.Interfaces.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using SAPBusinessObjects.WPF.Viewer;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Base of the Crystal report viewers: each screen loads its template in
    /// <see cref="InitializeViewModel"/>, points it at the selected database
    /// (<see cref="ConfigureCrystalReports"/>), fills its parameters and gives it to the viewer
    /// the window hands in.
    /// </summary>
    public abstract class BaseCrystalViewerViewModel : BaseViewModel, ICrystalViewerViewModel
    {
        public CrystalReportsViewer CrystalReportsViewer { get; set; }

        protected BaseCrystalViewerViewModel() : base(false)
        {
            ApplicationFunctionalityString = "Report";
        }

        public abstract void InitializeViewModel();

        /// <summary>
        /// Points the report's tables, and those of its subreports, at the server and database of
        /// the selected connection, with its credentials.
        /// </summary>
        public void ConfigureCrystalReports(ReportDocument report)
        {
            var connection = _selectedSqlConnection();
            if (connection == null)
                return;
            _applyLogOn(report, connection);
            foreach (ReportDocument subreport in report.Subreports)
                _applyLogOn(subreport, connection);
        }

        private static void _applyLogOn(ReportDocument report, SqlConnectionStringBuilder connection)
        {
            foreach (CrystalDecisions.ReportAppServer.DataDefModel.Table table in report.ReportClientDocument.DatabaseController.Database.Tables)
            {
                var logon = new PropertyBag
                {
                    ["Data Source"] = connection.DataSource,
                    ["Initial Catalog"] = connection.InitialCatalog,
                    ["Integrated Security"] = connection.IntegratedSecurity
                };
                if (!connection.IntegratedSecurity)
                {
                    logon["User ID"] = connection.UserID;
                    logon["Password"] = connection.Password;
                }
                table.Attributes["QE_LogonProperties"] = logon;
                table.Attributes["QE_DatabaseName"] = connection.InitialCatalog;
                table.Attributes["QE_ServerDescription"] = connection.DataSource;
            }
        }

        /// <summary>
        /// The SQL Server connection string of the selected database, for reports that set their
        /// command's connection themselves.
        /// </summary>
        protected static string DatabaseConnectionString => _selectedSqlConnection()?.ConnectionString;

        /// <summary>
        /// The SQL Server connection inside the selected entity connection string.
        /// </summary>
        private static SqlConnectionStringBuilder _selectedSqlConnection()
        {
            var selected = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;
            if (string.IsNullOrEmpty(selected))
                return null;
            var providerConnectionString = selected.IndexOf("provider connection string", StringComparison.OrdinalIgnoreCase) >= 0
                ? new EntityConnectionStringBuilder(selected).ProviderConnectionString
                : selected;
            return new SqlConnectionStringBuilder(providerConnectionString);
        }

        /// <summary>
        /// A parameter named after a secure field tells the report whether the user may see that
        /// field: the user's own rule wins over the role's, and a field without a rule is visible.
        /// </summary>
        public void CheckUserPermissions(ParameterFieldDefinition parameter, ReportDocument report)
        {
            var session = SessionHandler.CurrentSession;
            if (parameter == null || session == null)
                return;

            if (!DbContext.SecureFields.Any(x => !x.IsDeleted && x.Name == parameter.Name))
                return;
            var roleId = SessionHandler.RoleId;
            var rules = DbContext.UserSecureFields
                .Where(x => !x.IsDeleted && x.SecureField.Name == parameter.Name && (x.UserId == session.UserId || x.RoleId == roleId))
                .ToList();

            var rule = rules.FirstOrDefault(x => x.UserId == session.UserId) ?? rules.FirstOrDefault();
            report.SetParameterValue(parameter.Name, rule?.IsVisible ?? true);
        }
    }
}
