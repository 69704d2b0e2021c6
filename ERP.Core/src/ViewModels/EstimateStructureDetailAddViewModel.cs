/*
 * Dialog model for adding an estimate structure detail, with lazily created combo lists for detail
 * types and dynamic types and an editable costs list. The constructor gives a new detail (Id 0) a
 * default type read from application settings. SaveAsync closes the dialog on the UI thread and
 * adds the entity to the shared App.DatabaseContext set. A detail without a father is also added
 * to the source list and to the structure's own detail collection. Every model in the list, and
 * the list itself, then raises change notifications so bound views re-read both top-level rows and
 * children.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Components;
using System.Windows;
using System.Threading.Tasks;
using System;

namespace ERP.Core.ViewModels
{
    public class EstimateStructureDetailAddViewModel : BaseAddViewModel<EstimateStructureDetailModel, EstimateStructureDetail>
    {
        // Lazy properties
        private ComboBoxItemsListViewModel _dynamicTypesComboBoxViewModel;
        /// <summary>
        /// Created on first read for the combo key "EstimateStructureDetailDynamicTypes", showing
        /// items by Name; later reads return that same instance.
        /// </summary>
        public ComboBoxItemsListViewModel DynamicTypesComboBoxViewModel
        {
            get
            {
                if (this._dynamicTypesComboBoxViewModel == null)
                {
                    this._dynamicTypesComboBoxViewModel = new ComboBoxItemsListViewModel("EstimateStructureDetailDynamicTypes", nameof(ComboBoxItem.Name));
                }

                return _dynamicTypesComboBoxViewModel;
            }
        }

        private ComboBoxItemsListViewModel _estimateStructureDetailTypes;
        /// <summary>
        /// Same lazy pattern for the "EstimateStructureDetailTypes" combo, which is the list the
        /// constructor's default TypeId is picked from via the matching settings key.
        /// </summary>
        public ComboBoxItemsListViewModel EstimateStructureDetailTypes
        {
            get
            {
                if (this._estimateStructureDetailTypes == null)
                {
                    this._estimateStructureDetailTypes = new ComboBoxItemsListViewModel("EstimateStructureDetailTypes", nameof(ComboBoxItem.Name));
                }

                return _estimateStructureDetailTypes;
            }
        }

        private CostsEditableListViewModel _costsEditableListViewModel { get; set; }
        /// <summary>
        /// Built on first read with false passed to its constructor; the setter swaps in another
        /// list and raises notification so bindings move to it.
        /// </summary>
        public CostsEditableListViewModel CostsEditableListViewModel
        {
            get
            {
                if (_costsEditableListViewModel == null)
                {
                    _costsEditableListViewModel = new CostsEditableListViewModel(false);
                }

                return _costsEditableListViewModel;
            }
            set
            {
                _costsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(CostsEditableListViewModel));
            }
        }




        /*** Constructors ***/
        public EstimateStructureDetailAddViewModel(IEditableListViewModel<EstimateStructureDetailModel, EstimateStructureDetail> editableListViewModel, EstimateStructureDetailModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            // Id 0 marks an entity not stored yet, so only new details get the configured Margin
            // type; an existing detail keeps its TypeId.
            if(this.Model.Entity.Id == 0)
            {
                this.Model.Entity.TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin");
            }
        }




        /*** Methods ***/
        public async override Task CancelAsync()
        {
            // CloseDialog goes through the application dispatcher so it runs on the UI thread
            // whichever thread the async method is on.
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }

        public override bool CanSave()
        {
            return true;
        }

        public async override Task<bool> SaveAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });

            // Adding to the set only marks the entity as added in App.DatabaseContext; nothing in
            // this method saves the context.
            App.DatabaseContext.EstimateStructureDetails.Add(this.Model.Entity);


            // A detail with a father is not put into ModelsList or the structure here; the loop
            // below raises ChildrenEstimateStructureDetails on every model so a father row
            // re-reads its children. The cast result is dereferenced, so the source list must be
            // an EstimateStructureDetailsEditableListViewModel.
            if (this.Model.Entity.FatherEstimateStructureDetail == null)
            {
                // Adding it directly to the entity list model
                this.SourceEditableListViewModel.ModelsList.Add(this.Model);

                // Adding to the structure
                (this.SourceEditableListViewModel as EstimateStructureDetailsEditableListViewModel).EstimateStructure.EstimateStructureDetails.Add(this.Model.Entity);
            }

            // Notify ChildrenEstimateStructureDetails property
            foreach (var item in this.SourceEditableListViewModel.ModelsList)
            {
                item.NotifyPropertyChanged(nameof(EstimateStructureDetailModel.ChildrenEstimateStructureDetails));
            }

            (this.SourceEditableListViewModel as EstimateStructureDetailsEditableListViewModel).NotifyPropertyChanged(nameof(this.SourceEditableListViewModel.ModelsList));

            // Saving cannot fail here, matching CanSave, which always allows it.
            return true;
        }
    }
}
