/*
 * Carries one movement detail row whose kind depends on which of its nullable quantity fields are
 * set. Type, MainQuantity and the Is* flags are read-only and are computed from those fields on
 * every read. For a reservation, Type returns a label fetched by key from the resource manager;
 * otherwise it falls back to TransactionTypeDescription.
 */
using ERP.Database.Views;
using Infralution.Localization.Wpf.Properties;
using System;

namespace ERP.Database
{
    public class GetSubContractorPurchaseOrderRowStatusRowDetailResult : BaseViewItem
    {
        public int Id { get; set; }

        public int ProductionOrderRowId { get; set; }

        public int ProductId { get; set; }

        public int SubcontractorTreatmentId { get; set; }

        public string TransactionTypeDescription { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        public string ProductGroupCode { get; set; }

        public string ProductGroupDescription { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string ProductionOrderFullName { get; set; }

        public decimal? Reserved { get; set; }
        public decimal? Sent { get; set; }
        public decimal? ReturnedNotWorked { get; set; }
        public decimal? Consumed { get; set; }
        public decimal? Wasted { get; set; }
        public decimal? Produced { get; set; }
        public decimal? Returned { get; set; }

        /// <summary>
        /// A non-null Reserved takes precedence over everything else, and the label is fetched by
        /// key on each read.
        /// </summary>
        public string Type
        {
            get
            {
                if (Reserved != null)
                {
                    return Resources.ResourceManager.GetString("Entities.Default.Properties.Reservation.Label");
                }

                return this.TransactionTypeDescription;
            }
        }

        /// <summary>
        /// Takes the first non-null field in the fixed order Reserved, Sent, ReturnedNotWorked,
        /// Consumed, Wasted, Produced, Returned, or 0 if all are null. For example, Consumed 5 with
        /// Wasted 2 yields 5, and Wasted is ignored.
        /// </summary>
        public decimal MainQuantity
        {
            get
            {   
                return this.Reserved??this.Sent??this.ReturnedNotWorked??this.Consumed??this.Wasted??this.Produced??this.Returned??0;
            }
        }

        public bool IsReservation {
            get {
                return this.Reserved.HasValue;
            }
        }

        public bool IsSent {
            get {
                return this.Sent.HasValue;
            }
        }

        /// <summary>
        /// The flags can overlap. A row with both Reserved and Consumed set counts as both a
        /// reservation and a consumption, while Type and MainQuantity report only the reservation.
        /// </summary>
        public bool IsConsumption {
            get {
                return this.Consumed.HasValue || this.Wasted.HasValue;
            }
        }

        public bool IsProduction {
            get {
                return this.Produced.HasValue;
            }
        }

        public bool IsReturn {
            get {
                return this.Returned.HasValue || this.ReturnedNotWorked.HasValue;
            }
        }

    }
}
