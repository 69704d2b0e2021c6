/*
 * Backs the estimate result item selector, pairing each supplied wrapper with a selectable row
 * that holds its save validity and selection state. The constructor runs Load, which can validate
 * each item against the hub and preselects only the rows that pass. The confirm command sets
 * HasConfirmed and closes the window, and the caller reads that flag in its Closed handler to
 * collect the selected rows.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Estimates;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Estimates;
using EstimateHub = ERP.Domain.Estimates.EstimateHub;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateResultItemWrapperSelectorViewModel : BaseViewModel
    {
        #region Commands

        private DelegateCommand _confirmCommand;

        public DelegateCommand ConfirmCommand
        {
            get
            {
                // Created on first read and then reused, so every binding gets the same command
                // instance.
                if(_confirmCommand == null)
                {
                    _confirmCommand = new DelegateCommand((param) => { Confirm(); });
                }

                return _confirmCommand;
            }
        }

        private void Confirm()
        {
            // The flag is read when the window closes, so it has to be set before Close is called.
            HasConfirmed = true;
            Window.Close();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Row model for one estimate result item. IsSelected decides whether the item is returned
        /// on confirm, and CanSave holds the validation result.
        /// </summary>
        public class EstimateResultItemWrapperViewModel : INotifyPropertyChanged, IDisposable
        {
            private bool disposedValue;

            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
            {
                if (EqualityComparer<T>.Default.Equals(field, value))
                    return false;

                field = value;
                NotifyPropertyChanged(propertyName);
                return true;
            }

            protected void NotifyPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            private bool _isSelected;
            public bool IsSelected
            {
                get => _isSelected;
                set
                {
                    // Unlike SetProperty, this setter raises PropertyChanged even when the value
                    // does not change.
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }

            /// <summary>
            /// Defaults to true, so rows stay savable and preselected when validation is skipped.
            /// </summary>
            private bool _canSave = true;
            public bool CanSave
            {
                get => _canSave;
                set 
                { 
                    _canSave = value; 
                    NotifyPropertyChanged("CanSave");
                }
            }

            public EstimateResultItemWrapper EstimateResultItemWrapper { get; set; }
        }

        public ObservableCollection<EstimateResultItemWrapperViewModel> _estimateResultItemWrappers;
        public ObservableCollection<EstimateResultItemWrapperViewModel> EstimateResultItemWrappers
        {
            get
            {
                if (_estimateResultItemWrappers == null)
                    _estimateResultItemWrappers = new ObservableCollection<EstimateResultItemWrapperViewModel>();
                return _estimateResultItemWrappers;
            }
        }

        public bool HasConfirmed { get; set; }

        #endregion

        private readonly EstimateHub _estimateHub;

        public EstimateResultItemWrapperSelectorViewModel(ObservableCollection<EstimateResultItemWrapper> estimateResultItemWrappers, bool shouldValidate = true, EstimateHub estimateHub = null) : base(true)
        {
            _estimateHub = estimateHub;
            // Load is async but is not awaited. Its body contains no await, so it runs to
            // completion synchronously before the constructor returns.
            Load(estimateResultItemWrappers, shouldValidate);
        }

        public async Task Load(ObservableCollection<EstimateResultItemWrapper> estimateResultItemWrappers, bool shouldValidate)
        {
            foreach (EstimateResultItemWrapper estimateResultItemWrapper in estimateResultItemWrappers)
            {
                var estimateResultItemWrapperViewModel = new EstimateResultItemWrapperViewModel()
                {
                    EstimateResultItemWrapper = estimateResultItemWrapper
                };

                // With validation on, CanSave becomes the helper's verdict for the item against
                // the hub passed to the constructor, which may be null.
                if (shouldValidate)
                    estimateResultItemWrapperViewModel.CanSave = EstimateManagementHelper.Validate(estimateResultItemWrapper.EstimateResultItem, _estimateHub, null);

                // Preselects exactly the items that can be saved. For example, if two of three
                // items pass validation, two rows start selected.
                estimateResultItemWrapperViewModel.IsSelected = estimateResultItemWrapperViewModel.CanSave;

                EstimateResultItemWrappers.Add(estimateResultItemWrapperViewModel);
            }
        }
    }
}
