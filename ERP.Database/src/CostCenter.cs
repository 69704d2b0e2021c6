/*
 * Models one node in a tree of cost centers. FatherCostCenterId and FatherCostCenter point up to
 * the parent, and ChildrenCostCenters holds the nodes below. The child collection and the product
 * collection are both created in the constructor.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A cost center in a tree of cost centers, with its department, plant and products.
    /// </summary>
    public class CostCenter : BaseEntity
    {
        private string _code;
        /// <summary>
        /// Department and Plant are plain text, not ids of other entities.
        /// </summary>
        private string _department;
        private string _description;
        /// <summary>
        /// Null for a root node. Nothing here checks for cycles, so code that walks up the tree
        /// cannot rely on this class to stop a center from naming itself or a descendant as its
        /// parent.
        /// </summary>
        private int? _fatherCostCenterId;
        private string _plant;

        public CostCenter()
        {
            ProductCostCenters = new ObservableCollection<ProductCostCenter>();
            // Nothing in this class fills this collection from FatherCostCenterId; the parent link
            // and the child list are separate properties.
            ChildrenCostCenters = new ObservableCollection<CostCenter>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Department
        {
            get { return _department; }
            set { SetProperty(ref _department, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? FatherCostCenterId
        {
            get { return _fatherCostCenterId; }
            set { SetProperty(ref _fatherCostCenterId, value); }
        }

        public string Plant
        {
            get { return _plant; }
            set { SetProperty(ref _plant, value); }
        }

        public virtual CostCenter FatherCostCenter { get; set; }
        public virtual ObservableCollection<CostCenter> ChildrenCostCenters { get; set; }
        public virtual ObservableCollection<ProductCostCenter> ProductCostCenters { get; set; }
    }
}
