/*
 * Deletes a transport cost adjustment only when it has no children. It removes the entity from
 * App.DatabaseContext, takes the matching model out of the source list, raises change
 * notifications and then closes dialogs.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq;
namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for deleting entities.
    /// Extends BaseDeleteViewModel class.
    /// </summary>
    public class TransportCostAdjustmentDeleteViewModel : BaseDeleteViewModel<TransportCostAdjustmentModel, TransportCostAdjustment>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editableListViewModel">The source editable list view model</param>
        /// <param name="model">E model to be deleted.</param>
        public TransportCostAdjustmentDeleteViewModel(IEditableListViewModel<TransportCostAdjustmentModel, TransportCostAdjustment> editableListViewModel, TransportCostAdjustmentModel model) : base(editableListViewModel, model)
        {

        }

        /// <summary>
        /// The delete action.
        /// </summary>
        public override void Delete()
        {
            // An adjustment with any child adjustments is not removed; the else branch queues a
            // snackbar message instead.
            if (Model.Entity.ChildrenTransportCostAdjustments.Count == 0)
            {
                App.DatabaseContext.TransportCostAdjustments.Remove(Model.Entity);

                // The source list must be a TransportCostAdjustmentsEditableListViewModel, since
                // each as cast yields null otherwise. Models are matched by reference to this
                // entity. If none matches, First throws and the empty catch ignores it, so the
                // context removal and the notifications still happen.
                try
                {
                    (SourceEditableListViewModel as TransportCostAdjustmentsEditableListViewModel).ModelsList.Remove((SourceEditableListViewModel as TransportCostAdjustmentsEditableListViewModel).ModelsList.Where(x => x.Entity == this.Model.Entity).First());
                } catch (Exception ex) { }

                (SourceEditableListViewModel as TransportCostAdjustmentsEditableListViewModel).NotifyPropertyChanged("ModelsList");
                (SourceEditableListViewModel as TransportCostAdjustmentsEditableListViewModel).NotifyPropertyChanged("TransportCostAdjustments");
                CloseDialog();
                CloseDialog();

            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("NO");
            }
        }
    }
}
