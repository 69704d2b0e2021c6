/*
 * Carries one stock row for a product in a deposit, with quantities in the measure unit and in
 * square metres, and adds selection state for choosing a quantity. Setting SelectedQuantity clamps
 * the value to the range 0 to ParsedStockAvailability and drives IsSelected. Any assignment to the
 * public IsSelected invokes the OnIsSelected callback. SetIsSelected and SetSelectedQuantity
 * change the same state without the callback or the clamp. Because the clamp reads
 * ParsedStockAvailability, that value must be set before SelectedQuantity.
 */
using System;
using ERP.Database.Views;

namespace ERP.Database
{
    public class GetStockRawMaterialDataResult : BaseViewItem
    {
        /// <summary>
        /// This is the upper bound for SelectedQuantity. While it is 0, any positive selection is
        /// clamped to 0.
        /// </summary>
        private decimal _parsedStockAvailability;
        private decimal _selectedQuantity;

        public int Id { get; set; }

        public int QualityType { get; set; }

        public int QualityId { get; set; }

        public int ProductGroupId { get; set; }
        
        public int ProductGroupDecimalsNumber { get; set; }

        public string ProductGroupCode { get; set; }

        public string ProductGroupDescription { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string ProductDescription2 { get; set; }

        public string ProductDescription3 { get; set; }

        public int SheetWidth { get; set; }

        public int SheetLength { get; set; }

        public decimal M2Sheet { get; set; }

        public int? ColorId { get; set; }

        public string ColorName { get; set; }
        
        public int? CertificationId { get; set; }

        public string CertificationDescription { get; set; }
        
        public int? FoldingCartonQualityTypeId { get; set; }
        
        public string FoldingCartonQualityType { get; set; }
        
        public int? FluteDefinitionId { get; set; }

        public string QualityCode { get; set; }

        public string QualityDescription { get; set; }

        public int Grammage { get; set; }

        public int DepositId { get; set; }

        public string DepositCode { get; set; }

        public string DepositDescription { get; set; }

        public string MeasureUnitCode { get; set; }

        public decimal Stock { get; set; }
        public decimal Ordered { get; set; }
        public decimal Reserved { get; set; }
        public decimal Available { get; set; }
        public decimal ImmediateAvailable { get; set; }
        
        public decimal StockM2 { get; set; }
        public decimal OrderedM2 { get; set; }
        public decimal ReservedM2 { get; set; }
        public decimal AvailableM2 { get; set; }
        public decimal ImmediateAvailableM2 { get; set; }
        
        /// <summary>
        /// Every public assignment invokes OnIsSelected with this row, even when the value does not
        /// change.
        /// </summary>
        public override bool IsSelected
        {
            get => base.IsSelected;
            set
            {
                SetIsSelected(value);
                this.OnIsSelected?.Invoke(this);
            }
        }

        /// <summary>
        /// Writes the base value only and does not invoke OnIsSelected.
        /// </summary>
        public void SetIsSelected(bool value)
        {
            base.IsSelected = value;
        }

        /// <summary>
        /// Stores the value as given, with no clamp and no change to IsSelected, then raises the
        /// change notice. For example, 50 is kept even when ParsedStockAvailability is 20.
        /// </summary>
        public void SetSelectedQuantity(decimal value)
        {
            this._selectedQuantity = value;
            NotifyPropertyChanged(nameof(SelectedQuantity));
        }
        
        /// <summary>
        /// This is null by default; the ?. call in the IsSelected setter turns a missing handler
        /// into a no-op.
        /// </summary>
        public Action<GetStockRawMaterialDataResult> OnIsSelected { get; set; }

        public decimal ParsedStockAvailability
        {
            get => this._parsedStockAvailability;
            set
            {
                this._parsedStockAvailability = value;
                NotifyPropertyChanged(nameof(this.ParsedStockAvailability));
            }
        }

        /// <summary>
        /// The setter first clears IsSelected, then clamps. With ParsedStockAvailability at 20,
        /// setting 35 stores 20 and setting -5 stores 0. IsSelected is set back to true only for a
        /// positive result, so OnIsSelected fires once for the clear and again for the true.
        /// </summary>
        public decimal SelectedQuantity
        {
            get => this._selectedQuantity;
            set
            {
                this.IsSelected = false;
                this._selectedQuantity = value;
                if (this._selectedQuantity > this.ParsedStockAvailability)
                {
                    this._selectedQuantity = this.ParsedStockAvailability;
                }
                if (this._selectedQuantity < 0)
                {
                    this._selectedQuantity = 0;
                }
                if (this._selectedQuantity > 0)
                {
                    this.IsSelected = true;
                }
                
                NotifyPropertyChanged(nameof(SelectedQuantity));
            }
        }
    }
}
