using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class EstimateStructure : BaseEntity
    {
        private string _name;

        public EstimateStructure()
        {
            EstimateStructureDetails = new ObservableCollection<EstimateStructureDetail>();
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public virtual ObservableCollection<EstimateStructureDetail> EstimateStructureDetails { get; set; }
    }
}
