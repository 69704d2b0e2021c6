/*
 * Shows the inbound product transactions Crystal report filtered by the user's choices. The
 * constructor turns the filter arguments into a Crystal record selection formula of clauses joined
 * with AND, and keeps only the deposit id. InitializeViewModel loads the template, applies that
 * formula and fills the SituationAtDate and Deposit parameters. It then runs the base-class
 * permission check on every parameter and gives the report to the viewer. Any exception ends
 * initialization without setting the viewer's source.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.DynaReports.InboundProductTransactions
{
    public class InboundProductTransactionsCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Kept so InitializeViewModel can look up the deposit description for the Deposit
        /// parameter.
        /// </summary>
        public int? DepositId;

        public string RecordSelectionFormula { get; set; }

        /// <summary>
        /// Each supplied filter adds one clause to a list, and the list is joined with AND at the
        /// end. Arguments that add no clause have no effect on the report.
        /// </summary>
        public InboundProductTransactionsCrystalViewerViewModel(
            DateTime? startDate,
            DateTime? endDate,
            DateTime? issueStartDate,
            DateTime? issueEndDate,
            int? productGroupId,
            int? productId,
            int? productCategoryId,
            int? supplierId,
            int? customerId,
            int? depositId,
            int? depositTypeId,
            int? machineId,
            int? transactionTypeTreatmentId,
            System.Collections.ObjectModel.ObservableCollection<Models.TransactionTypeModel> transactionTypesModels,
            System.Collections.ObjectModel.ObservableCollection<Models.ComboBoxItemModel> productTransactionStateModels,
            int? certificationId)
        {
            DepositId = depositId;

            var where = new List<string>();

            // These two clauses are always added, so the formula is never empty and always limits
            // rows to the configured inbound treatment and supplier account type.
            int inboundTreatments = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
            int supplierTransactionType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
            // This flag chooses whether the start and end dates are compared with the transport
            // date or with the document date.
            bool shouldUseTransportDateTime = AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");

            where.Add("{Comando.TransactionTypeTreatmentId} = " + inboundTreatments);
            where.Add("{Comando.TransactionTypeAccountTypeId} = " + supplierTransactionType);

            // The start date is an inclusive lower bound built from year, month and day only, so
            // its time of day is dropped. The numbers are written without padding, so month 3
            // appears as "3" inside Date(...).
            if (startDate != null)
            {
                // Rows with no transport date fall back to their document date, so rows are not
                // dropped just because the transport date is missing.
                if (shouldUseTransportDateTime)
                {
                    where.Add("Date(" +
                              ((DateTime)startDate).Year +
                              "," +
                              ((DateTime)startDate).Month +
                              "," +
                              ((DateTime)startDate).Day +
                              ") <= (if isnull({Comando.TransportDateTime}) then {Comando.DocumentDate} else {Comando.TransportDateTime})");
                }
                else
                {
                    where.Add("Date(" +
                              ((DateTime)startDate).Year +
                              "," +
                              ((DateTime)startDate).Month +
                              "," +
                              ((DateTime)startDate).Day +
                              ") <= {Comando.DocumentDate}");
                }
            }

            // The end date is the matching inclusive upper bound, built the same way as the start
            // date.
            if (endDate != null)
            {
                if (shouldUseTransportDateTime)
                {
                    where.Add("Date(" +
                              ((DateTime)endDate).Year +
                              "," +
                              ((DateTime)endDate).Month +
                              "," +
                              ((DateTime)endDate).Day +
                              ") >= (if isnull({Comando.TransportDateTime}) then {Comando.DocumentDate} else {Comando.TransportDateTime})");
                }
                else
                {
                    where.Add("Date(" +
                              ((DateTime)endDate).Year +
                              "," +
                              ((DateTime)endDate).Month +
                              "," +
                              ((DateTime)endDate).Day +
                              ") >= {Comando.DocumentDate}");
                }
            }

            // The issue start bound is added only when there is no issue end date, or when start
            // is on or before end. If the start is after the end, both this test and the next
            // fail, so no issue-date filter is applied at all.
            if (issueStartDate != null &&
                (issueEndDate == null ||
                (issueStartDate != null && issueEndDate != null &&
                issueStartDate <= issueEndDate)))
            {
                where.Add("Date(" +
                             ((DateTime)issueStartDate).Year +
                             "," +
                             ((DateTime)issueStartDate).Month +
                             "," +
                             ((DateTime)issueStartDate).Day +
                             ") <= (if isnull({Comando.IssueDate}) then {Comando.DocumentDate} else {Comando.IssueDate})");
            }

            if (issueEndDate != null &&
                (issueStartDate == null ||
                (issueStartDate != null && issueEndDate != null &&
                issueEndDate >= issueStartDate)))
            {
                where.Add("Date(" +
                             ((DateTime)issueEndDate).Year +
                             "," +
                             ((DateTime)issueEndDate).Month +
                             "," +
                             ((DateTime)issueEndDate).Day +
                             ") >= (if isnull({Comando.IssueDate}) then {Comando.DocumentDate} else {Comando.IssueDate})");
            }

            // Each id filter adds an equality clause only when IsNullOrZero is false for that
            // argument.
            if (!supplierId.IsNullOrZero())
            {
                where.Add("{Comando.SupplierId} = " + supplierId);
            }

            if (!depositId.IsNullOrZero())
            {
                where.Add("{Comando.DepositId} = " + depositId);
            }

            if (!productGroupId.IsNullOrZero())
            {
                where.Add("{Comando.ProductGroupId} = " + productGroupId);
            }

            if (!productId.IsNullOrZero())
            {
                where.Add("{Comando.ProductId} = " + productId);
            }

            if (!productCategoryId.IsNullOrZero())
            {
                where.Add("{Comando.ProductCategoryId} = " + productCategoryId);
            }

            if (!certificationId.IsNullOrZero())
            {
                where.Add("{Comando.CertificationId} = " + certificationId);
            }

            // A null collection throws here. An empty selection yields no ids, so transaction
            // types are not restricted.
            List<int?> transactionTypesIds = transactionTypesModels.Where(x => x.IsChecked).Select(y => (int?)y.Entity.Id).ToList();

            if (transactionTypesIds != null && transactionTypesIds.Any())
            {
                // The OR group is wrapped in parentheses so the surrounding ANDs cannot split it.
                // For example, checked ids 4 and 9 give "({Comando.TransactionTypeId} = 4 OR
                // {Comando.TransactionTypeId} = 9)".
                var transactionTypesString = string.Join(" OR ", transactionTypesIds.Select(x => $"{"{Comando.TransactionTypeId} = "}{x}"));
                where.Add("(" + transactionTypesString + ")");
            }

            // For example, with only a supplier of 7 chosen, the result is the two fixed clauses
            // followed by "AND {Comando.SupplierId} = 7".
            RecordSelectionFormula = string.Join(" AND ", where);
        }

        /// <summary>
        /// Unlike the constructor, this reads from the database only for the deposit description.
        /// It changes none of the report's SQL.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument report = new ReportDocument();

                report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\InboundProductTransactionRowsReport\InboundProductTransactionRowsCrystal.rpt");

                ConfigureCrystalReports(report);

                report.RecordSelectionFormula = RecordSelectionFormula;

                ParameterFieldDefinitions parameterFieldDefinitions = report.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition parameter in parameterFieldDefinitions)
                {
                    // Parameters are matched by exact, case-sensitive name. SituationAtDate always
                    // receives today's date at midnight.
                    if (parameter.Name.Equals("SituationAtDate"))
                    {
                        report.SetParameterValue("SituationAtDate", DateTime.Today);
                    }

                    if (parameter.Name.Equals("Deposit"))
                    {
                        // With no deposit chosen, the parameter gets an empty string. An id with
                        // no matching row passes null from FirstOrDefault.
                        if (DepositId != null)
                        {
                            var depositDescription = DepositId == null ? 
                                string.Empty :
                                DbContext.Deposits.Where(x => x.Id == DepositId).Select(x => x.Description).FirstOrDefault();

                            report.SetParameterValue("Deposit", depositDescription);
                        }
                        else
                        {
                            report.SetParameterValue("Deposit", string.Empty);
                        }
                    }

                    // This runs for every parameter, including the two set above, after their
                    // values have been assigned.
                    CheckUserPermissions(parameter, report);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = report;

            }
            catch (Exception)
            {

            }
        }
    }
}
