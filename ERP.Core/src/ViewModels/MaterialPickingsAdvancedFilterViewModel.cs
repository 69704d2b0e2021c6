/*
 * Advanced filter for material picking rows that supplies two sources for its combo boxes. The
 * quality search list is created with the window and limited to requested qualities. The machine
 * dictionary holds non-deleted machines keyed by id and labelled by description alone, unlike the
 * "Code - Description" labels in the check list editor. Both are built on first read and kept, and
 * a culture change does nothing here.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class MaterialPickingsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Lists used in comboboxes
        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;

        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // The condition is added once, when the list is created, so every query of
                    // this list also requires IsRequestedQuality to be true; an instance assigned
                    // through the setter gets no such condition from here.
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
                }

                return _qualitiesSearchListViewModel;
            }
            set
            {
                _qualitiesSearchListViewModel = value;
            }
        }

        private Dictionary<int, string> _machinesComboItems;

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Read once per view model; the label is only the description, so two
                        // machines with the same description look alike in the combo.
                        _machinesComboItems = machineModel
                            .GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }


        #endregion


        public MaterialPickingsAdvancedFilterViewModel(BaseFilterViewModel<ProductionOrderRowModel, ProductionOrderRow> filterViewModel) : base(filterViewModel) { }


        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }
    }
}
