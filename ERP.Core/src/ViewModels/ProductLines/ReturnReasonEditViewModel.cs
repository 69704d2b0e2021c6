/*
 * Edits a return reason loaded by id, working the same way as the product transaction reason edit
 * view. After a successful save it reloads the saved row in the source list's DbContext; on
 * failure it sends an error notification. The source list must be a
 * ReturnReasonsEditableListViewModel, or the as cast yields null.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductLines;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ReturnReasonEditViewModel : BaseEditViewModel<ReturnReasonModel, ReturnReason>
    {
        public ReturnReasonEditViewModel(IEditableListViewModel<ReturnReasonModel, ReturnReason> editableListViewModel, int id) : base(editableListViewModel, id)
        {
            Model = new ReturnReasonModel(id, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // Fetches the list context's tracked copy of the saved row and reloads it, so the
                // list does not keep stale values.
                var entity = await (SourceEditableListViewModel as ReturnReasonsEditableListViewModel).DbContext.ReturnReasons.FirstAsync(x => x.Id == savedEntity.Id);
                await (SourceEditableListViewModel as ReturnReasonsEditableListViewModel).DbContext.Entry(entity).ReloadAsync();

                return true;
            }

            // The save error is shown as an error notification, not queued on the window.
            NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label, App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""), Notification.Wpf.NotificationType.Error);
            return false;
        }

    }
}
