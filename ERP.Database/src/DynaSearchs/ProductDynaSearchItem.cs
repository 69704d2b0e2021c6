/*
 * Holds one product search row: identifiers, descriptive text, stock thresholds, flags and
 * descriptions of related records such as group, category, measure units and status. Most values
 * are plain settable properties with no logic. The constructor is the only behavior: it gives the
 * cost center collection an empty set, so code can add to it or enumerate it right after
 * construction without a null check. Several relations appear twice, once as an id and once as a
 * description or code, and nothing in the class keeps each pair consistent.
 */
using System.Collections.Generic;

namespace ERP.Database.DynaSearchs
{
    public class ProductDynaSearchItem : BaseDynaSearchItem
    {
        public ProductDynaSearchItem()
        {
            // HashSet rejects an item that the default equality comparer of ProductCostCenterItem
            // considers equal to one already held, so such a duplicate is not stored and Add
            // returns false.
            ProductCostCenterItems = new HashSet<ProductCostCenterItem>();
        }
        public override int Id { get; set; }

        public int ProductGroupId { get; set; }

        public int? ProductCategoryId { get; set; }

        public int? StatusId { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName1 { get; set; }

        public string ProductGroupDescription { get; set; }

        public int DecimalsNumber { get; set; }

        public string ProductCategoryDescription { get; set; }

        public string CertificationDescription { get; set; }

        public string ProductCode { get; set; }

        public string ExternalCode { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public string ProductDimensions { get; set; }

        public string MainMeasureUnitDescription { get; set; }

        public string AlternativeMeasureUnitDescription { get; set; }

        public int? Grammage { get; set; }

        public decimal? ReorderQuantity { get; set; }

        public decimal? AlarmStock { get; set; }

        public decimal? MinimumStock { get; set; }

        public decimal? OptimalProductionQuantity { get; set; }

        public string ConaiDescription { get; set; }

        public decimal? ConaiWeight { get; set; }

        public string ProductStatusDescription { get; set; }

        public string QualityCode { get; set; }

        public string FirstProductCustomerReference { get; set; }

        public string FirstProductSupplierReference { get; set; }

        /// <summary>
        /// Customer and supplier ids are kept as single strings rather than lists, and nothing in
        /// this class parses or splits them.
        /// </summary>
        public string CustomerIds { get; set; }

        public string SupplierIds { get; set; }

        public int ProductTypeId { get; set; }

        public bool? BomIsGeneric { get; set; }

        public bool? CanCreateProductionOrder { get; set; }

        public int? StereoDefinitionPrintingMode { get; set; }

        public string MainMeasureUnitCode { get; set; }

        public string AlternativeMeasureUnitCode { get; set; }

        public int? DefaultAniloxTypeId { get; set; }

        public string FullName { get; set; }

        public string ProductGroupCode { get; set; }

        public bool CanCreateQuote { get; set; }

        public bool HasBomComponents { get; set; }

        public string LocationCode { get; set; }

        public string ProductCustomerReferences { get; set; }

        public string ProductSupplierReferences { get; set; }

        /// <summary>
        /// Cost centers appear both as this string and as ProductCostCenterItems, and setting one
        /// does not update the other.
        /// </summary>
        public string ProductCostCenterIds { get; set; }

        public string ProductCosteCentersList { get; set; }

        public bool IsActive { get; set; }

        public int? BomType { get; set; }

        public int? BusinessUnitId { get; set; }

        public int? QualityId { get; set; }

        public int ToolComponentsNumber { get; set; }

        public int? BomId { get; set; }

        public virtual ICollection<ProductCostCenterItem> ProductCostCenterItems { get; set; }
    }
}
