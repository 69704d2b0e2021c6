/*
 * Builds the query text for an address book report, with filters the user picks through lazily
 * created search lists and combo-box selection models. Each child view model is created on first
 * access and then kept, so every later read returns the same instance. The chosen ids live in
 * nullable properties that notify the view when they change. GetCustomQuery then rewrites the
 * incoming query by swapping fixed "@Name = NULL" placeholders for the selected values, and leaves
 * a placeholder untouched when its filter has nothing selected. Crystal export is turned off and
 * filter validation always passes, so the report can run with no filters at all.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.ViewModels.AddressBooksReport;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.DynaDeposits;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class AddressBooksReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// Backing fields for the lazily built child view models; each stays null until its
        /// property getter is first read.
        /// </summary>
        private ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        private ERP.Core.ViewModels.CustomersDestinations.CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        private ERP.Core.ViewModels.DynaDeposits.DepositsDynaSearchListViewModel _depositsSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private ERP.Core.ViewModels.AddressBooksReport.AddressBookHolderTypeSelectionViewModel _addressBookHolderTypeSelectionViewModel;
        private ComboBoxItemSelectionViewModel _addressBookDocumentTypeSelectionViewModel;
        private ComboBoxItemSelectionViewModel _addressBookAddressTypeSelectionViewModel;
        /// <summary>
        /// Filter ids bound from the view; GetCustomQuery ignores any of them that is null or zero,
        /// so zero is never sent as a real id.
        /// </summary>
        private int? _customerId;
        private int? _supplierId;
        private int? _destinationId;
        private int? _depositId;
        private int? _carrierId;

        public ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created on first read only, using the base class Window, and CanAddPermission is
                // switched off before the instance is first returned.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new ERP.Core.ViewModels.CustomersView.CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }

                return _customersSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel(Window);
                    _suppliersSearchListViewModel.CanAddPermission = false;
                }

                return _suppliersSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.CustomersDestinations.CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new ERP.Core.ViewModels.CustomersDestinations.CustomersDestinationsDynaSearchListViewModel(Window);
                    _customersDestinationsSearchListViewModel.CanAddPermission = false;
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.DynaDeposits.DepositsDynaSearchListViewModel DepositsSearchListViewModel
        {
            get
            {
                if (_depositsSearchListViewModel == null)
                {
                    _depositsSearchListViewModel = new ERP.Core.ViewModels.DynaDeposits.DepositsDynaSearchListViewModel(Window);
                    _depositsSearchListViewModel.CanAddPermission = false;
                }

                return _depositsSearchListViewModel;
            }
        }

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                // Unlike the other search lists, this one is returned without setting
                // CanAddPermission.
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }

                return _carriersSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.AddressBooksReport.AddressBookHolderTypeSelectionViewModel AddressBookHolderTypeSelectionViewModel
        {
            get
            {
                if(_addressBookHolderTypeSelectionViewModel == null)
                {
                    // The title shown for the holder-type selector comes from a resource label.
                    _addressBookHolderTypeSelectionViewModel = new ERP.Core.ViewModels.AddressBooksReport.AddressBookHolderTypeSelectionViewModel(Core.Properties.Resources.Entities_ProductStock_Properties_Holder_Label);
                }

                return _addressBookHolderTypeSelectionViewModel;
            }
        }

        public ComboBoxItemSelectionViewModel AddressBookDocumentTypeSelectionViewModel
        {
            get
            {
                if (_addressBookDocumentTypeSelectionViewModel == null)
                {
                    // The string key picks which set of combo-box items this selector offers; the
                    // same pattern is used for address types below.
                    _addressBookDocumentTypeSelectionViewModel = new ComboBoxItemSelectionViewModel(
                        Core.Properties.Resources.Entities_Default_Properties_DocumentType_Label,
                        "AddressBookDocumentTypes", false);
                }

                return _addressBookDocumentTypeSelectionViewModel;
                
            }
        }

        public ComboBoxItemSelectionViewModel AddressBookAddressTypeSelectionViewModel
        {
            get
            {
                if (_addressBookAddressTypeSelectionViewModel == null)
                {
                    _addressBookAddressTypeSelectionViewModel = new ComboBoxItemSelectionViewModel(Core.Properties.Resources.Entities_Customer_Properties_AddressType_Label,
                        "AddressBookCustomerAddressTypes", false);
                }

                return _addressBookAddressTypeSelectionViewModel;
                
            }
        }

        /// <summary>
        /// Each setter raises a notification with a hard-coded property name, so renaming a
        /// property also means changing that string.
        /// </summary>
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set
            {
                _destinationId = value;
                NotifyPropertyChanged("DestinationId");
            }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        public int? CarrierId
        {
            get { return _carrierId; }
            set
            {
                _carrierId = value;
                NotifyPropertyChanged("CarrierId");
            }
        }

        public AddressBooksReportViewModel(string dynaReportName) : base(dynaReportName)
        {

        }

        public override string GetCustomQuery(string query)
        {
            var builder = new StringBuilder();
            // AppendLine adds a trailing newline after the query; the replacements below act on
            // this copy.
            builder.AppendLine(query);

            // With holder type ids 1 and 3 selected, the placeholder becomes "@HolderType =
            // '1;3'", one quoted string joined by semicolons.
            if (AddressBookHolderTypeSelectionViewModel.SelectedIds.Any())
            {
                var holderTypes = string.Join(";", AddressBookHolderTypeSelectionViewModel.SelectedIds);
                builder.Replace("@HolderType = NULL", "@HolderType = '" + holderTypes + "'");
            }

            // With CustomerId 42 the text becomes "@CustomerId = 42", unquoted; a null or zero id
            // keeps the NULL placeholder.
            if (!MathExtensions.IsNullOrZero(CustomerId))
            {
                builder.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId.ToString());
            }

            if (!MathExtensions.IsNullOrZero(SupplierId))
            {
                builder.Replace("@SupplierId = NULL", "@SupplierId = " + SupplierId.ToString());
            }

            if (!MathExtensions.IsNullOrZero(DestinationId))
            {
                builder.Replace("@DestinationId = NULL", "@DestinationId = " + DestinationId.ToString());
            }

            if (!MathExtensions.IsNullOrZero(DepositId))
            {
                builder.Replace("@DepositId = NULL", "@DepositId = " + DepositId.ToString());
            }

            if (!MathExtensions.IsNullOrZero(CarrierId))
            {
                builder.Replace("@CarrierId = NULL", "@CarrierId = " + CarrierId.ToString());
            }

            // Document types and address types follow the same pattern as holder types: the
            // selected ids are joined with ";" and placed inside single quotes.
            if (AddressBookDocumentTypeSelectionViewModel.SelectedIds.Any())
            {
                var documentTypes = string.Join(";", AddressBookDocumentTypeSelectionViewModel.SelectedIds);
                builder.Replace("@DocumentType = NULL", "@DocumentType = '" + documentTypes + "'");
            }

            if (AddressBookAddressTypeSelectionViewModel.SelectedIds.Any())
            {
                var addressTypes = string.Join(";", AddressBookAddressTypeSelectionViewModel.SelectedIds);
                builder.Replace("@AddressType = NULL", "@AddressType = '" + addressTypes + "'");
            }

            return builder.ToString();
        }

        // Only uses Crystal if it's set to True
        public override bool CanExportCrystal()
        {
            return false;
        }

        /// <summary>
        /// The body is empty, so calling this has no effect.
        /// </summary>
        public override async void ExportCrystal()
        {
        }

        /// <summary>
        /// No filter rule applies here, so validation always succeeds.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
