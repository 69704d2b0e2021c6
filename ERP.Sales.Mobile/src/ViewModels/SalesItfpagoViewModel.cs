/*
 * Lets a screen edit one itfpago payment line of a sales document through bindable properties.
 * Plain fields such as num, voucher, cheque number and banks are written straight onto the
 * itfpago. Payment method, term, due date and amount go through the DocumentBuilderBase setters,
 * and each setter then raises PropertyChanged under its own name. The constructor also relays the
 * itfpago's own change notices for three fields. The payment-method and bank pick lists are each
 * loaded once and start with a "(SELECCIONAR)" placeholder, which the fpago, banco and
 * BancoTransacBancaria properties convert to and from null.
 */
using Fennetix.Common.MVVM;
using Fennetix.Common.WebApi.Client;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.Entities.Mobile;
using ERP.Lic;
using ERP.Sales.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Sales.Mobile.ViewModels
{
    public class SalesItfpagoViewModel : ViewModelBase
    {
        private DocumentBuilderBase DocBuilderBase;

        private itfpago _itfp;

        private List<fpago> _fpagos;
        /// <summary>
        /// The getter returns this same instance when no method is set, and the setter treats it as
        /// a request to clear the method, so it must stay the object held at index 0 of Fpagos.
        /// </summary>
        private fpago fpagoNull = new fpago() { codigo = null, detalle = "(SELECCIONAR)" };

        private List<tercero> _bancos;
        /// <summary>
        /// Shared by both bank pickers, for the cheque bank and the transfer bank, and converted to
        /// and from null in the same way as fpagoNull.
        /// </summary>
        private tercero bancoNull = new tercero() { id = null, nombrecompleto = "(SELECCIONAR)" };

        public SalesItfpagoViewModel(DocumentBuilderBase docB, itfpago _it)
        {
            _itfp = _it;
            DocBuilderBase = docB;
            // Change notices raised by the itfpago itself for plazo, fechaven and
            // fechatransacbancaria reach the bindings through it_PropertyChanged.
            itfp.PropertyChanged += it_PropertyChanged;
        }

        public void AgregarNuevoCheque()
        {
            // After the builder attaches the cheque, Cheque and fechacheque are raised so the
            // cheque fields and date read the new object.
            DocBuilderBase.AddCheque(itfp);

            OnPropertyChanged("Cheque");
            OnPropertyChanged("fechacheque");
        }

        /// <summary>
        /// Raises the matching view-model name for each relayed field. The bank transfer date is
        /// raised as FechaTransacBancaria, the property's name here, not its lowercase field name.
        /// All other names are ignored.
        /// </summary>
        void it_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "plazo")
            {
                OnPropertyChanged("plazo");
                return;
            }

            if (e.PropertyName == "fechaven")
            {
                OnPropertyChanged("fechaven");
                return;
            }

            if (e.PropertyName == "fechatransacbancaria")
            {
                OnPropertyChanged("FechaTransacBancaria");
                return;
            }
        }

        public Boolean IsNewItfpago { get; set; }

        public itfpago itfp => _itfp;

        public String nomfpago => itfp.fpago == null ? null : itfp.fpago.detalle;

        /// <summary>
        /// False when no payment method is set; otherwise true for both Cheque and ChequePosfechado
        /// payment types.
        /// </summary>
        public Boolean escheque => (itfp.fpago != null
                                    && (itfp.fpago.tipopago == (int)TipoPago.Cheque || itfp.fpago.tipopago == (int)TipoPago.ChequePosfechado))
                                    ? true : false;

        public Boolean haycheque => (itfp.cheque != null) ? true : false;
        public Boolean nohaycheque => !haycheque;

        /// <summary>
        /// True when the method is an account receivable or its tipo equals 1; false when there is
        /// no method.
        /// </summary>
        public Boolean EsCredito => (itfp.fpago != null && (itfp.fpago.escuentaporcobrar || itfp.fpago.tipo == 1)) ? true : false;

        public Boolean EsTransacBancaria =>
            itfp.fpago != null && itfp.fpago.tipopago == (int)TipoPago.TransaccionBancaria
                ? true
                : false;

        public String num
        {
            get
            {
                return itfp.num;
            }
            set
            {
                if (value != itfp.num)
                {
                    itfp.num = value;
                    OnPropertyChanged("num");
                }
            }
        }

        public String fpagoID
        {
            get
            {
                return itfp.fpagoID;
            }
            set
            {
                // Unlike the other setters, this one has no equality check, so it calls SetFpago
                // and raises fpagoID even when the same id is assigned again.
                DocBuilderBase.SetFpago(value, itfp);
                OnPropertyChanged("fpagoID");
            }
        }

        public Int32 plazo
        {
            get
            {
                return itfp.plazo;
            }
            set
            {
                if (value != itfp.plazo)
                {
                    // Goes through the builder rather than setting itfp.plazo directly. Any
                    // follow-on change the itfpago reports for fechaven is relayed by
                    // it_PropertyChanged.
                    DocBuilderBase.SetPlazofpago(value, itfp);
                    OnPropertyChanged("plazo");
                }
            }
        }

        public DateTime? fechaven
        {
            get
            {
                return itfp.fechaven;
            }
            set
            {
                // The new date is applied only when the line already has a due date and the new
                // value is non-null and different. For example, when fechaven is null, assigning a
                // date does nothing, and assigning null never clears it.
                if (itfp.fechaven != null && value.HasValue && value != itfp.fechaven)
                {
                    DocBuilderBase.SetFechavenfpago(value.Value, itfp);
                    OnPropertyChanged("fechaven");
                }
            }
        }

        public Decimal vrfpago
        {
            get
            {
                return itfp.vrfpago;
            }
            set
            {
                if (value != itfp.vrfpago)
                {
                    DocBuilderBase.SetVrfpago(value, itfp, true);
                    OnPropertyChanged("vrfpago");
                }
            }
        }

        /// <summary>
        /// The payment method is editable only when the document type's forfpago flag is false.
        /// </summary>
        public Boolean PermiteCambiarFpago => !DocBuilderBase.TipDoc.forfpago;

        public fpago fpago
        {
            get => itfp.fpago == null ? fpagoNull : itfp.fpago;
            set
            {
                if (value == fpagoNull)
                    DocBuilderBase.SetFpago((fpago)null, itfp);
                else
                    DocBuilderBase.SetFpago(value, itfp);

                OnPropertyChanged("fpago");
                // Cheque is raised as well, so bindings on the cheque reread it after SetFpago has
                // run.
                OnPropertyChanged("Cheque");
            }
        }

        public String voucher
        {
            get
            {
                return itfp.voucher;
            }
            set
            {
                if (value != itfp.voucher)
                {
                    itfp.voucher = value;
                    OnPropertyChanged("voucher");
                }
            }
        }

        public Boolean TransacBancariaCliente
        {
            get
            {
                return itfp.transacbancariacliente;
            }
            set
            {
                if (value != itfp.transacbancariacliente)
                {
                    itfp.transacbancariacliente = value;
                    OnPropertyChanged("TransacBancariaCliente");
                }
            }
        }

        public tercero BancoTransacBancaria
        {
            get
            {
                return itfp.bancotransacbancaria != null ? itfp.bancotransacbancaria : bancoNull;
            }
            set
            {
                // Picking the placeholder leaves both the bank object and its id null; any other
                // bank sets both, keeping them in step.
                if (value == bancoNull)
                {
                    // Both the navigation and bancotransacbancariaID are cleared.
                    itfp.bancotransacbancaria = null;
                    itfp.bancotransacbancariaID = null;
                }
                else
                {
                    itfp.bancotransacbancaria = value;
                    itfp.bancotransacbancariaID = value.id;
                }

                OnPropertyChanged("BancoTransacBancaria");
            }
        }

        public DateTime? FechaTransacBancaria
        {
            get
            {
                return itfp.fechatransacbancaria;
            }
            set
            {
                // Follows the same rule as fechaven: the date only changes when one is already set
                // and the new value is non-null and different.
                if (itfp.fechatransacbancaria != null && value.HasValue && value != itfp.fechatransacbancaria)
                {
                    itfp.fechatransacbancaria = value;
                    OnPropertyChanged("FechaTransacBancaria");
                }
            }
        }

        #region Manejo de Cheques

        public cheque Cheque => itfp.cheque;

        public String chequenum
        {
            get
            {
                return (itfp.cheque == null) ? null : itfp.cheque.chequenum;
            }
            set
            {
                // Ignored while the line has no cheque, so a number typed before
                // AgregarNuevoCheque is lost.
                if (itfp.cheque != null && value != itfp.cheque.chequenum)
                {
                    itfp.cheque.chequenum = value;
                    OnPropertyChanged("chequenum");
                }
            }
        }

        public DateTime? fechacheque
        {
            get
            {
                // Null when there is no cheque; otherwise the cheque's non-nullable fecha is
                // returned as DateTime?.
                return (itfp.cheque == null) ? (DateTime?)null : itfp.cheque.fecha;
            }
            set
            {
                if (itfp.cheque != null && value.HasValue && value != itfp.cheque.fecha)
                {
                    itfp.cheque.fecha = value.Value;
                    OnPropertyChanged("fechacheque");
                }
            }
        }

        public tercero banco
        {
            get
            {
                return itfp.cheque != null && itfp.cheque.banco != null ? itfp.cheque.banco : bancoNull;
            }
            set
            {

                // Without a cheque the choice is dropped, but banco is still raised so the picker
                // rereads the getter and falls back to the placeholder.
                if (itfp.cheque != null)
                {
                    if (value == bancoNull)
                    {
                        // As with the transfer bank, bancoID is cleared when the
                        // placeholder is chosen.
                        itfp.cheque.banco = null;
                        itfp.cheque.bancoID = null;
                    }
                    else
                    {
                        itfp.cheque.banco = value;
                        itfp.cheque.bancoID = value.id;
                    }
                }

                OnPropertyChanged("banco");
            }
        }
        #endregion


        public List<fpago> Fpagos
        {
            get
            {
                if (_fpagos == null)
                {
                    // Built on first read and cached for the life of the view model. The
                    // placeholder is inserted into the list that GetValidFpagos returns, so it
                    // sits at index 0.
                    _fpagos = DocBuilderBase.GetValidFpagos();
                    _fpagos.Insert(0, fpagoNull);
                }

                return _fpagos;
            }
        }

        public List<tercero> Bancos
        {
            get
            {
                if (_bancos == null)
                {
                    // Every tercero flagged esbanco is loaded through the builder's unit of work
                    // the first time the list is read, and the placeholder is put in front.
                    _bancos = DocBuilderBase.UOW.GetRepository<tercero>().GetQuery(t => t.esbanco).ToList();
                    _bancos.Insert(0, bancoNull);
                }

                return _bancos;
            }
        }
    }
}
