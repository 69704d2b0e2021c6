/*
 * Builds the candidate ways to stack boxes of footprint DIM1V by DIM2V on a pallet, lets the user
 * pick one, and writes the choice into a BomRouting. The user also sets units per bundle and
 * bundles per layer. The constructor reads the pallet type and customer through getters that load
 * each row once per instance, then derives the pallet size and the oversize for each side. It then
 * runs the standard, 4- and 8-pile mosaic and 3-pile odd generators, which append scored
 * BomPalletTypeItem entries with drawing lines, and sorts the list by RATING. The
 * QuantityForBundle, BundlesPerLayer and Height setters call one another to keep the total height
 * within the pallet's maximum, and Save copies the chosen layout and counts into BomRouting.
 */
namespace ERP.Core.ViewModels.BomPalletTypes
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using static ERP.Domain.DatabaseContextManager;
    using ERP.Domain.Utilities.MathExtensions;
    using MindFusion.Diagramming;

    /// <summary>
    /// All state lives on this instance. The generators read DIM1V, DIM2V, DIM1B, DIM2B, SBO1, SBO2
    /// and SCALE, so the constructor must assign those before any generator runs. The three
    /// counters QuantityForBundle, BundlesPerLayer and Height write to one another through their
    /// setters.
    /// </summary>
    public class BomPalletTypeCalculationsViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Target of Save; the constructor stores it and Save overwrites its pallet width, length,
        /// height and count fields.
        /// </summary>
        private BomRouting _bomRouting;
        /// <summary>
        /// Cache for the PalletType getter; it stays null until a query finds a row, so a failed
        /// lookup is retried on the next read.
        /// </summary>
        private ERP.Database.PalletType _palletType;
        /// <summary>
        /// Cache for the Customer getter, filled the same way as the pallet type cache.
        /// </summary>
        private ERP.Database.Customer _customer;
        /// <summary>
        /// Backing value for the height of one unit; the height formulas multiply it by both
        /// counters and also divide by it to derive a counter.
        /// </summary>
        private decimal _DIM3V;
        /// <summary>
        /// Created on first read of BomPalletTypeItems, so the generators can call Add before any
        /// collection has been assigned.
        /// </summary>
        private ObservableCollection<BomPalletTypeItem> _bomPalletTypeItems;
        private BomPalletTypeItem _selectedItem;
        /// <summary>
        /// Backing fields for the three counters; their setters store the absolute value, so these
        /// never hold a negative number.
        /// </summary>
        private int _quantityForBundle;
        private int _bundlesPerLayer;
        private int _height;

        /// <summary>
        /// Command instances are created on first access by their properties and then reused, so
        /// RaiseCanExecuteChanged in the setters reaches the same objects the view is bound to.
        /// </summary>
        private DelegateCommand _increaseQuantityForBundleCommand;
        private DelegateCommand _decreaseQuantityForBundleCommand;
        private DelegateCommand _increaseBundlesPerLayerCommand;
        private DelegateCommand _decreaseBundlesPerLayerCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _saveAndCloseCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Plain public fields rather than properties. The constructor must set them before
        /// PalletType and Customer are first read, because those getters use them as query keys.
        /// </summary>
        public int? PalletTypeId;
        public int? CustomerId;
        /// <summary>
        /// DIM1V and DIM2V are the unit footprint, used as a divisor and modulus throughout
        /// StandardCases; an int modulus or division by zero there throws DivideByZeroException.
        /// </summary>
        public int DIM1V { get; set; }
        public int DIM2V { get; set; }
        /// <summary>
        /// Raises a change notification, unlike DIM1V and DIM2V. The counter setters divide by
        /// DIM3V times a counter, so a zero DIM3V makes those decimal divisions throw.
        /// </summary>
        public decimal DIM3V
        {
            get { return _DIM3V; }
            set
            {
                _DIM3V = value;
                NotifyPropertyChanged(nameof(DIM3V));
            }
        }

        /// <summary>
        /// DIM1B and DIM2B are copied from PalletType.Width and PalletType.Length in the
        /// constructor. SBO1 and SBO2 hold the oversize picked there for side 1 and side 2.
        /// </summary>
        public int DIM1B { get; set; }
        public int DIM2B { get; set; }
        public int SBO1 { get; set; }
        public int SBO2 { get; set; }

        public BomRouting BomRouting
        {
            get { return _bomRouting; }
            set
            {
                _bomRouting = value;
                NotifyPropertyChanged(nameof(BomRouting));
            }
        }

        /// <summary>
        /// Lazy loader. The query runs only when nothing is cached and MathExtensions.IsNullOrZero
        /// does not hold for PalletTypeId. After a successful read, later calls return the cached
        /// entity without touching the database.
        /// </summary>
        public ERP.Database.PalletType PalletType
        {
            get
            {
                if (_palletType == null && !MathExtensions.IsNullOrZero(PalletTypeId))
                {
                    // A new context per load, opened with the currently selected connection string
                    // and disposed right after the read, so the entity is detached when returned.
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off and AsNoTracking, only the pallet type's own
                        // columns are available; navigation properties are not fetched later
                        // through this detached object.
                        context.Configuration.LazyLoadingEnabled = false;
                        // FirstOrDefault yields null when no row has this Id; the field then stays
                        // null and the next read queries again.
                        _palletType = context.PalletTypes.Where(x => x.Id == PalletTypeId).AsNoTracking().FirstOrDefault();
                    }
                }

                return _palletType;
            }
        }

        /// <summary>
        /// Same lazy, per-instance pattern as PalletType, keyed by CustomerId; the constructor
        /// reads Customer.Oversize1 and Oversize2 from it.
        /// </summary>
        public ERP.Database.Customer Customer
        {
            get
            {
                if (_customer == null && !MathExtensions.IsNullOrZero(CustomerId))
                {
                    // Separate short-lived context per load, released before the entity is
                    // returned.
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        // AsNoTracking returns a detached customer; null when no row matches,
                        // which leaves the cache empty.
                        _customer = context.Customers.Where(x => x.Id == CustomerId).AsNoTracking().FirstOrDefault();
                    }
                }

                return _customer;
            }
        }

        /// <summary>
        /// Uses the longer of the two oversized pallet sides divided by 180, computed in decimal.
        /// For example, 1200 + 50 = 1250 against 800 + 0 = 800 gives 1250 / 180 ≈ 6.944; on a tie
        /// the second branch returns the same value. Each generated item receives it as Scale.
        /// </summary>
        public decimal SCALE => (DIM1B + SBO1) > (DIM2B + SBO2) ? (decimal)(DIM1B + SBO1) / 180 : (decimal)(DIM2B + SBO2) / 180;

        /// <summary>
        /// The getter never returns null. The setter replaces the whole collection and raises a
        /// notification, which is how the constructor publishes the sorted list.
        /// </summary>
        public ObservableCollection<BomPalletTypeItem> BomPalletTypeItems
        {
            get
            {
                if (_bomPalletTypeItems == null)
                    _bomPalletTypeItems = new ObservableCollection<BomPalletTypeItem>();

                return _bomPalletTypeItems;
            }
            set
            {
                _bomPalletTypeItems = value;
                NotifyPropertyChanged(nameof(BomPalletTypeItems));
            }
        }

        /// <summary>
        /// Side1, Side2 and Piles read through SelectedItem, so their notifications are raised
        /// here. CanSave depends on a selection, so both save commands re-query CanExecute.
        /// </summary>
        public BomPalletTypeItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedItem));
                NotifyPropertyChanged(nameof(Side1));
                NotifyPropertyChanged(nameof(Side2));
                NotifyPropertyChanged(nameof(Piles));
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Read-only in effect: the setter discards writes and the getter returns null while no
        /// item is selected.
        /// </summary>
        public int? Side1
        {
            get { return SelectedItem?.SIDE1; }
            set { }
        }
        /// <summary>
        /// Mirrors SIDE2 of the selected item; writes are ignored.
        /// </summary>
        public int? Side2
        {
            get { return SelectedItem?.SIDE2; }
            set { }
        }
        /// <summary>
        /// Mirrors PILES of the selected item, which Save stores as LayersPerPallet; writes are
        /// ignored.
        /// </summary>
        public int? Piles
        {
            get { return SelectedItem?.PILES; }
            set { }
        }
        /// <summary>
        /// Units per bundle. A nonzero value recomputes Height when bundles per layer are known,
        /// trims bundles per layer when the maximum height is exceeded, or derives bundles per
        /// layer from the current net or maximum height when it is still zero.
        /// </summary>
        public int QuantityForBundle
        {
            get { return _quantityForBundle; }
            set
            {
                // The absolute value is stored before any check, so decrementing from 0 would give
                // 1, not −1; the Decrease command's CanExecute keeps the button off at 0.
                _quantityForBundle = Math.Abs(value);

                // Zero skips all recalculation, so clearing the quantity leaves Height and
                // BundlesPerLayer as they were.
                if(_quantityForBundle != 0)
                {
                    if (BundlesPerLayer != 0)
                    {
                        // Total height is box height times bundles per layer times units per
                        // bundle, plus the pallet's own height. For example, 10 × 5 × 4 + 150 =
                        // 350. A null pallet height counts as 0.
                        Height = decimal.ToInt32(DIM3V * BundlesPerLayer * QuantityForBundle + _palletHeight);
                        // The total exceeds the pallet maximum, so bundles per layer are cut to
                        // what fits. With max 1000, pallet 150, DIM3V 10 and quantity 4: (1000 −
                        // 150) / 40 = 21.25, and decimal.ToInt32 truncates to 21, giving a height
                        // of 990.
                        if (IsMaxHeightSet && _height > _maxHeight)
                        {
                            // Assigning BundlesPerLayer re-enters its setter, which recomputes
                            // Height from the reduced value because this quantity is already
                            // stored.
                            BundlesPerLayer = decimal.ToInt32((decimal)(_maxHeight - _palletHeight) / (DIM3V * QuantityForBundle));
                        }
                    }
                    // With no bundles per layer yet but a height above the pallet, bundles are
                    // derived from the net height. For Height 550, pallet 150, DIM3V 10 and
                    // quantity 4: 400 / 40 = 10.
                    if(BundlesPerLayer == 0 && _netHeight != 0)
                    {
                        BundlesPerLayer = decimal.ToInt32((decimal)(_netHeight) / (DIM3V * QuantityForBundle));
                    }
                    // With no bundles per layer and no net height, bundles are sized to fill up to
                    // the pallet maximum, when one is set.
                    if(IsMaxHeightSet && BundlesPerLayer == 0 && _netHeight == 0)
                    {
                        BundlesPerLayer = decimal.ToInt32((decimal)(_maxHeight - _palletHeight) / (DIM3V * QuantityForBundle));
                    }
                }
                
                // Notification and command requery happen on every assignment, including the zero
                // and unchanged cases.
                NotifyPropertyChanged(nameof(QuantityForBundle));
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
                DecreaseQuantityForBundleCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Bundles per layer; mirrors QuantityForBundle with the roles of the two counters swapped,
        /// and the quantity is the value derived or trimmed.
        /// </summary>
        public int BundlesPerLayer
        {
            get { return _bundlesPerLayer; }
            set
            {
                // Stored as an absolute value; assignments from the QuantityForBundle setter
                // arrive here truncated by decimal.ToInt32.
                _bundlesPerLayer = Math.Abs(value);

                // Zero leaves the other counters and Height untouched.
                if(_bundlesPerLayer != 0)
                {
                    // Quantity still unknown but a height above the pallet exists, so the quantity
                    // is derived from the net height. Net 400, DIM3V 10 and 5 bundles give 400 /
                    // 50 = 8.
                    if(QuantityForBundle == 0 && _netHeight != 0)
                    {
                        // The QuantityForBundle setter runs with this bundle count already stored,
                        // so it recomputes Height itself.
                        QuantityForBundle = decimal.ToInt32((decimal)(_netHeight) / (DIM3V * BundlesPerLayer));
                    }
                    // Both counters known: Height = DIM3V × bundles × quantity + pallet height,
                    // then the quantity is trimmed by truncation if the maximum is exceeded.
                    if(QuantityForBundle != 0)
                    {
                        Height = decimal.ToInt32(DIM3V * BundlesPerLayer * QuantityForBundle + _palletHeight);
                        if (IsMaxHeightSet && _height > _maxHeight)
                        {
                            // With max 1000, pallet 150, DIM3V 10 and 6 bundles: 850 / 60 = 14.17,
                            // truncated to 14, giving 990.
                            QuantityForBundle = decimal.ToInt32((decimal)(_maxHeight - _palletHeight) / (DIM3V * BundlesPerLayer));
                        }
                    }
                    // Neither a quantity nor a net height yet: the quantity is sized to the pallet
                    // maximum, when one is set.
                    if(IsMaxHeightSet && QuantityForBundle == 0 && _netHeight == 0)
                    {
                        QuantityForBundle = decimal.ToInt32((decimal)(_maxHeight - _palletHeight) / (DIM3V * BundlesPerLayer));
                    }
                }

                NotifyPropertyChanged(nameof(BundlesPerLayer));
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
                DecreaseBundlesPerLayerCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Total height. It is floored at the pallet's own height, and when the net height is
        /// positive it fills in whichever counter is still zero.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                // The absolute value is taken before the pallet-height floor below. When
                // PalletHeight is null the lifted comparison is false and no floor applies.
                _height = Math.Abs(value);

                //Impongo in ogni caso, che l'altezza non sia inferiore a quella del pallet
                if (_height < PalletType.PalletHeight)
                    _height = PalletType.PalletHeight.Value;

                // _netHeight reads back the value just stored; at exactly pallet height it is 0
                // and nothing is derived, which is why the constructor's initial assignment
                // changes no counter.
                if (_netHeight != 0)
                {
                    // Only bundles known: quantity = net / (DIM3V × bundles). For net 600, DIM3V
                    // 10 and 4 bundles: 15.
                    if (QuantityForBundle == 0 && BundlesPerLayer != 0)
                    {
                        QuantityForBundle = decimal.ToInt32((decimal)(_netHeight) / (DIM3V * BundlesPerLayer));
                    }
                    // Only quantity known: bundles = net / (DIM3V × quantity), truncated by
                    // decimal.ToInt32.
                    if (QuantityForBundle != 0 && BundlesPerLayer == 0)
                    {
                        BundlesPerLayer = decimal.ToInt32((decimal)(_netHeight) / (DIM3V * QuantityForBundle));
                    }
                }

                // Save availability depends on Height versus MaxHeight, hence the requery on every
                // change.
                NotifyPropertyChanged(nameof(Height));
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A null PalletHeight counts as 0 in every height formula.
        /// </summary>
        private int _palletHeight => PalletType.PalletHeight.GetValueOrDefault();
        /// <summary>
        /// Total minus pallet height; non-negative while the floor in the Height setter applies.
        /// </summary>
        private int _netHeight => Height - _palletHeight;
        /// <summary>
        /// A null MaxHeight reads as 0; callers check IsMaxHeightSet before relying on it.
        /// </summary>
        private int _maxHeight => PalletType.MaxHeight.GetValueOrDefault();

        /// <summary>
        /// Decided by MathExtensions.IsNullOrZero on PalletType.MaxHeight; every max-height trim
        /// and the CanSave height check depend on this flag.
        /// </summary>
        public bool IsMaxHeightSet => !MathExtensions.IsNullOrZero(PalletType.MaxHeight);
        #endregion

        #region Commands
        /// <summary>
        /// No CanExecute predicate, so increasing is always offered; the setter then applies the
        /// height rules.
        /// </summary>
        public DelegateCommand IncreaseQuantityForBundleCommand
        {
            get
            {
                if (_increaseQuantityForBundleCommand == null)
                    _increaseQuantityForBundleCommand = new DelegateCommand((param) => IncreaseQuantityForBundle());

                return _increaseQuantityForBundleCommand;
            }
        }

        /// <summary>
        /// Enabled only while the quantity is above zero; the QuantityForBundle setter raises the
        /// requery.
        /// </summary>
        public DelegateCommand DecreaseQuantityForBundleCommand
        {
            get
            {
                if (_decreaseQuantityForBundleCommand == null)
                    _decreaseQuantityForBundleCommand = new DelegateCommand((param) => DecreaseQuantityForBundle(), (param) => CanDecreaseQuantityForBundle());

                return _decreaseQuantityForBundleCommand;
            }
        }

        /// <summary>
        /// Always executable; increments go through the BundlesPerLayer setter.
        /// </summary>
        public DelegateCommand IncreaseBundlesPerLayerCommand
        {
            get
            {
                if (_increaseBundlesPerLayerCommand == null)
                    _increaseBundlesPerLayerCommand = new DelegateCommand((param) => IncreaseBundlesPerLayer());

                return _increaseBundlesPerLayerCommand;
            }
        }

        /// <summary>
        /// Enabled only while bundles per layer are above zero.
        /// </summary>
        public DelegateCommand DecreaseBundlesPerLayerCommand
        {
            get
            {
                if (_decreaseBundlesPerLayerCommand == null)
                    _decreaseBundlesPerLayerCommand = new DelegateCommand((param) => DecreaseBundlesPerLayer(), (param) => CanDecreaseBundlesPerLayer());

                return _decreaseBundlesPerLayerCommand;
            }
        }

        /// <summary>
        /// Save and SaveAndClose share CanSave, so they enable and disable together.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand((param) => Save(), (param) => CanSave());

                return _saveCommand;
            }
        }

        public DelegateCommand SaveAndCloseCommand
        {
            get
            {
                if (_saveAndCloseCommand == null)
                    _saveAndCloseCommand = new DelegateCommand((param) => SaveAndClose(), (param) => CanSave());

                return _saveAndCloseCommand;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The order of steps matters. The ids are set before PalletType and Customer are
        /// dereferenced, and both lookups must return rows because their members are read directly.
        /// The DIM and SBO values are fixed before the generators and SCALE read them. The item
        /// list is sorted only after all generators have appended.
        /// </summary>
        public BomPalletTypeCalculationsViewModel(int? palletTypeId, int? customerId, int volumetricDimension1, int volumetricDimension2, decimal volumetricDimension3, BomRouting bomRouting) : base(true)
        {
            BomRouting = bomRouting;
            PalletTypeId = palletTypeId;
            CustomerId = customerId;
            DIM1V = volumetricDimension1;
            DIM2V = volumetricDimension2;
            DIM3V = volumetricDimension3;
            // Pallet width and length become the base sides that every layout is measured against.
            DIM1B = PalletType.Width;
            DIM2B = PalletType.Length;

            #region Oversize
            // The customer's oversize wins only when both values are present and the customer's is
            // larger. Pallet 30 and customer 50 give 50; pallet 50 and customer 30 give 50; pallet
            // null and customer 50 give 0, since the first branch needs both non-null.
            if (Customer.Oversize1 != null && PalletType.Oversize1 != null && PalletType.Oversize1 < Customer.Oversize1)
            {
                SBO1 = Customer.Oversize1.GetValueOrDefault();
            }
            else
            {
                SBO1 = PalletType.Oversize1.GetValueOrDefault();
            }
            // The same rule for side 2, producing SBO2.
            if (Customer.Oversize2 != null && PalletType.Oversize2 != null && PalletType.Oversize2 < Customer.Oversize2)
            {
                SBO2 = Customer.Oversize2.GetValueOrDefault();
            }
            else
            {
                SBO2 = PalletType.Oversize2.GetValueOrDefault();
            }
            #endregion

            //Imposto l'altezza come minima per il calcolo delle casse
            Height = PalletType.PalletHeight.GetValueOrDefault();

            #region Single cases calculation

            #region Disposizione normale
            // Appends eight grid layouts: four oversize variants times two unit orientations.
            StandardCases();
            #endregion

            #region Disposizione mosaico
            // Four-pile and eight-pile mosaic layouts, four oversize variants each.
            Mosaic4PilesCases();
            Mosaic8PilesCases();
            #endregion

            #region Disposizione dispari
            // Three-pile odd layouts, eight entries. Items that cannot be built are still added,
            // with zero piles.
            Odd3PilesCases();
            #endregion

            #endregion

            #region Final ordering
            // The list is rebuilt in descending RATING order. OrderByDescending is stable, so
            // items with equal rating keep their generation order. Assigning through the property
            // raises the change notification.
            BomPalletTypeItems = new ObservableCollection<BomPalletTypeItem>(BomPalletTypeItems.OrderByDescending(x => x.RATING).ToList());
            #endregion
        }
        #endregion

        #region Methods : Buttons

        /// <summary>
        /// Goes through the setter so height and the other counter are recomputed.
        /// </summary>
        public void IncreaseQuantityForBundle()
        {
            QuantityForBundle++;
        }

        /// <summary>
        /// Keeps the decrement from reaching −1, which the setter would turn into 1.
        /// </summary>
        public bool CanDecreaseQuantityForBundle()
        {
            return QuantityForBundle > 0;
        }

        public void DecreaseQuantityForBundle()
        {
            QuantityForBundle--;
        }

        /// <summary>
        /// Increment via the setter, which applies the height and maximum rules.
        /// </summary>
        public void IncreaseBundlesPerLayer()
        {
            BundlesPerLayer++;
        }

        /// <summary>
        /// Same guard as for the quantity, on bundles per layer.
        /// </summary>
        public bool CanDecreaseBundlesPerLayer()
        {
            return BundlesPerLayer > 0;
        }

        public void DecreaseBundlesPerLayer()
        {
            BundlesPerLayer--;
        }

        /// <summary>
        /// Saving needs a selected layout and, when the pallet has a maximum height, Height at or
        /// below it. With max 1000, Height 990 passes and 1010 does not.
        /// </summary>
        public bool CanSave()
        {
            if(SelectedItem != null)
            {
                if (IsMaxHeightSet)
                {
                    return Height <= PalletType.MaxHeight;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// Overall width and length take the larger of the layout side and the bare pallet side.
        /// SIDE1 1250 against width 1200 stores 1250; SIDE1 1100 stores 1200. SelectedItem must be
        /// set, which the save commands' CanSave ensures.
        /// </summary>
        public bool Save()
        {
            BomRouting.PalletOverallWidth = SelectedItem.SIDE1 > PalletType.Width ? SelectedItem.SIDE1 : PalletType.Width;
            BomRouting.PalletOverallLength = SelectedItem.SIDE2 > PalletType.Length ? SelectedItem.SIDE2 : PalletType.Length;
            BomRouting.QuantityPerBundle = QuantityForBundle;
            BomRouting.BundlesPerLayer = BundlesPerLayer;
            // The selected layout's pile count is stored as LayersPerPallet, next to the two
            // counters and the total height.
            BomRouting.LayersPerPallet = SelectedItem.PILES;
            BomRouting.PalletOverallHeight = Height;

            return true;
        }

        /// <summary>
        /// Closes the window only when Save reports success.
        /// </summary>
        public void SaveAndClose()
        {
            if (Save())
                Window.Close();
        }
        #endregion

        #region Methods
        #region Standard cases
        /// <summary>
        /// For each side, P is the whole number of units that fit, R is the leftover and SIDE is
        /// the length they occupy (P × unit). PILES is P1 × P2, and COVERAGE and the grid lines
        /// come from these values.
        /// </summary>
        public void StandardCases()
        {
            var case11 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Nessuno sbordo / Orientamento 1",
                SIDE1 = DIM1B - DIM1B % DIM1V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / DIM1V,
                SIDE1R = DIM1B % DIM1V,
                SIDE2 = DIM2B - DIM2B % DIM2V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / DIM2V,
                SIDE2R = DIM2B % DIM2V,
                Scale = SCALE
            };
            // COVERAGE = (SIDE1BS − SIDE1R) × (SIDE2BS − SIDE2R) / (SIDE1BSNET × SIDE2BSNET) ×
            // 100, rounded to two decimals. The item computes those terms from the values set in
            // its initializer, so that must come first.
            case11.COVERAGE = Math.Round((decimal)((case11.SIDE1BS - case11.SIDE1R) * (case11.SIDE2BS - case11.SIDE2R)) / (case11.SIDE1BSNET * case11.SIDE2BSNET) * 100, 2);
            // With DIM1B 1200, DIM1V 400, DIM2B 800 and DIM2V 300: SIDE1P 3, SIDE2P 2 (remainder
            // 200), so PILES is 6.
            case11.PILES = case11.SIDE1P * case11.SIDE2P;
            BomPalletTypeItems.Add(case11);
            // The item is added before its lines are drawn; the drawer reads the item's visual
            // sizes, which depend on the values already assigned.
            case11.DispositionLines.AddRange(StandardCasesDrawer(case11));

            // The unit is rotated: side 1 is divided by DIM2V and side 2 by DIM1V. With the
            // numbers above, 1200 / 300 = 4 and 800 / 400 = 2, giving 8 piles.
            var case12 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Nessuno sbordo / Orientamento 2",
                SIDE1 = DIM1B - DIM1B % DIM2V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / DIM2V,
                SIDE1R = DIM1B % DIM2V,
                SIDE2 = DIM2B - DIM2B % DIM1V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / DIM1V,
                SIDE2R = DIM2B % DIM1V,
                Scale = SCALE
            };
            case12.COVERAGE = Math.Round((decimal)((case12.SIDE1BS - case12.SIDE1R) * (case12.SIDE2BS - case12.SIDE2R)) / (case12.SIDE1BSNET * case12.SIDE2BSNET) * 100, 2);
            case12.PILES = case12.SIDE1P * case12.SIDE2P;
            BomPalletTypeItems.Add(case12);
            case12.DispositionLines.AddRange(StandardCasesDrawer(case12));

            // Side 1 may extend by SBO1: length 1200 + 50 = 1250 and DIM1V 400 give P 3, R 50,
            // SIDE1 1200; SIDE1S records the oversize used.
            var case21 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Primo sbordo / Orientamento 1",
                SIDE1 = DIM1B + SBO1 - ((DIM1B + SBO1) % DIM1V),
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / DIM1V,
                SIDE2 = DIM2B - DIM2B % DIM2V,
                SIDE1R = (DIM1B + SBO1) % DIM1V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / DIM2V,
                SIDE2R = DIM2B % DIM2V,
                Scale = SCALE
            };
            case21.COVERAGE = Math.Round((decimal)((case21.SIDE1BS - case21.SIDE1R) * (case21.SIDE2BS - case21.SIDE2R)) / (case21.SIDE1BSNET * case21.SIDE2BSNET) * 100, 2);
            case21.PILES = case21.SIDE1P * case21.SIDE2P;
            BomPalletTypeItems.Add(case21);
            case21.DispositionLines.AddRange(StandardCasesDrawer(case21));

            // First oversize with the rotated unit: (DIM1B + SBO1) is split by DIM2V and DIM2B by
            // DIM1V.
            var case22 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Primo sbordo / Orientamento 2",
                SIDE1 = DIM1B + SBO1 - ((DIM1B + SBO1) % DIM2V),
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / DIM2V,
                SIDE1R = (DIM1B + SBO1) % DIM2V,
                SIDE2 = DIM2B - DIM2B % DIM1V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / DIM1V,
                SIDE2R = DIM2B % DIM1V,
                Scale = SCALE
            };
            case22.COVERAGE = Math.Round((decimal)((case22.SIDE1BS - case22.SIDE1R) * (case22.SIDE2BS - case22.SIDE2R)) / (case22.SIDE1BSNET * case22.SIDE2BSNET) * 100, 2);
            case22.PILES = case22.SIDE1P * case22.SIDE2P;
            BomPalletTypeItems.Add(case22);
            case22.DispositionLines.AddRange(StandardCasesDrawer(case22));

            // Only side 2 is extended, by SBO2; side 1 stays the bare pallet width.
            var case31 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Secondo sbordo / Orientamento 1",
                SIDE1 = DIM1B - DIM1B % DIM1V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / DIM1V,
                SIDE1R = DIM1B % DIM1V,
                SIDE2 = DIM2B + SBO2 - ((DIM2B + SBO2) % DIM2V),
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / DIM2V,
                SIDE2R = (DIM2B + SBO2) % DIM2V,
                Scale = SCALE
            };
            case31.COVERAGE = Math.Round((decimal)((case31.SIDE1BS - case31.SIDE1R) * (case31.SIDE2BS - case31.SIDE2R)) / (case31.SIDE1BSNET * case31.SIDE2BSNET) * 100, 2);
            case31.PILES = case31.SIDE1P * case31.SIDE2P;
            BomPalletTypeItems.Add(case31);
            case31.DispositionLines.AddRange(StandardCasesDrawer(case31));

            // Second oversize with the rotated unit: DIM1B by DIM2V and DIM2B + SBO2 by DIM1V.
            var case32 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Secondo sbordo / Orientamento 2",
                SIDE1 = DIM1B - DIM1B % DIM2V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / DIM2V,
                SIDE1R = DIM1B % DIM2V,
                SIDE2 = DIM2B + SBO2 - ((DIM2B + SBO2) % DIM1V),
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / DIM1V,
                SIDE2R = (DIM2B + SBO2) % DIM1V,
                Scale = SCALE
            };
            case32.COVERAGE = Math.Round((decimal)((case32.SIDE1BS - case32.SIDE1R) * (case32.SIDE2BS - case32.SIDE2R)) / (case32.SIDE1BSNET * case32.SIDE2BSNET) * 100, 2);
            case32.PILES = case32.SIDE1P * case32.SIDE2P;
            BomPalletTypeItems.Add(case32);
            case32.DispositionLines.AddRange(StandardCasesDrawer(case32));

            // Both sides use oversized lengths and record SIDE1S and SIDE2S.
            var case41 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Doppio sbordo / Orientamento 1",
                SIDE1 = DIM1B + SBO1 - ((DIM1B + SBO1) % DIM1V),
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / DIM1V,
                SIDE1R = (DIM1B + SBO1) % DIM1V,
                SIDE2 = DIM2B + SBO2 - ((DIM2B + SBO2) % DIM2V),
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / DIM2V,
                SIDE2R = (DIM2B + SBO2) % DIM2V,
                Scale = SCALE
            };
            case41.COVERAGE = Math.Round((decimal)((case41.SIDE1BS - case41.SIDE1R) * (case41.SIDE2BS - case41.SIDE2R)) / (case41.SIDE1BSNET * case41.SIDE2BSNET) * 100, 2);
            case41.PILES = case41.SIDE1P * case41.SIDE2P;
            BomPalletTypeItems.Add(case41);
            case41.DispositionLines.AddRange(StandardCasesDrawer(case41));

            // Both oversizes with the rotated unit; this is the last of the eight standard
            // entries.
            var case42 = new BomPalletTypeItem(this)
            {
                Name = "Normale / Doppio sbordo / Orientamento 2",
                SIDE1 = DIM1B + SBO1 - ((DIM1B + SBO1) % DIM2V),
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / DIM2V,
                SIDE1R = (DIM1B + SBO1) % DIM2V,
                SIDE2 = DIM2B + SBO2 - ((DIM2B + SBO2) % DIM1V),
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / DIM1V,
                SIDE2R = (DIM2B + SBO2) % DIM1V,
                Scale = SCALE
            };
            case42.COVERAGE = Math.Round((decimal)((case42.SIDE1BS - case42.SIDE1R) * (case42.SIDE2BS - case42.SIDE2R)) / (case42.SIDE1BSNET * case42.SIDE2BSNET) * 100, 2);
            case42.PILES = case42.SIDE1P * case42.SIDE2P;
            BomPalletTypeItems.Add(case42);
            case42.DispositionLines.AddRange(StandardCasesDrawer(case42));
        }
        #endregion

        #region Mosaic cases
        /// <summary>
        /// The block is a square of side DIM1V + DIM2V. It is used only when the shorter usable
        /// side is strictly longer; otherwise both SIDE values are 0. With DIM1V 400, DIM2V 300 and
        /// pallet 1200×800: 800 &gt; 700, so the sides are 700 with P 1 and 1, giving 4 piles.
        /// </summary>
        public void Mosaic4PilesCases()
        {
            var case11 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Nessuno sbordo / 4 Pile",
                SIDE1 = ((DIM1B > DIM2B ? DIM2B : DIM1B) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0),
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / (DIM1V + DIM2V),
                SIDE1R = DIM1B % (DIM1V + DIM2V),
                SIDE2 = ((DIM1B > DIM2B ? DIM2B : DIM1B) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0),
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / (DIM1V + DIM2V),
                SIDE2R = DIM2B % (DIM1V + DIM2V),
                Scale = SCALE
            };
            // Sets PILES to 4 when at least one block fits each way, otherwise zeros PILES and
            // both P counts.
            case11 = MosaicCasesPiles(case11, 4);
            // COVERAGE counts four units, 400 × 300 × 4 = 480000, against SIDE1BSNET × SIDE2BSNET;
            // it is 0 when the item does not report ISDUABLE.
            case11.COVERAGE = case11.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 4 / (case11.SIDE1BSNET * case11.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case11);
            // Lines are drawn only for items reporting ISDUABLE; the others keep an empty
            // DispositionLines.
            if (case11.ISDUABLE) case11.DispositionLines.AddRange(MosaicCasesDrawer(case11));

            // The fit test uses the smaller of DIM1B + SBO1 and DIM2B. P and R on side 1 use the
            // oversized length.
            var case21 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Primo sbordo / 4 Pile",
                SIDE1 = (DIM1B + SBO1 > DIM2B ? DIM2B : DIM1B + SBO1) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0,
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / (DIM1V + DIM2V),
                SIDE1R = (DIM1B + SBO1) % (DIM1V + DIM2V),
                SIDE2 = (DIM1B + SBO1 > DIM2B ? DIM2B : DIM1B + SBO1) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0,
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / (DIM1V + DIM2V),
                SIDE2R = DIM2B % (DIM1V + DIM2V),
                Scale = SCALE
            };
            case21 = MosaicCasesPiles(case21, 4);
            case21.COVERAGE = case21.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 4 / (case21.SIDE1BSNET * case21.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case21);
            if (case21.ISDUABLE) case21.DispositionLines.AddRange(MosaicCasesDrawer(case21));

            // The fit test uses the smaller of DIM1B and DIM2B + SBO2. Side 2 counts use the
            // oversized length.
            var case31 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Secondo sbordo / 4 Pile",
                SIDE1 = (DIM1B > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0,
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / (DIM1V + DIM2V),
                SIDE1R = DIM1B % (DIM1V + DIM2V),
                SIDE2 = (DIM1B > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0,
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / (DIM1V + DIM2V),
                SIDE2R = (DIM2B + SBO2) % (DIM1V + DIM2V),
                Scale = SCALE
            };
            case31 = MosaicCasesPiles(case31, 4);
            case31.COVERAGE = case31.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 4 / (case31.SIDE1BSNET * case31.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case31);
            if (case31.ISDUABLE) case31.DispositionLines.AddRange(MosaicCasesDrawer(case31));

            // The fit test uses the smaller of both oversized sides, and both P/R pairs include
            // oversize.
            var case41 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Doppio sbordo / 4 Pile",
                SIDE1 = (DIM1B + SBO1 > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B + SBO1) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0,
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / (DIM1V + DIM2V),
                SIDE1R = (DIM1B + SBO1) % (DIM1V + DIM2V),
                SIDE2 = (DIM1B + SBO1 > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B + SBO1) > (DIM1V + DIM2V) ? DIM1V + DIM2V : 0,
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / (DIM1V + DIM2V),
                SIDE2R = (DIM2B + SBO2) % (DIM1V + DIM2V),
                Scale = SCALE
            };
            case41 = MosaicCasesPiles(case41, 4);
            case41.COVERAGE = case41.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 4 / (case41.SIDE1BSNET * case41.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case41);
            if (case41.ISDUABLE) case41.DispositionLines.AddRange(MosaicCasesDrawer(case41));
        }

        /// <summary>
        /// The block side is DIM1V × 2 + DIM2V. With DIM1V 300, DIM2V 200 and pallet 1200×1000:
        /// block 800, 1000 &gt; 800, P 1 and 1, so MosaicCasesPiles sets 8 piles.
        /// </summary>
        public void Mosaic8PilesCases()
        {
            var case11 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Nessuno sbordo / 8 Pile",
                SIDE1 = ((DIM1B > DIM2B ? DIM2B : DIM1B) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0),
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / (DIM1V * 2 + DIM2V),
                SIDE1R = DIM1B % (DIM1V * 2 + DIM2V),
                SIDE2 = ((DIM1B > DIM2B ? DIM2B : DIM1B) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0),
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / (DIM1V * 2 + DIM2V),
                SIDE2R = DIM2B % (DIM1V * 2 + DIM2V),
                Scale = SCALE
            };
            // 8 piles when at least one block fits each way; a larger P product still gives 8, for
            // example P 2 × 1.
            case11 = MosaicCasesPiles(case11, 8);
            // COVERAGE counts eight units: 300 × 200 × 8 = 480000 over SIDE1BSNET × SIDE2BSNET, ×
            // 100.
            case11.COVERAGE = case11.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 8 / (case11.SIDE1BSNET * case11.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case11);
            if (case11.ISDUABLE) case11.DispositionLines.AddRange(MosaicCasesDrawer(case11));

            // First-oversize variant of the eight-pile block; the fit test takes the smaller of
            // DIM1B + SBO1 and DIM2B.
            var case21 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Primo sbordo / 8 Pile",
                SIDE1 = (DIM1B + SBO1 > DIM2B ? DIM2B : DIM1B + SBO1) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0,
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / (DIM1V * 2 + DIM2V),
                SIDE1R = (DIM1B + SBO1) % (DIM1V * 2 + DIM2V),
                SIDE2 = (DIM1B + SBO1 > DIM2B ? DIM2B : DIM1B + SBO1) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0,
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2P = DIM2B / (DIM1V * 2 + DIM2V),
                SIDE2R = DIM2B % (DIM1V * 2 + DIM2V),
                Scale = SCALE
            };
            case21 = MosaicCasesPiles(case21, 8);
            case21.COVERAGE = case21.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 8 / (case21.SIDE1BSNET * case21.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case21);
            if (case21.ISDUABLE) case21.DispositionLines.AddRange(MosaicCasesDrawer(case21));

            // Second-oversize variant; side 2 counts use DIM2B + SBO2.
            var case31 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Secondo sbordo / 8 Pile",
                SIDE1 = (DIM1B > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0,
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1P = DIM1B / (DIM1V * 2 + DIM2V),
                SIDE1R = DIM1B % (DIM1V * 2 + DIM2V),
                SIDE2 = (DIM1B > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0,
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / (DIM1V * 2 + DIM2V),
                SIDE2R = (DIM2B + SBO2) % (DIM1V * 2 + DIM2V),
                Scale = SCALE
            };
            case31 = MosaicCasesPiles(case31, 8);
            case31.COVERAGE = case31.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 8 / (case31.SIDE1BSNET * case31.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case31);
            if (case31.ISDUABLE) case31.DispositionLines.AddRange(MosaicCasesDrawer(case31));

            // Both sides oversized for both the fit test and the P/R counts.
            var case41 = new BomPalletTypeItem(this)
            {
                Name = "Mosaico / Doppio sbordo / 8 Pile",
                SIDE1 = (DIM1B + SBO1 > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B + SBO1) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0,
                SIDE1V = DIM1V,
                SIDE1B = DIM1B,
                SIDE1S = SBO1,
                SIDE1P = (DIM1B + SBO1) / (DIM1V * 2 + DIM2V),
                SIDE1R = (DIM1B + SBO1) % (DIM1V * 2 + DIM2V),
                SIDE2 = (DIM1B + SBO1 > DIM2B + SBO2 ? DIM2B + SBO2 : DIM1B + SBO1) > (DIM1V * 2 + DIM2V) ? DIM1V * 2 + DIM2V : 0,
                SIDE2V = DIM2V,
                SIDE2B = DIM2B,
                SIDE2S = SBO2,
                SIDE2P = (DIM2B + SBO2) / (DIM1V * 2 + DIM2V),
                SIDE2R = (DIM2B + SBO2) % (DIM1V * 2 + DIM2V),
                Scale = SCALE
            };
            case41 = MosaicCasesPiles(case41, 8);
            case41.COVERAGE = case41.ISDUABLE ? Math.Round(((decimal)DIM1V * DIM2V) * 8 / (case41.SIDE1BSNET * case41.SIDE2BSNET) * 100, 2) : 0;
            BomPalletTypeItems.Add(case41);
            if (case41.ISDUABLE) case41.DispositionLines.AddRange(MosaicCasesDrawer(case41));
        }
        #endregion

        #region Odd cases
        /// <summary>
        /// Each case places two rectangles of DIM1V and DIM2V in one arrangement, adds a third, and
        /// sets SIDE1 and SIDE2 from strict size tests (0 on failure). PILES becomes 3 only when
        /// both sides are positive. Remainders, COVERAGE and lines are filled only when the item
        /// reports ISDUABLE.
        /// </summary>
        public void Odd3PilesCases()
        {
            //Senza sbordi orientamento 1 - 3 Pile
            var case11 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Nessuno sbordo / Orientamento 1 / 3 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM1V) && DIM1B > DIM2V && DIM2B > (DIM1V + DIM2V)) ? DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM1V) && DIM1B > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            // Any zero side leaves PILES at 0, and the item is still added to the list.
            case11.PILES = (case11.SIDE1 > 0 && case11.SIDE2 > 0) ? 3 : 0;
            if (case11.ISDUABLE)
            {
                // Remainders are taken against the bare DIM1B and DIM2B, not the oversized
                // lengths.
                case11.SIDE1R = DIM1B % case11.SIDE1;
                case11.SIDE2R = DIM2B % case11.SIDE2;
                // Three units of DIM1V × DIM2V over SIDE1BSNET × SIDE2BSNET, as a percentage to
                // two decimals.
                case11.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case11.SIDE1BSNET * case11.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case11);
            // true selects the drawer's first orientation: two rectangles stacked on the left and
            // one beside them.
            if (case11.ISDUABLE) case11.DispositionLines.AddRange(OddCasesDrawer(case11, 3, true));

            //Senza sbordi orientamento 2 - 3 Pile
            var case12 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Nessuno sbordo / Orientamento 2 / 3 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM1V : 0,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case12.PILES = (case12.SIDE1 > 0 && case12.SIDE2 > 0) ? 3 : 0;
            if (case12.ISDUABLE)
            {
                // Continuing that example: SIDE1R = 1200 % 700 = 500 and SIDE2R = 1000 % 800 =
                // 200.
                case12.SIDE1R = DIM1B % case12.SIDE1;
                case12.SIDE2R = DIM2B % case12.SIDE2;
                case12.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case12.SIDE1BSNET * case12.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case12);
            // false selects the other orientation: a row of two rectangles on top and one below.
            if (case12.ISDUABLE) case12.DispositionLines.AddRange(OddCasesDrawer(case12, 3, false));

            //Primo sbordo orientamento 1 - 3 Pile
            var case21 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Primo sbordo / Orientamento 1 / 3 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1S = SBO1,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case21.PILES = (case21.SIDE1 > 0 && case21.SIDE2 > 0) ? 3 : 0;
            if (case21.ISDUABLE)
            {
                case21.SIDE1R = DIM1B % case21.SIDE1;
                case21.SIDE2R = DIM2B % case21.SIDE2;
                case21.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case21.SIDE1BSNET * case21.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case21);
            if (case21.ISDUABLE) case21.DispositionLines.AddRange(OddCasesDrawer(case21, 3, true));

            //Primo sbordo orientamento 2 - 3 Pile
            var case22 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Primo sbordo / Orientamento 2 / 3 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > DIM2V && DIM2B > (DIM1V + DIM1V)) ? DIM1V + DIM1V : 0,
                SIDE1S = SBO1,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case22.PILES = (case22.SIDE1 > 0 && case22.SIDE2 > 0) ? 3 : 0;
            if (case22.ISDUABLE)
            {
                case22.SIDE1R = DIM1B % case22.SIDE1;
                case22.SIDE2R = DIM2B % case22.SIDE2;
                case22.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case22.SIDE1BSNET * case22.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case22);
            if (case22.ISDUABLE) case22.DispositionLines.AddRange(OddCasesDrawer(case22, 3, false));

            //Secondo sbordo orientamento 1 - 3 Pile
            var case31 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Secondo sbordo / Orientamento 1 / 3 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM1V) && DIM1B > DIM2V && DIM2B + SBO2 > (DIM1V + DIM2V)) ? DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM1V) && DIM1B > DIM2V && DIM2B + SBO2 > (DIM1V + DIM2V)) ? DIM1V + DIM2V : 0,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case31.PILES = (case31.SIDE1 > 0 && case31.SIDE2 > 0) ? 3 : 0;
            if (case31.ISDUABLE)
            {
                case31.SIDE1R = DIM1B % case31.SIDE1;
                case31.SIDE2R = DIM2B % case31.SIDE2;
                case31.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case31.SIDE1BSNET * case31.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case31);
            if (case31.ISDUABLE) case31.DispositionLines.AddRange(OddCasesDrawer(case31, 3, true));

            //Secondo sbordo orientamento 2 - 3 Pile
            var case32 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Secondo sbordo / Orientamento 2 / 3 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > DIM2V && DIM2B + SBO2 > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > DIM2V && DIM2B + SBO2 > (DIM1V + DIM1V)) ? DIM1V + DIM1V : 0,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case32.PILES = (case32.SIDE1 > 0 && case32.SIDE2 > 0) ? 3 : 0;
            if (case32.ISDUABLE)
            {
                case32.SIDE1R = DIM1B % case32.SIDE1;
                case32.SIDE2R = DIM2B % case32.SIDE2;
                case32.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case32.SIDE1BSNET * case32.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case32);
            if (case32.ISDUABLE) case32.DispositionLines.AddRange(OddCasesDrawer(case32, 3, false));

            //Doppio sbordo orientamento 1 - 3 Pile
            var case41 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Doppio sbordo / Orientamento 1 / 3 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > DIM2V && DIM2B + SBO2 > (DIM1V + DIM1V)) ? DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > DIM2V && DIM2B + SBO2 > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1S = SBO1,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case41.PILES = (case41.SIDE1 > 0 && case41.SIDE2 > 0) ? 3 : 0;
            if (case41.ISDUABLE)
            {
                case41.SIDE1R = DIM1B % case41.SIDE1;
                case41.SIDE2R = DIM2B % case41.SIDE2;
                case41.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case41.SIDE1BSNET * case41.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case41);
            if (case41.ISDUABLE) case41.DispositionLines.AddRange(OddCasesDrawer(case41, 3, true));

            //Doppio sbordo orientamento 2 - 3 Pile
            var case42 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Doppio sbordo / Orientamento 2 / 3 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B > DIM2V && DIM2B + SBO2 > (DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B > DIM2V && DIM2B + SBO2 > (DIM1V + DIM1V)) ? DIM1V + DIM1V : 0,
                SIDE1S = SBO1,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case42.PILES = (case42.SIDE1 > 0 && case42.SIDE2 > 0) ? 3 : 0;
            if (case42.ISDUABLE)
            {
                case42.SIDE1R = DIM1B % case42.SIDE1;
                case42.SIDE2R = DIM2B % case42.SIDE2;
                case42.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 3 / (case42.SIDE1BSNET * case42.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case42);
            if (case42.ISDUABLE) case42.DispositionLines.AddRange(OddCasesDrawer(case42, 3, false));
        }

        /// <summary>
        /// Five-unit layouts. The sides are DIM1V + DIM2V and 3 × DIM1V, assigned to SIDE1 and
        /// SIDE2 in either order by orientation. PILES is 5 when both are positive, and the drawer
        /// receives 5, drawing three plus two rectangles.
        /// </summary>
        public void Odd5PilesCases()
        {
            //Senza sbordi orientamento 1 - 5 Pile
            var case11 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Nessuno sbordo / Orientamento 1 / 5 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            // With DIM1V 300, DIM2V 250 and pallet 1200×1000: 1200 > 550, 1200 > 500 and 1000 >
            // 900, so the sides are 550 and 900 and PILES is 5.
            case11.PILES = (case11.SIDE1 > 0 && case11.SIDE2 > 0) ? 5 : 0;
            if (case11.ISDUABLE)
            {
                case11.SIDE1R = DIM1B % case11.SIDE1;
                case11.SIDE2R = DIM2B % case11.SIDE2;
                // Five units: 300 × 250 × 5 = 375000 over SIDE1BSNET × SIDE2BSNET, × 100.
                case11.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case11.SIDE1BSNET * case11.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case11);
            if (case11.ISDUABLE) case11.DispositionLines.AddRange(OddCasesDrawer(case11, 5, true));

            //Senza sbordi orientamento 2 - 5 Pile
            var case12 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Nessuno sbordo / Orientamento 2 / 5 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case12.PILES = (case12.SIDE1 > 0 && case12.SIDE2 > 0) ? 5 : 0;
            if (case12.ISDUABLE)
            {
                case12.SIDE1R = DIM1B % case12.SIDE1;
                case12.SIDE2R = DIM2B % case12.SIDE2;
                case12.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case12.SIDE1BSNET * case12.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case12);
            if (case12.ISDUABLE) case12.DispositionLines.AddRange(OddCasesDrawer(case12, 5, false));

            //Primo sbordo orientamento 1 - 5 Pile
            var case21 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Primo sbordo / Orientamento 1 / 5 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE1S = SBO1,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case21.PILES = (case21.SIDE1 > 0 && case21.SIDE2 > 0) ? 5 : 0;
            if (case21.ISDUABLE)
            {
                case21.SIDE1R = DIM1B % case21.SIDE1;
                case21.SIDE2R = DIM2B % case21.SIDE2;
                case21.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case21.SIDE1BSNET * case21.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case21);
            if (case21.ISDUABLE) case21.DispositionLines.AddRange(OddCasesDrawer(case21, 5, true));

            //Primo sbordo orientamento 2 - 5 Pile
            var case22 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Primo sbordo / Orientamento 2 / 5 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1S = SBO1,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case22.PILES = (case22.SIDE1 > 0 && case22.SIDE2 > 0) ? 5 : 0;
            if (case22.ISDUABLE)
            {
                case22.SIDE1R = DIM1B % case22.SIDE1;
                case22.SIDE2R = DIM2B % case22.SIDE2;
                case22.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case22.SIDE1BSNET * case22.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case22);
            if (case22.ISDUABLE) case22.DispositionLines.AddRange(OddCasesDrawer(case22, 5, false));

            //Secondo sbordo orientamento 1 - 5 Pile
            var case31 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Secondo sbordo / Orientamento 1 / 5 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case31.PILES = (case31.SIDE1 > 0 && case31.SIDE2 > 0) ? 5 : 0;
            if (case31.ISDUABLE)
            {
                case31.SIDE1R = DIM1B % case31.SIDE1;
                case31.SIDE2R = DIM2B % case31.SIDE2;
                case31.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case31.SIDE1BSNET * case31.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case31);
            if (case31.ISDUABLE) case31.DispositionLines.AddRange(OddCasesDrawer(case31, 5, true));

            //Secondo sbordo orientamento 2 - 5 Pile
            var case32 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Secondo sbordo / Orientamento 2 / 5 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case32.PILES = (case32.SIDE1 > 0 && case32.SIDE2 > 0) ? 5 : 0;
            if (case32.ISDUABLE)
            {
                case32.SIDE1R = DIM1B % case32.SIDE1;
                case32.SIDE2R = DIM2B % case32.SIDE2;
                case32.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case32.SIDE1BSNET * case32.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case32);
            if (case32.ISDUABLE) case32.DispositionLines.AddRange(OddCasesDrawer(case32, 5, false));

            //Doppio sbordo orientamento 1 - 5 Pile
            var case41 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Doppio sbordo / Orientamento 1 / 5 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE1S = SBO1,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case41.PILES = (case41.SIDE1 > 0 && case41.SIDE2 > 0) ? 5 : 0;
            if (case41.ISDUABLE)
            {
                case41.SIDE1R = DIM1B % case41.SIDE1;
                case41.SIDE2R = DIM2B % case41.SIDE2;
                case41.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case41.SIDE1BSNET * case41.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case41);
            if (case41.ISDUABLE) case41.DispositionLines.AddRange(OddCasesDrawer(case41, 5, true));

            //Doppio sbordo orientamento 2 - 5 Pile
            var case42 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Doppio sbordo / Orientamento 2 / 5 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1S = SBO1,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case42.PILES = (case42.SIDE1 > 0 && case42.SIDE2 > 0) ? 5 : 0;
            if (case42.ISDUABLE)
            {
                case42.SIDE1R = DIM1B % case42.SIDE1;
                case42.SIDE2R = DIM2B % case42.SIDE2;
                case42.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 5 / (case42.SIDE1BSNET * case42.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case42);
            if (case42.ISDUABLE) case42.DispositionLines.AddRange(OddCasesDrawer(case42, 5, false));
        }

        /// <summary>
        /// Seven-unit layouts. The sides are DIM1V + DIM2V and 4 × DIM1V, and the tests also need
        /// DIM1B &gt; 3 × DIM2V. PILES is 7 when both sides are positive, and the drawer gets four
        /// plus three rectangles.
        /// </summary>
        public void Odd7PilesCases()
        {
            //Senza sbordi orientamento 1 - 7 Pile
            var case11 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Nessuno sbordo / Orientamento 1 / 7 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            // With DIM1V 200, DIM2V 150 and pallet 1200×1000: 1200 > 350, 1200 > 450 and 1000 >
            // 800, so the sides are 350 and 800 and PILES is 7.
            case11.PILES = (case11.SIDE1 > 0 && case11.SIDE2 > 0) ? 7 : 0;
            if (case11.ISDUABLE)
            {
                case11.SIDE1R = DIM1B % case11.SIDE1;
                case11.SIDE2R = DIM2B % case11.SIDE2;
                // Seven units: 200 × 150 × 7 = 210000 over SIDE1BSNET × SIDE2BSNET, × 100.
                case11.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case11.SIDE1BSNET * case11.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case11);
            if (case11.ISDUABLE) case11.DispositionLines.AddRange(OddCasesDrawer(case11, 7, true));

            //Senza sbordi orientamento 2 - 7 Pile
            var case12 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Nessuno sbordo / Orientamento 2 / 7 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case12.PILES = (case12.SIDE1 > 0 && case12.SIDE2 > 0) ? 7 : 0;
            if (case12.ISDUABLE)
            {
                case12.SIDE1R = DIM1B % case12.SIDE1;
                case12.SIDE2R = DIM2B % case12.SIDE2;
                case12.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case12.SIDE1BSNET * case12.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case12);
            if (case12.ISDUABLE) case12.DispositionLines.AddRange(OddCasesDrawer(case12, 7, false));

            //Primo sbordo orientamento 1 - 7 Pile
            var case21 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Primo sbordo / Orientamento 1 / 7 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE1S = SBO1,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case21.PILES = (case21.SIDE1 > 0 && case21.SIDE2 > 0) ? 7 : 0;
            if (case21.ISDUABLE)
            {
                case21.SIDE1R = DIM1B % case21.SIDE1;
                case21.SIDE2R = DIM2B % case21.SIDE2;
                case21.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case21.SIDE1BSNET * case21.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case21);
            if (case21.ISDUABLE) case21.DispositionLines.AddRange(OddCasesDrawer(case21, 7, true));

            //Primo sbordo orientamento 2 - 7 Pile
            var case22 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Primo sbordo / Orientamento 2 / 7 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1S = SBO1,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case22.PILES = (case22.SIDE1 > 0 && case22.SIDE2 > 0) ? 7 : 0;
            if (case22.ISDUABLE)
            {
                case22.SIDE1R = DIM1B % case22.SIDE1;
                case22.SIDE2R = DIM2B % case22.SIDE2;
                case22.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case22.SIDE1BSNET * case22.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case22);
            if (case22.ISDUABLE) case22.DispositionLines.AddRange(OddCasesDrawer(case22, 7, false));

            //Secondo sbordo orientamento 1 - 7 Pile
            var case31 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Secondo sbordo / Orientamento 1 / 7 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case31.PILES = (case31.SIDE1 > 0 && case31.SIDE2 > 0) ? 7 : 0;
            if (case31.ISDUABLE)
            {
                case31.SIDE1R = DIM1B % case31.SIDE1;
                case31.SIDE2R = DIM2B % case31.SIDE2;
                case31.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case31.SIDE1BSNET * case31.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case31);
            if (case31.ISDUABLE) case31.DispositionLines.AddRange(OddCasesDrawer(case31, 7, true));

            //Secondo sbordo orientamento 2 - 7 Pile
            var case32 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Secondo sbordo / Orientamento 2 / 7 Pile",
                SIDE1 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B > (DIM1V + DIM2V) && DIM1B > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case32.PILES = (case32.SIDE1 > 0 && case32.SIDE2 > 0) ? 7 : 0;
            if (case32.ISDUABLE)
            {
                case32.SIDE1R = DIM1B % case32.SIDE1;
                case32.SIDE2R = DIM2B % case32.SIDE2;
                case32.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case32.SIDE1BSNET * case32.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case32);
            if (case32.ISDUABLE) case32.DispositionLines.AddRange(OddCasesDrawer(case32, 7, false));

            //Doppio sbordo orientamento 1 - 7 Pile
            var case41 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Doppio sbordo / Orientamento 1 / 7 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE1S = SBO1,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case41.PILES = (case41.SIDE1 > 0 && case41.SIDE2 > 0) ? 7 : 0;
            if (case41.ISDUABLE)
            {
                case41.SIDE1R = DIM1B % case41.SIDE1;
                case41.SIDE2R = DIM2B % case41.SIDE2;
                case41.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case41.SIDE1BSNET * case41.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case41);
            if (case41.ISDUABLE) case41.DispositionLines.AddRange(OddCasesDrawer(case41, 7, true));

            //Doppio sbordo orientamento 2 - 7 Pile
            var case42 = new BomPalletTypeItem(this)
            {
                Name = "Dispari / Doppio sbordo / Orientamento 2 / 7 Pile",
                SIDE1 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM1V + DIM1V + DIM1V : 0,
                SIDE2 = (DIM1B + SBO1 > (DIM1V + DIM2V) && DIM1B + SBO1 > (DIM2V + DIM2V + DIM2V) && DIM2B + SBO2 > (DIM1V + DIM1V + DIM1V + DIM1V)) ? DIM1V + DIM2V : 0,
                SIDE1S = SBO1,
                SIDE2S = SBO2,
                SIDE1B = DIM1B,
                SIDE2B = DIM2B,
                SIDE1V = DIM1V,
                SIDE2V = DIM2V,
                Scale = SCALE
            };
            case42.PILES = (case42.SIDE1 > 0 && case42.SIDE2 > 0) ? 7 : 0;
            if (case42.ISDUABLE)
            {
                case42.SIDE1R = DIM1B % case42.SIDE1;
                case42.SIDE2R = DIM2B % case42.SIDE2;
                case42.COVERAGE = Math.Round(((decimal)DIM1V * DIM2V) * 7 / (case42.SIDE1BSNET * case42.SIDE2BSNET) * 100, 2);
            }
            BomPalletTypeItems.Add(case42);
            if (case42.ISDUABLE) case42.DispositionLines.AddRange(OddCasesDrawer(case42, 7, false));
        }
        #endregion

        #region Mosaic cases piles logic
        /// <summary>
        /// Returns the same instance it was given, after changing it. If SIDE1P × SIDE2P is
        /// positive, PILES becomes correctPiles no matter how many blocks fit. Otherwise PILES and
        /// both P counts are zeroed, which sets the COVERAGE and drawing for that item to their
        /// empty path.
        /// </summary>
        public BomPalletTypeItem MosaicCasesPiles(BomPalletTypeItem mosaicCase, int correctPiles)
        {
            if ((mosaicCase.SIDE1P * mosaicCase.SIDE2P) > 0)
            {
                mosaicCase.PILES = correctPiles;
            }
            else
            {
                mosaicCase.PILES = 0;
                mosaicCase.SIDE1P = 0;
                mosaicCase.SIDE2P = 0;
            }

            return mosaicCase;
        }
        #endregion

        #region Drawer
        #region Standard cases drawer
        /// <summary>
        /// Draws a grid. It has SIDE2P + 1 vertical lines, spaced by PartialVisualSIDE2 and
        /// spanning VisualSIDE1, and SIDE1P + 1 horizontal lines, spaced by PartialVisualSIDE1 and
        /// spanning VisualSIDE2. X runs along side 2 and Y along side 1.
        /// </summary>
        public ObservableCollection<Line> StandardCasesDrawer(BomPalletTypeItem bomPalletTypeItem)
        {
            var retVal = new ObservableCollection<Line>();

            // A layout with no piles gets an empty list. SIDE1P 3 and SIDE2P 2 give 3 + 4 = 7
            // lines.
            if (bomPalletTypeItem.PILES > 0)
            {
                // The loop is inclusive (<=) so both outer edges are drawn as well as the inner
                // dividers.
                for (int s2 = 0; s2 <= bomPalletTypeItem.SIDE2P; s2++)
                {
                    var line = new Line()
                    {
                        X1 = bomPalletTypeItem.PartialVisualSIDE2 * s2,
                        X2 = bomPalletTypeItem.PartialVisualSIDE2 * s2,
                        Y1 = 0,
                        Y2 = bomPalletTypeItem.VisualSIDE1,
                        Stroke = "Black"
                    };
                    retVal.Add(line);
                }
                for (int s1 = 0; s1 <= bomPalletTypeItem.SIDE1P; s1++)
                {
                    var line = new Line()
                    {
                        X1 = 0,
                        X2 = bomPalletTypeItem.VisualSIDE2,
                        Y1 = bomPalletTypeItem.PartialVisualSIDE1 * s1,
                        Y2 = bomPalletTypeItem.PartialVisualSIDE1 * s1,
                        Stroke = "Black"
                    };
                    retVal.Add(line);
                }
            }

            return retVal;
        }
        #endregion

        #region Mosaic cases drawer
        /// <summary>
        /// Draws four groups of rectangles around a central square, each rectangle as four lines.
        /// piles = PILES / 4 is 1 for the 4-pile case and 2 for the 8-pile case, giving 16 or 32
        /// lines. maxSide and minSide are the longer and shorter scaled unit sides.
        /// </summary>
        public ObservableCollection<Line> MosaicCasesDrawer(BomPalletTypeItem bomPalletTypeItem)
        {
            var retVal = new ObservableCollection<Line>();

            // Integer division: PILES 0 gives 0 and every loop is skipped. Only items reporting
            // ISDUABLE are passed in.
            var piles = bomPalletTypeItem.PILES / 4;
            var maxSide = (bomPalletTypeItem.VisualSIDE1V > bomPalletTypeItem.VisualSIDE2V ? bomPalletTypeItem.VisualSIDE1V : bomPalletTypeItem.VisualSIDE2V);
            var minSide = (bomPalletTypeItem.VisualSIDE1V < bomPalletTypeItem.VisualSIDE2V ? bomPalletTypeItem.VisualSIDE1V : bomPalletTypeItem.VisualSIDE2V);

            // First group: piles rectangles maxSide wide and minSide tall, stacked down from the
            // origin. With maxSide 4, minSide 3 and piles 1: (0,0)–(4,3).
            for (int i = 0; i < piles; i++)
            {
                var y1 = new Line()
                {
                    X1 = 0,
                    X2 = maxSide,
                    Y1 = minSide * i,
                    Y2 = minSide * i,
                    Stroke = "Black"
                };
                var y2 = new Line()
                {
                    X1 = 0,
                    X2 = maxSide,
                    Y1 = minSide * (i + 1),
                    Y2 = minSide * (i + 1),
                    Stroke = "Black"
                };
                var y3 = new Line()
                {
                    X1 = 0,
                    X2 = 0,
                    Y1 = minSide * i,
                    Y2 = minSide * (i + 1),
                    Stroke = "Black"
                };
                var y4 = new Line()
                {
                    X1 = maxSide,
                    X2 = maxSide,
                    Y1 = minSide * i,
                    Y2 = minSide * (i + 1),
                    Stroke = "Black"
                };

                retVal.Add(y1);
                retVal.Add(y2);
                retVal.Add(y3);
                retVal.Add(y4);
            }
            // Second group: upright rectangles minSide wide and maxSide tall, placed right of the
            // first group from x = maxSide. In the example: (4,0)–(7,4).
            for (int j = 0; j < piles; j++)
            {
                var x1 = new Line()
                {
                    X1 = maxSide + (minSide * j),
                    X2 = maxSide + (minSide * (j + 1)),
                    Y1 = 0,
                    Y2 = 0,
                    Stroke = "Black"
                };
                var x2 = new Line()
                {
                    X1 = maxSide + (minSide * j),
                    X2 = maxSide + (minSide * (j + 1)),
                    Y1 = maxSide,
                    Y2 = maxSide,
                    Stroke = "Black"
                };
                var x3 = new Line()
                {
                    X1 = maxSide + (minSide * j),
                    X2 = maxSide + (minSide * j),
                    Y1 = 0,
                    Y2 = maxSide,
                    Stroke = "Black"
                };
                var x4 = new Line()
                {
                    X1 = maxSide + (minSide * (j + 1)),
                    X2 = maxSide + (minSide * (j + 1)),
                    Y1 = 0,
                    Y2 = maxSide,
                    Stroke = "Black"
                };

                retVal.Add(x1);
                retVal.Add(x2);
                retVal.Add(x3);
                retVal.Add(x4);
            }
            // Third group: lying rectangles starting at x = minSide × piles, stacked from y =
            // maxSide. In the example: (3,4)–(7,7).
            for (int j = 0; j < piles; j++)
            {
                var x1 = new Line()
                {
                    X1 = (minSide * piles),
                    X2 = maxSide + (minSide * piles),
                    Y1 = (maxSide + (minSide * j)),
                    Y2 = (maxSide + (minSide * j)),
                    Stroke = "Black"
                };
                var x2 = new Line()
                {
                    X1 = (minSide * piles),
                    X2 = maxSide + (minSide * piles),
                    Y1 = (maxSide + (minSide * (j + 1))),
                    Y2 = (maxSide + (minSide * (j + 1))),
                    Stroke = "Black"
                };
                var x3 = new Line()
                {
                    X1 = (minSide * piles),
                    X2 = (minSide * piles),
                    Y1 = (maxSide + (minSide * j)),
                    Y2 = (maxSide + (minSide * (j + 1))),
                    Stroke = "Black"
                };
                var x4 = new Line()
                {
                    X1 = maxSide + (minSide * piles),
                    X2 = maxSide + (minSide * piles),
                    Y1 = (maxSide + (minSide * j)),
                    Y2 = (maxSide + (minSide * (j + 1))),
                    Stroke = "Black"
                };

                retVal.Add(x1);
                retVal.Add(x2);
                retVal.Add(x3);
                retVal.Add(x4);
            }
            // Fourth group: upright rectangles from x = 0 and y = minSide × piles. In the example:
            // (0,3)–(3,7), closing the ring around the 1×1 centre.
            for (int j = 0; j < piles; j++)
            {
                var x1 = new Line()
                {
                    X1 = minSide * j,
                    X2 = minSide * (j + 1),
                    Y1 = (minSide * piles),
                    Y2 = (minSide * piles),
                    Stroke = "Black"
                };
                var x2 = new Line()
                {
                    X1 = minSide * j,
                    X2 = minSide * (j + 1),
                    Y1 = maxSide + (minSide * piles),
                    Y2 = maxSide + (minSide * piles),
                    Stroke = "Black"
                };
                var x3 = new Line()
                {
                    X1 = minSide * j,
                    X2 = minSide * j,
                    Y1 = (minSide * piles),
                    Y2 = maxSide + (minSide * piles),
                    Stroke = "Black"
                };
                var x4 = new Line()
                {
                    X1 = minSide * (j + 1),
                    X2 = minSide * (j + 1),
                    Y1 = (minSide * piles),
                    Y2 = maxSide + (minSide * piles),
                    Stroke = "Black"
                };

                retVal.Add(x1);
                retVal.Add(x2);
                retVal.Add(x3);
                retVal.Add(x4);
            }

            return retVal;
        }
        #endregion

        #region Odd cases drawer
        /// <summary>
        /// Draws i = (piles + 1) / 2 rectangles in one run and j = piles / 2 in another, four lines
        /// each, so 3 piles give 2 + 1 and 12 lines. isDefaultOrientation picks whether the runs
        /// sit side by side in columns or stacked in rows.
        /// </summary>
        public ObservableCollection<Line> OddCasesDrawer(BomPalletTypeItem bomPalletTypeItem, int piles, bool isDefaultOrientation)
        {
            var retVal = new ObservableCollection<Line>();

            // Integer halves: 3 gives i 2, j 1; 5 gives 3 and 2; 7 gives 4 and 3.
            var i = (piles + 1) / 2;
            var j = piles / 2;

            if (isDefaultOrientation)
            {
                // Default orientation, left column: i rectangles VisualSIDE2V wide and
                // VisualSIDE1V tall, stacked from y = 0.
                for (int a = 0; a < i; a++)
                {
                    var y1 = new Line()
                    {
                        X1 = 0,
                        X2 = bomPalletTypeItem.VisualSIDE2V,
                        Y1 = bomPalletTypeItem.VisualSIDE1V * a,
                        Y2 = bomPalletTypeItem.VisualSIDE1V * a,
                        Stroke = "Black"
                    };
                    var y2 = new Line()
                    {
                        X1 = 0,
                        X2 = bomPalletTypeItem.VisualSIDE2V,
                        Y1 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Y2 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Stroke = "Black"
                    };
                    var y3 = new Line()
                    {
                        X1 = 0,
                        X2 = 0,
                        Y1 = bomPalletTypeItem.VisualSIDE1V * a,
                        Y2 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Stroke = "Black"
                    };
                    var y4 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V,
                        X2 = bomPalletTypeItem.VisualSIDE2V,
                        Y1 = bomPalletTypeItem.VisualSIDE1V * a,
                        Y2 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Stroke = "Black"
                    };

                    retVal.Add(y1);
                    retVal.Add(y2);
                    retVal.Add(y3);
                    retVal.Add(y4);
                }
                // Default orientation, right column from x = VisualSIDE2V: j rectangles
                // VisualSIDE1V wide, stepped down by VisualSIDE2V.
                for (int b = 0; b < j; b++)
                {
                    var x1 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V,
                        X2 = bomPalletTypeItem.VisualSIDE2V + bomPalletTypeItem.VisualSIDE1V,
                        Y1 = bomPalletTypeItem.VisualSIDE2V * b,
                        Y2 = bomPalletTypeItem.VisualSIDE2V * b,
                        Stroke = "Black"
                    };
                    var x2 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V,
                        X2 = bomPalletTypeItem.VisualSIDE2V + bomPalletTypeItem.VisualSIDE1V,
                        Y1 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Y2 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Stroke = "Black"
                    };
                    var x3 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V,
                        X2 = bomPalletTypeItem.VisualSIDE2V,
                        Y1 = bomPalletTypeItem.VisualSIDE2V * b,
                        Y2 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Stroke = "Black"
                    };
                    var x4 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V + bomPalletTypeItem.VisualSIDE1V,
                        X2 = bomPalletTypeItem.VisualSIDE2V + bomPalletTypeItem.VisualSIDE1V,
                        Y1 = bomPalletTypeItem.VisualSIDE2V * b,
                        Y2 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Stroke = "Black"
                    };

                    retVal.Add(x1);
                    retVal.Add(x2);
                    retVal.Add(x3);
                    retVal.Add(x4);
                }
            }
            else
            {
                // Other orientation, top row: i rectangles VisualSIDE1V wide and VisualSIDE2V
                // tall, placed left to right from x = 0.
                for (int a = 0; a < i; a++)
                {
                    var y1 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE1V * a,
                        X2 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Y1 = 0,
                        Y2 = 0,
                        Stroke = "Black"
                    };
                    var y2 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE1V * a,
                        X2 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Y1 = bomPalletTypeItem.VisualSIDE2V,
                        Y2 = bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };
                    var y3 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE1V * a,
                        X2 = bomPalletTypeItem.VisualSIDE1V * a,
                        Y1 = 0,
                        Y2 = bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };
                    var y4 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        X2 = bomPalletTypeItem.VisualSIDE1V * (a + 1),
                        Y1 = 0,
                        Y2 = bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };

                    retVal.Add(y1);
                    retVal.Add(y2);
                    retVal.Add(y3);
                    retVal.Add(y4);
                }
                // Other orientation, second row starting at y = VisualSIDE2V: j rectangles
                // VisualSIDE2V wide and VisualSIDE1V tall.
                for (int b = 0; b < j; b++)
                {
                    var x1 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V * b,
                        X2 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Y1 = bomPalletTypeItem.VisualSIDE2V,
                        Y2 = bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };
                    var x2 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V * b,
                        X2 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Y1 = bomPalletTypeItem.VisualSIDE1V + bomPalletTypeItem.VisualSIDE2V,
                        Y2 = bomPalletTypeItem.VisualSIDE1V + bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };
                    var x3 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V * b,
                        X2 = bomPalletTypeItem.VisualSIDE2V * b,
                        Y1 = bomPalletTypeItem.VisualSIDE2V,
                        Y2 = bomPalletTypeItem.VisualSIDE1V + bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };
                    var x4 = new Line()
                    {
                        X1 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        X2 = bomPalletTypeItem.VisualSIDE2V * (b + 1),
                        Y1 = bomPalletTypeItem.VisualSIDE2V,
                        Y2 = bomPalletTypeItem.VisualSIDE1V + bomPalletTypeItem.VisualSIDE2V,
                        Stroke = "Black"
                    };

                    retVal.Add(x1);
                    retVal.Add(x2);
                    retVal.Add(x3);
                    retVal.Add(x4);
                }
            }

            return retVal;
        }
        
        #endregion
        #endregion
        #endregion
    }
}
