using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.ComponentModel;

namespace ERP.Core.Models
{
    /// <summary>
    /// A basic model that can be used for filter another set of model
    /// </summary>
    public class PaperTypeCatalogFilterModel : BaseFilterModel<PaperTypeCatalog, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Date bounds for filtering the paper type catalogue; a null bound means that side is not
        /// limited.
        /// </summary>
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;

        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                _effectiveDate = value;
                NotifyPropertyChanged("EffectiveDate");
            }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set
            {
                _expirationDate = value;
                NotifyPropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// Constructor for empty entity
        /// </summary>
        public PaperTypeCatalogFilterModel(PaperTypeCatalog entity = null) : base(entity == null ? new PaperTypeCatalog() : entity)
        {
        }

        /// <summary>
        /// When a property value (name) change in the entity, trigger the global filter execution
        /// </summary>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards to the entity handler so that a change to any entity property runs the
            // global filter again.
            base.OnEntityPropertyChanged(sender, e);
        }
    }
}
