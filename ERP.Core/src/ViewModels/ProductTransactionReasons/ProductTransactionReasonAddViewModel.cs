/*
 * Saves a new product transaction reason and supplies the deposit type choices for its combo box.
 * On success it refreshes the source list if there is one; on failure it sends an error
 * notification and returns false.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ProductTransactionReasons
{
    public class ProductTransactionReasonAddViewModel : BaseAddViewModel<ProductTransactionReasonModel, ProductTransactionReason>
    {

        private Dictionary<int, string> _depositTypeComboItems;
        public Dictionary<int, string> DepositTypeComboItems
        {
            // The dictionary is built once from combo box items that are not deleted and belong to
            // the "DepositTypes" combo box. Each is keyed by Id, with its text from GetByKey for
            // NameResourceKey and Name as the second argument.
            get { if (_depositTypeComboItems == null) { using (var model = new ComboBoxItemModel()) { _depositTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name)); } } return _depositTypeComboItems; }
        }

        public ProductTransactionReasonAddViewModel(IEditableListViewModel<ProductTransactionReasonModel, ProductTransactionReason> editableListViewModel, ProductTransactionReasonModel entityModel)
            : base(editableListViewModel, entityModel)
        { }

        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // A source list is optional here; when it is null, the save still succeeds without
                // any refresh.
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                return true;
            }

            NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label, App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""), Notification.Wpf.NotificationType.Error);
            return false;
        }
    }
}
