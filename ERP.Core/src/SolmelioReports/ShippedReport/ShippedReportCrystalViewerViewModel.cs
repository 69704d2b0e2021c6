/*
 * Shows shipment data in a Crystal Reports viewer, using a template that the caller picks through
 * TemplatePath. The constructor only stores the filters. InitializeViewModel loads the template
 * and calls SetSqlQuery, which puts the text from GetCommandText into the first command table. It
 * then fills parameters with deposit names looked up through DbContext, formatted dates and a
 * numeric grouping code. GetCommandText writes each filter into a fixed .sql file by exact
 * placeholder replacement. It also chooses the value type from markers in the template path, so
 * TemplatePath decides both the layout and the SQL's @ValueType.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.DynaReports.ShippedReport;

namespace ERP.Core.SolmelioReports.ShippedReport
{
    public class ShippedReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public int? DepositId;
        public int? ProductGroupId;
        public int? ProductCategoryId;
        public int? HolderDepositId;
        public int? DepositTypeId;
        public int? HolderDepositTypeId;
        public int? CustomerId;
        public int? SupplierId;
        public int? CustomerDestinationId;
        public int? SupplierPlantId;
        public string TemplatePath;
        /// <summary>
        /// Turned into the report's numeric GroupType parameter in InitializeViewModel.
        /// </summary>
        public GroupType GroupType;
        public ShippedValueType ShippedValueType;

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        
        public ShippedReportCrystalViewerViewModel(string templatePath,
                                                   DateTime? startDate, 
                                                   DateTime? endDate,
                                                   int? productGroupId, 
                                                   int? productCategoryId,
                                                   int? depositId,
                                                   int? depositTypeId,
                                                   int? holderDepositId, 
                                                   int? holderDepositTypeId, 
                                                   int? customerId, 
                                                   int? supplierId,
                                                   int? supplierPlantId,
                                                   int? customerDestinationId,
                                                   GroupType groupType,
                                                   ShippedValueType shippedValueType)
        {
            TemplatePath = templatePath;
            StartDate = startDate; EndDate = endDate; DepositId = depositId;
            ProductGroupId = productGroupId;
            ProductCategoryId = productCategoryId;
            HolderDepositId = holderDepositId;
            DepositTypeId = depositTypeId;
            HolderDepositTypeId = holderDepositTypeId;
            CustomerId = customerId;
            SupplierId = supplierId;
            SupplierPlantId = supplierPlantId;
            CustomerDestinationId = customerDestinationId;
            GroupType = groupType;
            ShippedValueType = shippedValueType;
        }

        /// <summary>
        /// Any failure while loading or filling the report is caught and shown, so the viewer
        /// simply gets no report source.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();
                // The path is loaded as given, not joined to the client template folder.
                report.Load(TemplatePath);

                ConfigureCrystalReports(report);
                SetSqlQuery(report);

                ParameterFieldDefinitions parameters = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition pfd in parameters)
                {
                    if (pfd.Name.Equals("Deposit"))
                    {
                        if (DepositId.HasValue)
                        {
                            // The report shows the deposit's Description rather than its id.
                            // FirstOrDefault yields null when no deposit has that id.
                            string depositName = DepositId == null ? string.Empty : DbContext.Deposits.Where(x => x.Id == DepositId).Select(x => x.Description).FirstOrDefault();
                                    
                            report.SetParameterValue("Deposit", depositName);
                        }
                        else report.SetParameterValue("Deposit", string.Empty);
                    }

                    if (pfd.Name.Equals("HolderDeposit"))
                    {
                        if (HolderDepositId.HasValue)
                        {
                            // Same lookup as for Deposit, applied to the holder deposit.
                            var holderDepositName = HolderDepositId == null ? string.Empty : DbContext.Deposits.Where(x => x.Id == HolderDepositId).Select(x => x.Description).FirstOrDefault();
                            report.SetParameterValue("HolderDeposit", holderDepositName);
                        }
                        else report.SetParameterValue("HolderDeposit", string.Empty);
                    }

                    if (pfd.Name.Equals("StartDate"))
                    {
                        if (StartDate.HasValue)
                        {
                            // Dates are sent as dd/MM/yyyy text. An unset start date gives an
                            // empty parameter, while the SQL still uses its one-month default from
                            // GetCommandText.
                            report.SetParameterValue("StartDate", StartDate?.ToString("dd/MM/yyyy"));
                        }
                        else report.SetParameterValue("StartDate", string.Empty);
                    }

                    if (pfd.Name.Equals("EndDate"))
                    {
                        if (EndDate.HasValue)
                        {
                            // An unset end date is shown as today, which matches the end date the
                            // SQL uses.
                            report.SetParameterValue("EndDate", EndDate?.ToString("dd/MM/yyyy"));
                        }
                        else report.SetParameterValue("EndDate", DateTime.Today.ToString("dd/MM/yyyy"));
                    }

                    if (pfd.Name.Equals("GroupType"))
                    {
                        // 0 is the code for any grouping other than the two below.
                        // CustomerDestination overwrites it with 1 and ProductGroup with 2, so the
                        // parameter may be set twice in one pass.
                        report.SetParameterValue("GroupType", 0);

                        if (GroupType == GroupType.CustomerDestination)
                        {
                            report.SetParameterValue("GroupType", 1);
                        } 
                        else if(GroupType == GroupType.ProductGroup)
                        {
                            report.SetParameterValue("GroupType", 2);
                        }
                    }

                    // Runs for every parameter definition, whatever its name.
                    CheckUserPermissions(pfd, report);
                }

                // Assign your ReportDocument as the Report Source for the Viewer.
                CrystalReportsViewer.ViewerCore.ReportSource = report;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Needs the report already loaded, since it clones and replaces that report's first table.
        /// InitializeViewModel calls it right after ConfigureCrystalReports.
        /// </summary>
        public void SetSqlQuery(ReportDocument report)
        {
            string commandText = GetCommandText();

            string tableName = report.Database.Tables[0].Name;

            var rptTable = report.ReportClientDocument.DatabaseController.Database.Tables[0] as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            // Clone(true) copies the command table, so the swap changes only its command text.
            var tableTemp = (report.ReportClientDocument.DatabaseController.Database.Tables[0].Clone(true)) as CrystalDecisions.ReportAppServer.DataDefModel.CommandTable;

            tableTemp.CommandText = commandText;
            try
            {
                // Exceptions from the table swap or verification are passed on to the caller.
                report.ReportClientDocument.DatabaseController.SetTableLocationEx(rptTable, tableTemp);
                report.VerifyDatabase();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private string GetCommandText()
        {
            // Each filter replaces an exact placeholder line. If a line in the file differs, it
            // stays unchanged and that variable keeps its template value.
            var text = File.ReadAllText(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\ShippedsReport\ShippedReport.sql");

            // Dates are written as dd-MM-yyyy to suit CONVERT style 105. With no start date, the
            // range begins one month before today.
            text = text.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.AddMonths(-1).ToString("dd-MM-yyyy")) + @"', 105)");
            // With no end date, the range ends today.
            text = text.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + @"', 105)");
            // A null id leaves its variable NULL. A value such as 42 gives "SET @DepositId = 42".
            // The same rule holds for every id filter below.
            text = text.Replace("SET @DepositId = NULL", "SET @DepositId = " + (DepositId?.ToString() ?? "NULL"));
            text = text.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (DepositTypeId?.ToString() ?? "NULL"));
            text = text.Replace("SET @HolderDepositTypeId = NULL", "SET @HolderDepositTypeId = " + (HolderDepositTypeId?.ToString() ?? "NULL"));
            text = text.Replace("SET @HolderDepositId = NULL", "SET @HolderDepositId = " + (HolderDepositId?.ToString() ?? "NULL"));
            text = text.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            text = text.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            text = text.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));
            text = text.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (SupplierId?.ToString() ?? "NULL"));
            text = text.Replace("SET @SupplierPlantId = NULL", "SET @SupplierPlantId = " + (SupplierPlantId?.ToString() ?? "NULL"));
            text = text.Replace("SET @CustomerDestinationId = NULL", "SET @CustomerDestinationId = " + (CustomerDestinationId?.ToString() ?? "NULL"));
            // @F1 becomes 1 when App.IsF1 is false and 0 when it is true.
            text = text.Replace("SET @F1 = 0", string.Format("SET @F1 = {0}", !App.IsF1 ? 1 : 0));

            // The checks run in order, and each one removes the placeholder it replaces, so only
            // the first matching marker counts. A path containing both "KG" and "Value" gets 1,
            // not 3. The match is case-sensitive, so "kg" does not count, and a path with no
            // marker leaves @ValueType NULL.
            if (TemplatePath.IndexOf("M3") != -1)
            {
                text = text.Replace("SET @ValueType = NULL", "SET @ValueType = 0");
            }
            if (TemplatePath.IndexOf("KG") != -1)
            {
                text = text.Replace("SET @ValueType = NULL", "SET @ValueType = 1");
            }
            if (TemplatePath.IndexOf("PZ") != -1)
            {
                text = text.Replace("SET @ValueType = NULL", "SET @ValueType = 2");
            }

            if (TemplatePath.IndexOf("Value") != -1)
            {
                text = text.Replace("SET @ValueType = NULL", "SET @ValueType = 3");
            }



            return text;
        }
    }
}
