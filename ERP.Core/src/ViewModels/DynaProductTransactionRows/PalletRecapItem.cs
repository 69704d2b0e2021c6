using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One row of a pallet list's recap: how many pallets (Udc) hold a given quantity and how many
    /// of them are selected. The row with no quantity groups the pallets of every other quantity.
    /// </summary>
    public class PalletRecapItem : INotifyPropertyChangedExtension, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public decimal? Quantity { get; set; }

        private int _selectedUdc;
        public int SelectedUdc
        {
            get { return _selectedUdc; }
            set
            {
                _selectedUdc = value;
                NotifyPropertyChanged(nameof(SelectedUdc));
            }
        }

        private int _udc;
        public int Udc
        {
            get { return _udc; }
            set
            {
                _udc = value;
                NotifyPropertyChanged(nameof(Udc));
            }
        }

        public PalletRecapItem(decimal? quantity, int selectedUdc, int udc)
        {
            Quantity = quantity;
            SelectedUdc = selectedUdc;
            Udc = udc;
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A recap row that is dropped lets go of the views bound to it.
        /// </summary>
        public void Dispose()
        {
            PropertyChanged = null;
        }
    }
}
