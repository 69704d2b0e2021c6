/*
 * Edit view model for a stock alarm. It changes the tracked entity in place, so Save only
 * refreshes the parent list. Cancel reloads the entity from App.DatabaseContext to drop unsaved
 * edits and ignores any exception. Delete removes the alarm from the parent collection, and also
 * from the parent's context when that context tracks it. The deposit combo is built the same way
 * as in the add view model.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Data.Entity;
using System;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq;
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels;
using ERP.Database.DynaSearchs;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
public class ProductDepositAlarmStockEditViewModel : BaseEditViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock>
{
    #region Variables
        private Dictionary<int, string> _depositsComboItems = null;
    #endregion

    #region Propiedades
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using var dbc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // Example: Code "D1" and Description "Main" give "D1 - Main".
                    _depositsComboItems = dbc.Deposits.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
                return _depositsComboItems;
            }
        }

        public int DecimalsNumber { get; set; }
    #endregion

    #region Constructores
        public ProductDepositAlarmStockEditViewModel(BaseInnerEditableListViewModel<ProductDepositAlarmStockModel,ProductDepositAlarmStock > innerEditableListViewModel, ProductDepositAlarmStockModel model, int decimalsNumber)
            : base(innerEditableListViewModel, model)
        {
            DecimalsNumber = decimalsNumber;
            // Runs after DecimalsNumber is set, so initialisation already sees the caller's value.
            InitializeViewModel();
        }
    #endregion

        public override bool CanSave()
        {
                return true;
        }

        public override async Task<bool> SaveAsync()
        {
            // The entity is already in the collection and is edited in place, so only a refresh is
            // needed.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override async Task CancelAsync()
        {
            try
            {
                // ReloadAsync overwrites the entity's current values with the stored ones. If it
                // throws, the exception is swallowed and the edits stay in memory.
                await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
            }
            catch(Exception ex)
            {             
            }
        }

        public override void Delete()
        {
            /***Se elimina la alarma de stock de la colección***/
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            /***En caso de que la alarma de stock esté adjunta al contexto su registro será eliminado también de la base de datos***/
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
                SourceInnerEditableListViewModel.DbContext.ProductDepositAlarmStocks.Remove(Model.Entity);

            // Raises ModelsList so the parent list drops the removed alarm.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
