/*
 * Status entry for a document, in which EstadoFE holds an EstadoDocumentoFE value and NomEstadoFE
 * exposes its description for display.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using System;

namespace ERP.Entities.Results.BillingElectronic
{
    public class ItEstadoFEResult : BindableBase
    {
        private ERP.Constants.EstadoDocumentoFE _EstadoFE;

        public int Id { get; set; }

        public int DocumentId { get; set; }

        public DateTime FechaHora { get; set; }

        public ERP.Constants.EstadoDocumentoFE EstadoFE
        {
            get { return _EstadoFE; }
            // Raises change for NomEstadoFE as well, because that property has no setter and is
            // derived from EstadoFE; without it a bound view would keep showing the old
            // description.
            set
            {
                this._EstadoFE = value;
                this.OnPropertyChanged("EstadoFE");
                this.OnPropertyChanged("NomEstadoFE");
            }
        }

        public string NomEstadoFE
        {
            get { return ConstantsHelper.GetDescription(this.EstadoFE); }
        }

        public string Observac { get; set; }
    }
}
