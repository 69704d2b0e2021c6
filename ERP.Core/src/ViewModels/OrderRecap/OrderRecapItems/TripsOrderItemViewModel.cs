using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Trips;
using ERP.Core.ViewModels.TripViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Classe di tipo OrderItemViewModel per definire la viewmodel dell'elemento viaggi di Riepilogo ordine di modulo Order.
    /// </summary>
    public class TripsOrderItemViewModel : BaseOrderRecapItemViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Property

        /// <summary>
        /// [Viene usato]
        /// Membro per memorizzare la lista dei gruppi di prodotto collegati all'utente. Viene passato agli elementi dell'entity framework come condizione per
        /// individuare solo i gruppi di prodotto.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Membro per memorizzare la visibilità dell'elemento di Riepilogo ordine di modulo Order. Per questo model è sempre visibile.
        /// </summary>
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// Check se il membro is active è true or false. Attivo se ci sono viaggi collegati.
        /// </summary>
        public override bool IsActive { get => TripsNumber > 0; set { } }

        /// <summary>
        /// Lista dei viaggi collegati al model (sales order rows) tramite le righe di viaggio.
        /// </summary>
        public IEnumerable<TripModel> TripModels
        {
            // Unlike the purchase rows, this list is not cached: each read opens a context and
            // runs the query again.
            get
            {
                // With no model an empty list is returned, so TripsNumber and IsActive read zero
                // instead of failing.
                if (Model == null)
                    return new List<TripModel>();

                // ToList runs the query before the context is disposed; the final Select is lazy,
                // but only wraps entities already in memory.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A trip with several rows for the same sales order row appears once per row,
                    // since there is no Distinct; TripsNumber counts those rows, not distinct
                    // trips.
                    return dbContext.TripRows.Where(x => !x.IsDeleted && x.Delivery.SalesOrderRowId == Model.Entity.Id)
                                             .Include(x => x.Delivery)
                                             .Include(x => x.Trip)
                                             .Select(x => x.Trip)
                                             .Include(x => x.StatusIdComboBoxItem)
                                             .AsNoTracking()
                                             .ToList()
                                             .Select(x => new TripModel(x));
                }
            }
        }

        /// <summary>
        /// Numero di viaggi per ordine di vendita.
        /// </summary>
        public int TripsNumber => TripModels.Count();

        #endregion Property

        #region Constructor

        /// <summary>
        /// Costruttore OrderItemViewModel
        /// </summary>
        /// <param name="model"></param>
        public TripsOrderItemViewModel(SalesOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            _userProductGroups = userProductGroups;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Azione di Can Open.
        /// </summary>
        /// <param name="productionOrderRow"></param>
        /// <returns></returns>
        public override bool CanOpen(SalesOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        /// <summary>
        /// Azione di open.
        /// </summary>
        /// <param name="productionOrderRow"></param>
        public override void OpenCommand(SalesOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }

        /// <summary>
        /// Apertura elemento.
        /// </summary>
        public override async void OpenItemEdit(int? id)
        {
            // Verifico se la scheda è bloccata.
            var lockedResult = await LockHelpers.LockedAlert(id.Value, nameof(Trip));
            // Stops when LockedAlert returns false. id.Value is read before this check, so a null
            // id throws instead of returning.
            if (!lockedResult)
                return;

            // A null menu item grants full edit; otherwise edit rights take precedence over view
            // rights.
            var userInterface = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string> { "ERP.Core.UserControls.TripPlannings.TripPlannings" });
            if (userInterface == null || userInterface.CanEdit)
            {
                // After the window closes, TripModels is raised so the view requeries, since the
                // property is not cached.
                WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new TripEdit(null, id.Value), false),
                                          Properties.Resources.Trips_TripEdit_Title_Label,
                                          () =>
                                          {
                                              NotifyPropertyChanged("TripModels");
                                          });
            }
            else if (userInterface == null || userInterface.CanView)
            {
                // The null check here repeats the one above and can never be true at this point;
                // this branch is reached only with view but not edit rights and opens the
                // read-only window.
                WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.ViewWindow(new TripEdit(null, id.Value), false),
                                          Properties.Resources.Trips_TripEdit_Title_Label,
                                          () =>
                                          {
                                              NotifyPropertyChanged("TripModels");
                                          });
            }
            else
            {
                // Reached when the user has neither edit nor view rights.
                NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text, Notification.Wpf.NotificationType.Error);
            }
        }

        #endregion
    }
}
