/*
 * Opens the pallet movements dialog for a transaction and shares the caller's DbContext with it.
 * When the beta flag is set it shows the PalletMovements control and, on close, runs CloseLogic
 * and then the optional action; otherwise it shows the older control and passes the action to it.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Database;
using System;
using System.Windows;

namespace ERP.Core.ViewModels.PalletMovements
{
    public static class PalletMovementsWindowHelper
    {
        public static void OpenWindow(Window window, ProductTransaction productTransaction, ErpDatabaseContainer dbContext, Action action = null)
        {
            if (Components.CustomizedCode.IsBetaPalletMovements)
            {
                var child = new Child(new UserControls.PalletMovements.PalletMovements(productTransaction, dbContext));
                child.SetStaticDimensions(700, 700);
                child.ShowMaxRestoreButton = false;
                child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                child.WindowState = WindowState.Normal;
                WindowsManager.OpenWindowDialog(child, window, "Views.MainWindow.Menu.Items.PalletMovements.Text", () =>
                {
                    (child.DataContext as PalletMovementsViewModel).CloseLogic();
                    action?.Invoke();
                });
                return;
            }

            var dialogWindow = new Child(new DynaProductTransactionPalletMovements(productTransaction, dbContext, action));
            dialogWindow.ShowMaxRestoreButton = false;
            dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dialogWindow.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog(dialogWindow, window, "Views.MainWindow.Menu.Items.PalletMovements.Text");
        }
    }
}
