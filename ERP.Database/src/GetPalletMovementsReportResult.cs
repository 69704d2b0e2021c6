/*
 * Holds one pallet movement report row for data binding. Besides the raw columns, it exposes
 * sign-flipped quantities, resource-based display text, and a ToInvoiceQuantity the user can edit.
 * That quantity is seeded from the absolute balance and clamped to it, and a change notification
 * is raised on each set.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Text;

namespace ERP.Database
{
    public class GetPalletMovementsReportResult : BaseViewItem
    {
        /// <summary>
        /// Null until ToInvoiceQuantity is first read or set. Later changes to Balance do not
        /// update a value that has already been stored.
        /// </summary>
        private decimal? _toInvoiceQuantity;

        public int TypeId { get; set; }

        public int TableRecordId { get; set; }
        public int? PalletMovementId { get; set; }
        public int? ProductTransactionId { get; set; }
        public int SubjectId { get; set; }
        public int? OwnerCustomerId { get; set; }
        public int? OwnerSupplierId { get; set; }
        public string OwnerStatisticalGroup { get; set; }

        public string SubjectCode { get; set; }
        public string SubjectName1 { get; set; }
        public string OwnerCode { get; set; }
        public string OwnerName1 { get; set; }
        public string OwnerLocation { get; set; }
        public string PalletServiceNameResourceKey { get; set; }
        public string OwnerSalesAgent { get; set; }
        public string OwnerSalesAgent2 { get; set; }
        public string OwnerCommercial { get; set; }

        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription1 { get; set; }

        public decimal InitialQuantity { get; set; }
        public decimal LoadedQuantity { get; set; }
        public decimal UnloadedQuantity { get; set; }
        public decimal Balance { get; set; }
        public decimal BrokenPallets { get; set; }

        public DateTime? DocumentDate { get; set; }
        public DateTime? TransportDateTime { get; set; }
        public string DocumentNumber { get; set; }
        public string DepositName { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string TableName { get; set; }

        public bool CanCreateInvoice { get; set; }
        public bool CanBeSelected
        {
            get
            {
                // Both a missing movement id and an id of 0 make the row unselectable.
                return PalletMovementId.HasValue && PalletMovementId.Value != 0;
            }
        }

        public decimal InverseBalance
        {
            get
            {
                // Negation only. A Balance of 12 shows as −12.
                return Balance * -1;
            }
        }

        public decimal InverseLoad
        {
            get
            {
                return LoadedQuantity * -1;
            }
        }

        public decimal InverseUnload
        {
            get
            {
                return UnloadedQuantity * -1;
            }
        }

        public string ParsedPalletService
        {
            get
            {
                if ( PalletServiceNameResourceKey != null )
                {
                    // Looked up by key in the localization resources. ResourceManager.GetString
                    // returns null for a key that is not found.
                    return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString( PalletServiceNameResourceKey );
                }

                return string.Empty;
            }
        }

        public List<string> Notes { get; set; }

        public bool IsCustomerGrouped { get; set; }

        public bool IsInitialLoad { get; set; }

        public string CitySetting { get; set; }

        public string ParsedTransactionTypeDescription
        {
            get
            {
                // The initial-stock label replaces the description only when the row is an initial
                // load or has no movement id, and the description is blank. In every other case
                // the description is returned as it is, even when blank.
                if ( IsInitialLoad || !PalletMovementId.HasValue )
                {
                    if ( string.IsNullOrWhiteSpace( TransactionTypeDescription ) )
                    {
                        return Infralution.Localization.Wpf.Properties.Resources.Entities_ProductStock_Properties_InitialStock_Label;
                    }
                }

                return TransactionTypeDescription;
            }
        }

        public decimal ToInvoiceQuantity
        {
            get
            {
                // On first read, the quantity defaults to the full absolute balance. A Balance of
                // −12 gives 12.
                if (!_toInvoiceQuantity.HasValue)
                {
                    _toInvoiceQuantity = Math.Abs(Balance);
                }

                return _toInvoiceQuantity.Value;
            }
            set
            {
                // Incoming values are clamped to the range from 0 to the absolute balance. With a
                // Balance of −12, setting 20 stores 12, setting −3 stores 0, and setting 5 stores
                // 5. The notification is raised even when the value is clamped.
                if ( value < decimal.Zero )
                {
                    _toInvoiceQuantity = decimal.Zero;
                }
                else if ( value > Math.Abs( Balance ) )
                {
                    _toInvoiceQuantity = Math.Abs( Balance );
                }
                else
                {
                    _toInvoiceQuantity = value;
                }

                this.NotifyPropertyChanged( "ToInvoiceQuantity" );
            }
        }
    }
}
