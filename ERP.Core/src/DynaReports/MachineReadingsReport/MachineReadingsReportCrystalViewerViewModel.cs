/*
 * Builds a Crystal Reports record selection formula from an optional date range and shows the
 * machine readings template filtered by it. The constructor builds the formula once.
 * InitializeViewModel, called later, loads the template, applies the formula, runs the base
 * configuration, checks user permissions for each parameter field, and then gives the report to
 * the viewer.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using System.Windows;


namespace ERP.Core.DynaReports.MachineReadingsReport
{
    public class MachineReadingsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        public string RecordSelectionFormula { get; set; }
        public MachineReadingsReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate)
        {
            // Each date that is supplied adds one condition. With neither date, the joined formula
            // is an empty string.
            var conditions = new List<string>();
            if (startDate!=null)
            {
                // Year, month and day are written as unpadded numbers inside a Crystal Date(y,m,d)
                // call, so the time of day in startDate is dropped.
                conditions.Add("{MachineReadingsReport.LastDocumentDate} >= Date(" + startDate.Value.Year.ToString() + "," + startDate.Value.Month.ToString() + "," + startDate.Value.Day.ToString() + ")");
            }
            if (endDate != null)
            {
                conditions.Add("{MachineReadingsReport.LastDocumentDate} <= Date(" + endDate.Value.Year.ToString() + "," + endDate.Value.Month.ToString() + "," + endDate.Value.Day.ToString() + ")");
            }

            // When both bounds are given, the two conditions are joined into a single formula with
            // AND.
            RecordSelectionFormula = string.Join(" AND ", conditions);
        }

        public override void InitializeViewModel()
        {
            ReportDocument crystalReport = new ReportDocument();
            crystalReport.Load(DynaAssetsManager.GetClientCrystalTemplatesPath()  +  "\\MachineReadingsReport\\MachineReadingsCrystal.rpt");
            // The formula is set before ConfigureCrystalReports and the permission checks run.
            crystalReport.RecordSelectionFormula = this.RecordSelectionFormula;
            ConfigureCrystalReports(crystalReport);

            // Get the parameter field definition collection.
            var FieldDefs = crystalReport.DataDefinition.ParameterFields;
            foreach (ParameterFieldDefinition f in FieldDefs)
            {
                CheckUserPermissions(f, crystalReport);
            }

            CrystalReportsViewer.ViewerCore.ReportSource = crystalReport;
        }
    }
}
