/*
 * Holds a codification and its dated prices. The price list is an observable collection created in
 * the constructor, and each price points back through its own ConaiCodificationId.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A packaging levy codification with its prices by date.
    /// </summary>
    public class ConaiCodification : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// A flag on each codification; nothing here stops several codifications from being marked
        /// as default at once.
        /// </summary>
        private bool _isDefault;

        public ConaiCodification()
        {
            // Built here so a new codification starts with an empty, non-null price list.
            ConaiCodificationPrices = new ObservableCollection<ConaiCodificationPrice>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public virtual ObservableCollection<ConaiCodificationPrice> ConaiCodificationPrices { get; set; }
    }
}
