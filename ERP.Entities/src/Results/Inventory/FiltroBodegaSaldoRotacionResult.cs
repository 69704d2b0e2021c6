/*
 * Bindable filter entry that pairs a BodegaSearchResult with a selection flag and a
 * BodegaRecepcionID. Seleccionado and BodegaRecepcionID call OnPropertyChanged, but BodegaFiltro
 * is a plain auto-property and does not.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Inventory
{
    public class FiltroBodegaSaldoRotacionResult : BindableBase
    {
        private bool _seleccionado;
        public bool Seleccionado
        {
            get { return _seleccionado; }
            set
            {
                // Setting the same value again is ignored, so no notification fires for it.
                if (_seleccionado != value)
                {
                    _seleccionado = value;
                    OnPropertyChanged("Seleccionado");
                }
            }
        }
        public BodegaSearchResult BodegaFiltro { get; set; }
        private string _BodegaRecepcionID;
        public string BodegaRecepcionID
        {
            get { return _BodegaRecepcionID; }
            set
            {
                // Unlike Seleccionado, this calls OnPropertyChanged on every set, even when the
                // value is unchanged.
                _BodegaRecepcionID = value;OnPropertyChanged("BodegaRecepcionID");
            }
        }
    }
}
