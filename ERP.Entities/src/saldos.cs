/*
 * Holds one row of balance figures tied to an empresa, a cuenta and a tercero, and exposes each
 * column as a property whose setter stores the value and then raises OnPropertyChanged with the
 * property's name. The related coddian, cuenta, empresa and tercero objects sit in private fields
 * and are resolved when read. Each getter passes the cached object's key and the matching foreign
 * key to ShoudLoadNavigationProperty. Only when that returns true does it return LazyLoader.Load,
 * which receives the field by ref so the loaded object can be stored in it. Every numeric and flag
 * column is nullable, so null means no value rather than zero.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class saldos : BindableBase
    {
        private int _id;
        private int? _empresaID;
        private string _cuentaID;
        private string _terceroID;
        private decimal? _salant;
        private decimal? _debito;
        private decimal? _credito;
        private decimal? _saldo;
        private decimal? _base;
        private decimal? _base2;
        private bool? _esdescontable;
        private bool? _esnodescontable;
        private int? _coddianbaseID;
        private coddian _coddian;
        private cuenta _cuenta;
        private empresa _empresa;
        private tercero _tercero;
        /// <summary>
        /// Stores the loader delegate for the navigation getters after this() has run; objects
        /// built with the parameterless constructor keep LazyLoader null.
        /// </summary>
        public saldos(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            // The notification name is a string literal, so renaming a property means changing the
            // literal in its setter as well; every setter below follows this rule.
            set { _id = value; OnPropertyChanged("id"); }
        }

        public int? empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public string cuentaID
        {
            get { return _cuentaID; }
            set { _cuentaID = value; OnPropertyChanged("cuentaID"); }
        }

        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value; OnPropertyChanged("terceroID"); }
        }

        public decimal? salant
        {
            get { return _salant; }
            set { _salant = value; OnPropertyChanged("salant"); }
        }

        public decimal? debito
        {
            get { return _debito; }
            set { _debito = value; OnPropertyChanged("debito"); }
        }

        public decimal? credito
        {
            get { return _credito; }
            set { _credito = value; OnPropertyChanged("credito"); }
        }

        public decimal? saldo
        {
            get { return _saldo; }
            set { _saldo = value; OnPropertyChanged("saldo"); }
        }

        public decimal? @base
        {
            get { return _base; }
            // The @ escape is not part of the name, so the notification reports "base", which is
            // the name that bindings see.
            set { _base = value; OnPropertyChanged("base"); }
        }

        public decimal? base2
        {
            get { return _base2; }
            set { _base2 = value; OnPropertyChanged("base2"); }
        }

        public bool? esdescontable
        {
            get { return _esdescontable; }
            set { _esdescontable = value; OnPropertyChanged("esdescontable"); }
        }

        public bool? esnodescontable
        {
            get { return _esnodescontable; }
            set { _esnodescontable = value; OnPropertyChanged("esnodescontable"); }
        }

        public int? coddianbaseID
        {
            get { return _coddianbaseID; }
            set { _coddianbaseID = value; OnPropertyChanged("coddianbaseID"); }
        }


        public virtual coddian coddian
        {
            get
            {
                // The cached coddian's id is compared with coddianbaseID; assigning coddian does
                // not change coddianbaseID.
                if (ShoudLoadNavigationProperty(_coddian?.id, coddianbaseID))
                {
                    return LazyLoader.Load(this, ref _coddian);
                }
                return _coddian;
            }
            // Navigation setters only store the object: they raise no change notification and
            // leave the ID properties unchanged.
            set { _coddian = value; }
        }

        public virtual cuenta cuenta
        {
            get
            {
                // cuenta is matched by its codigo against the string cuentaID, while empresa,
                // coddian and tercero are matched through their id.
                if (ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID))
                {
                    return LazyLoader.Load(this, ref _cuenta);
                }
                return _cuenta;
            }
            set { _cuenta = value; }
        }

        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set { _empresa = value; }
        }

        public virtual tercero tercero
        {
            get
            {
                if (ShoudLoadNavigationProperty(_tercero?.id, terceroID))
                {
                    return LazyLoader.Load(this, ref _tercero);
                }
                return _tercero;
            }
            set { _tercero = value; }
        }

        public saldos()
        {
        }

    }
}
