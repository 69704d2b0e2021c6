using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CostCenter : BaseEntity
    {
        private string _code;
        private string _department;
        private string _description;
        private int? _fatherCostCenterId;
        private string _plant;

        public CostCenter()
        {
            ProductCostCenters = new ObservableCollection<ProductCostCenter>();
            ChildrenCostCenters = new ObservableCollection<CostCenter>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Department
        {
            get { return _department; }
            set { SetProperty(ref _department, value, nameof(Department)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? FatherCostCenterId
        {
            get { return _fatherCostCenterId; }
            set { SetProperty(ref _fatherCostCenterId, value, nameof(FatherCostCenterId)); }
        }

        public string Plant
        {
            get { return _plant; }
            set { SetProperty(ref _plant, value, nameof(Plant)); }
        }

        public virtual CostCenter FatherCostCenter { get; set; }
        public virtual ObservableCollection<CostCenter> ChildrenCostCenters { get; set; }
        public virtual ObservableCollection<ProductCostCenter> ProductCostCenters { get; set; }
    }
}
