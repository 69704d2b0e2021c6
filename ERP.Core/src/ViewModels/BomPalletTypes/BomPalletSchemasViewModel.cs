/*
 * Backs a dialog that picks a pallet stacking schema for a BOM routing and works out bundles,
 * layers and overall height against the pallet type's and the customer's height limits. The
 * constructor loads the customer and pallet type, copies their dimensions into the DIM and SBO
 * properties, builds the scored schema list on first use and, when the routing already names a
 * schema, preselects it and restores the saved counts directly into backing fields.
 * QuantityForBundle, LayersPerPallet and Height have coupled setters: changing one recomputes the
 * others and may trim them to fit MaxHeight plus the compression tolerance, both of which double
 * when the selected schema has Overlap. Selection runs through PalletSchemaCollectionItem
 * callbacks so that only one item stays selected, and Save writes the chosen values back onto the
 * BomRouting.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using MindFusion.Diagramming;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.BomPalletTypes
{
    /// <summary>
    /// The setters below call each other, so one assignment can cascade through QuantityForBundle,
    /// LayersPerPallet and Height before their notifications are raised.
    /// </summary>
    public class BomPalletSchemasViewModel : BaseViewModel
    {
        #region Properties

        BomRouting _bomRouting;
        public BomRouting BomRouting
        {
            get
            {
                return _bomRouting;
            }
            set
            {
                _bomRouting = value;
                NotifyPropertyChanged("BomRouting");
            }
        }

        PalletType _palletType;
        public PalletType PalletType
        {
            get
            {
                return _palletType;
            }
            set
            {
                _palletType = value;
                NotifyPropertyChanged("PalletType");
            }
        }

        /// <summary>
        /// Volumetric dimensions from the caller; DIM1V and DIM2V go only to schema initialization,
        /// while DIM3V drives every height calculation.
        /// </summary>
        public int DIM1V { get; set; }

        public int DIM2V { get; set; }
        
        /// <summary>
        /// Multiplied by layers and bundle quantity to give the net stack height above the pallet;
        /// the reverse calculations divide by it, so a zero value makes those decimal divisions
        /// throw DivideByZeroException.
        /// </summary>
        public decimal DIM3V { get; set; }

        /// <summary>
        /// The tolerance as passed in; the height checks use CurrentCompressionTolerance, which
        /// doubles it for Overlap schemas, while Save subtracts this value as it stands.
        /// </summary>
        public int CompressionTolerance { get; set; }

        /// <summary>
        /// Pallet width, pallet length and the customer's pallet max height, passed on to schema
        /// initialization; DIM3B stays null when the customer has no limit.
        /// </summary>
        public int DIM1B { get; set; }

        public int DIM2B { get; set; }

        public int? DIM3B { get; set; }

        /// <summary>
        /// Oversize allowances chosen in the constructor: the customer's value when it is the
        /// stricter one, otherwise the pallet type's.
        /// </summary>
        public int SBO1 { get; set; }

        public int SBO2 { get; set; }

        int _quantityForBundle;
        public int QuantityForBundle
        {
            get
            {
                return _quantityForBundle;
            }
            set
            {
                // Negative input is turned positive, so decrementing from 0 would give 1; the
                // decrease command's CanExecute stops the button from doing that.
                _quantityForBundle = Math.Abs(value);

                if (_quantityForBundle != 0)
                {
                    if (LayersPerPallet != 0)
                    {
                        // With both counts known, the gross height is recomputed through the
                        // Height setter; for example DIM3V 2.5, 10 layers, 4 per bundle and a 150
                        // pallet give (int)(2.5*10*4+150) = 250.
                        Height = (int)((DIM3V * LayersPerPallet * QuantityForBundle) + _palletHeight);

                        // Si altezza impostata e superata con i parametri generali DALTEDOR
                        if (IsMaxHeightSet && _height > (MaxHeight + CurrentCompressionTolerance))
                        {
                            // Above the hard limit, layers are cut to what fits: MaxHeight 1000,
                            // tolerance 20, pallet 150, DIM3V 10 and 10 per bundle give
                            // (1020-150)/100 = 8.7, truncated to 8. Assigning LayersPerPallet runs
                            // its setter, which recomputes Height for the new count.
                            LayersPerPallet = (int)((decimal)(MaxHeight + CurrentCompressionTolerance - _palletHeight) / (DIM3V * QuantityForBundle));
                        }

                        // Se altezza DALTEDOR impostata e superata con i parametri generali del fustprinoriae
                        if (IsMaxHeightSet && Height > MaxHeight)
                        {
                            // Between MaxHeight and MaxHeight plus tolerance, the stack is
                            // accepted but stored compressed by the tolerance, so 1010 becomes
                            // 990; the field is written directly so the Height setter does not
                            // derive counts again, which is why the notifications are raised here.
                            _height = (Height - CurrentCompressionTolerance);

                            NotifyPropertyChanged("Height");
                            NotifyPropertyChanged("GrossHeight");
                        }
                    }

                    // Se la gliglia sulla destra  è vuota
                    if (LayersPerPallet == 0 && _netHeight != 0)
                    {
                        // Layers are derived from a height already entered: a net 250 with DIM3V
                        // 2.5 and 4 per bundle gives 250/10 = 25 layers.
                        LayersPerPallet = (int)((decimal)_netHeight / (DIM3V * QuantityForBundle));
                    }

                    // Se è impostata l'altezza massima e la griglilia sulla destra è vuota
                    if (IsMaxHeightSet && LayersPerPallet == 0 && _netHeight == 0)
                    {
                        // With no height and no layers, the stack is filled up to MaxHeight plus
                        // tolerance, truncated to whole layers.
                        LayersPerPallet = (int)((decimal)(MaxHeight + CurrentCompressionTolerance - _palletHeight) / (DIM3V * QuantityForBundle));
                    }
                }

                // Raised even for zero so that bound counters and QuantityPerPallet refresh; the
                // command refreshes update Save and the decrease button.
                NotifyPropertyChanged("QuantityForBundle");
                NotifyPropertyChanged("QuantityPerPallet");
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
                DecreaseQuantityForBundleCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Pallet base height, or 0 when the pallet type has none.
        /// </summary>
        private int _palletHeight
        {
            get
            {
                return PalletType.PalletHeight.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Stack height above the pallet base; the setters read 0 as "no height entered yet",
        /// because Height is never stored below the base.
        /// </summary>
        private int _netHeight
        {
            get
            {
                return Height - _palletHeight;
            }
        }

        public int PalletMaxHeight
        {
            get
            {
                // The pallet type's limit, doubled while the selected schema has Overlap set; 0
                // when the pallet type has no limit.
                return PalletType.MaxHeight.GetValueOrDefault() * (SelectedItem == null ? 1 : (SelectedItem.Model.Entity.Overlap ? 2 : 1));
            }
        }

        /// <summary>
        /// Altezza massima consentita (Priorità: Client > PalletType > Compression tolerance
        /// </summary>
        public int MaxHeight
        {
            // Raises IsMaxHeightFromCustomer on every read so its binding follows the current
            // selection. The customer limit is used only when it is lower than PalletMaxHeight,
            // and it is never doubled for Overlap.
            get
            {
                NotifyPropertyChanged("IsMaxHeightFromCustomer");
                if (!IsMaxHeightFromCustomer)
                {
                    return PalletMaxHeight;
                }
                return Customer.PalletMaxHeight.GetValueOrDefault();
            }
        }


        public int CurrentCompressionTolerance
        {
            get
            {
                // Doubled for Overlap schemas just like PalletMaxHeight, so the limit and its
                // tolerance scale together.
                return CompressionTolerance * (SelectedItem == null ? 1 : (SelectedItem.Model.Entity.Overlap ? 2 : 1));
            }
        }

        public bool IsMaxHeightSet
        {
            get
            {
                // Checks only the pallet type's limit: a customer limit on its own turns on none
                // of the height checks, and MaxHeight then returns 0.
                return !PalletType.MaxHeight.IsNullOrZero();
            }
        }

        int _layersPerPallet;
        public int LayersPerPallet
        {
            get
            {
                return _layersPerPallet;
            }
            set
            {
                _layersPerPallet = Math.Abs(value);

                if (_layersPerPallet != 0)
                {
                    if (QuantityForBundle == 0 && _netHeight != 0)
                    {
                        // A layer count entered after a height fixes the bundle quantity from the
                        // net height; for example net 250, DIM3V 2.5 and 25 layers give 4.
                        QuantityForBundle = (int)((decimal)_netHeight / (DIM3V * LayersPerPallet));
                    }

                    if (QuantityForBundle != 0)
                    {
                        Height = (int)((DIM3V * LayersPerPallet * QuantityForBundle) + _palletHeight);

                        // Provo a ricalcolare le bande per reintegrare nel pallet oppure provo a ricalcolare gli strati 
                        if (IsMaxHeightSet && _height > (MaxHeight + CurrentCompressionTolerance))
                        {
                            // Above the hard limit, the bundle quantity is cut back here instead
                            // of the layers, truncated to a whole number; assigning it runs the
                            // QuantityForBundle setter and its own recalculation.
                            QuantityForBundle = (int)((decimal)(MaxHeight + CurrentCompressionTolerance - _palletHeight) / (DIM3V * LayersPerPallet));
                        }

                        // Se altezza DALTEDOR impostata e superata con i parametri generali del fustprinoriae
                        if (IsMaxHeightSet && Height > MaxHeight)
                        {
                            // The same compression step as in QuantityForBundle: a height above
                            // MaxHeight but within tolerance is stored reduced by
                            // CurrentCompressionTolerance.
                            _height = Height - CurrentCompressionTolerance;
                            NotifyPropertyChanged("Height");
                            NotifyPropertyChanged("GrossHeight");
                        }
                    }

                    // Se è impostata l'altezza massima e la griglilia sotto è vuota
                    if (IsMaxHeightSet && QuantityForBundle == 0 && _netHeight == 0)
                    {
                        // With no height and no bundle quantity, the quantity is filled up to
                        // MaxHeight plus tolerance for the given layers.
                        QuantityForBundle = (int)((decimal)(MaxHeight + CurrentCompressionTolerance - _palletHeight) / (DIM3V * LayersPerPallet));
                    }
                }

                NotifyPropertyChanged("LayersPerPallet");
                NotifyPropertyChanged("QuantityPerPallet");
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
                DecreaseLayersPerPalletCommand.RaiseCanExecuteChanged();
            }
        }
        
        int _height;
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = Math.Abs(value);

                if (PalletType.PalletHeight != null)
                {
                    // Never lower than the pallet base: a value below PalletHeight, including 0,
                    // is raised to it, so _netHeight cannot go negative.
                    if (_height < PalletType.PalletHeight)
                    {
                        _height = PalletType.PalletHeight.GetValueOrDefault();
                    }
                }

                if (_netHeight != 0)
                {
                    // Only a missing count is derived; when both counts are already set, a new
                    // height leaves them unchanged.
                    if (QuantityForBundle == 0 && LayersPerPallet != 0)
                    {
                        QuantityForBundle = (int)((decimal)_netHeight / (DIM3V * LayersPerPallet));
                    }

                    // Se il numero di bande è stato impostato manualmente, deve essere ricalcolato il numero di strati
                    if (QuantityForBundle != 0 && LayersPerPallet == 0)
                    {
                        LayersPerPallet = (int)((decimal)_netHeight / (DIM3V * QuantityForBundle));
                    }
                }

                NotifyPropertyChanged("Height");
                NotifyPropertyChanged("GrossHeight");
                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
            }
        }

        public string GrossHeight
        {
            // Shows the uncompressed height only after the stored height was trimmed: with
            // MaxHeight 1000 and tolerance 20, a stored 990 gives 1010, which is not below 1000,
            // so the text is the resource label and 1010; a stored 900 gives 920 and an empty
            // string.
            get
            {
                // Se altezza lorda non impostata o se altezza lorda a 0 (non è stata superata la tolleranza)
                if (((int?)CurrentCompressionTolerance).IsNullOrZero() || MaxHeight == 0 || MaxHeight > (Height + CurrentCompressionTolerance))
                {
                    return string.Empty;
                }

                return " " + App.Resources.GetByKey("Entities.Default.Properties.Gross.Label") + " " + (Height + CurrentCompressionTolerance);
            }
        }

        public int QuantityPerPallet
        {
            get
            {
                // Bundle quantity times layers times the schema's Piles; with no selection the
                // null-conditional makes the product null and ?? turns it into 0, while 4*25*6
                // gives 600.
                return (QuantityForBundle * LayersPerPallet) * SelectedItem?.Model?.Piles ?? 0;
            }
        }

        MindFusion.Diagramming.ObservableCollection<PalletSchemaCollectionItem> _palletSchemas;
        public MindFusion.Diagramming.ObservableCollection<PalletSchemaCollectionItem> PalletSchemas
        {
            get
            {
                // Built once on first read and then cached; the DIM and SBO values are read at
                // that moment, so they must already be set, as the constructor does.
                if (_palletSchemas == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Deleted schemas are excluded in the query; ToList materializes the rows
                        // before PalletSchemaModel wraps them in memory.
                        List<PalletSchemaModel> palletSchemaModels = dbContext.PalletSchemas.Where(x => !x.IsDeleted).ToList().Select(x => new PalletSchemaModel(x)).ToList();

                        bool showUnavailablePalletSchemas = AppSettings.GetValue<bool>("DepositInformations.ShowUnavailablePalletSchemas");
                        // Verifica se schema pallet disponibile
                        foreach (var item in palletSchemaModels.ToList())
                        {
                            // The loop runs over a ToList copy so that Remove can be called inside
                            // it; each model is initialized with the dimensions before IsDuable is
                            // checked, and unusable schemas are dropped unless the app setting
                            // asks to show them.
                            item.InitializeValues(DIM1V, DIM2V, DIM1B, DIM2B, DIM3B, SBO1, SBO2, 180); // Calcolo sovrapposizioni e posizione griglia destra

                            if (!showUnavailablePalletSchemas && !item.IsDuable())
                            {
                                palletSchemaModels.Remove(item);
                            }
                        }
                        
                        // When nothing is left, falls back to Normal schemas with one layer in
                        // both Layers1 and Layers2; these are initialized but not filtered by
                        // IsDuable, and the list stays empty if none match.
                        if (!palletSchemaModels.Any())
                        {
                            var normalPalletSchemas = "Normal";
                            palletSchemaModels = dbContext.PalletSchemas.Where(x => x.DispositionType == normalPalletSchemas && x.Layers1 == 1 && x.Layers2 == 1 && !x.IsDeleted).ToList().Select(x => new PalletSchemaModel(x)).ToList();
                            foreach (var item in palletSchemaModels.ToList())
                            {
                                item.InitializeValues(DIM1V, DIM2V, DIM1B, DIM2B, DIM3B, SBO1, SBO2, 180); // Calcolo sovrapposizioni e posizione griglia destra
                            }
                        }

                        // Each item gets callbacks that clear the old selection before its
                        // IsSelected changes and publish the new one after; the list is ordered by
                        // Score, highest first.
                        _palletSchemas = new ObservableCollection<PalletSchemaCollectionItem>(palletSchemaModels.Select(x => new PalletSchemaCollectionItem(this, x, () => { BeforeSelection(); }, () => { AfterSelection(); NotifyPropertyChanged("QuantityPerPallet"); })).OrderByDescending(x => x.Model.Score).ToList());
                    }
                }

                return _palletSchemas;
            }
        }

        public void BeforeSelection()
        {
            // Clears through the public field rather than IsSelected, which would run these
            // callbacks again; this also clears the item being set, and its setter then stores the
            // new value.
            foreach (PalletSchemaCollectionItem item in PalletSchemas.Where(x => x.IsSelected))
            {
                item._isSelected = false;
                item.NotifyPropertyChanged("IsSelected");
            }
        }

        public void AfterSelection()
        {
            // Runs after the item has stored its new state, so deselecting the only selected item
            // sets SelectedItem to null.
            SelectedItem = PalletSchemas.FirstOrDefault(x => x.IsSelected);
        }

        PalletSchemaCollectionItem _selectedItem;
        public PalletSchemaCollectionItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Overlap changes the effective max height and tolerance, so switching between
                // Overlap and non-Overlap schemas, or clearing the selection, makes the counts
                // stale; the first selection never counts as a change because the old item is
                // null.
                bool overlapModeChanged = _selectedItem != null && (value == null || (_selectedItem.Model.Entity.Overlap != value.Model.Entity.Overlap));

                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
                NotifyPropertyChanged("MaxHeight");
                NotifyPropertyChanged("CurrentCompressionTolerance");

                if (overlapModeChanged)
                {
                    // Layers and height are reset through fields to skip the setters'
                    // recalculations; the bundle quantity is then assigned again so its setter,
                    // now seeing no layers and no net height, refills layers up to the new limit
                    // when a max height is set.
                    _layersPerPallet = 0;
                    _height = _palletHeight;

                    if (_quantityForBundle != 0)
                    {
                        int currentQuantityForBundle = _quantityForBundle;
                        QuantityForBundle = 0;
                        QuantityForBundle = currentQuantityForBundle;
                    }
                }

                SaveCommand.RaiseCanExecuteChanged();
                SaveAndCloseCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Loaded in the constructor; most limit getters below read it.
        /// </summary>
        public ERP.Database.Customer Customer { get; set; }

        public bool IsCustomerOversizeSet
        {
            get
            {
                return Customer.Oversize1 != null || Customer.Oversize2 != null || Customer.PalletMaxHeight != null;
            }
        }

        public bool IsOversize1FromCustomer
        {
            get
            {
                // The customer value applies only when both values are set and the customer's is
                // smaller; the constructor uses this to pick SBO1, and the next property does the
                // same for SBO2.
                return Customer.Oversize1 != null && PalletType.Oversize1 != null && PalletType.Oversize1 > Customer.Oversize1;
            }
        }

        public bool IsOversize2FromCustomer
        {
            get
            {
                return Customer.Oversize2 != null && PalletType.Oversize2 != null && PalletType.Oversize2 > Customer.Oversize2;
            }
        }

        public bool IsMaxHeightFromCustomer
        {
            get
            {
                // Compares against the Overlap-adjusted PalletMaxHeight, so the result can change
                // with the selected schema.
                return Customer.PalletMaxHeight != null && PalletType.MaxHeight != null && PalletMaxHeight > Customer.PalletMaxHeight;
            }
        }

        public bool IsCompressionToleranceSet
        {
            get
            {
                // The cast only allows IsNullOrZero to be called; an int is never null, so only
                // zero counts as unset.
                return !((int?)CompressionTolerance).IsNullOrZero();
            }
        }

        public bool IsElrorio
        {
            get
            {
                return Components.CustomizedCode.IsElrorio();
            }
        }
        #endregion

        #region ICommands
        /// <summary>
        /// Commands are created on first read; the setters call RaiseCanExecuteChanged on them,
        /// which creates them if needed.
        /// </summary>
        DelegateCommand _increaseQuantityForBundleCommand;
        public DelegateCommand IncreaseQuantityForBundleCommand
        {
            get
            {
                if (_increaseQuantityForBundleCommand == null)
                {
                    // No CanExecute, so increasing is never disabled; only the setters' max-height
                    // trimming limits it.
                    _increaseQuantityForBundleCommand = new DelegateCommand(param => IncreaseQuantityForBundle());
                }

                return _increaseQuantityForBundleCommand;
            }
        }

        DelegateCommand _decreaseQuantityForBundleCommand;
        public DelegateCommand DecreaseQuantityForBundleCommand
        {
            get
            {
                if (_decreaseQuantityForBundleCommand == null)
                {
                    // Enabled only while the count is above 0, so a decrement from 0 cannot be
                    // turned into 1 by Math.Abs in the setter.
                    _decreaseQuantityForBundleCommand = new DelegateCommand
                    (
                        param => DecreaseQuantityForBundle(),
                        param => CanDecreaseQuantityForBundle()
                    );
                }

                return _decreaseQuantityForBundleCommand;
            }
        }

        DelegateCommand _increaseLayersPerPalletCommand;
        public DelegateCommand IncreaseLayersPerPalletCommand
        {
            get
            {
                if (_increaseLayersPerPalletCommand == null)
                {
                    _increaseLayersPerPalletCommand = new DelegateCommand(param => IncreaseLayersPerPallet());
                }

                return _increaseLayersPerPalletCommand;
            }
        }

        DelegateCommand _decreaseLayersPerPalletCommand;
        public DelegateCommand DecreaseLayersPerPalletCommand
        {
            get
            {
                if (_decreaseLayersPerPalletCommand == null)
                {
                    _decreaseLayersPerPalletCommand = new DelegateCommand
                    (
                        param => DecreaseLayersPerPallet(),
                        param => CanDecreaseLayersPerPallet()
                    );
                }

                return _decreaseLayersPerPalletCommand;
            }
        }

        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Save and SaveAndClose share CanSave, so both are enabled and disabled
                    // together.
                    _saveCommand = new DelegateCommand
                    (
                        param => Save(),
                        param => CanSave()
                    );
                }

                return _saveCommand;
            }
        }

        DelegateCommand _saveAndCloseCommand;
        public DelegateCommand SaveAndCloseCommand
        {
            get
            {
                if (_saveAndCloseCommand == null)
                {
                    _saveAndCloseCommand = new DelegateCommand
                    (
                        param => SaveAndClose(),
                        param => CanSave()
                    );
                }

                return _saveAndCloseCommand;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// First throws InvalidOperationException when the customer id or the pallet type id
        /// matches no row.
        /// </summary>
        public BomPalletSchemasViewModel(int palletTypeId, int customerId, int volumetricDimension1, int volumetricDimension2, decimal volumetricDimension3, int compressionTolerance, BomRouting bomRouting) : base(true)
        {
            BomRouting = bomRouting;

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                Customer = dbContext.Customers.First(x => x.Id == customerId);
                PalletType = dbContext.PalletTypes.First(x => x.Id == palletTypeId);

                DIM1V = volumetricDimension1;
                DIM2V = volumetricDimension2;
                DIM3V = volumetricDimension3;
                CompressionTolerance = compressionTolerance;

                DIM1B = PalletType.Width;
                DIM2B = PalletType.Length;
                DIM3B = Customer.PalletMaxHeight;

                // Falls back to the pallet type's oversize, and then to 0 when that is null.
                SBO1 = (IsOversize1FromCustomer ? Customer.Oversize1 : PalletType.Oversize1).GetValueOrDefault();
                SBO2 = (IsOversize2FromCustomer ? Customer.Oversize2 : PalletType.Oversize2).GetValueOrDefault();
            }

            // Set through the setter while both counts are still 0, so it only sets the bare
            // pallet height.
            Height = PalletType.PalletHeight.GetValueOrDefault();

            // Preimposta la selezione dello schema precedentemente salvato
            if (PalletSchemas.Any(x => x.Model.Entity.Code == bomRouting.PalletSchema))
            {
                // Setting IsSelected runs the selection callbacks and sets SelectedItem; the saved
                // counts and height then go into fields so the setters cannot recompute or trim
                // them, and only notifications are raised.
                PalletSchemas.First(x => x.Model.Entity.Code == bomRouting.PalletSchema).IsSelected = true;
                _quantityForBundle = bomRouting.QuantityPerBundle.GetValueOrDefault();
                _layersPerPallet = bomRouting.LayersPerPallet.GetValueOrDefault();
                // A routing with no saved height falls back to the pallet base height.
                _height = bomRouting.PalletOverallHeight != null ? bomRouting.PalletOverallHeight.GetValueOrDefault() : PalletType.PalletHeight.GetValueOrDefault();

                NotifyPropertyChanged("QuantityForBundle");
                NotifyPropertyChanged("LayersPerPallet");
                NotifyPropertyChanged("Height");
            }
        }

        public void IncreaseQuantityForBundle()
        {
            QuantityForBundle++;
        }

        public bool CanDecreaseQuantityForBundle()
        {
            return QuantityForBundle > 0;
        }

        public void DecreaseQuantityForBundle()
        {
            QuantityForBundle--;
        }

        public void IncreaseLayersPerPallet()
        {
            LayersPerPallet++;
        }

        public bool CanDecreaseLayersPerPallet()
        {
            return LayersPerPallet > 0;
        }

        public void DecreaseLayersPerPallet()
        {
            LayersPerPallet--;
        }

        public bool CanSave()
        {
            // Requires a selected schema and, when the pallet type has a max height, a height
            // within MaxHeight plus the current tolerance.
            return SelectedItem != null && (!IsMaxHeightSet || (IsMaxHeightSet && !(Height > (MaxHeight + CurrentCompressionTolerance))));
        }

        public bool Save()
        {
            // The overall footprint takes the larger of the schema side and the pallet dimension,
            // so Side1 1250 on a 1200 pallet gives 1250.
            BomRouting.PalletOverallWidth = SelectedItem.Model.Side1 > PalletType.Width ? SelectedItem.Model.Side1 : PalletType.Width;
            BomRouting.PalletOverallLength = SelectedItem.Model.Side2 > PalletType.Length ? SelectedItem.Model.Side2 : PalletType.Length;
            BomRouting.QuantityPerBundle = QuantityForBundle;
            BomRouting.BundlesPerLayer = SelectedItem.Model.Piles;
            BomRouting.LayersPerPallet = LayersPerPallet;
            // A height above MaxHeight is saved minus CompressionTolerance; otherwise it is saved
            // as it stands.
            BomRouting.PalletOverallHeight = IsMaxHeightSet && Height > MaxHeight ? (Height - CompressionTolerance) : Height; // Oltre igual altezza CT
            BomRouting.PalletSchema = SelectedItem.Model.Entity.Code;
            
            // Only assigns properties on the BomRouting passed in and returns true; no database
            // context is opened here.
            return true;
        }

        public void SaveAndClose()
        {
            // Closes the window held by the base view model once Save has returned true.
            if (Save())
            {
                ((System.Windows.Window)Window).Close();
            }
        }

        #endregion

        /// <summary>
        /// Left empty, so a culture change triggers nothing in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }

    /// <summary>
    /// Wraps one PalletSchemaModel for the list and passes its selection changes to the owning view
    /// model through optional callbacks.
    /// </summary>
    public class PalletSchemaCollectionItem : BaseViewModel
    {
        public PalletSchemaModel Model { get; set; }

        public BomPalletSchemasViewModel SourceViewModel { get; set; }

        /// <summary>
        /// Public so the owner can clear the flag without running the IsSelected setter and its
        /// callbacks.
        /// </summary>
        public bool _isSelected;
        public System.Action BeforeIsSelected { get; set; }
        public System.Action AfterIsSelected { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The order matters: BeforeIsSelected first clears every selected item, the value
                // is then stored, and AfterIsSelected then reads the selection, which keeps at
                // most one item selected.
                if (BeforeIsSelected != null)
                {
                    BeforeIsSelected();
                }

                _isSelected = value;
                NotifyPropertyChanged("IsSelected");

                if (AfterIsSelected != null)
                {
                    AfterIsSelected();
                }
            }
        }

        /// <summary>
        /// The callbacks default to null, in which case the setter just stores the value and
        /// notifies.
        /// </summary>
        public PalletSchemaCollectionItem(BomPalletSchemasViewModel sourceViewModel, PalletSchemaModel model, System.Action beforeIsSelected = null, System.Action afterIsSelected = null) : base(true)
        {
            SourceViewModel = sourceViewModel;
            Model = model;
            AfterIsSelected = afterIsSelected;
            BeforeIsSelected = beforeIsSelected;
        }
    }
}
