using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class VehicleTypeFluteCapacityEditViewModel : BaseEditViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity>
    {
        private FluteDefinitionsEditableListViewModel _fluteDefinitionsEditableListViewModel;
        /// <summary>
        /// The list is built once, on first access, with its own model builder.
        /// </summary>
        public FluteDefinitionsEditableListViewModel FluteDefinitionsEditableListViewModel
        {
            get
            {
                if (_fluteDefinitionsEditableListViewModel == null)
                {
                    _fluteDefinitionsEditableListViewModel = new FluteDefinitionsEditableListViewModel(false);
                    this._fluteDefinitionsEditableListViewModel.BuildList(_fluteDefinitionsEditableListViewModel.ModelBuilder);
                }

                return _fluteDefinitionsEditableListViewModel;
            }
        }


        public VehicleTypeFluteCapacityEditViewModel(BaseInnerEditableListViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity> editableListViewModel, VehicleTypeFluteCapacityModel model) : base(editableListViewModel, model, null)
        {
            this.Model = model;


            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.VehicleTypeFluteCapacities.Remove(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// The dialog closes first. The entity's values are then reloaded from the database, when it is
        /// already stored, so that edits made before cancelling are thrown away.
        /// </summary>
        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                this.CloseDialog();
            });

            // The entity is tracked by the list's context; a row not yet stored there has nothing to reload.
            var entry = this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity);
            if (entry.State != System.Data.Entity.EntityState.Added && entry.State != System.Data.Entity.EntityState.Detached)
            {
                await entry.ReloadAsync();
            }
        }
    }
}
