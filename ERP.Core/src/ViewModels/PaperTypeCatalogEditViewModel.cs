/*
 * Backs the edit form for one paper type catalog row, loaded by id through this view model's
 * DbContext. It offers the same ratio flag and seven-decimal price precision as the add form.
 * Saving persists through the model, refreshes the source list and queues a snackbar on the
 * window's dispatcher. Cancelling closes the dialog and reloads the entity so that unsaved edits
 * are dropped.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using ERP.Core.Models;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Converters;
using ERP.Core.Interfaces;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using ERP.Database;
using ERP.Core.Components;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.Dialogs;
using MindFusion.Diagramming;
using SpreadsheetLight;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class PaperTypeCatalogEditViewModel : BaseEditViewModel<PaperTypeCatalogModel, PaperTypeCatalog>
    {
        public bool CanManageRatio => CustomizedCode.IsObnora();
        public int PriceDecimalsNumber => 7;
        public PaperTypeCatalogEditViewModel(IEditableListViewModel<PaperTypeCatalogModel, PaperTypeCatalog> editableListViewModel, int paperTypeCatalogId) : base(editableListViewModel, paperTypeCatalogId)
        {
            // The model shares this view model's DbContext, which CancelAsync later uses to reload
            // the entity.
            Model = new PaperTypeCatalogModel(paperTypeCatalogId, DbContext);
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                // Filter on the source list runs before the success message, so the list shows the
                // saved values.
                SourceEditableListViewModel.Filter();

                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            // A new entity has no stored row to reload from, so the reload is skipped for it.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
