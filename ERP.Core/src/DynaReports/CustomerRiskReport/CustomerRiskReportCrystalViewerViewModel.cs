/*
 * Turns customer risk filter choices into a Crystal record selection formula and shows the
 * CustomerRisksCrystal template with it. The constructor builds one clause per active filter and
 * joins them. InitializeViewModel later loads the template and applies the formula. It then runs
 * the base configuration and the permission check for each parameter field, and gives the report
 * to the viewer.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.DynaReports.CustomerRiskReport
{
    public class CustomerRiskReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string RecordSelectionFormula { get; set; }

        public CustomerRiskReportCrystalViewerViewModel(int? customerId, int? salesAgentId, int? blockId, bool shouldSeeOnlyCustomersWithoutCredit, bool shouldSeeOnlyCustomersWithCreditLimit, bool shouldSeeOnlyCustomersWithBankCreditLimit)
        {
            var filters = new List<string>();
            // Null and zero both mean no filter on that column. The id is appended to the formula
            // as a bare number.
            if (!customerId.IsNullOrZero())
            {
                filters.Add("{CustomerRisksReport.Id} = " + customerId);
            }

            if (!salesAgentId.IsNullOrZero())
            {
                filters.Add("{CustomerRisksReport.SalesAgentId} = " + salesAgentId);
            }

            if (!blockId.IsNullOrZero())
            {
                filters.Add("{CustomerRisksReport.BlockId} = " + blockId);
            }

            if (shouldSeeOnlyCustomersWithoutCredit)
            {
                // Keeps customers whose risk exceeds their total credit limit.
                filters.Add("{CustomerRisksReport.TotalCreditLimit} < {CustomerRisksReport.Risk}");
            }

            if (shouldSeeOnlyCustomersWithCreditLimit)
            {
                filters.Add("{CustomerRisksReport.CreditLimit} <> 0");
            }

            if (shouldSeeOnlyCustomersWithBankCreditLimit)
            {
                filters.Add("{CustomerRisksReport.BankCreditLimit} <> 0");
            }

            // Example: customerId 5 with only-with-credit-limit set gives
            // "{CustomerRisksReport.Id} = 5 AND {CustomerRisksReport.CreditLimit} <> 0". With no
            // filters the formula is an empty string.
            RecordSelectionFormula = string.Join(" AND ", filters);
        }

        public override void InitializeViewModel()
        {
            var report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
            report.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CustomerRiskReport\\CustomerRisksCrystal.rpt");
            // The formula is applied before ConfigureCrystalReports and the permission checks run.
            report.RecordSelectionFormula = RecordSelectionFormula;
            ConfigureCrystalReports(report);

            CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinitions parameterFields = report.DataDefinition.ParameterFields;
            // Every parameter field of the loaded template goes through the base class permission
            // check together with the report.
            foreach (CrystalDecisions.CrystalReports.Engine.ParameterFieldDefinition parameterField in parameterFields)
            {
                CheckUserPermissions(parameterField, report);
            }

            CrystalReportsViewer.ViewerCore.ReportSource = report;
        }
    }
}
