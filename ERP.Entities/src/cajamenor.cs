/*
 * Holds one cajamenor row. Its scalar properties include the decimal monto, the reembolsado flag,
 * and creation and modification names and dates, and each setter calls OnPropertyChanged. The
 * itcajamenores collection and four reference navigations load through the LazyLoader delegate
 * given to the one-argument constructor. That constructor runs the parameterless one first, so the
 * collection starts as an empty HashSet. Reference getters pair each held entity's key with a
 * foreign key on this row: areadatos with areadatosID, cuenta with ctacontrapID, empresa with
 * empresaID and tercero with responsableID.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class cajamenor : BindableBase
    {
        private int _id;
        private string _nombre;
        private decimal _monto;
        private string _responsableID;
        private string _creadopor;
        private DateTime? _fechacreacion;
        private string _modifipor;
        private DateTime? _fechamodi;
        private string _ctacontrapID;
        private int _areadatosID;
        private bool _reembolsado;
        private int _empresaID;
        private string _tipo;
        private ICollection<itcajamenor> _itcajamenores;
        private areadatos _areadatos;
        private cuenta _cuenta;
        private empresa _empresa;
        private tercero _tercero;


        /// <summary>
        /// The this() call creates the empty itcajamenores set before LazyLoader is assigned. The
        /// parameterless constructor alone leaves LazyLoader null.
        /// </summary>
        public cajamenor(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set
            {
                // Every assignment calls OnPropertyChanged, even when the value has not changed.
                // The literal must match the property name.
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        /// <summary>
        /// The setter accepts any decimal, including zero or a negative value, and does no range
        /// check before storing it.
        /// </summary>
        public decimal monto
        {
            get { return _monto; }
            set
            {
                _monto = value;
                OnPropertyChanged("monto");
            }
        }
        /// <summary>
        /// Foreign key text for the tercero navigation, whose getter pairs it with the held
        /// tercero's id.
        /// </summary>
        public string responsableID
        {
            get { return _responsableID; }
            set
            {
                _responsableID = value;
                OnPropertyChanged("responsableID");
            }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
        public DateTime? fechacreacion
        {
            get { return _fechacreacion; }
            set
            {
                _fechacreacion = value;
                OnPropertyChanged("fechacreacion");
            }
        }
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
        public DateTime? fechamodi
        {
            get { return _fechamodi; }
            set
            {
                _fechamodi = value;
                OnPropertyChanged("fechamodi");
            }
        }
        /// <summary>
        /// The navigation that uses this key is named cuenta, and its getter pairs the key with the
        /// held cuenta's codigo.
        /// </summary>
        public string ctacontrapID
        {
            get { return _ctacontrapID; }
            set
            {
                _ctacontrapID = value;
                OnPropertyChanged("ctacontrapID");
            }
        }
        /// <summary>
        /// Defaults to 0 until set; that 0 is then passed to the areadatos check. The same holds
        /// for empresaID.
        /// </summary>
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        public bool reembolsado
        {
            get { return _reembolsado; }
            set
            {
                _reembolsado = value;
                OnPropertyChanged("reembolsado");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
        public virtual ICollection<itcajamenor> itcajamenores
        {
            // Calls Load on every read, with no key check. The setter writes the field directly
            // and raises no notification.
            get => LazyLoader.Load(this, ref _itcajamenores);
            set => _itcajamenores = value;
        }
        public virtual areadatos areadatos
        {
            get { return ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }
        public virtual cuenta cuenta
        {
            // The check gets _cuenta?.codigo, which is null when nothing is held, and
            // ctacontrapID. When it is true, Load fills _cuenta through the ref; otherwise the
            // held entity is returned.
            get { return ShoudLoadNavigationProperty(_cuenta?.codigo, ctacontrapID) ? LazyLoader.Load(this, ref _cuenta) : _cuenta; }
            // Assigning cuenta leaves ctacontrapID as it was. The next read therefore pairs the
            // new entity's codigo with the old key.
            set { _cuenta = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual tercero tercero
        {
            // Pairs the held tercero's id with the string responsableID, not with a field named
            // after the navigation.
            get { return ShoudLoadNavigationProperty(_tercero?.id, responsableID) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set { _tercero = value; }
        }
    
        public cajamenor()
        {
            // Assigned through the setter, which only writes the field, so LazyLoader is not used
            // here.
            itcajamenores = new HashSet<itcajamenor>();
        }
    }
}
