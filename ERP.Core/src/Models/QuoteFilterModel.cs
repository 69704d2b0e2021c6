/*
 * Holds the criteria of a quote list as nullable fields behind properties, and each set raises a
 * change notification with the property's name. The open and closed status ids are not stored
 * here; they are read from the application settings on each access.
 */
using System;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// Criteria of the quotes' lists: customer, BOM, status (open or closed) and document
    /// date range.
    /// </summary>
    public class QuoteFilterModel : BaseFilterModel<Quote, IGenericTable<ITableField>>
    {
        private int? _customerId;
        private int? _bomId;
        private int? _statusId;
        private DateTime? _startDate;
        private DateTime? _endDate;

        /// <summary>
        /// The quote status ids (the QuoteStatus combo box items), as the purchase quotes' filter
        /// reads them.
        /// </summary>
        public static int Open => AppSettings.GetValue<int>($"Advanced.ComboBoxItemsIds.QuoteStatus:{nameof(Open)}");

        /// <summary>
        /// Read from settings on every access, with a key that ends in the property name. Nothing
        /// is cached, so a changed setting shows on the next read.
        /// </summary>
        public static int Close => AppSettings.GetValue<int>($"Advanced.ComboBoxItemsIds.QuoteStatus:{nameof(Close)}");

        /// <summary>
        /// Each setter raises the notification even when the new value equals the old one.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? BomId
        {
            get => _bomId;
            set
            {
                _bomId = value;
                NotifyPropertyChanged(nameof(BomId));
            }
        }

        public int? StatusId
        {
            get => _statusId;
            set
            {
                _statusId = value;
                NotifyPropertyChanged(nameof(StatusId));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// A null entity is replaced by a new Quote, so the base never receives null.
        /// </summary>
        public QuoteFilterModel(Quote entity = null) : base(entity ?? new Quote())
        {
        }
    }
}
