/*
 * Wraps one multi-BOM component as a row in the multi-BOM editor. Ratio reads and writes through
 * to the component entity held by Model. Code and Description are read from Bom and its product,
 * and IsSelected is plain view state. BomEditViewModel caches the editor the owning view model
 * builds for the row, and BomProjectVersionCarrier is the version object that editor and the save
 * step use for this row's Bom.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels.BomProjects
{
    public class BomProjectMultiBomComponentLevel : INotifyPropertyChangedExtension
    {
        public Models.MultiBomComponentModel Model { get; set; }
        public Database.Bom Bom { get; set; }
        public Database.BomProjectVersion BomProjectVersionCarrier { get; set; }
        internal BomProjectVersionBomViewModel BomEditViewModel { get; set; }

        /// <summary>
        /// Code and Description raise no change notification of their own, so the owner raises
        /// their names by hand after the BOM changes.
        /// </summary>
        public string Code => Bom?.Code;
        public string Description => Bom?.Product?.Description1;
        /// <summary>
        /// Model and Model.Entity must be set before Ratio is read or written, or the accessor
        /// throws.
        /// </summary>
        public decimal Ratio
        {
            get => Model.Entity.Ratio;
            set
            {
                Model.Entity.Ratio = value;
                NotifyPropertyChanged(nameof(Ratio));
            }
        }


        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
