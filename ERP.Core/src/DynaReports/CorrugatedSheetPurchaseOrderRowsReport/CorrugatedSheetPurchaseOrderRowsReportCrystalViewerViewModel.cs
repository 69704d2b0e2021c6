/*
 * Shows a Crystal Reports template of corrugated sheet purchase order rows, filtered by a record
 * selection formula built once from optional dates and a supplier. The constructor builds the
 * formula; InitializeViewModel later loads the template, applies the formula, configures the
 * document through the base class, runs the permission check on each parameter and hands the
 * document to the viewer.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;

namespace ERP.Core.DynaReports.CorrugatedSheetPurchaseOrderRowsReport
{
    public class CorrugatedSheetPurchaseOrderRowsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        #region Properties

        public string TemplatePath { get; set; }
        public string RecordSelectionFormula { get; set; }

        #endregion

        #region Constructors

        public CorrugatedSheetPurchaseOrderRowsReportCrystalViewerViewModel(string templatePath, int? supplierId, DateTime? startDate, DateTime? endDate, DateTime? deliveryStartDate, DateTime? deliveryEndDate)
        {
            TemplatePath = templatePath;

            // Each supplied bound adds one clause using Crystal's Date(year, month, day); clauses
            // are joined with AND, so with no filters the formula is empty.
            List<string> selectionItems = new List<string>();
            if (startDate != null)
            {
                selectionItems.Add($"{{CorrugatedSheetPurchaseOrderRowsReport.DocumentDate}} >= Date({startDate.Value.Year},{startDate.Value.Month},{startDate.Value.Day})");
            }
            if (endDate != null)
            {
                selectionItems.Add($"{{CorrugatedSheetPurchaseOrderRowsReport.DocumentDate}} <= Date({endDate.Value.Year},{endDate.Value.Month},{endDate.Value.Day})");
            }
            if (deliveryStartDate != null)
            {
                selectionItems.Add($"{{CorrugatedSheetPurchaseOrderRowsReport.DeliveryDate}} >= Date({deliveryStartDate.Value.Year},{deliveryStartDate.Value.Month},{deliveryStartDate.Value.Day})");
            }
            if (deliveryEndDate != null)
            {
                selectionItems.Add($"{{CorrugatedSheetPurchaseOrderRowsReport.DeliveryDate}} <= Date({deliveryEndDate.Value.Year},{deliveryEndDate.Value.Month},{deliveryEndDate.Value.Day})");
            }
            // A supplier id that IsNullOrZero treats as absent adds no clause; id 7 with only
            // endDate set gives two clauses, the second reading
            // "{CorrugatedSheetPurchaseOrderRowsReport.SupplierId} =  7".
            if (!supplierId.IsNullOrZero())
            {
                selectionItems.Add("{CorrugatedSheetPurchaseOrderRowsReport.SupplierId} =  " + supplierId);
            }

            RecordSelectionFormula = String.Join(" AND ", selectionItems);
        }

        #endregion

        #region Methods

        public override void InitializeViewModel()
        {
            try
            {
                // The template must be loaded before its selection formula or parameter
                // definitions can be set or read; any exception here leaves the viewer's report
                // source unset.
                ReportDocument reportDocument = new ReportDocument();
                reportDocument.Load(TemplatePath);
                reportDocument.RecordSelectionFormula = RecordSelectionFormula;

                ConfigureCrystalReports(reportDocument);

                // Porcess parameters
                ParameterFieldDefinitions reportParams = reportDocument.DataDefinition.ParameterFields;
                foreach (ParameterFieldDefinition param in reportParams)
                {
                    CheckUserPermissions(param, reportDocument);
                }

                // Set the re port source
                CrystalReportsViewer.ViewerCore.ReportSource = reportDocument;
            }
            catch (Exception) { }
        }

        #endregion
    }
}
