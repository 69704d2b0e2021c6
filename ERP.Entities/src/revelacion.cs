/*
 * Holds one record with its company, type, code, name, note, start date, account, optional
 * document, a shown flag, an inactive flag and creation and update audit fields. Each scalar
 * property raises a change notification through BindableBase whenever it is set. Three reference
 * properties return the related account, document and company: each getter first compares the key
 * of the object it already holds with the matching ID property. When that check passes, the getter
 * hands its backing field to the loader's Load extension. A loader exists only when the object was
 * built through the one-argument constructor.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class revelacion : BindableBase
    {
        public revelacion()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so any setup there runs before the loader
        /// is stored; an object made with the parameterless constructor keeps LazyLoader null.
        /// </summary>
        public revelacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private and set only by the constructor. The navigation getters pass it to the Load
        /// extension together with this entity, a reference to the backing field and the navigation
        /// name.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        /// <summary>
        /// The backing fields are written only through the properties below, so each change raises
        /// its notification; assigning a field directly from inside the class would skip it.
        /// </summary>
        private int _id;
        private int _empresaID;
        private string _tipo;
        private int _codigo;
        private string _nombre;
        private string _nota;
        private DateTime _fechainicio;
        private string _cuentaID;
        /// <summary>
        /// Nullable, unlike the other keys, so a record can exist with no document; the documento
        /// getter passes this value to the load check even when it is null.
        /// </summary>
        private Nullable<int> _documentoID;
        private bool _apliestadof;
        private bool _inactivo;
        /// <summary>
        /// Kept apart from the inactivo flag; nothing in this class keeps the flag and this date
        /// consistent with each other.
        /// </summary>
        private Nullable<System.DateTime> _fechainactivo;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private bool _mostrar;
        /// <summary>
        /// The setter does not compare old and new values, so assigning the same id again still
        /// raises the notification; every property in this region behaves the same way.
        /// </summary>
        public int id 
        { 
            get{
                return _id;
            }
            set
            {
                _id = value;
                // The name passed must match the property name exactly, because listeners that
                // match on the name would otherwise miss the change.
                OnPropertyChanged("id");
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

        public string tipo 
        { 
            get{
                return _tipo;
            }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        public int codigo 
        { 
            get{
                return _codigo;
            }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        public string nombre 
        { 
            get{
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public string nota 
        { 
            get{
                return _nota;
            }
            set
            {
                _nota = value;
                OnPropertyChanged("nota");
            }
        }

        public DateTime fechainicio 
        { 
            get{
                return _fechainicio;
            }
            set
            {
                _fechainicio = value;
                OnPropertyChanged("fechainicio");
            }
        }

        public string cuentaID 
        { 
            get{
                return _cuentaID;
            }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }

        public Nullable<int> documentoID 
        { 
            get{
                return _documentoID;
            }
            set
            {
                _documentoID = value;
                OnPropertyChanged("documentoID");
            }
        }

        public bool apliestadof 
        { 
            get{
                return _apliestadof;
            }
            set
            {
                _apliestadof = value;
                OnPropertyChanged("apliestadof");
            }
        }

        public bool inactivo 
        { 
            get{
                return _inactivo;
            }
            set
            {
                _inactivo = value;
                OnPropertyChanged("inactivo");
            }
        }

        public Nullable<System.DateTime> fechainactivo 
        { 
            get{
                return _fechainactivo;
            }
            set
            {
                _fechainactivo = value;
                OnPropertyChanged("fechainactivo");
            }
        }

        public string creadopor 
        { 
            get{
                return _creadopor;
            }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }

        public Nullable<System.DateTime> fcreo 
        { 
            get{
                return _fcreo;
            }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }

        public string modifipor 
        { 
            get{
                return _modifipor;
            }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }

        public Nullable<System.DateTime> fupdate 
        { 
            get{
                return _fupdate;
            }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        public bool mostrar 
        { 
            get{
                return _mostrar;
            }
            set
            {
                _mostrar = value;
                OnPropertyChanged("mostrar");
            }
        }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// The setter below only stores the object; unlike the scalar properties it raises no
        /// notification and does not update cuentaID.
        /// </summary>
        private cuenta _cuenta;
        public virtual cuenta cuenta 
        { 
            get
            {
                // Passes the held account's codigo, or null when none is held because of ?.,
                // together with cuentaID to the check. On a pass the getter returns Load's result,
                // and since the field goes by ref, Load can fill it for later reads. Otherwise the
                // held value, possibly null, is returned.
                if (this.ShoudLoadNavigationProperty(_cuenta?.codigo, this.cuentaID))
                   return LazyLoader.Load(this, ref _cuenta, "cuenta");
                return _cuenta;
            }
            set
            {
                _cuenta = value;
            }
        }

        private documento _documento;
        public virtual documento documento 
        { 
            get
            {
                // Same pattern, keyed on the held document's id and the nullable documentoID, so a
                // record without a document hands null as its key to the check.
                if (this.ShoudLoadNavigationProperty(_documento?.id, this.documentoID))
                   return LazyLoader.Load(this, ref _documento, "documento");
                return _documento;
            }
            set
            {
                _documento = value;
            }
        }

        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                // Keyed on the held company's id and empresaID; being a non-nullable int,
                // empresaID is never null here, though it may still be zero.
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
