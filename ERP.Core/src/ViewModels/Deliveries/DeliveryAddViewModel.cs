using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Deliveries
{
    internal class DeliveryAddViewModel : BaseAddViewModel<DeliveryModel, Delivery>
    {
        #region Properties

        /// <summary>
        /// Cached after the first read; deleted transaction types are left out and each label reads
        /// as "Code - Description".
        /// </summary>
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        _transactionTypeComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _transactionTypeComboItems;
            }
        }

        /// <summary>
        /// Cached in the same way; ToDictionary throws if two delivery modes share an Id.
        /// </summary>
        public Dictionary<int, string> DeliveryModeComboItems
        {
            get
            {
                if (_deliveryModeComboItems == null)
                {
                    using (DeliveryModeModel deliveryModeModel = new DeliveryModeModel())
                    {
                        _deliveryModeComboItems = deliveryModeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _deliveryModeComboItems;
            }
        }

        /// <summary>
        /// SearchList for Destination associated to the current insert Delivery
        /// </summary>
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    //Inizializing CustomersDestinationsSearchList of current Delivery Destination
                    CustomerDestination fatherDestination = null;
                    // First() throws if the chosen destination has no CustomersDestinations row,
                    // so a destination always needs one to open this list.
                    if (!Model.Entity.DestinationId.IsNullOrZero())
                    {
                        using (ErpDatabaseContainer tempContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            fatherDestination = tempContainer.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId.Value).First();
                        }
                    }

                    // An id of 0 is passed when the delivery has no destination yet.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(fatherDestination?.Id ?? 0, Window);
                }

                //Updating the constantExpressions based on the SOR (the Order CustId) of the current Delivery
                if (this.FatherId != 0)
                {
                    // The filters are rebuilt on every get, replacing any earlier ones, so the
                    // list only offers undeleted destinations of the father delivery's order
                    // customer.
                    int customerId = DbContext.Deliveries.Include("SalesOrderRow.Order").Where(x => x.Id == this.FatherId).Select(x => x.SalesOrderRow.Order.CustomerId).First();
                    if (!((int?)customerId).IsNullOrZero())
                    {
                        _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                        _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                        _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerId);
                    }
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        public ObservableCollection<DeliveryModel> FatherModels
        {
            get
            {
                return _fatherModels;
            }
            set
            {
                _fatherModels = value;
                NotifyPropertyChanged("FatherModels");
            }
        }

        public int FatherId { get; set; }

        #endregion Properties

        #region Privates

        private Dictionary<int, string> _transactionTypeComboItems;
        private Dictionary<int, string> _deliveryModeComboItems;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private ObservableCollection<DeliveryModel> _fatherModels;
        #endregion Privates

        #region Constructors

        public DeliveryAddViewModel(ObservableCollection<DeliveryModel> modelsList, int fatherId)
        {
            this.FatherModels = modelsList;
            this.FatherId = fatherId;
            // The new delivery starts as a copy of the father delivery, which is then split by the
            // quantity entered here.
            this.Model = new DeliveryModel(new DeliveryModel().Duplicate(fatherId, this.DbContext));
        }

        #endregion Constructors

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            Delivery returnEntity = Model.Save(DbContext);
            //Updating the lines modelsList if insert is allowed
            if (returnEntity != null)
            {
                //We want to replace the original Delivery splitting it in two Deliveries with part of the quantity. So: inserting a Delivery with the chosen ShippingQuantity and updating the original Delivery with the sobrant quantity
                if (!FatherModels.Select(x => x.Entity).Contains(returnEntity))
                {
                    //Inserting the new Delivery UI Model in the lines viewmodel fathermodel Delivery Collection, after the original Delivery
                    int fatherPosition = FatherModels.Select(x => x.Entity.Id).ToList().IndexOf(this.FatherId);
                    // The new row goes right after its father; if the father is not in the list,
                    // IndexOf gives -1 and the row goes first.
                    FatherModels.Insert(fatherPosition + 1, new DeliveryModel(returnEntity));

                    //Updating the Original Delivery in the database
                    Delivery fatherDelivery = DbContext.Deliveries.Where(x => x.Id == FatherId).First();
                    // The father keeps what is left, e.g. 100 - 30 = 70; nothing here checks that
                    // the new quantity is below the father's.
                    fatherDelivery.ShippingQuantity -= Model.Entity.ShippingQuantity;

                    //If the sobrant Quantity is 0 we can't save it, so we will remove the Delivery, else we save changes
                    if (fatherDelivery.ShippingQuantity == 0)
                    {
                        // A delivery with zero quantity is not kept, so the father is deleted
                        // instead of saved, and its row leaves the list only if the delete
                        // succeeds.
                        bool deleted = new DeliveryModel(fatherDelivery).Delete(DbContext);
                        if (deleted)
                        {
                            FatherModels.Remove(FatherModels.Where(x => x.Entity.Id == FatherId).First());
                        }
                    }
                    else
                    {
                        // The UI row is updated only after the database save, so the screen shows
                        // the stored remainder.
                        DbContext.SaveChanges();
                        //Updating the Original Delivery UI Model
                        FatherModels.Where(x => x.Entity.Id == FatherId).First().Entity.ShippingQuantity = fatherDelivery.ShippingQuantity;
                    }
                }

                //Setting the window
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                // Returns true whenever the new delivery was saved, even when the father row was
                // not found in the list and was left untouched.
                return true;
            }
            //Setting the window if the insert is not allowed
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        #endregion Methods
    }
}
