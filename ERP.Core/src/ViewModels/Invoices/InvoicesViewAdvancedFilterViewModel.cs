/*
 * Supplies the data for the invoice view's advanced filter. It loads three Id-to-text lookups, for
 * deposits, payment methods and currencies, each limited to rows where IsDeleted is false. It also
 * exposes three nested search list viewmodels, for products, customers and deadlines. Every
 * property is built on first read and cached for the lifetime of this instance, so database
 * changes made later are not picked up until a new instance is created. The constructor passes the
 * owning filter viewmodel to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.Invoices
{
    public class InvoicesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<InvoiceItem>
    {
        /// <summary>
        /// These caches map Id to display text. Each stays null until its property is first read.
        /// </summary>
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _paymentMethodComboItems;
        private Dictionary<int, string> _currencyComboItems;

        /// <summary>
        /// These nested search viewmodels are also created lazily, one per instance.
        /// </summary>
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // The model is disposed when the using block ends. ToDictionary runs inside
                    // the block, so the query has finished before disposal.
                    using (var model = new DepositModel())
                    {
                        // Only Id and Description are projected, so deposit values are the bare
                        // description. The other two lookups use the "Code - Description" form.
                        // ToDictionary requires the Ids to be distinct.
                        _depositsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (var model = new PaymentMethodModel())
                    {
                        // Each value is built as "Code - Description". For example, Code "BT" and
                        // Description "Transfer" give "BT - Transfer".
                        _paymentMethodComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }
                return _paymentMethodComboItems;
            }
        }

        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (var model = new CurrencyModel())
                    {
                        _currencyComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }
                return _currencyComboItems;
            }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Each nested search receives the base class's Window. It has CanAddPermission
                    // set to false right after construction.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(base.Window)
                    {
                        CanAddPermission = false
                    };
                }
                return _productsSearchListViewModel;
            }
        }

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if(_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(base.Window)
                    {
                        CanAddPermission = false
                    };
                }
                return _customersSearchListViewModel;
            }
        }

        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(base.Window)
                    {
                        CanAddPermission = false
                    };
                }
                return _deadlinesDynaSearchListViewModel;
            }
        }


        /// <summary>
        /// The owning filter viewmodel goes to the base class. Nothing else is initialized here
        /// because every property loads on demand.
        /// </summary>
        public InvoicesViewAdvancedFilterViewModel(BaseViewFilterViewModel<InvoiceItem> filterViewModel) : base(filterViewModel)
        {

        }
    }
}
