/*
 * Holds one article price for an area, presentation and price list, meant for binding. The two
 * margin fields and the two values raise OnPropertyChanged when they change. Only an actual change
 * raises it; assigning the same value again does nothing. The remaining fields are auto-properties
 * and notify nothing.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Sales.Prices
{
    public class PrecioResult : BindableUI
    {
        /// <summary>
        /// Backing fields start at 0, so assigning 0 to a new object raises no notification.
        /// </summary>
        private decimal _putilidadauto;
        private decimal _putilidadauto2;

        public int id { get; set; }
        public int areadatosID { get; set; }
        public string nomareadatos { get; set; }
        public string articuloID { get; set; }
        public articulo articulo { get; set; }
        public int? presentacionID { get; set; }
        public int? factorpres { get; set; }
        public string nombrepres { get; set; }
        public string listprecioID { get; set; }
        public string nomlistprecio { get; set; }

        /// <summary>
        /// Comparing before storing stops repeated assignments, such as a grid writing back the
        /// same margin, from firing redundant change events.
        /// </summary>
        public decimal putilidadauto
        {
            get
            {
                return this._putilidadauto;
            }
            set
            {
                if (value != this._putilidadauto)
                {
                    this._putilidadauto = value;
                    this.OnPropertyChanged("putilidadauto");
                }
            }
        }

        public decimal putilidadauto2
        {
            get
            {
                return this._putilidadauto2;
            }
            set
            {
                if (value != this._putilidadauto2)
                {
                    this._putilidadauto2 = value;
                    this.OnPropertyChanged("putilidadauto2");
                }
            }
        }

        public bool restric { get; set; }

        private decimal? _valor;

        /// <summary>
        /// Nullable Equals treats two nulls as equal and null against a number as different. So
        /// null to null raises nothing, while null to 5 raises "valor".
        /// </summary>
        public decimal? valor
        {
            get { return _valor; }
            set
            {
                // Decimal equality compares numeric value, not scale. Assigning 1.00 over 1.0
                // counts as equal, so no event is raised and the stored scale stays 1.0.
                if (value.Equals(_valor))
                {
                    return;
                }

                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        private decimal? _valormivaincl;

        /// <summary>
        /// Same guard as valor: an event fires only when the nullable value really changes,
        /// including a change to or from null.
        /// </summary>
        public decimal? valormivaincl
        {
            get { return _valormivaincl; }
            set
            {
                if (value.Equals(_valormivaincl))
                {
                    return;
                }

                _valormivaincl = value; OnPropertyChanged("valormivaincl");
            }
        }

        /// <summary>
        /// This field and those below are plain auto-properties, so bound controls are not notified
        /// when they change.
        /// </summary>
        public decimal piva { get; set; }
        public DateTime? fcreo { get; set; }
        public DateTime? fupdate { get; set; }
        public bool eslistpreinterad { get; set; }
        public bool espos { get; set; }
        public int? artvalorID { get; set; }
        public string artvalortexto { get; set; }
    }
}
