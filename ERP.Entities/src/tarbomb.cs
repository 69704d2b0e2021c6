/*
 * Describes a record identified by a string codigo, with a nombre, a porcentaje and a cuentaID,
 * plus creation and update audit fields and an optional impuestoID. Setters store values and raise
 * OnPropertyChanged. The cuenta, empresa and imptoimpuesto getters consult
 * ShoudLoadNavigationProperty before calling LazyLoader.Load, while the taricas collection always
 * goes through LazyLoader.Load. ToString builds the display text from nombre, cuentaID and
 * porcentaje.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class tarbomb : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private decimal _porcentaje;
        private string _cuentaID;
        private string _creadopor;
        /// <summary>
        /// The creadopor/fcreo and modifipor/fupdate pairs are set only by callers; nothing in this
        /// class stamps them.
        /// </summary>
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        private int _empresaID;
        private int? _impuestoID;
        private ICollection<tarica> _taricas;
        private cuenta _cuenta;
        private empresa _empresa;
        private imptoimpuesto _imptoimpuesto;
        /// <summary>
        /// this() runs first, so taricas already holds an empty HashSet before the loader is
        /// stored.
        /// </summary>
        public tarbomb(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }

        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }

        public decimal porcentaje
        {
            get { return _porcentaje; }
            set { _porcentaje = value; OnPropertyChanged("porcentaje"); }
        }

        public string cuentaID
        {
            get { return _cuentaID; }
            set { _cuentaID = value; OnPropertyChanged("cuentaID"); }
        }

        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor"); }
        }

        public DateTime? fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo"); }
        }

        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor"); }
        }

        public DateTime? fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public int? impuestoID
        {
            get { return _impuestoID; }
            set { _impuestoID = value; OnPropertyChanged("impuestoID"); }
        }


        public virtual ICollection<tarica> taricas
        {
            // This getter has no ShoudLoadNavigationProperty check: every read goes to
            // LazyLoader.Load with the backing field, including the HashSet that the constructor
            // put there.
            get { return LazyLoader.Load(this, ref _taricas); }
            set { _taricas = value; }
        }

        public virtual cuenta cuenta
        {
            get
            {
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

        public virtual imptoimpuesto imptoimpuesto
        {
            get
            {
                // impuestoID is nullable, so a record with no impuestoID passes a null key.
                if (ShoudLoadNavigationProperty(_imptoimpuesto?.id, impuestoID))
                {
                    return LazyLoader.Load(this, ref _imptoimpuesto);
                }
                return _imptoimpuesto;
            }
            set { _imptoimpuesto = value; }
        }

        public tarbomb()
        {
            // Goes through the setter, which only stores the set and raises no notification.
            taricas = new HashSet<tarica>();
        }

        public override string ToString()
        {
            // Null parts concatenate as empty text, and porcentaje is formatted with the current
            // culture. With nombre "A", cuentaID "100" and porcentaje 12.5, the result is "A
            // (100) 12.5%" in a culture that uses a dot as the decimal separator.
            return this.nombre + "   (" + this.cuentaID + ") " + this.porcentaje.ToString() + "%";
        }

    }
}
