/*
 * Builds a Crystal Reports record selection formula from the delivery report filters and shows the
 * delivery report with it. The constructor turns each active filter into one or more clauses:
 * location, customer or supplier with their destinations or plants, date range, product, delivery
 * modes, city and transport area. It then joins all clauses with AND into RecordSelectionFormula.
 * _getModelsFormula builds the OR lists of id comparisons that several of these clauses share.
 * InitializeViewModel must run after the constructor, because it reads that stored formula when it
 * loads the template and hands the report to the viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using System.Data;
using System.Windows;
using ERP.Core.Models;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.DynaReports.DeliveriesReport
{
    /// <summary>
    /// All filter state is reduced to the RecordSelectionFormula string; the constructor keeps none
    /// of its parameters as separate properties.
    /// </summary>
    public class DeliveriesReportCrystalViewerViewModel : BaseCrystalViewerViewModel
    {
        #region [============= Properties =============]
        public string TemplatePath { get; set; }
        /// <summary>
        /// Crystal formula text made of AND-joined clauses. When no filter is active it is an empty
        /// string, since String.Join returns that for an empty list.
        /// </summary>
        public string RecordSelectionFormula { get; set; }
        #endregion


        /// <summary>
        /// Returns one comparison per id against {DeliveriesReport.&lt;field&gt;}, joined with OR.
        /// With cond true, each id also matches rows that have a PlantId and whose
        /// Plant&lt;field&gt; equals the id, so location filters reach both customer destinations
        /// and supplier plants. Example: field DeliveryModeId, ids [4, 9], cond false gives
        /// "{DeliveriesReport.DeliveryModeId} = 4 OR {DeliveriesReport.DeliveryModeId} = 9". An
        /// empty list gives an empty string, so callers only pass non-empty lists.
        /// </summary>
        private string _getModelsFormula(string field, List<int> list, bool cond = true)
        {
            string recordSelectionFormula = string.Empty;
            List<string> cell = new List<string>();
            foreach (var model in list)
            {
                if (cond)
                {
                    // For field CityId and id 4 this yields "({DeliveriesReport.CityId} = 4 OR
                    // (NOT ISNULL({DeliveriesReport.PlantId}) AND {DeliveriesReport.PlantCityId} =
                    // 4))".
                    cell.Add("({DeliveriesReport." + field + "} = " + model.ToString() + " OR (NOT ISNULL({DeliveriesReport.PlantId}) AND {DeliveriesReport.Plant" + field + "} = " + model.ToString() + "))");
                }
                else
                {
                    cell.Add("{DeliveriesReport." + field + "} = " + model.ToString());
                }

            }
            return String.Join(" OR ", cell);
        }

        #region [============= Constructors =============]

        /// <summary>
        /// Each filter section below is independent and adds its own clauses to a local list, and
        /// every clause is ANDed at the end. Customer and supplier ids are skipped when
        /// MathExtensions.IsNullOrZero reports them as unset; the other nullable ids are used
        /// whenever they have a value.
        /// </summary>
        public DeliveriesReportCrystalViewerViewModel(DateTime? startDate, DateTime? endDate, List<int> selectedDeliveryModeIds, int? productId, int? cityId, int? transportAreaId, bool ShowOnlyInStock, bool ShowPlanned, int? customerId, int? supplierId
            , ObservableCollection<CityModel> cityModels
            , ObservableCollection<ProvinceModel> provinceModels
            , ObservableCollection<RegionModel> regionModels
            , ObservableCollection<CountryModel> countryModels
            , ObservableCollection<object> destinationModels, string mixedFilterString = "")
        {
            // This local list shares its name with the RecordSelectionFormula property. The
            // property is assigned only once, at the end, from this list.
            List<string> RecordSelectionFormula = new List<string>();

            //Location Search
            if (cityModels.Any(x => x.IsChecked) || provinceModels.Any(x => x.IsChecked) || regionModels.Any(x => x.IsChecked) || countryModels.Any(x => x.IsChecked))
            {
                // Any checked location level first requires the row to have a destination or a
                // plant.
                RecordSelectionFormula.Add("(NOT ISNULL({DeliveriesReport.DestinationId}) OR NOT ISNULL({DeliveriesReport.PlantId}))");
                List<int> cityIds = cityModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                // Only the most specific checked level is used: cities over provinces, provinces
                // over regions, regions over countries. With one city and two provinces checked,
                // only the city clause is added.
                if (cityIds.Count > 0)
                {
                    RecordSelectionFormula.Add("(" + _getModelsFormula("CityId", cityIds) + ")");
                }
                else
                {
                    List<int> provinceIds = provinceModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                    if (provinceIds.Count > 0)
                    {
                        RecordSelectionFormula.Add("(" + _getModelsFormula("ProvinceId", provinceIds) + ")");
                    }
                    else
                    {
                        List<int> regionIds = regionModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                        if (regionIds.Count > 0)
                        {
                            RecordSelectionFormula.Add("(" + _getModelsFormula("RegionId", regionIds) + ")");
                        }
                        else
                        {
                            List<int> countryIds = countryModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
                            if (countryIds.Count > 0)
                            {
                                RecordSelectionFormula.Add("(" + _getModelsFormula("CountryId", countryIds) + ")");
                            }
                        }
                    }
                }
            }

            // Customer and Supplier Filter
            if (!MathExtensions.IsNullOrZero(customerId) || !MathExtensions.IsNullOrZero(supplierId))
            {

                // When both a customer and a supplier are set, only the customer branch runs.
                if (!MathExtensions.IsNullOrZero(customerId))
                {

                    // Customer deliveries are the rows without a plant.
                    RecordSelectionFormula.Add("ISNULL({DeliveriesReport.PlantId})");
                    // Only customer destinations count; the collection holds supplier plants
                    // instead when a supplier was picked after the customer.
                    if (destinationModels.OfType<CustomerDestinationModel>().Any(x => x.IsChecked))
                    {
                        var allDestinations = destinationModels.OfType<CustomerDestinationModel>().Where(x => x.IsChecked).Select(x => x.Entity.DestinationId);
                        if (allDestinations.Count() > 0)
                        {
                            // cond is false here, so the destination ids are compared to
                            // DestinationId alone, with no plant alternative.
                            RecordSelectionFormula.Add("(" + _getModelsFormula("DestinationId", allDestinations.ToList(), false) + ")");
                        }
                    }
                    else
                    {
                        // With no customer destination checked, the customer id itself is the
                        // filter.
                        RecordSelectionFormula.Add("{DeliveriesReport.CustomerId} = "+customerId.ToString());
                    }
                }
                else if (!MathExtensions.IsNullOrZero(supplierId))
                {

                    // Supplier deliveries are the rows without a destination.
                    RecordSelectionFormula.Add("ISNULL({DeliveriesReport.DestinationId})");
                    // Checked supplier plants narrow the rows to those plant ids. Otherwise the
                    // filter is the supplier id, and the row must still have a plant.
                    if (destinationModels.Any(x => (x as SupplierPlantModel).IsChecked))
                    {
                        var allPlants = destinationModels.Where(x => (x as SupplierPlantModel).IsChecked).Select(x => (x as SupplierPlantModel).Entity.PlantId.Value);
                        if (allPlants.Count() > 0)
                        {
                            RecordSelectionFormula.Add("NOT ISNULL({DeliveriesReport.PlantId})");
                            RecordSelectionFormula.Add("(" + _getModelsFormula("PlantId", allPlants.ToList(), false) + ")");
                        }
                    }
                    else
                    {
                        RecordSelectionFormula.Add("NOT ISNULL({DeliveriesReport.PlantId})");
                        RecordSelectionFormula.Add("{DeliveriesReport.SupplierId} = "+supplierId.ToString());
                    }
                }

            }

            //Time Period Search
            if (startDate.HasValue)
            {
                // The Crystal Date(y,m,d) call is built from numeric parts, so the clause does not
                // depend on culture date formats. Only the date part is used, and both bounds are
                // inclusive.
                RecordSelectionFormula.Add("{DeliveriesReport.DocumentDate} >= Date(" + startDate.Value.Year.ToString() + "," + startDate.Value.Month.ToString() + "," + startDate.Value.Day.ToString() + ")");
            }
            if (endDate.HasValue)
            {
                RecordSelectionFormula.Add("{DeliveriesReport.DocumentDate} <= Date(" + endDate.Value.Year.ToString() + "," + endDate.Value.Month.ToString() + "," + endDate.Value.Day.ToString() + ")");
            }

            //Product Search
            if (productId.HasValue)
            {
                List<string> cell = new List<string>();
                // A product matches on SalesProductId for rows with a sales order row, or on
                // ProductionProductId for rows with a production order row. The opening
                // parenthesis here and the closing one on the next line wrap the whole OR, so it
                // stays one unit inside the AND chain.
                cell.Add("((NOT ISNULL({DeliveriesReport.SalesOrderRowId}) AND {DeliveriesReport.SalesProductId} = " + productId.ToString() + ")");
                cell.Add("(NOT ISNULL({DeliveriesReport.ProductionOrderRowId}) AND {DeliveriesReport.ProductionProductId} = " + productId.ToString() + "))");
                RecordSelectionFormula.Add(String.Join(" OR ", cell));
            }

            //Delivery Mode Search
            if (selectedDeliveryModeIds != null && selectedDeliveryModeIds.Any())
            {
                // A null or empty list adds no clause.
                RecordSelectionFormula.Add("(" + _getModelsFormula("DeliveryModeId", selectedDeliveryModeIds, false) + ")");
            }

            //City Search
            if (cityId.HasValue)
            {
                List<string> cell = new List<string>();
                // Same wrapping pattern as the product clause: a row matches on its destination's
                // city or on its plant's city.
                cell.Add("((NOT ISNULL({DeliveriesReport.DestinationId}) AND {DeliveriesReport.CityId} = " + cityId.ToString() + ")");
                cell.Add("(NOT ISNULL({DeliveriesReport.PlantId}) AND {DeliveriesReport.PlantCityId} = " + cityId.ToString() + "))");
                RecordSelectionFormula.Add(String.Join(" OR ", cell));
            }

            //Transport Area Search
            if (transportAreaId.HasValue)
            {
                List<string> cell = new List<string>();
                // The transport area filter first limits the rows to those with a destination.
                RecordSelectionFormula.Add("NOT ISNULL({DeliveriesReport.DestinationId})");
                // The destination's own transport area is checked first. The first customer's
                // transport area is used only when the destination has none.
                cell.Add("((NOT ISNULL({DeliveriesReport.DestinationTransportAreaId}) AND {DeliveriesReport.DestinationTransportAreaId} = " + transportAreaId.ToString() + ")");
                cell.Add("(ISNULL({DeliveriesReport.DestinationTransportAreaId}) AND NOT ISNULL({DeliveriesReport.FirstCustomerTransportAreaId}) AND {DeliveriesReport.FirstCustomerTransportAreaId} = " + transportAreaId.ToString() + "))");
                RecordSelectionFormula.Add(String.Join(" OR ", cell));
            }

            // Example: a customer with no checked destinations and a start date give
            // "ISNULL({DeliveriesReport.PlantId}) AND {DeliveriesReport.CustomerId} = <id> AND
            // {DeliveriesReport.DocumentDate} >= Date(...)".
            this.RecordSelectionFormula = String.Join(" AND ", RecordSelectionFormula);
        }

        #endregion

        #region [--------------Other Functions--------------]

        /// <summary>
        /// Loads the delivery template from the client templates folder and applies the stored
        /// formula. It lets the base class configure the report and check permissions for each
        /// parameter field, then sets the report as the viewer's source.
        /// </summary>
        public override void InitializeViewModel()
        {
            try
            {
                var rpt = new ReportDocument();
                rpt.Load($"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\\DeliveriesReport\\DeliveriesReportCrystal.rpt");
                rpt.RecordSelectionFormula = this.RecordSelectionFormula;
                ConfigureCrystalReports(rpt);
                ParameterFieldDefinitions myParameterFields = rpt.DataDefinition.ParameterFields;
                // CheckUserPermissions runs once for each parameter field defined in the loaded
                // template.
                foreach (ParameterFieldDefinition myParameterFieldDefinition in myParameterFields)
                {
                    CheckUserPermissions(myParameterFieldDefinition, rpt);

                }
                this.CrystalReportsViewer.ViewerCore.ReportSource = rpt;

            }
            catch (Exception)
            {
            }
        }
        #endregion
    }

}
