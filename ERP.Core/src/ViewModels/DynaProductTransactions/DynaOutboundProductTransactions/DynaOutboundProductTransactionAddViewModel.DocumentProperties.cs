/*
 * Properties of the outbound product transaction add view model that keep the entity's
 * destination, carrier, driver, trip and document number consistent as the user edits them. Each
 * setter writes through Model or Model.Entity and opens a short-lived database context when it
 * must look up related rows. It then raises NotifyPropertyChanged so bound views re-read the
 * value. The customer destination is exposed as a CustomersDestinations row Id while the entity
 * stores only the DestinationId, so the getter and setter translate between the two. DocumentDate
 * assigns DocumentNumber through its property, so both setters keep the "#######" value only for
 * dates in the current year.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        #region Properties
        public int? CustomerDestinationId
        {
            get
            {
                // With no destination there is nothing to map, so no database query is made.
                if (Model.Entity.DestinationId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Model.Entity.CustomerId.IsNullOrZero())
                    {
                        // When no non-deleted customer destination matches, such as a DestinationId
                        // that is not linked to the customer, this getter returns null.
                        return dbContext.CustomersDestinations
                            .AsNoTracking()
                            .Where(x => x.CustomerId == CustomerId && x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted)
                            .Select(x => (int?)x.Id)
                            .FirstOrDefault();
                    }

                    // Without a customer but with a holder deposit, the first non-deleted row for
                    // the destination is taken whatever its customer; First throws if there is
                    // none.
                    if (!Model.Entity.HolderDepositId.IsNullOrZero())
                    {
                        return dbContext.CustomersDestinations
                            .AsNoTracking()
                            .Where(x => x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted)
                            .First().Id;

                    }
                }
                return null;
            }
            set
            {
                // Null and zero both clear the destination. Any other value is a
                // CustomersDestinations Id, and its linked Destination is loaded so its Id can be
                // copied onto the entity; First throws if that Id does not exist.
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var destination = dbContext.CustomersDestinations
                        .AsNoTracking()
                        .Where(x => x.Id == value)
                        .Select(x => x.Destination)
                        .First();

                        Model.Entity.DestinationId = destination.Id;

                        // Sales agents are overwritten only when the delivery settings ask for it
                        // and each agent passes SalesAgentHelper validation. An invalid agent on
                        // the destination leaves the current one in place.
                        if (DeliveryModel.ShouldInheritSalesAgentsFromDestination)
                        {
                            if (SalesAgentHelper.IsValidSalesAgent(destination.SalesAgentId))
                            {
                                Model.Entity.SalesAgentId = destination.SalesAgentId;
                            }

                            if (SalesAgentHelper.IsValidSalesAgent(destination.SalesAgent2Id))
                            {
                                Model.Entity.SalesAgent2Id = destination.SalesAgent2Id;
                            }
                        }
                    }
                }
                else
                {
                    Model.Entity.DestinationId = null;
                }

                NotifyPropertyChanged("CustomerDestinationId");
            }
        }

        public int? CarrierId
        {
            get => Model.Entity.CarrierId;
            set
            {
                Model.CarrierId = value;
                // Drivers can be added only once a carrier is set, and RaiseCanExecuteChanged
                // makes the add command re-evaluate that at once.
                DriversSearchListViewModel.isAddEnabled = !Model.Entity.CarrierId.IsNullOrZero();
                DriversSearchListViewModel.AddCommand.RaiseCanExecuteChanged();

                // This runs after the carrier is stored, so the driver is checked against the new
                // carrier.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Model.Entity.DriverId.IsNullOrZero() && !dbContext.CarriersDrivers.Any(x => !x.IsDeleted && x.DriverId == Model.Entity.DriverId && x.CarrierId == Model.Entity.CarrierId)) //limpia Conductor si no coorresponde al Transportista
                    {
                        Model.DriverId = null;
                    }
                }

                NotifyPropertyChanged("CarrierId");
            }
        }

        public int? TripId
        {
            get => Model.Entity.TripId;
            set
            {
                // CarrierId and IsTripClosed are announced as well, so views bound to them re-read
                // after the trip changes.
                Model.TripId = value;
                NotifyPropertyChanged("TripId");
                NotifyPropertyChanged("CarrierId");
                NotifyPropertyChanged("IsTripClosed");
            }
        }

        public DateTime DocumentDate
        {
            get => Model.DocumentDate;
            set
            {
                // The year rules run only on a real change, but the notification below is raised
                // even when the same date is set again.
                if (Model.Entity.DocumentDate != value)
                {
                    Model.DocumentDate = value;
                    // Example: moving the date into the previous year clears the number through
                    // the DocumentNumber setter and shows the validation message. A current-year
                    // date with an empty number gets "#######" instead.
                    if (Model.Entity.DocumentDate.Year != DateTime.Now.Year)
                    {
                        DocumentNumber = string.Empty;
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Validator.ValidationRules.Custom.ProductTransactions.Add.DocumentNumber"), Notification.Wpf.NotificationType.Notification, "");
                    }
                    else if (string.IsNullOrEmpty(Model.Entity.DocumentNumber))
                    {
                        DocumentNumber = "#######";
                    }
                }
                NotifyPropertyChanged("DocumentDate");
            }
        }
        public string DocumentNumber
        {
            get => Model.Entity.DocumentNumber;
            set
            {
                Model.Entity.DocumentNumber = value;
                // Example: setting "#######" while DocumentDate lies in another year stores an
                // empty number instead and warns the user. Any other value is kept as given.
                if (value == "#######")
                {
                    if (Model.Entity.DocumentDate.Year != DateTime.Now.Year)
                    {
                        Model.Entity.DocumentNumber = string.Empty;
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Validator.ValidationRules.Custom.ProductTransactions.Add.DocumentNumber"), Notification.Wpf.NotificationType.Notification, "");
                    }
                }

                NotifyPropertyChanged("DocumentNumber");
            }
        }
        #endregion

        #region Methods
        public void RefreshProductTransactionRowsRecap()
        {
            // When details are hidden nothing is reset. Otherwise the cached recap field is
            // dropped and all three recap properties are notified so bindings read them again.
            if (ShowDetails)
            {
                _dynaOutboundProductTransactionRowsRecap = null;
                NotifyPropertyChanged("DynaOutboundProductTransactionRowRecap");
                NotifyPropertyChanged("DynaOutboundProductTransactionRowRecapPalletMovements");
                NotifyPropertyChanged("DynaOutboundProductTransactionRowRecapNoPalletMovements");
            }
        }
        #endregion
    }
}
