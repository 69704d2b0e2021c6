/*
 * Dialog logic for editing a machine processing row held in an inner editable list. Saving and
 * deleting change only the list's father collection and the tracking state of the list's database
 * context. Nothing is written to the database here. After each change the list is told to rebuild
 * through a ModelsList notification.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class MachineProcessingEditViewModel : BaseEditViewModel<MachineProcessingModel, MachineProcessing>
    {
        public MachineProcessingEditViewModel(IEditableListViewModel<MachineProcessingModel, MachineProcessing> editableListViewModel, MachineProcessingModel model) : base(editableListViewModel, model, null)
        {
        }
        public MachineProcessingEditViewModel(BaseInnerEditableListViewModel<MachineProcessingModel, MachineProcessing> innerEditableListViewModel, MachineProcessingModel model) : base(innerEditableListViewModel, model, null)
        {
        }
        public override async Task CancelAsync()
        {
            // The dialog is closed through the application dispatcher, so the call runs on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }
        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a second save of the same entity from adding it to the
            // father collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raised on the list view model so it rebuilds its rows from the father collection.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // An entity the context does not track is only dropped from the collection. A tracked
            // one is also marked for removal and is deleted when that context is next saved.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.MachineProcessings.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
