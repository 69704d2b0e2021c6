/*
 * Holds one barrio row as a bindable object. Each scalar setter stores its field and then calls
 * OnPropertyChanged with the property's name. Related rows are reached through navigation getters
 * that call Load on a LazyLoader delegate, and only the one-argument constructor sets that
 * delegate. That constructor first runs the parameterless one, which fills both collections with
 * empty HashSets. The reference getters ask ShoudLoadNavigationProperty first, then either load
 * through the delegate or return the field already held.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class barrio : BindableBase
    {
        private string _codigo;
        private bool _inactivo;
        private string _nombre;
        private string _ciudadID;
        private byte[] _versionfila;
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        private int _empresaID;
        private ICollection<copropiedad> _copropiedades;
        private ICollection<tercero> _terceros;
        private ciudad _ciudad;
        private empresa _empresa;


        /// <summary>
        /// The this() call runs before the body, so both collections already exist when LazyLoader
        /// is assigned. An object built with barrio() keeps a null LazyLoader.
        /// </summary>
        public barrio(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private, and assigned only by the constructor above. Every navigation getter below calls
        /// Load on it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        public string codigo
        {
            get { return _codigo; }
            set
            {
                // There is no equality check, so OnPropertyChanged is called on every assignment,
                // even when the value is the same. The literal passed to it is a plain string, so
                // renaming the property means changing that string by hand.
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        public bool inactivo
        {
            get { return _inactivo; }
            set
            {
                _inactivo = value;
                OnPropertyChanged("inactivo");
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
        public string ciudadID
        {
            get { return _ciudadID; }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }
        /// <summary>
        /// The setter stores the array reference it is given, not a copy. Changing the array's
        /// bytes afterwards raises no notification.
        /// </summary>
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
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
        public DateTime? fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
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
        public DateTime? fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }
        /// <summary>
        /// An int that stays 0 until set; the empresa getter hands this value to the load check.
        /// </summary>
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public virtual ICollection<copropiedad> copropiedades
        {
            // Collection getters call Load on every read, with no key check first. Setters write
            // the field directly, skipping both the loader and OnPropertyChanged.
            get => LazyLoader.Load(this, ref _copropiedades);
            set => _copropiedades = value;
        }
        public virtual ICollection<tercero> terceros
        {
            get => LazyLoader.Load(this, ref _terceros);
            set => _terceros = value;
        }
        public virtual ciudad ciudad
        {
            // The check gets _ciudad?.codigo, which is null while no ciudad is held, together with
            // ciudadID. When the check is true, Load fills _ciudad through the ref and returns it;
            // otherwise the held _ciudad comes back unchanged.
            get { return ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID) ? LazyLoader.Load(this, ref _ciudad) : _ciudad; }
            // Stores the entity only. ciudadID is not changed and no notification is raised, so
            // the next read pairs the new entity's codigo with the old ciudadID.
            set { _ciudad = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public barrio()
        {
            // These assignments go through setters that only write the fields, so the still-unset
            // LazyLoader is not called here.
            copropiedades = new HashSet<copropiedad>();
            terceros = new HashSet<tercero>();

        }
    
        public override string ToString()
        {
            // Null parts concatenate as empty text. For example, codigo "07" with nombre "Centro"
            // gives "07 - Centro", and both null give " - ".
            return codigo + " - " + nombre;
        }
    }
}
