/*
 * Holds one roll-cut production result row together with the pallets its quantity is split across.
 * Setting UdcNumber rebuilds that many pallets and divides Quantity evenly among them, with any
 * remainder on the last one. Setting Quantity redistributes it and may mark the row closed. Each
 * pallet carries a callback that resets Quantity to the sum of all pallets, and removing a pallet
 * resyncs both totals without redistributing. Result must be set before the pallets or the product
 * search are used, since both read its ProductId.
 */
namespace ERP.Core.ViewModels.RollCutProductions
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    using ERP.Core.Interfaces;
    using ERP.Core.ViewModels.Base;
    using ERP.Core.ViewModels.ProductsView;
    using ERP.Database;
    using ERP.Database.DynaSearchs;
    using ERP.Domain.ComboBoxItems;
    using ERP.Domain.Utilities.MathExtensions;

    public class GetRollCutProductionProgramNumberPerOrderResultItem : BaseViewModel
    {
        private DelegateCommand _removePalletCommand;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private GetRollCutProductionProgramNumberPerOrderResult _result;
        private ObservableCollection<RollCutPalletViewModel> _pallets;
        private bool _isClosed;
        private decimal _quantity;
        private int _udcNumber;

        public DelegateCommand RemovePalletCommand
        {
            get
            {
                if (_removePalletCommand is null)
                {
                    _removePalletCommand = new DelegateCommand(param => RemovePallet(param));
                }

                return _removePalletCommand;
            }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                {
                    // Created on first read from Result.ProductId, so Result must already be set.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Result.ProductId, Window, true);

                    // The type ids are copied to locals so the filter expression captures plain
                    // values. Only products of these four types are listed.
                    var paperRollId = ProductGroupProductTypes.PaperRoll;
                    var rollId = ProductGroupProductTypes.Roll;
                    var cutPaperRollId = ProductGroupProductTypes.CutPaperRoll;
                    var printedPaperRoll = ProductGroupProductTypes.PrintedPaperRoll;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add((Expression<Func<ProductDynaSearchItem, bool>>)(x => x.ProductTypeId == paperRollId || x.ProductTypeId == rollId || x.ProductTypeId == cutPaperRollId || x.ProductTypeId == printedPaperRoll));

                    _productsSearchListViewModel.AfterAdd = insertedId =>
                    {
                        // A null or zero id means nothing was inserted, so the current product is
                        // kept.
                        if (!((int?)insertedId).IsNullOrZero())
                        {
                            Result.ProductId = insertedId;
                        }
                    };
                }

                return _productsSearchListViewModel;
            }

            set
            {
                _productsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductsSearchListViewModel));
            }
        }

        public GetRollCutProductionProgramNumberPerOrderResult Result
        {
            get
            {
                return _result;
            }

            set
            {
                _result = value;
                NotifyPropertyChanged(nameof(Result));
            }
        }

        public ObservableCollection<RollCutPalletViewModel> Pallets
        {
            get
            {
                if (_pallets is null)
                {
                    _pallets = new ObservableCollection<RollCutPalletViewModel>();
                }

                return _pallets;
            }
        }

        public bool IsClosed
        {
            get
            {
                return _isClosed;
            }

            set
            {
                _isClosed = value;
                NotifyPropertyChanged(nameof(IsClosed));
            }
        }

        public decimal Quantity
        {
            get
            {
                return _quantity;
            }

            set
            {
                // The stored value is always non-negative, yet the closing check below compares
                // the raw value. With Result.Quantity 100, setting 120 closes the row, and nothing
                // here ever reopens it.
                _quantity = Math.Abs(value);
                LoadPalletsQuantities();
                if (Result.Quantity != decimal.Zero && value > Result.Quantity)
                {
                    IsClosed = true;
                }

                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        public int UdcNumber
        {
            get
            {
                return _udcNumber;
            }

            set
            {
                // Only a real change rebuilds the pallets; the old ones are discarded along with
                // any quantities typed into them.
                if (_udcNumber != value)
                {
                    _udcNumber = value;

                    Pallets.Clear();
                    GeneratePallets();

                    NotifyPropertyChanged(nameof(UdcNumber));
                }
            }
        }

        public GetRollCutProductionProgramNumberPerOrderResultItem(GetRollCutProductionProgramNumberPerOrderResult result)
            : base(true)
        {
            Result = result;
        }

        public void GeneratePallets()
        {
            // Appends UdcNumber new pallets without clearing the existing ones; the UdcNumber
            // setter clears them first.
            for (int j = 0; j < UdcNumber; j++)
            {
                var pallet = new Pallet
                {
                    Sscc = string.Empty,
                    Barcode = string.Empty,
                    ProductId = Result.ProductId
                };

                Pallets.Add(
                    new RollCutPalletViewModel(
                        pallet,
                        () =>
                            {
                                // DefaultIfEmpty makes the sum 0 when no pallets remain. The
                                // backing field is written directly so the Quantity setter does
                                // not redistribute the pallet values again.
                                _quantity = Pallets.Select(x => x.Quantity).DefaultIfEmpty().Sum();

                                NotifyPropertyChanged(nameof(Quantity));
                            }));
            }

            LoadPalletsQuantities();
        }

        public void LoadPalletsQuantities()
        {
            // With no pallets there is nothing to split, and returning here also avoids dividing
            // by a UdcNumber of 0.
            if (!Pallets.Any())
            {
                return;
            }

            decimal quantityPerPallet;
            quantityPerPallet = decimal.Zero;

            decimal remainder;
            remainder = decimal.Zero;

            // Example: Quantity 10 over 3 pallets gives a remainder of 1 and 3 per pallet, so the
            // pallets get 3, 3 and 4, and their total still equals Quantity.
            remainder = Quantity % UdcNumber;
            quantityPerPallet = Math.Round((Quantity - remainder) / UdcNumber, 2);

            foreach (var pallet in Pallets)
            {
                pallet.Quantity = quantityPerPallet;
            }

            var lastPallet = Pallets.Last();
            lastPallet.Quantity = quantityPerPallet + remainder;
        }

        public void RemovePallet(object param)
        {
            if (param is null)
            {
                return;
            }

            // A parameter that is not a RollCutPalletViewModel becomes null here, and nothing is
            // removed.
            Pallets.Remove(param as RollCutPalletViewModel);

            // The totals are resynced through the fields so the setters neither regenerate pallets
            // nor split the remaining quantities again. The removed pallet's share drops out of
            // Quantity.
            _quantity = Pallets.Select(x => x.Quantity).DefaultIfEmpty().Sum();
            _udcNumber = Pallets.Count;

            NotifyPropertyChanged(nameof(Quantity));
            NotifyPropertyChanged(nameof(UdcNumber));
        }
    }
}
