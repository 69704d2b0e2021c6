using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Quotes;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The estimates of a quote's customer (its estimate BOMs): the ones picked are turned into
    /// quote rows in the bulk builder, after which the quote's rows list is refreshed.
    /// </summary>
    public class QuoteEstimatesManagerViewModel : BaseViewModel
    {
        #region Properties

        public QuoteModel Model { get; set; }

        /// <summary>
        /// The quote rows list's own add command, for adding a row by hand beside the estimates.
        /// </summary>
        public DelegateCommand AddCommand { get; }

        private readonly Action _onCloseEstimatesViewEditorAction;

        private ObservableCollection<BomItem> _estimateBomItems;
        /// <summary>
        /// The customer's estimate BOMs, read on first use and again by ReloadList.
        /// </summary>
        public ObservableCollection<BomItem> EstimateBomItems
        {
            get
            {
                if (_estimateBomItems == null)
                    _estimateBomItems = new ObservableCollection<BomItem>(LoadEstimateBomItems());
                return _estimateBomItems;
            }
        }

        private DelegateCommand _openQuoteRowBulkBuilderCommand;
        public DelegateCommand OpenQuoteRowBulkBuilderCommand => _openQuoteRowBulkBuilderCommand ??= new DelegateCommand(param => OpenQuoteRowBulkBuilder(), param => CanOpenQuoteRowBulkBuilder());

        #endregion

        #region Constructor

        public QuoteEstimatesManagerViewModel(QuoteModel model, ErpDatabaseContainer dbContext, Action onCloseEstimatesViewEditorAction, DelegateCommand addCommand) : base(true)
        {
            Model = model;
            DbContext = dbContext;
            _onCloseEstimatesViewEditorAction = onCloseEstimatesViewEditorAction;
            AddCommand = addCommand;
        }

        #endregion

        #region Methods

        private System.Collections.Generic.List<BomItem> LoadEstimateBomItems()
        {
            int customerId = Model.Entity.CustomerId.GetValueOrDefault();
            if (customerId == 0)
                return new System.Collections.Generic.List<BomItem>();

            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                return viewsDbContext.BomsEditableList.Where(x => x.CustomerId == customerId && x.IsEstimateBom).OrderBy(x => x.BomCode).ToList();
            }
        }

        /// <summary>
        /// Reads the customer's estimates again (after a change of customer).
        /// </summary>
        public void ReloadList()
        {
            _estimateBomItems = null;
            NotifyPropertyChanged(nameof(EstimateBomItems));
            OpenQuoteRowBulkBuilderCommand.RaiseCanExecuteChanged();
        }

        public bool CanOpenQuoteRowBulkBuilder()
        {
            return Model.Entity.CustomerId.GetValueOrDefault() != 0 && EstimateBomItems.Any(x => x.IsSelected);
        }

        /// <summary>
        /// Opens the bulk builder on the estimates picked; when it closes the quote's rows list is
        /// refreshed.
        /// </summary>
        public void OpenQuoteRowBulkBuilder()
        {
            var items = EstimateBomItems.Where(x => x.IsSelected).ToList();
            var child = new Child(new QuoteRowBulkBuilder(items, Model, _onCloseEstimatesViewEditorAction, DbContext))
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };
            WindowsManager.OpenWindowDialog(child, Window, "Quotes.QuoteRowBulkBuilder.Label", _onCloseEstimatesViewEditorAction);
        }

        #endregion
    }
}
