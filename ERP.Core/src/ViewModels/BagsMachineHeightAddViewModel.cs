/*
 * Dialog view model for adding a bags machine height. Saving puts the model's entity into the
 * parent list's father collection once and then raises a ModelsList change so the list rebuilds.
 * Cancelling closes the dialog on the UI thread.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BagsMachineHeightAddViewModel : BaseAddViewModel<BagsMachineHeightModel, BagsMachineHeight>
    {
        public BagsMachineHeightAddViewModel(BagsMachineHeightsInnerEditableListViewModel editableListViewModel, BagsMachineHeightModel entityModel) : base(editableListViewModel, entityModel)
        { }

        public async override Task<bool> SaveAsync()
        {
            // The containment check keeps a second save from adding the same entity twice. Nothing
            // is written to the database here; the entity only joins the collection.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public async override Task CancelAsync()
        {
           Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));
        }
    }
}
