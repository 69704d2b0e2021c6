/*
 * Represents a dated statement movement. It holds the amounts movextracto, saldoext, salini and
 * saldo, a period from fdesde to fhasta, the flags concilia and conciliap, and links to a cuenta,
 * an areadatos, an empresa and the itconcilia records that reference it. Each scalar setter stores
 * the value and then notifies by name. Reference navigations pass the cached object's key and the
 * matching foreign-key field to ShoudLoadNavigationProperty before calling the lazy-load delegate.
 * The itconcilias collection goes to the delegate on every read.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class extractob : BindableBase
    {
        public extractob(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// DateTime is a value type, so a new instance holds DateTime.MinValue here until fecha is
        /// assigned; the same holds for fdesde and fhasta.
        /// </summary>
        private DateTime _fecha;
        public DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }

        private string _detalle;
        public string detalle
        {
            get { return _detalle; }
            set
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }

        /// <summary>
        /// Decimal amounts start at zero, and no setter checks their sign or how movextracto,
        /// saldoext, salini and saldo relate to each other.
        /// </summary>
        private decimal _movextracto;
        public decimal movextracto
        {
            get { return _movextracto; }
            set
            {
                _movextracto = value;
                OnPropertyChanged("movextracto");
            }
        }

        private DateTime _fdesde;
        public DateTime fdesde
        {
            get { return _fdesde; }
            set
            {
                _fdesde = value;
                OnPropertyChanged("fdesde");
            }
        }

        private DateTime _fhasta;
        public DateTime fhasta
        {
            get { return _fhasta; }
            set
            {
                _fhasta = value;
                OnPropertyChanged("fhasta");
            }
        }

        /// <summary>
        /// cuentaID is a string key, and the cuenta getter matches it against the cuenta's codigo
        /// rather than an id.
        /// </summary>
        private string _cuentaID;
        public string cuentaID
        {
            get { return _cuentaID; }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }

        private decimal _saldoext;
        public decimal saldoext
        {
            get { return _saldoext; }
            set
            {
                _saldoext = value;
                OnPropertyChanged("saldoext");
            }
        }

        private decimal _salini;
        public decimal salini
        {
            get { return _salini; }
            set
            {
                _salini = value;
                OnPropertyChanged("salini");
            }
        }

        private decimal _saldo;
        public decimal saldo
        {
            get { return _saldo; }
            set
            {
                _saldo = value;
                OnPropertyChanged("saldo");
            }
        }

        /// <summary>
        /// Nullable, and unlike the other key fields it has no navigation property in this class.
        /// </summary>
        private Nullable<int> _tipodocbID;
        public Nullable<int> tipodocbID
        {
            get { return _tipodocbID; }
            set
            {
                _tipodocbID = value;
                OnPropertyChanged("tipodocbID");
            }
        }

        private string _numero;
        public string numero
        {
            get { return _numero; }
            set
            {
                _numero = value;
                OnPropertyChanged("numero");
            }
        }

        /// <summary>
        /// concilia and conciliap are independent flags; setting one does not change the other.
        /// </summary>
        private bool _concilia;
        public bool concilia
        {
            get { return _concilia; }
            set
            {
                _concilia = value;
                OnPropertyChanged("concilia");
            }
        }

        private bool _conciliap;
        public bool conciliap
        {
            get { return _conciliap; }
            set
            {
                _conciliap = value;
                OnPropertyChanged("conciliap");
            }
        }

        private int _areadatosID;
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }

        private string _voucher;
        public string voucher
        {
            get { return _voucher; }
            set
            {
                _voucher = value;
                OnPropertyChanged("voucher");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private ICollection<itconcilia> _itconcilias;
        public virtual ICollection<itconcilia> itconcilias
        {
            // No key check guards this collection, so every read passes through Load.
            get { return LazyLoader.Load(this, ref _itconcilias, "itconcilias"); }
            set { _itconcilias = value; }
        }

        private areadatos _areadatos;
        public virtual areadatos areadatos
        {
            // Passes the cached areadatos id, or null when nothing is cached, together with
            // areadatosID. When the check returns false, the cached field is returned without
            // loading, even if it is null.
            get { if (!ShoudLoadNavigationProperty(_areadatos?.id, areadatosID)) return _areadatos; return LazyLoader.Load(this, ref _areadatos, "areadatos"); }
            set { _areadatos = value; }
        }

        private cuenta _cuenta;
        public virtual cuenta cuenta
        {
            // Compares by codigo: ShoudLoadNavigationProperty receives the cached cuenta's codigo
            // and the string cuentaID.
            get { if (!ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID)) return _cuenta; return LazyLoader.Load(this, ref _cuenta, "cuenta"); }
            set { _cuenta = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get { if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa; return LazyLoader.Load(this, ref _empresa, "empresa"); }
            set { _empresa = value; }
        }

        public extractob()
        {
            // When the lazy-load constructor is used, this runs before the delegate is stored,
            // because that constructor chains here first.
            this.itconcilias = new HashSet<itconcilia>();
        }
    }
}
