/*
 * Add view model for a stock alarm on a deposit. It offers a combo of non-deleted deposits
 * labelled as code and description, and keeps a decimal count given by the caller. Saving adds the
 * entity to the parent list's collection if it is missing and refreshes that list. Cancel does
 * nothing, and CanSave always allows saving.
 */
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels;
using System.Data.Entity;
using ERP.Domain;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.ViewModels
{
public class ProductDepositAlarmStockAddViewModel : BaseAddViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock>
{
    #region Variables
    private Dictionary<int, string> _depositsComboItems = null;
    #endregion

    #region Propiedades
    public Dictionary<int, string> DepositsComboItems
    {
        get
        {
            // Built once per view model, using the currently selected connection string.
            if (_depositsComboItems == null)
            {
                using var dbc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The filter runs in the database, and the label is built in memory. For example,
                // Code "D1" and Description "Main" give "D1 - Main", while a null Description
                // gives "D1 - ".
                _depositsComboItems = dbc.Deposits.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
            }
            return _depositsComboItems;
        }
    }
    /// <summary>
    /// Set from the constructor argument.
    /// </summary>
    public int DecimalsNumber { get; set; }


    #endregion

    #region Construcores
    public ProductDepositAlarmStockAddViewModel(BaseInnerEditableListViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock> innerEditableListViewModel, ProductDepositAlarmStockModel entityModel, int decimalsNumber) : base(innerEditableListViewModel, entityModel)
     {
         DecimalsNumber = decimalsNumber;
     }

     #endregion

     public override async Task<bool> SaveAsync()
     {
         /***Se comprueba que la alarma de stock no exista en la colección, en caso de que no se encuentre se añade en el momento***/
         if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
             SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

         // Raises ModelsList so the parent list shows the new alarm.
         SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

         return true;
     }

        /// <summary>
        /// Cancelling adds nothing to the collection, so nothing needs undoing.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override bool CanSave()
        {
            return true;
        }
    }
}
