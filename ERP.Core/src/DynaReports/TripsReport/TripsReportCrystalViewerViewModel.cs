/*
 * Prepares a Crystal Reports trips report for the viewer. The constructor turns the optional date
 * range and id filters into a record selection formula on TripsReport fields. InitializeViewModel
 * loads the template at TemplatePath and applies that formula to the main report and, with the
 * table name changed to TripsSubReport, to each subreport. It then fills the StartDate, EndDate
 * and GroupType parameters and sets the document as the viewer's source, showing any error from
 * this setup in a message box.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.DynaReports.TripsReport
{
    public class TripsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Built once in the constructor. The id filters are kept only here, so changing StartDate
        /// or EndDate later alters the report parameters but not this formula.
        /// </summary>
        public string RecordSelectionFormula { get; set; }
        public string TemplatePath { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public GroupType GroupType { get; set; }

        public TripsReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate,
                                                 int? tripId, int? supplierId, int? carrierId, int? vehicleTypeId,
                                                 GroupType groupType, string templatePath)
        {
            StartDate = startDate;
            EndDate = endDate;

            GroupType = groupType;

            TemplatePath = templatePath;

            List<string> sqlListForRecordSelectionFormula = new();

            // Each given filter adds one condition and the conditions are joined with ' AND ', so
            // with no filters the formula is an empty string. Dates use Crystal's Date(year,
            // month, day) with unpadded numbers.
            if (startDate != null)
            {
                sqlListForRecordSelectionFormula.Add("{TripsReport.TransportDate} >= Date(" + ((DateTime)startDate).Year.ToString() + "," + ((DateTime)startDate).Month.ToString() + "," + ((DateTime)startDate).Day.ToString() + ")");
            }

            if (endDate != null)
            {
                sqlListForRecordSelectionFormula.Add("{TripsReport.TransportDate} <= Date(" + ((DateTime)endDate).Year.ToString() + "," + ((DateTime)endDate).Month.ToString() + "," + ((DateTime)endDate).Day.ToString() + ")");
            }

            if (tripId != null)
            {
                // With only tripId 7 and carrierId 3 given, the formula becomes
                // '{TripsReport.TripId} =  7 AND {TripsReport.CarrierId} =  3'.
                sqlListForRecordSelectionFormula.Add("{TripsReport.TripId} =  " + tripId.ToString());
            }

            if (supplierId != null)
            {
                sqlListForRecordSelectionFormula.Add("{TripsReport.SupplierId} =  " + supplierId.ToString());
            }

            if (carrierId != null)
            {
                sqlListForRecordSelectionFormula.Add("{TripsReport.CarrierId} =  " + carrierId.ToString());
            }

            if (vehicleTypeId != null)
            {
                sqlListForRecordSelectionFormula.Add("{TripsReport.VehicleTypeId} =  " + vehicleTypeId.ToString());
            }

            RecordSelectionFormula = string.Join(" AND ", sqlListForRecordSelectionFormula);
        }

        public override void InitializeViewModel()
        {
            try
            {
                ReportDocument visualizadorCrystalReportsGlobalizado;
                visualizadorCrystalReportsGlobalizado = new ReportDocument();
                visualizadorCrystalReportsGlobalizado.Load(TemplatePath);
                // The formula is set on the loaded template before ConfigureCrystalReports and the
                // parameter loop.
                visualizadorCrystalReportsGlobalizado.RecordSelectionFormula = RecordSelectionFormula;

                ConfigureCrystalReports(visualizadorCrystalReportsGlobalizado);

                ParameterFieldDefinitions parameterFieldDefinitions = visualizadorCrystalReportsGlobalizado.DataDefinition.ParameterFields;
                // StartDate goes in as a dd/MM/yyyy string or an empty string when unset, EndDate
                // as a DateTime that falls back to today, and GroupType as the enum's numeric
                // value.
                foreach (ParameterFieldDefinition parameterField in parameterFieldDefinitions)
                {
                    //Pasar los parámetros adicionales que haya disponibles
                    if (parameterField.Name.Equals("StartDate"))
                        visualizadorCrystalReportsGlobalizado.SetParameterValue("StartDate", StartDate != null ? ((DateTime)StartDate).ToString("dd/MM/yyyy") : string.Empty);

                    if (parameterField.Name.Equals("EndDate"))
                        visualizadorCrystalReportsGlobalizado.SetParameterValue("EndDate", EndDate != null ? EndDate : DateTime.Today);

                    if (parameterField.Name.Equals("GroupType"))
                        visualizadorCrystalReportsGlobalizado.SetParameterValue("GroupType", (int)GroupType);

                    CheckUserPermissions(parameterField, visualizadorCrystalReportsGlobalizado);
                }

                if (visualizadorCrystalReportsGlobalizado.Subreports.Count > 0)
                {
                    foreach (ReportDocument subreport in visualizadorCrystalReportsGlobalizado.Subreports)
                    {
                        // Replace changes every occurrence of TripsReport in the formula, so each
                        // subreport must expose the same field names on a TripsSubReport table; an
                        // empty main formula gives each subreport an empty one too.
                        subreport.RecordSelectionFormula = RecordSelectionFormula.Replace("TripsReport", "TripsSubReport");
                    }
                }

                CrystalReportsViewer.ViewerCore.ReportSource = visualizadorCrystalReportsGlobalizado;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
