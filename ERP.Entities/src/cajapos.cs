/*
 * Holds one cajapos row. It has string settings (descripcion, servidor, empresabd, usuario,
 * contrasena, pc), the flags seguridadintegrada and bloqueado, the decimal fondocaja, and two
 * tipodoc keys, and every setter calls OnPropertyChanged. There are no collections, so the
 * parameterless constructor has nothing to fill. Three reference navigations load through the
 * LazyLoader delegate from the one-argument constructor. tipodoc1 and tipodoc2 are both tipodoc
 * references, told apart only by their keys tipodoc1ID and tipodoc2ID; each key is checked against
 * the held entity's codigo.
 */
using ERP.Entities.Extensions;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class cajapos : BindableBase
    {
        private int _id;
        private string _descripcion;
        private string _servidor;
        private string _empresabd;
        private bool _seguridadintegrada;
        private string _usuario;
        /// <summary>
        /// Stored and returned exactly as assigned; the setter does not transform the value before
        /// notifying.
        /// </summary>
        private string _contrasena;
        private bool _bloqueado;
        private string _tipodoc1ID;
        private string _tipodoc2ID;
        private string _pc;
        private decimal _fondocaja;
        private int _empresaID;
        private empresa _empresa;
        private tipodoc _tipodoc1;
        private tipodoc _tipodoc2;


        /// <summary>
        /// The chained parameterless constructor is empty, so this one only assigns the delegate.
        /// Objects built with cajapos() have a null LazyLoader.
        /// </summary>
        public cajapos(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set
            {
                // No equality check is made, so OnPropertyChanged runs on every assignment. The
                // literal must be updated by hand if the property is renamed.
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        public string servidor
        {
            get { return _servidor; }
            set
            {
                _servidor = value;
                OnPropertyChanged("servidor");
            }
        }
        public string empresabd
        {
            get { return _empresabd; }
            set
            {
                _empresabd = value;
                OnPropertyChanged("empresabd");
            }
        }
        public bool seguridadintegrada
        {
            get { return _seguridadintegrada; }
            set
            {
                _seguridadintegrada = value;
                OnPropertyChanged("seguridadintegrada");
            }
        }
        public string usuario
        {
            get { return _usuario; }
            set
            {
                _usuario = value;
                OnPropertyChanged("usuario");
            }
        }
        public string contrasena
        {
            get { return _contrasena; }
            set
            {
                _contrasena = value;
                OnPropertyChanged("contrasena");
            }
        }
        public bool bloqueado
        {
            get { return _bloqueado; }
            set
            {
                _bloqueado = value;
                OnPropertyChanged("bloqueado");
            }
        }
        public string tipodoc1ID
        {
            get { return _tipodoc1ID; }
            set
            {
                _tipodoc1ID = value;
                OnPropertyChanged("tipodoc1ID");
            }
        }
        public string tipodoc2ID
        {
            get { return _tipodoc2ID; }
            set
            {
                _tipodoc2ID = value;
                OnPropertyChanged("tipodoc2ID");
            }
        }
        public string pc
        {
            get { return _pc; }
            set
            {
                _pc = value;
                OnPropertyChanged("pc");
            }
        }
        /// <summary>
        /// Any decimal is accepted, including zero or a negative value, and no range check is made.
        /// </summary>
        public decimal fondocaja
        {
            get { return _fondocaja; }
            set
            {
                _fondocaja = value;
                OnPropertyChanged("fondocaja");
            }
        }
        /// <summary>
        /// Defaults to 0 until set, and the empresa getter passes that 0 to its check.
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
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual tipodoc tipodoc1
        {
            // The check gets _tipodoc1?.codigo, which is null when nothing is held, and
            // tipodoc1ID. When it is true, Load fills _tipodoc1 through the ref; otherwise the
            // held entity is returned. tipodoc2 does the same with its own field and key.
            get { return ShoudLoadNavigationProperty(_tipodoc1?.codigo, tipodoc1ID) ? LazyLoader.Load(this, ref _tipodoc1) : _tipodoc1; }
            // Stores the entity only. tipodoc1ID is not updated and no notification is raised, so
            // the next read pairs the new entity's codigo with the old key.
            set { _tipodoc1 = value; }
        }
        public virtual tipodoc tipodoc2
        {
            get { return ShoudLoadNavigationProperty(_tipodoc2?.codigo, tipodoc2ID) ? LazyLoader.Load(this, ref _tipodoc2) : _tipodoc2; }
            set { _tipodoc2 = value; }
        }
    
        public cajapos()
        {
            
        }
    }
}
