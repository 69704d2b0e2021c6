/*
 * Collects the filters for the unloaded paper rolls report and turns them into two things. The
 * first is a set of display texts, read from the database, for the report's parameters. The second
 * is a Crystal record selection formula that limits the rows. The constructor does both, so it
 * queries the database for each given lookup filter when the view model is created.
 * InitializeViewModel then loads a fixed template, applies the formula, runs
 * ConfigureCrystalReports and sets each known parameter by name. It calls CheckUserPermissions for
 * each parameter and hands the report to the viewer.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.SolmelioReports.UnloadedPalletProductTransactionRowsReport
{
    internal class UnloadedPaperRollsReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        /// <summary>
        /// Holds the clauses built in the constructor, joined with AND; the formula is empty when
        /// no filter is given.
        /// </summary>
        public string RecordSelectionFormula { get; set; }

        public string StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string ProductGroup { get; set; }

        public string Product { get; set; }

        public string ProductCategory { get; set; }

        public string Supplier { get; set; }

        public string PaperType { get; set; }

        public int UnloadTypeInt { get; set; }

        public UnloadedPaperRollsReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate, int? productGroupId, int? productId, int? supplierId, int? paperTypeId, int? productCategoryId, int? unloadTypeId, int? machineId, int? depositId)
        {
            // Uses the "dd/MM/yyyy" pattern, where the slash becomes the current culture's date
            // separator. With no start date the text is empty.
            StartDate = startDate.HasValue ? startDate.Value.ToString("dd/MM/yyyy") : string.Empty;
            // With no end date the display value falls back to today, but no end-date clause is
            // added to the formula.
            EndDate = endDate.HasValue ? endDate : DateTime.Today;
            ProductGroup = productGroupId.HasValue ? DbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // The code and the description come from two separate queries. If no product matches,
            // both are null and the text becomes " - ".
            Product = productId.HasValue ? DbContext.Products.Where(x => x.Id == productId).Select(x => x.ExternalCode).FirstOrDefault() + " - " + DbContext.Products.Where(x => x.Id == productId).Select(x => x.Description1).FirstOrDefault() : string.Empty;
            ProductCategory = productCategoryId.HasValue && !productCategoryId.IsNullOrZero() ? DbContext.ProductCategories.Where(x => x.Id == productCategoryId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            Supplier = supplierId.HasValue && !supplierId.IsNullOrZero() ? DbContext.Suppliers.Where(x => x.Id == supplierId).Select(x => x.Name1).FirstOrDefault() : string.Empty;
            PaperType = paperTypeId.HasValue && !paperTypeId.IsNullOrZero() ? DbContext.PaperTypes.Where(x => x.Id == paperTypeId).Select(x => x.Description).FirstOrDefault() : string.Empty;
            // Maps 0 to 1, 1 to 2, and any other value, null included, to 0. This number is what
            // the UnloadType parameter receives.
            UnloadTypeInt = unloadTypeId == 0 ? 1 : unloadTypeId == 1 ? 2 : 0;

            if (unloadTypeId == 0)
                UnloadTypeInt = 1;
            else if (unloadTypeId == 1)
                UnloadTypeInt = 2;

            // Each present filter adds one clause. For example, productId 7 and supplierId 3 give
            // "{UnloadedPaperRollsReport.ProductId} = 7 AND {UnloadedPaperRollsReport.SupplierId}
            // = 3". A zero id still adds its clause.
            var selectionFormulaWords = new List<string>();

            if (startDate.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.FilterDate} >= Date(" + startDate.Value.Year + "," + startDate.Value.Month + "," + startDate.Value.Day + ")");

            if (endDate.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.FilterDate} <= Date(" + endDate.Value.Year + "," + endDate.Value.Month + "," + endDate.Value.Day + ")");

            if (productId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.ProductId} = " + productId);

            if (productGroupId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.ProductGroupId} = " + productGroupId);

            if (supplierId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.SupplierId} = " + supplierId);

            if (machineId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.MachineId} = " + machineId);

            if (depositId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.DepositId} = " + depositId);

            if (paperTypeId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.PaperTypeId} = " + paperTypeId);

            if (productCategoryId.HasValue)
                selectionFormulaWords.Add("{UnloadedPaperRollsReport.ProductCategoryId} = " + productCategoryId);

            // Only 0 and 1 add an unload-type clause; any other value leaves the rows unfiltered
            // by type.
            if(unloadTypeId != null)
            {
                if (unloadTypeId == 0)
                    selectionFormulaWords.Add("{UnloadedPaperRollsReport.UnloadTypeId} = " + unloadTypeId);
                if (unloadTypeId == 1)
                    selectionFormulaWords.Add("{UnloadedPaperRollsReport.UnloadTypeId} = " + unloadTypeId);
            }

            this.RecordSelectionFormula = string.Join(" AND ", selectionFormulaWords);
        }

        public override void InitializeViewModel()
        {
            try
            {
                var cr = new ReportDocument();


                cr.Load(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\UnloadedPaperRollsReport\UnloadedPaperRollsCrystal.rpt");

                // The formula is set on the report before ConfigureCrystalReports runs.
                cr.RecordSelectionFormula = RecordSelectionFormula;

                this.ConfigureCrystalReports(cr);

                ParameterFieldDefinitions parameterFields = cr.DataDefinition.ParameterFields;

                foreach (ParameterFieldDefinition parameterField in parameterFields)
                {
                    // StartDate is passed as the formatted text, while EndDate below is passed as
                    // a date value.
                    if (parameterField.Name.Equals("StartDate"))
                    {
                        if (StartDate != null)
                        {
                            cr.SetParameterValue("StartDate", StartDate);
                        }
                        else
                        {
                            cr.SetParameterValue("StartDate", string.Empty);
                        }
                    }

                    if (parameterField.Name.Equals("EndDate"))
                    {
                        if (EndDate != null)
                        {
                            cr.SetParameterValue("EndDate", EndDate);
                        }
                        else
                        {
                            cr.SetParameterValue("EndDate", DateTime.Today);
                        }
                    }

                    // The lookups in the constructor yield null when no row matches, and in that
                    // case the parameter is not set here.
                    if (parameterField.Name.Equals("ProductGroup"))
                        if (ProductGroup != null)
                        {
                            cr.SetParameterValue("ProductGroup", ProductGroup);
                        }

                    if (parameterField.Name.Equals("Product"))
                        if (Product != null)
                        {
                            cr.SetParameterValue("Product", Product);
                        }

                    if (parameterField.Name.Equals("ProductCategory"))
                        if (ProductCategory != null)
                        {
                            cr.SetParameterValue("ProductCategory", ProductCategory);
                        }

                    if (parameterField.Name.Equals("Supplier"))
                        if (Supplier != null)
                        {
                            cr.SetParameterValue("Supplier", Supplier);
                        }

                    if (parameterField.Name.Equals("PaperType"))
                        if (PaperType != null)
                        {
                            cr.SetParameterValue("PaperType", PaperType);
                        }

                    if (parameterField.Name.Equals("UnloadType"))
                        if (UnloadTypeInt != null)
                        {
                            cr.SetParameterValue("UnloadType", UnloadTypeInt);
                        }

                    this.CheckUserPermissions(parameterField, cr);
                }

                CrystalReportsViewer.ViewerCore.ReportSource = cr;
            }
            catch (Exception e)
            {
            }
        }
    }
}
