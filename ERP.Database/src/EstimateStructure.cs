/*
 * Keeps a layout's name through SetProperty of BaseEntity. It also creates the detail collection
 * in the constructor, so details can be added to a new layout without a null check.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A named layout of estimate cost lines.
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
            set { SetProperty(ref _name, value); }
        }

        public virtual ObservableCollection<EstimateStructureDetail> EstimateStructureDetails { get; set; }
    }
}
