using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The production rows of a sheets order: the rows of the order and the one selected, which
    /// the order makes its current row.
    /// </summary>
    public class SheetsProductionOrderRowsEditableListViewModel : BaseViewModel
    {
        public ObservableCollection<ProductionOrderRowModel> ModelsList { get; } = new ObservableCollection<ProductionOrderRowModel>();

        private ProductionOrderRowModel _selectedModel;
        public ProductionOrderRowModel SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                NotifyPropertyChanged();
            }
        }

        public SheetsProductionOrderRowsEditableListViewModel() : base(true)
        {
        }
    }
}
