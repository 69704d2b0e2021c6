/*
 * Works out, for one BOM component, what its routing materials say about production: whether
 * printing, cutting or gluing is involved, whether the clichés and cutters are available, how many
 * inks are used, and which materials have a non-default product status. The constructor calls
 * Initialize, which hands the model to _getInformations. That method opens one database context
 * and loads the referenced products once. It derives every public property from that single list,
 * builds three text recaps, and then calls NotifyPropertyChanged for each property. Product types
 * are matched against ids read from AppSettings, so the results depend on those settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;


namespace ERP.Core.ViewModels
{
    public class BomRoutingMaterialStatus : BaseViewModel
    {
        public bool IsPrinting { get; set; }
        public bool IsCutting { get; set; }
        public bool IsGlueing { get; set; }
        /// <summary>
        /// True when at least one loaded material has a product status that is neither deleted nor
        /// the default one.
        /// </summary>
        public bool NotAvailableMaterialsStatus { get; set; }
        /// <summary>
        /// Counts routing material rows, not distinct products, so two rows pointing at the same
        /// ink product add two.
        /// </summary>
        public int ColorsNumber { get; set; }
        /// <summary>
        /// False whenever there is no printing material; true when printing is present but no
        /// cliché carries a system status.
        /// </summary>
        public bool IsPrintingAvailable { get; set; }
        public bool IsCuttingAvailable { get; set; }
        /// <summary>
        /// The three recaps are null, not empty strings, when there is nothing to list.
        /// </summary>
        public string PrintingRecap { get; set; }
        public string CuttingRecap { get; set; }
        public string NotAvailableMaterialsRecap { get; set; }



        public BomRoutingMaterialStatus(BomComponentModel bomComponentModel) : base(true)
        {
            Initialize(bomComponentModel);
        }

        /// <summary>
        /// Public so the same instance can be recomputed for another model; every property is
        /// overwritten on each call.
        /// </summary>
        public void Initialize(BomComponentModel bomComponentModel)
        {
            _getInformations(bomComponentModel);
        }

        private void _getInformations(BomComponentModel bomComponentModel)
        {
            // All queries are materialized with ToList inside this block, so nothing is enumerated
            // after the context is disposed.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Ids come from the routing materials already loaded on the entity; deleted rows
                // are skipped.
                List<int> productIds = bomComponentModel.Entity.BomRouting.BomRoutingMaterials
                    .Where(x => x.IsDeleted == false)
                    .Select(x => x.ProductId)
                    .ToList();
                // Stereo product ids are appended so the products linked as StereoProductId are
                // looked up as well. A duplicate id does no harm, since it is only used in
                // Contains.
                List<int> stereoProductIds = bomComponentModel.Entity.BomRouting.BomRoutingMaterials
                    .Where(x => x.IsDeleted == false && x.StereoProductId != null)
                    .Select(x => x.StereoProductId.Value)
                    .ToList();
                productIds = productIds.Concat(stereoProductIds).ToList();
                // Any status that is not deleted and not flagged as default counts as "not
                // available" in the checks and recap below.
                List<int> notAvailablesProductStatusIds = dbContext.ProductStatus
                    .Where(x => x.IsDeleted == false && x.IsDefault == false)
                    .Select(x => x.Id)
                    .ToList();

                int clicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
                // Every item of the ProductGroupProductTypes combo box; a product whose material
                // type is not among them is dropped from the analysis.
                List<int> allMaterials = dbContext.ComboBoxItems
                    .Where(x => x.ComboBox.Description == "ProductGroupProductTypes")
                    .Select(x => x.Id)
                    .ToList();

                int inkId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Color");
                int specialInkId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:SpecialColor");
                int paintId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Paint");
                List<int> printingMaterials = new List<int>() {
                    clicheId,
                    inkId,
                    paintId,
                    specialInkId,
                };

                int cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                List<int> cuttingMaterials = new List<int>() { cutterId };

                int glueId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Glue");
                List<int> glueingMaterials = new List<int>() { glueId };

                // Still a deferred query; it runs once, when the projection below calls ToList.
                var products = dbContext.Products
                    .Where(x => productIds.Contains(x.Id))
                    .Where(x => allMaterials.Contains(x.ProductGroup.Material.ProductTypeId));
                // SystemStatus is the first StereoDefinition status for cliché products, the first
                // Tool status for cutter products, and null for every other type. Only those two
                // types can therefore affect the availability flags.
                var currentMaterials = products
                    .Select(x => new {
                        Id = x.Id,
                        ProductStatus = x.ProductStatus,
                        Description1 = x.Description1,
                        ProductTypeId = x.ProductGroup.Material.ProductTypeId,
                        ProductGroup = x.ProductGroup.Code,
                        Code = x.Code,
                        SystemStatus = x.ProductGroup.Material.ProductTypeId == clicheId
                            ? dbContext.StereoDefinitions
                                .Where(y => y.ProductId == x.Id)
                                .Select(y => y.SystemStatus)
                                .FirstOrDefault()
                            : (x.ProductGroup.Material.ProductTypeId == cutterId
                                ? dbContext.Tools
                                    .Where(y => y.ProductId == x.Id)
                                    .Select(y => y.SystemStatus)
                                    .FirstOrDefault()
                                : null)
                    })
                    .ToList();

                // Each flag is true as soon as a single material of a matching type is present.
                IsPrinting = currentMaterials.Any(x => printingMaterials.Contains(x.ProductTypeId));
                IsCutting = currentMaterials.Any(x => cuttingMaterials.Contains(x.ProductTypeId));
                IsGlueing = currentMaterials.Any(x => glueingMaterials.Contains(x.ProductTypeId));
                // Example: rows for product 5 (ink), 5 again, 7 (special ink) and 9 (cliché) give
                // 3; the cliché row does not count.
                ColorsNumber = bomComponentModel.Entity.BomRouting.BomRoutingMaterials
                    .Where(x => x.IsDeleted == false)
                    .Where(x => currentMaterials
                        .Where(y => y.ProductTypeId == inkId || y.ProductTypeId == specialInkId)
                        .Select(y => y.Id)
                        .Contains(x.ProductId))
                    .Count();
                // Example: cliché A has a status with IsAvailable false and cliché B has none, so
                // the result is false. If no cliché has a status, or printing comes only from inks
                // or paint, the result is true.
                IsPrintingAvailable = IsPrinting
                    ? currentMaterials
                        .Where(x => x.ProductTypeId == clicheId)
                        .Any(x => x.SystemStatus != null)
                            ? !currentMaterials
                                .Where(x => x.ProductTypeId == clicheId && x.SystemStatus != null)
                                .Any(x => x.SystemStatus.IsAvailable == false)
                            : true
                    : false;
                // Same rule as printing, applied to cutter materials and their tool statuses.
                IsCuttingAvailable = IsCutting
                    ? currentMaterials
                        .Where(x => x.ProductTypeId == cutterId)
                        .Any(x => x.SystemStatus != null)
                            ? !currentMaterials
                                .Where(x => x.ProductTypeId == cutterId && x.SystemStatus != null)
                                .Any(x => x.SystemStatus.IsAvailable == false)
                            : true
                    : false;
                NotAvailableMaterialsStatus = currentMaterials.Any(x => notAvailablesProductStatusIds.Contains(x.ProductStatus.Id));

                StringBuilder printingRecapBuilder = new StringBuilder();
                StringBuilder cuttingRecapBuilder = new StringBuilder();
                StringBuilder notAvailableMaterialsBuilder = new StringBuilder();
                // A single pass fills all three recaps; one material can land in the cutting or
                // printing recap and also in the not-available recap.
                foreach (var currentMaterial in currentMaterials)
                {
                    if (currentMaterial.ProductTypeId == cutterId)
                    {
                        // The suffix is added only for an explicitly unavailable status; otherwise
                        // the line ends with the group, code and a trailing space.
                        string systemStatusStatus = currentMaterial.SystemStatus != null && currentMaterial.SystemStatus.IsAvailable == false
                            ? "- " + currentMaterial.SystemStatus.Description + "!"
                            : string.Empty;
                        cuttingRecapBuilder.AppendLine(currentMaterial.ProductGroup + " " + currentMaterial.Code + " " + systemStatusStatus);
                    }
                    if (currentMaterial.ProductTypeId == clicheId)
                    {
                        string systemStatusStatus = currentMaterial.SystemStatus != null && currentMaterial.SystemStatus.IsAvailable == false
                            ? "- " + currentMaterial.SystemStatus.Description + "!"
                            : string.Empty;
                        printingRecapBuilder.AppendLine(currentMaterial.ProductGroup + " " + currentMaterial.Code + " " + systemStatusStatus);
                    }
                    if (notAvailablesProductStatusIds.Contains(currentMaterial.ProductStatus.Id))
                    {
                        // A line reads as code, description and, in parentheses, the product
                        // status description.
                        notAvailableMaterialsBuilder.AppendLine(currentMaterial.Code + " - " + currentMaterial.Description1 +
                            " ( " + currentMaterial.ProductStatus.Description + " )");
                    }
                }
                CuttingRecap = cuttingRecapBuilder.ToString();
                PrintingRecap = printingRecapBuilder.ToString();
                NotAvailableMaterialsRecap = notAvailableMaterialsBuilder.ToString();
                // An empty builder yields an empty string, which is turned into null here.
                CuttingRecap = string.IsNullOrEmpty(CuttingRecap) ? null : CuttingRecap;
                PrintingRecap = string.IsNullOrEmpty(PrintingRecap) ? null : PrintingRecap;
                NotAvailableMaterialsRecap = string.IsNullOrEmpty(NotAvailableMaterialsRecap) ? null : NotAvailableMaterialsRecap;

                // Notifications come only after every value is set, so a bound view never reads a
                // half-computed state.
                NotifyPropertyChanged(nameof(IsPrinting));
                NotifyPropertyChanged(nameof(IsCutting));
                NotifyPropertyChanged(nameof(IsGlueing));
                NotifyPropertyChanged(nameof(NotAvailableMaterialsStatus));
                NotifyPropertyChanged(nameof(ColorsNumber));
                NotifyPropertyChanged(nameof(IsPrintingAvailable));
                NotifyPropertyChanged(nameof(IsCuttingAvailable));
                NotifyPropertyChanged(nameof(CuttingRecap));
                NotifyPropertyChanged(nameof(PrintingRecap));
                NotifyPropertyChanged(nameof(NotAvailableMaterialsRecap));
            }
        }
    }
}
