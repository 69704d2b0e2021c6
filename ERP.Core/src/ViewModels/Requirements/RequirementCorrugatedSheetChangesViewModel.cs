/*
 * Loads a requirement's current corrugated sheet quality, width and length, keeps them as the
 * "old" values, and lets the user edit them in a dialog. PopulateInfos cancels any earlier load,
 * clears the fields, and reads either the product's BOM detail (non-stock) or its product sheet
 * detail (stock). It then raises change notifications for the fields it wrote directly. Editing
 * width or length recomputes millimeter and percentage differences against the old values. Saving
 * is enabled only while quality, width and length are all nonzero and at least one differs from
 * its loaded value; saving fills ChangedCorrugatedSheet, sets HasSaved and closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Domain;

namespace ERP.Core.ViewModels.Requirements
{
    public class RequirementCorrugatedSheetChangesViewModel : BaseViewModel
    {
        private DelegateCommand _saveAndCloseCommand;
        /// <summary>
        /// Created on first access; its CanExecute is re-checked on each validation tick through
        /// OnValidationTickElapsed.
        /// </summary>
        public DelegateCommand SaveAndCloseCommand
        {
            get
            {
                if (_saveAndCloseCommand is null)
                {
                    _saveAndCloseCommand = new DelegateCommand(
                        param => SaveAndClose(), param => CanSaveAndClose());
                }

                return _saveAndCloseCommand;
            }
        }

        private ChangedCorrugatedSheet _changedCorrugatedSheet;
        /// <summary>
        /// Within this class it is assigned only by SaveAndClose, so it stays null unless the user
        /// saved.
        /// </summary>
        public ChangedCorrugatedSheet ChangedCorrugatedSheet
        {
            get
            {
                return _changedCorrugatedSheet;
            }

            set
            {
                _changedCorrugatedSheet = value;
                NotifyPropertyChanged("ChangedCorrugatedSheet");
            }
        }

        /// <summary>
        /// Set to true only by SaveAndClose, just before the window closes; closing the window any
        /// other way leaves it false.
        /// </summary>
        public bool HasSaved { get; set; }

        private int? _qualityId;
        /// <summary>
        /// Null or zero keeps the save command disabled, and SaveAndClose's cast to int relies on
        /// that check.
        /// </summary>
        public int? QualityId
        {
            get
            {
                return _qualityId;
            }
            set
            {
                _qualityId = value;

                NotifyPropertyChanged("QualityId");
            }
        }

        private int _oldQualityId;
        /// <summary>
        /// Holds the loaded quality and is used only to detect whether the quality was changed.
        /// </summary>
        public int OldQualityId
        {
            get
            {
                return _oldQualityId;
            }
            set
            {
                _oldQualityId = value;

                NotifyPropertyChanged("OldQualityId");
            }
        }

        private int _sheetWidth;
        public int SheetWidth
        {
            get
            {
                return _sheetWidth;
            }
            set
            {
                _sheetWidth = value;

                // Recalculated before notifying, so the differences follow every edit of the
                // width.
                _managePercentages();

                NotifyPropertyChanged("SheetWidth");
            }
        }

        private int _sheetLength;
        public int SheetLength
        {
            get
            {
                return _sheetLength;
            }
            set
            {
                _sheetLength = value;

                _managePercentages();

                NotifyPropertyChanged("SheetLength");
            }
        }

        private int _oldSheetWidth;
        /// <summary>
        /// Set only by loading; changing it does not recompute the differences until the width or
        /// length is set again.
        /// </summary>
        public int OldSheetWidth
        {
            get
            {
                return _oldSheetWidth;
            }
            set
            {
                _oldSheetWidth = value;

                NotifyPropertyChanged("OldSheetWidth");
            }
        }

        private int _oldSheetLength;
        public int OldSheetLength
        {
            get
            {
                return _oldSheetLength;
            }
            set
            {
                _oldSheetLength = value;

                NotifyPropertyChanged("OldSheetLength");
            }
        }

        private decimal _lengthPercentage;
        /// <summary>
        /// Relative change of length against the old length, in percent; left at its previous value
        /// while the old length is zero.
        /// </summary>
        public decimal LengthPercentage
        {
            get
            {
                return _lengthPercentage;
            }
            set
            {
                _lengthPercentage = value;

                NotifyPropertyChanged("LengthPercentage");
            }
        }

        private decimal _widthPercentage;
        public decimal WidthPercentage
        {
            get
            {
                return _widthPercentage;
            }
            set
            {
                _widthPercentage = value;

                NotifyPropertyChanged("WidthPercentage");
            }
        }

        private decimal _lengthMillimeters;
        /// <summary>
        /// Absolute difference between the new and the old length.
        /// </summary>
        public decimal LengthMillimeters
        {
            get
            {
                return _lengthMillimeters;
            }
            set
            {
                _lengthMillimeters = value;

                NotifyPropertyChanged("LengthMillimeters");
            }
        }

        private decimal _widthMillimeters;
        public decimal WidthMillimeters
        {
            get
            {
                return _widthMillimeters;
            }
            set
            {
                _widthMillimeters = value;

                NotifyPropertyChanged("WidthMillimeters");
            }
        }

        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;
        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel is null)
                {
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // Added once, when the list is created, so that only production qualities can
                    // be chosen.
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                }

                return _qualitiesSearchListViewModel;
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Recreated on first access after PopulateInfos disposes the previous source and nulls the
        /// backing field.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource is null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        /// <summary>
        /// None means no load is running; it holds the active load's token until that load
        /// succeeds, and it stays set if the load throws.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public RequirementCorrugatedSheetChangesViewModel(int requirementId, bool isStock)
            : base(true)
        {
            // Not awaited: the constructor returns after PopulateInfos reaches its first await,
            // and loading finishes later.
            PopulateInfos(requirementId, isStock);
        }

        // Needed for validating after in base validation triggers
        public override Task OnValidationTickElapsed()
        {
            SaveAndCloseCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public async Task PopulateInfos(int requirementId, bool isStock)
        {
            // A load still in progress is cancelled, and the disposed source is dropped so that
            // the getter creates a fresh one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            _clearInfos();

            // Marshals the flag change onto the main window's dispatcher and skips it when there
            // is no main window.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            // The token is taken only after the delay, from the current source.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                await _loadData(requirementId, isStock, _currentCancellationToken);

                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        // The loader wrote backing fields directly, so these notifications are
                        // what make the loaded values visible. The millimeter and percentage
                        // differences are not recomputed here.
                        NotifyPropertyChanged("SheetWidth");
                        NotifyPropertyChanged("OldSheetWidth");
                        NotifyPropertyChanged("SheetLength");
                        NotifyPropertyChanged("OldSheetLength");
                        NotifyPropertyChanged("QualityId");

                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                // Any failure, including cancellation or a missing row making FirstAsync throw,
                // only ends the loading state. The values stay as _clearInfos left them, because
                // the loader assigns them only after its queries complete.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Reads without change tracking. The new and old values are given the same figures, so the
        /// save command stays disabled until the user changes something.
        /// </summary>
        private async Task _loadData(int requirementId, bool isStock, CancellationToken cancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(
            DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var requirement =
                    await dbContext.Requirements
                    .Where(x => x.Id == requirementId)
                    .Include(x => x.Product)
                    .AsNoTracking()
                    .FirstAsync(cancellationToken);

                if (!isStock)
                {
                    // Uses the BOM detail of the first BOM component whose product matches the
                    // requirement's product.
                    var bomDetail =
                        await dbContext.BomComponents
                        .Where(x => x.ProductId == requirement.ProductId)
                        .Select(x => x.Bom.BomDetail)
                        .AsNoTracking()
                        .FirstAsync(cancellationToken);

                    // Writing backing fields skips the setters, so _managePercentages and change
                    // notifications do not run during loading.
                    _qualityId = bomDetail.ProductionQualityId;
                    _oldQualityId = bomDetail.ProductionQualityId;

                    _oldSheetWidth = bomDetail.SheetWidth;
                    _oldSheetLength = bomDetail.SheetLength;
                    _sheetWidth = bomDetail.SheetWidth;
                    _sheetLength = bomDetail.SheetLength;
                }
                else
                {
                    var productSheetDetail =
                            await dbContext.ProductSheetDetails
                            .Where(x => x.ProductId == requirement.ProductId)
                            .AsNoTracking()
                            .FirstAsync(cancellationToken);

                    _qualityId = productSheetDetail.QualityId;
                    _oldQualityId = productSheetDetail.QualityId;
                    _oldSheetWidth = productSheetDetail.SheetWidth;
                    _oldSheetLength = productSheetDetail.SheetLength;
                    _sheetWidth = productSheetDetail.SheetWidth;
                    _sheetLength = productSheetDetail.SheetLength;
                }
            }
        }

        /// <summary>
        /// Compares the current values with the loaded ones. For example, with an old length of
        /// 1000 and a new length of 1100, LengthMillimeters is 100 and LengthPercentage is
        /// 1100/1000*100-100 = 10. The decimal cast avoids integer division, which would yield 1
        /// and then 0.
        /// </summary>
        private void _managePercentages()
        {
            LengthMillimeters = SheetLength - OldSheetLength;
            WidthMillimeters = SheetWidth - OldSheetWidth;

            // Skipping a zero old value avoids a division by zero.
            if (OldSheetLength != 0)
            {
                LengthPercentage = ((decimal)SheetLength / OldSheetLength * 100) - 100;
            }

            if (OldSheetWidth != 0)
            {
                WidthPercentage = ((decimal)SheetWidth / OldSheetWidth * 100) - 100;
            }
        }

        /// <summary>
        /// Resets only the backing fields without notifying; QualityId becomes 0 rather than null,
        /// and the differences and percentages keep their values.
        /// </summary>
        private void _clearInfos()
        {
            _qualityId = 0;
            _sheetWidth = 0;
            _sheetLength = 0;
            _oldQualityId = 0;
            _oldSheetLength = 0;
            _oldSheetWidth = 0;
        }

        private bool CanSaveAndClose()
        {
            // The casts let the nullable IsNullOrZero extension apply to the int dimensions.
            if (!((int?)SheetWidth).IsNullOrZero() && !((int?)SheetLength).IsNullOrZero() && !QualityId.IsNullOrZero())
            {
                // Example: with width 1000, length 800 and quality 5 all unchanged, this is false;
                // changing only the quality to 6 makes it true.
                return SheetWidth != OldSheetWidth || SheetLength != OldSheetLength || QualityId != OldQualityId;
            }
            return false;
        }

        private void SaveAndClose()
        {
            HasSaved = true;

            // Holds the values chosen at save time; the old values are not included.
            ChangedCorrugatedSheet = new ChangedCorrugatedSheet
            {
                QualityId = (int)QualityId,
                SheetWidth = SheetWidth,
                SheetLength = SheetLength,

            };

            Window.Close();
        }
    }

    /// <summary>
    /// Plain result carrier for the quality and sheet dimensions chosen in the dialog.
    /// </summary>
    public class ChangedCorrugatedSheet
    {
        public int QualityId { get; set; }

        public int SheetWidth { get; set; }

        public int SheetLength { get; set; }
    }
}
