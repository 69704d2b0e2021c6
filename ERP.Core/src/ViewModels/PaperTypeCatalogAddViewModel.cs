/*
 * Backs the form for adding a paper type catalog row to the list that is passed in. Setting the
 * paper type writes it straight to the entity. When a paper type is chosen, the form also warns
 * with the last expiration date found for it. Saving persists through the model, refreshes the
 * source list with Filter and shows a snackbar; cancelling does nothing.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using SpreadsheetLight;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DocumentFormat.OpenXml.Wordprocessing;
using MindFusion.Diagramming;

namespace ERP.Core.ViewModels
{
    public class PaperTypeCatalogAddViewModel : BaseAddViewModel<PaperTypeCatalogModel, PaperTypeCatalog>
    {
        /// <summary>
        /// Ratio management is offered only when CustomizedCode.IsObnora() returns true, checked on
        /// every read.
        /// </summary>
        public bool CanManageRatio => CustomizedCode.IsObnora();
        public int PriceDecimalsNumber => 7;

        public int PaperTypeId
        {
            get => Model.Entity.PaperTypeId;
            set
            {
                Model.Entity.PaperTypeId = value;
                // A null or zero id skips the lookup. A chosen type with a stored last expiration
                // date raises a warning that shows the date formatted as dd/MM/yyyy.
                if (!value.IsNullOrZero())
                {
                    var dateOrNull = PaperTypeCatalogModel.GetLastExpirationDate(value);
                    if (dateOrNull.HasValue)
                    {
                        NotificationAlertManager.Send(title: App.Resources.GetByKey("Entities.CatalogRow.Properties.LastExpirationDate.Label"), message: dateOrNull.Value.ToString("dd/MM/yyyy"), NotificationType.Warning, "");
                    }
                }
                // The change is raised whether or not a lookup ran, so bindings always see the new
                // value.
                NotifyPropertyChanged("PaperTypeId");
            }
        }

        public PaperTypeCatalogAddViewModel(IEditableListViewModel<PaperTypeCatalogModel, PaperTypeCatalog> editableListViewModel, PaperTypeCatalogModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Nothing happens on cancel, unlike the edit view models, which close the dialog and
        /// reload the entity.
        /// </summary>
        public override async Task CancelAsync()
        {
        }        
        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                // The source list is refreshed before the success message is queued, so the new
                // row is already listed.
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
    }
}
