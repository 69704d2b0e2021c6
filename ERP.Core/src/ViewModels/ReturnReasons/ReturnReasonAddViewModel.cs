/*
 * Saves a new return reason through the shared context. On success it asks the list that opened
 * the dialog, if there is one, to re-run its filter and returns true; on failure it sends an error
 * notification and returns false.
 */
using System.Threading.Tasks;

using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.ReturnReasons
{
    public class ReturnReasonAddViewModel : BaseAddViewModel<ReturnReasonModel, ReturnReason>
    {
        #region Constructors
        //---------------------------------------------------------------------------------------------------------------
        public ReturnReasonAddViewModel(IEditableListViewModel<ReturnReasonModel, ReturnReason> editableListViewModel, ReturnReasonModel entityModel)
            : base(editableListViewModel, entityModel)
        {

        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Methods
        //---------------------------------------------------------------------------------------------------------------
        public override async Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save.
            ReturnReason result = Model.Save(DbContext);

            if (result != null)
            {
                // The source list can be null, as when the dialog is opened from the return reason
                // search list, and then no refresh happens.
                if (this.SourceEditableListViewModel != null)
                {
                    this.SourceEditableListViewModel.Filter();
                }

                return true;
            }
            else
            {
                // Shows a localised save-error message under the default error title.
                NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label, App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""), Notification.Wpf.NotificationType.Error);
                return false;
            }
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion
    }
}
