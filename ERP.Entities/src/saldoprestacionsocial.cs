/*
 * Holds an amount for a contract in a company on a given date, split by a concept-class string,
 * along with its value and two day counts. It declares no id property. The contrato and empresa
 * references are fetched on demand after comparing each held object's id with the matching key.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class saldoprestacionsocial : BindableBase
    {
        public saldoprestacionsocial()
        {
        }

        public saldoprestacionsocial(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        private System.DateTime _fecha;
        private int _empresaID;
        private int _contratoID;
        /// <summary>
        /// A free string stored as given, with no check against a set of allowed values here.
        /// </summary>
        private string _claseconcepto;
        /// <summary>
        /// valor, dias and diasfiscal are decimals, so a fractional count such as 15.5 days is kept
        /// exactly; nothing here relates the two day counts to each other or to valor.
        /// </summary>
        private decimal _valor;
        private decimal _dias;
        private decimal _diasfiscal;
        public System.DateTime fecha 
        { 
            get{
                return _fecha;
            }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        public int empresaID 
        { 
            get{
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public int contratoID 
        { 
            get{
                return _contratoID;
            }
            set
            {
                _contratoID = value;
                OnPropertyChanged("contratoID");
            }
        }

        public string claseconcepto 
        { 
            get{
                return _claseconcepto;
            }
            set
            {
                _claseconcepto = value;
                OnPropertyChanged("claseconcepto");
            }
        }

        public decimal valor 
        { 
            get{
                return _valor;
            }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        public decimal dias 
        { 
            get{
                return _dias;
            }
            set
            {
                _dias = value;
                OnPropertyChanged("dias");
            }
        }

        public decimal diasfiscal 
        { 
            get{
                return _diasfiscal;
            }
            set
            {
                _diasfiscal = value;
                OnPropertyChanged("diasfiscal");
            }
        }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// The navigation setters store the object without a notification and without touching
        /// contratoID or empresaID.
        /// </summary>
        private contrato _contrato;
        public virtual contrato contrato 
        { 
            get
            {
                // Checks the held contract's id against contratoID; on a pass Load receives the
                // field by ref and its result is returned.
                if (this.ShoudLoadNavigationProperty(_contrato?.id, this.contratoID))
                   return LazyLoader.Load(this, ref _contrato, "contrato");
                return _contrato;
            }
            set
            {
                _contrato = value;
            }
        }

        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                // Same check for the company, keyed on empresaID, which as an int is never null.
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                   return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }
        #endregion

    }
}
