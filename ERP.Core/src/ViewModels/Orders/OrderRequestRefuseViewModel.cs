/*
 * Lets the user refuse rows of an order request, either sheet rows or boxes, by marking them
 * refused and giving a motive, then sends the result through the orders requests helper. The
 * constructor used decides which wrapper list is filled; the other stays null, and CanSave and
 * Save test the sheet list first to choose a branch. SaveCommand is gated by CanSave, which the
 * validation tick re-evaluates. Save authenticates, pushes every row through TryUpdateMany and
 * closes the window. HasEdit ends true after a successful update and false after Cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DynaConnect.DynapackIO.Requests.Authentication;
using DynaConnect.DynapackIO.Serialization.ObjectModels;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using Notification.Wpf;
using OrdersRequestsHelper = DynaConnect.DynapackIO.Requests.OrdersRequests.Helper;

namespace ERP.Core.ViewModels.Orders
{
    /// <summary>
    /// Order Request Refuse View Model
    /// </summary>
    internal class OrderRequestRefuseViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>Orders Requests Object Model</summary>
        private OrdersRequestsObjectModel _ordersRequestsObjectModel;

        /// <summary>Sheet Request Wrapper</summary>
        private List<SheetsRequestWrapper> _ordersRequestRowsObjectModels;

        /// <summary>Boxes Request Wrapper</summary>
        private List<BoxesRequestWrapper> _ordersRequestsBoxesObjectModels;

        /// <summary>Cancel command</summary>
        private DelegateCommand _cancelCommand;

        /// <summary>Save command</summary>
        private DelegateCommand _saveCommand;

        /// <summary>Has edit property</summary>
        private bool _hasEdit;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// If there is a single sheet row, it is pre-marked refused, so the user only has to enter
        /// a motive before saving; with several rows the flags are left as given.
        /// </summary>
        public OrderRequestRefuseViewModel(List<SheetsRequestWrapper> rows, OrdersRequestsObjectModel orderRequest) : base(true)
        {
            OrdersRequestRowsObjectModels = rows;

            OrdersRequestsObjectModel = orderRequest;

            if (OrdersRequestRowsObjectModels.Count == 1)
            {
                OrdersRequestRowsObjectModels.First().IsRefused = true;
            }
        }

        /// <summary>
        /// Box variant of the sheet constructor; the sheet list stays null, which sends CanSave and
        /// Save down their box branches.
        /// </summary>
        public OrderRequestRefuseViewModel(List<BoxesRequestWrapper> rows, OrdersRequestsObjectModel orderRequest) : base(true)
        {
            OrdersRequestsBoxesObjectModels = rows;

            OrdersRequestsObjectModel = orderRequest;

            if (OrdersRequestsBoxesObjectModels.Count == 1)
            {
                OrdersRequestsBoxesObjectModels.First().IsRefused = true;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Orders Requests Object Model
        /// </summary>
        public OrdersRequestsObjectModel OrdersRequestsObjectModel
        {
            get => _ordersRequestsObjectModel;
            set
            {
                _ordersRequestsObjectModel = value;

                NotifyPropertyChanged(nameof(OrdersRequestsObjectModel));
            }
        }

        /// <summary>
        /// Sheet Request Wrapper
        /// </summary>
        public List<SheetsRequestWrapper> OrdersRequestRowsObjectModels
        {
            get => _ordersRequestRowsObjectModels;
            // Setting this raises no change notification, unlike OrdersRequestsObjectModel.
            set => _ordersRequestRowsObjectModels = value;
        }

        /// <summary>
        /// Boxes Request Wrapper
        /// </summary>
        public List<BoxesRequestWrapper> OrdersRequestsBoxesObjectModels
        {
            get => _ordersRequestsBoxesObjectModels;
            set => _ordersRequestsBoxesObjectModels = value;
        }

        /// <summary>Gets the cancel command.</summary>
        /// <value>The cancel command.</value>
        public DelegateCommand CancelCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(
                        param => Cancel()
                    );
                }
                return _cancelCommand;
            }
        }

        /// <summary>Gets the save command.</summary>
        /// <value>The save command.</value>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Save is wired with CanSave as its can-execute check, which
                    // OnValidationTickElapsed re-queries.
                    _saveCommand = new DelegateCommand(
                        param => Save(),
                        param => CanSave()
                    );
                }
                return _saveCommand;
            }
        }

        /// <summary>Gets a value indicating whether this instance has edit.</summary>
        /// <value><c>true</c> if this instance has edit; otherwise, <c>false</c>.</value>
        public bool HasEdit
        {
            get => _hasEdit;
            set
            {
                _hasEdit = value;
                NotifyPropertyChanged(nameof(HasEdit));
            }
        }

        #endregion

        #region Public methods

        /// <summary>Cancels this instance.</summary>
        public void Cancel()
        {
            // HasEdit is cleared before closing, so reading it after the window closes shows that
            // nothing was saved.
            HasEdit = false;
            Window.Close();
        }

        #endregion

        #region Private methods

        /// <summary>Determines whether this instance can save.</summary>
        /// <returns><c>true</c> if this instance can save; otherwise, <c>false</c>.</returns>
        private bool CanSave()
        {
            // The sheet list wins when it has items, and the box list is only looked at otherwise.
            // Saving needs at least one refused row, and every refused row needs a non-empty
            // motive: with two rows, one refused with motive "Damaged", the result is true; the
            // same row with an empty motive, or no row refused, gives false.
            if (OrdersRequestRowsObjectModels != null && OrdersRequestRowsObjectModels.Any())
            {
                return OrdersRequestRowsObjectModels.Any(x => x.IsRefused == true) &&
                       OrdersRequestRowsObjectModels.Where(x => x.IsRefused == true).All(x => !string.IsNullOrEmpty(x.Motive));
            }

            if (OrdersRequestsBoxesObjectModels != null && OrdersRequestsBoxesObjectModels.Any())
            {
                return OrdersRequestsBoxesObjectModels.Any(x => x.IsRefused == true) &&
                       OrdersRequestsBoxesObjectModels.Where(x => x.IsRefused == true).All(x => !string.IsNullOrEmpty(x.Motive));
            }

            // Neither list has items, so there is nothing to save.
            return false;
        }

        /// <summary>Saves this instance.</summary>
        public async void Save()
        {
            // Same precedence as CanSave: a non-empty sheet list takes this branch, otherwise the
            // box list is used.
            if (OrdersRequestRowsObjectModels != null && OrdersRequestRowsObjectModels.Any())
            {
                var orderRows = new List<SheetOrderRow>();

                // Every row is sent, refused or not: the wrapper's Id, IsRefused and Motive are
                // copied onto its SheetOrderRow, which is flagged as a sheet.
                foreach (var row in OrdersRequestRowsObjectModels)
                {
                    row.SheetOrderRow.Id = row.Id;
                    row.SheetOrderRow.IsRefused = row.IsRefused;
                    row.SheetOrderRow.IsSheet = true;
                    row.SheetOrderRow.Motive = row.Motive;

                    orderRows.Add(row.SheetOrderRow);
                }
                
                if (orderRows.Any())
                {
                    // Authenticates with TrayAssemblyHelper's username, password and company code
                    // before the update; when no token comes back, nothing is sent, no message is
                    // shown and the window stays open.
                    var token = await Helper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password, TrayAssemblyHelper.CompanyCode);

                    if (token != null)
                    {
                        // A true result counts as success, and HasEdit is set before the window
                        // closes; false raises an error notification and leaves the window open.
                        var orderResponse = await _updateSheetOrderRows(orderRows);

                        if (orderResponse)
                        {
                            HasEdit = true;
                            Window.Close();
                        }
                        else
                        {
                            NotificationAlertManager.Send(string.Empty, "Something went wrong!", notificationType: NotificationType.Error);
                        }
                    }
                }
            }
            else
            {
                // Box branch, reached whenever the sheet list is null or empty.
                var boxes = new List<Box>();

                // Copies each wrapper's state onto its Box and flags it as a box; as with sheets,
                // rows that are not refused are sent too.
                foreach (var row in OrdersRequestsBoxesObjectModels)
                {
                    row.Box.Id = row.Id;
                    row.Box.IsRefused = row.IsRefused;
                    row.Box.Motive = row.Motive;
                    row.Box.IsBox = true;

                    boxes.Add(row.Box);
                }

                if (boxes.Any())
                {
                    var token = await Helper.TryAuthenticate(TrayAssemblyHelper.Username, TrayAssemblyHelper.Password, TrayAssemblyHelper.CompanyCode);

                    if (token != null)
                    {
                        var boxeResponse = await _updateBoxOrderRows(boxes);

                        if (boxeResponse)
                        {
                            HasEdit = true;
                            // HasEdit is already true here, so an exception from closing the
                            // window is swallowed without changing the reported outcome.
                            try
                            {
                                Window.Close();
                            }
                            catch (System.Exception)
                            {
                            }           
                        }
                        else
                        {
                            NotificationAlertManager.Send(string.Empty, "Something went wrong!", notificationType: NotificationType.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On Validation Tick Elapsed
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanSave on every validation tick so the save command follows changes to
            // IsRefused and Motive, then runs the base tick handling.
            SaveCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Async method to update sheet orders rows
        /// </summary>
        /// <param name="rows">Sheet Order Row</param>
        private async Task<bool> _updateSheetOrderRows(List<SheetOrderRow> rows)
        {
            // Returns the helper's bool result unchanged; Save treats true as success.
            var result = await OrdersRequestsHelper.TryUpdateMany(rows);

            return result;
        }

        /// <summary>
        /// Async method to update box orders rows
        /// </summary>
        /// <param name="rows">Box</param>
        private async Task<bool> _updateBoxOrderRows(List<Box> rows)
        {
            // Same pattern for boxes, using the Box overload of TryUpdateMany.
            var result = await OrdersRequestsHelper.TryUpdateMany(rows);

            return result;
        }

        #endregion
    }
}
