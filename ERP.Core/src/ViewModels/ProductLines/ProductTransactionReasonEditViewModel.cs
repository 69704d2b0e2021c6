/*
 * Edits a product transaction reason loaded by id and supplies the deposit type choices for its
 * combo box. After a successful save it refreshes the matching row in the source list's DbContext;
 * on failure it sends an error notification and returns false. The source list view model is cast
 * with as to ProductTransactionReasonsEditableListViewModel, so on the save path it must be that
 * type or the cast yields null.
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
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ProductTransactionReasonEditViewModel : BaseEditViewModel<ProductTransactionReasonModel, ProductTransactionReason>
    {
        private Dictionary<int, string> _depositTypeComboItems;
        public Dictionary<int, string> DepositTypeComboItems
        {
            // The dictionary is built once, from combo box items that are not deleted and whose
            // combo box description is "DepositTypes". Each item is keyed by its Id, with the text
            // from GetByKey for NameResourceKey, passing Name as the second argument.
            get { if (_depositTypeComboItems == null) { using (var model = new ComboBoxItemModel()) { _depositTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name)); } } return _depositTypeComboItems; }
        }

        public ProductTransactionReasonEditViewModel(IEditableListViewModel<ProductTransactionReasonModel, ProductTransactionReason> editableListViewModel, int id) : base(editableListViewModel, id)
        {
            Model = new ProductTransactionReasonModel(id, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // The list view model's DbContext can still track an old copy of this row.
                // FirstAsync returns that tracked copy, and ReloadAsync refreshes it from the
                // database so the list shows the stored values.
                var entity = await (SourceEditableListViewModel as ProductTransactionReasonsEditableListViewModel).DbContext.ProductTransactionReasons.FirstAsync(x => x.Id == savedEntity.Id);
                await (SourceEditableListViewModel as ProductTransactionReasonsEditableListViewModel).DbContext.Entry(entity).ReloadAsync();

                return true;
            }

            // The notification title comes from the compiled error label resource, and the body
            // from the save error resource key.
            NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label, App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""), Notification.Wpf.NotificationType.Error);
            return false;
        }

    }
}
