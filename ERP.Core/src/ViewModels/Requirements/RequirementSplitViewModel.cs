/*
 * Splits a requirement's main quantity into two parts in a dialog. On construction it loads the
 * quantity, the measure unit code and the product group's number of decimals, starting with the
 * whole quantity in the second part and zero in the first. Setting either part rounds it to those
 * decimals and sets the other part to the remainder, so the two always sum to the original. Saving
 * is enabled only while both parts are positive; it sets HasSaved, closes the window and leaves
 * the split in the two quantity properties.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using System;
using System.Linq;
using ERP.Domain;

namespace ERP.Core.ViewModels.Requirements
{
    public class RequirementSplitViewModel : Base.BaseViewModel
    {

        #region Commands
        private DelegateCommand _saveAndCloseCommand;
        /// <summary>
        /// Created on first access; its CanExecute is re-checked on each validation tick.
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
        #endregion

        #region Properties
        /// <summary>
        /// Set only by SaveAndClose, just before the window closes.
        /// </summary>
        public bool HasSaved { get; set; }

        private decimal _originalQuantity;
        public decimal OriginalQuantity
        {
            get
            {
                return _originalQuantity;
            }
            set
            {
                _originalQuantity = value;
                NotifyPropertyChanged("OriginalQuantity");
            }
        }

        private string _measureUnitCode;
        public string MeasureUnitCode
        {
            get
            {
                return _measureUnitCode;
            }
            set
            {
                _measureUnitCode = value;
                NotifyPropertyChanged("MeasureUnitCode");
            }
        }

        private decimal _firstQuantity;
        public decimal FirstQuantity
        {
            get
            {
                return _firstQuantity;
            }
            // Example: with an original quantity of 10 and 2 decimals, setting 3.456 stores 3.46
            // and makes SecondQuantity 6.54. A value above the original makes the second part
            // negative, which disables saving.
            set
            {
                _firstQuantity = Math.Round(value, _decimals);
                _secondQuantity = OriginalQuantity - _firstQuantity;
                NotifyPropertyChanged("FirstQuantity");
                NotifyPropertyChanged("SecondQuantity");
            }
        }

        private decimal _secondQuantity;
        public decimal SecondQuantity
        {
            get
            {
                return _secondQuantity;
            }
            // Mirrors FirstQuantity: it rounds this part and gives the remainder to the first.
            set
            {
                _secondQuantity = Math.Round(value, _decimals);
                _firstQuantity = OriginalQuantity - _secondQuantity;
                NotifyPropertyChanged("FirstQuantity");
                NotifyPropertyChanged("SecondQuantity");
            }
        }

        /// <summary>
        /// Used for rounding until loading replaces it with the product group's decimals.
        /// </summary>
        private int _decimals = 2;
        #endregion

        #region Constructors
        public RequirementSplitViewModel(int requirementId)
            : base(true)
        {
            _loadData(requirementId);
        }
        #endregion

        #region Overrides
        // Needed for validating after in base validation triggers
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            SaveAndCloseCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs synchronously inside the constructor; First throws if the requirement does not
        /// exist. Writing backing fields skips the setters' rounding, so the original quantity is
        /// taken as stored and the first part stays 0.
        /// </summary>
        private void _loadData(int requirementId)
        {
            using (var dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query =
                 from r in dbContext.Requirements
                 where r.Id == requirementId
                 select new { r.MainQuantity, MeasureUnitCode = r.MainMeasureUnit.Code, r.Product.ProductGroup.DecimalsNumber };
                var info = query.First();
                _decimals = info.DecimalsNumber;
                _originalQuantity = info.MainQuantity;
                _measureUnitCode = info.MeasureUnitCode;

                _secondQuantity = info.MainQuantity;

            }


        }

        private bool CanSaveAndClose()
        {
            // This is false right after loading, because the first part starts at zero.
            return FirstQuantity > 0 && SecondQuantity > 0;
        }

        private void SaveAndClose()
        {

            HasSaved = true;

            this.Window.Close();
        }
        #endregion

    }
}
