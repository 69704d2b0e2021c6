/*
 * Window view model that copies a customer's standard and custom label types and quantities onto
 * the BOM details of that customer's BOMs. LoadData reads the customer's non-deleted BOMs on a
 * worker thread into lightweight BomItems, sorted by code, narrowed by case-insensitive code and
 * description filters, and all selected. SaveLists updates each selected BOM in its own context
 * and save, reports percent progress through LoadingState, and then reloads the list. The save
 * command is enabled only while something is selected and no load or save runs, and this is
 * rechecked on each validation tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace ERP.Core.ViewModels
{
    public class UpdateBomLabelsViewModel : BaseViewModel
    {
        // Fields
        private string _codeToSearch;
        private string _descToSearch;
        private decimal _loadingState;
        List<BomItems> _bomListView;
        List<BomItems> _bomList;
        private bool _isLoading = false;
        private bool _isLoadingSaveToDb = false;
        private DelegateCommand _viewBomCommand;
        private DelegateCommand _saveListsCommand;
        private DelegateCommand _closeCommand;
        private DelegateCommand _filterCommand;
        private DelegateCommand _resetCommand;
        /// <summary>
        /// Navigation properties loaded with each BOM; LoadData reads BomDetail and Product fields
        /// from them.
        /// </summary>
        List<string> _defaultIncludes = new List<string>() { "BomDetail", "Product" };

        // Properties
        public string CodeToSearch { get { return _codeToSearch; } set { _codeToSearch = value; NotifyPropertyChanged(); } }
        public string DescToSearch { get { return _descToSearch; } set { _descToSearch = value; NotifyPropertyChanged(); } }
        public decimal LoadingState { get { return _loadingState; } set { _loadingState = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Tri-state header check box: true when every item is selected, false when none is, and
        /// null when mixed or no list is loaded. An empty list reads as true because All returns
        /// true on no items. Setting null clears every item, since GetValueOrDefault gives false.
        /// </summary>
        public bool? AreBomsSelected
        {
            get
            {
                if (BomListView != null)
                {
                    if (BomListView.All(x => x.IsSelected))
                    {
                        return true;
                    }
                    if (BomListView.All(x => !x.IsSelected))
                    {
                        return false;
                    }
                }
                return null;
            }
            set
            {
                if (BomListView != null)
                {
                    BomListView.ForEach(item => item.IsSelected = value.GetValueOrDefault());
                }
                NotifyPropertyChanged();
            }
        }
        public Customer CustomerData { get; set; }
        /// <summary>
        /// Builds a new one-item list holding CustomerData on each read; with no customer it holds
        /// a single null.
        /// </summary>
        public List<Customer> CustomerLabels
        {
            get
            {
                List<Customer> customerList = new List<Customer>();
                customerList.Add(CustomerData);
                return customerList;
            }
        }

        /// <summary>
        /// LoadData sets BomListView to the same list object as BomList, so selection changes made
        /// in the view are what SaveLists and CanSaveLists see.
        /// </summary>
        public List<BomItems> BomListView { get { return _bomListView; } }

        public List<BomItems> BomList { get { return _bomList; } }

        public bool IsLoading { get { return _isLoading; } set { _isLoading = value; NotifyPropertyChanged(); } }
        public bool IsLoadingSaveToDb { get { return _isLoadingSaveToDb; } set { _isLoadingSaveToDb = value; NotifyPropertyChanged(); } }

        // Constructor
        public UpdateBomLabelsViewModel(Customer customer, bool shouldPaginate = true) : base(shouldPaginate)
        {
            // CustomerData must be set before LoadData because the query filters on its Id.
            // LoadData is not awaited, so the constructor returns before the BOMs arrive.
            CustomerData = customer;
            LoadData();
        }
        // DelegateCommands
        public DelegateCommand ViewBomCommand
        {
            get
            {
                if (_viewBomCommand == null)
                {
                    _viewBomCommand = new DelegateCommand(param => ViewBom((int)param));
                }
                return _viewBomCommand;
            }
        }
        public DelegateCommand SaveListsCommand
        {
            get
            {
                if (_saveListsCommand == null)
                {
                    // The lambda does not await SaveLists, so the command starts the save and
                    // returns. Errors inside the worker are caught within SaveLists.
                    _saveListsCommand = new DelegateCommand(
                            async param => SaveLists(),
                            param => CanSaveLists());
                }
                return _saveListsCommand;
            }
        }
        public DelegateCommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new DelegateCommand(param => Close());
                }
                return _closeCommand;
            }
        }
        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                {
                    _filterCommand = new DelegateCommand(param => SearchInTable());
                }
                return _filterCommand;
            }
        }
        public DelegateCommand ResetCommand
        {
            get
            {
                if (_resetCommand == null)
                {
                    _resetCommand = new DelegateCommand(param => ResetFilter());
                }
                return _resetCommand;
            }
        }

        // Methods
        public override Task OnValidationTickElapsed()
        {
            // Rechecking CanSaveLists on every tick lets the button follow selection and the
            // loading flags, none of which raise CanExecuteChanged themselves.
            SaveListsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        public void ResetFilter()
        {
            // Clear DescSearch and CodeSearch
            // Search in table
            DescToSearch = String.Empty;
            CodeToSearch = String.Empty;
            // Reloads from the database rather than restoring an earlier list; LoadData re-queries
            // and then applies the now-empty filters, which keep everything.
            LoadData();
        }
        public async Task LoadData()
        {
            IsLoading = true;
            await Task.Run(() =>
            {
                try
                {
                using (var bomModel = new BomModel())
                {
                    // Runs inside Task.Run, so the UI thread is not blocked by the query.
                    // CustomerData must be non-null here because its Id is read.
                    var boms = bomModel.GetEntities(x => !x.IsDeleted && x.CustomerId == CustomerData.Id, _defaultIncludes);

                    //Light object list
                    _bomList = boms.Select(x =>
                       new BomItems(
                           true,
                           x.Id,
                           x.Code,
                           x.BomDetail.StandardLabelType,
                           x.BomDetail.CustomLabelType,
                           x.BomDetail.StandardLabelQuantity,
                           x.BomDetail.CustomLabelQuantity,
                           x.Product.Description1
                       )).OrderBy(s => s.Code).ToList();
                }
                //Var Search
                if (!string.IsNullOrWhiteSpace(CodeToSearch))
                {
                    // Case-insensitive substring match. For example, the code filter "ab" keeps
                    // "XAB-1" and "ab2" but drops "A-B".
                    _bomList = _bomList.Where<BomItems>(x => x.Code.ToLower().IndexOf(CodeToSearch.ToLower()) != -1).ToList();
                }
                if (!string.IsNullOrWhiteSpace(DescToSearch))
                {
                    // A product with no description does not match the description search.
                    _bomList = _bomList.Where<BomItems>(x => x.ProductDesc != null && x.ProductDesc.ToLower().IndexOf(DescToSearch.ToLower()) != -1).ToList();
                }
                //View set
                _bomListView = _bomList;

                // Every reload selects all items again, so selections made before a filter or
                // reset are lost.
                AreBomsSelected = true; //Set default value
                IsLoading = false;
                // BomListView has no setter, so its change is raised by name for the view to
                // re-read it.
                NotifyPropertyChanged("BomListView");
                }
                finally
                {
                    // Clears IsLoading even when the query throws, so CanSaveLists is not blocked
                    // by a stale flag.
                    IsLoading = false;
                }
            });
        }

        public void ViewBom(int bomId)
        {
            BomsViewListViewModel.OpenEditWindow(bomId);
        }

        public void Close()
        {
            Window.Close();
        }
        public void SearchInTable()
        {
            LoadData();
        }
        public bool CanSaveLists()
        {
            if (BomList != null)
            {
                // Needs at least one selected item and no load or save in progress, which also
                // blocks starting a second save while one runs.
                return BomList.Any(x => x.IsSelected) && !IsLoading && !IsLoadingSaveToDb;
            }
            return false;
        }
        public async Task SaveLists()
        {
            if (BomList != null)
            {
                LoadingState = 0;
                IsLoadingSaveToDb = true;
                // Not materialised: the foreach and each Count() call in the loop walk BomList
                // again.
                IEnumerable<BomItems> toSave = BomList.Where(x => x.IsSelected == true);
                await Task.Run(() =>
                {
                    var i = 1;
                    try
                    {
                    foreach (BomItems item in toSave)
                    {
                        // A fresh context per BOM saves each BOM on its own, so a failure stops
                        // the loop while the BOMs already saved stay saved.
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (CustomerData != null)
                            {
                                // First throws if the BOM is missing, deleted, or has no matching
                                // detail, which ends the whole loop through the catch.
                                Bom toUpdate = db.Boms
                                .Include("BomDetail")
                                .Where(x => x.Id == item.Id && x.BomDetail.BomId == item.Id && !x.IsDeleted)
                                .First();
                                toUpdate.BomDetail.StandardLabelType = CustomerData.StandardLabelType;
                                toUpdate.BomDetail.StandardLabelQuantity = (int?)CustomerData.StandardLabelQuantity;
                                toUpdate.BomDetail.CustomLabelType = CustomerData.CustomLabelType;
                                toUpdate.BomDetail.CustomLabelQuantity = (int?)CustomerData.CustomLabelQuantity;
                                // Called with this same context before SaveChanges, so any changes
                                // it makes there go into the same save.
                                BomModel.SyncDataAdd(db, toUpdate, false);
                                db.SaveChanges();
                            }
                        }
                        // Percent done, rounded down. With 3 items the values are floor(1/3*100) =
                        // 33, then 66, then 100. The 1M makes the division decimal rather than
                        // integer, which would give 0.
                        LoadingState = Math.Floor((i * 1M / toSave.Count()) * 100);
                        i++;
                    }
                    }
                    catch (Exception ex)
                    {
                        // Shown through the dispatcher because this code runs on a worker thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.MessageBox.Show(ex.Message));
                    }
                    finally
                    {
                    IsLoadingSaveToDb = false;
                    _bomListView = null;
                    // Reloads from the database so the grid shows the updated label values.
                    // LoadData is not awaited, so this worker ends while the reload runs.
                    LoadData();
                    }
                });
            }
        }

    }
    /// <summary>
    /// Lightweight grid row for one BOM. Only IsSelected raises change notifications; the other
    /// fields are set once from the query.
    /// </summary>
    public class BomItems : IDisposable, INotifyPropertyChangedExtension
    {
        private bool _isSelected;

        public bool IsSelected { get => _isSelected; set { _isSelected = value; NotifyPropertyChanged(); } }
        public int Id { get; set; }
        public string Code { get; set; }
        public string StandardLabelType { get; set; }
        public string CustomLabelType { get; set; }
        public int? StandardLabelQuantity { get; set; }
        public int? CustomLabelQuantity { get; set; }
        public string ProductDesc { get; set; }

        public BomItems(bool isSelected, int id, string code, string standardLabelType, string customLabelType, int? standardLabelQuantity, int? customLabelQuantity, string productDesc)
        {
            IsSelected = isSelected;
            Id = id;
            Code = code;
            StandardLabelType = standardLabelType;
            StandardLabelQuantity = standardLabelQuantity;
            CustomLabelType = customLabelType;
            CustomLabelQuantity = customLabelQuantity;
            ProductDesc = productDesc;
        }

        public void Dispose()
        {
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so IsSelected reports itself
        /// without a string literal.
        /// </summary>
        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
          PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
