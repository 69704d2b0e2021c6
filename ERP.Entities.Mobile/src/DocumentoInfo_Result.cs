/*
 * Holds one document row for a UI-bound list and reports changes to its state fields through the
 * OnPropertyChanged method inherited from BindableUI. Identity, date, customer and amount fields
 * are plain auto-properties that report nothing when set. The five backed properties do report:
 * anulado and sincronizado only when the new value differs, while estadolocal, iscediproblems and
 * EsElectronica report on every assignment, even of the same value.
 */
using System;
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile
{
    public class DocumentoInfo_Result : BindableUI
    {
        public int documentoID { get; set; }
        public string clasedoc { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        /// <summary>
        /// Built on each read from tipo and numero joined by one space, e.g. tipo FV and numero 123
        /// give FV 123; a null part concatenates as empty, and since tipo and numero are
        /// auto-properties no change is reported for this value.
        /// </summary>
        public string tiponumero
        {
            get { return tipo + " " + numero; }
        }

        public DateTime fecha { get; set; }
        public DateTime? logfecreopkt { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public DateTime? logfecreo { get; set; }
        public decimal vrtotal { get; set; }
        public string logpcname { get; set; }
        public string docrela1ID { get; set; }
        private bool _anulado;
        public bool anulado
        {
            get { return _anulado; }
            set
            {
                if (_anulado != value)
                {
                    _anulado = value;
                    OnPropertyChanged("anulado");
                }
            }
        }

        private string _estado;
        public string estadolocal
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estadolocal");
            }
        }
        private bool _sincronizado;
        public bool sincronizado
        {
            get { return _sincronizado; }
            set
            {
                if (_sincronizado != value)
                {
                    _sincronizado = value;
                    OnPropertyChanged("sincronizado");
                }
            }
        }

        private bool _iscediproblems;
        public bool iscediproblems
        {
            get { return _iscediproblems; }
            set
            {
                _iscediproblems = value;
                OnPropertyChanged("iscediproblems");
            }
        }

        private bool _esElectronica;
        public bool EsElectronica
        {
            get { return _esElectronica; }
            set
            {
                _esElectronica = value;
                OnPropertyChanged("EsElectronica");
            }
        }

    }
}
