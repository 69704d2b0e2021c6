/*
 * Holds one flat bindable record of 39 values. Each is a private field behind a property whose
 * setter stores the value and then calls OnPropertyChanged with the property's name. Several
 * values spread one kind of data over separate fields (nombre/nombre2, telefono/telefono2, code
 * and name pairs), and nothing in the class combines them or keeps them in step. There are no
 * navigation properties and no computed members; a second constructor only keeps an Action<object,
 * string> in a private property.
 */
using Fennetix.Common.Core;
using System;
namespace ERP.Entities
{
    public class tmptercero : BindableBase
    {
        /// <summary>
        /// All fields start at their type defaults: null for strings and Nullable values, 0 for the
        /// int key.
        /// </summary>
        private int _id;
        private string _codigo;
        private string _nombre;
        private string _nombre2;
        private string _apellido1;
        private string _apellido2;
        private string _direccion;
        private string _telefono;
        /// <summary>
        /// Nullable, so a missing value is null rather than 0, and readers must tell the two apart.
        /// </summary>
        private Nullable<decimal> _cupo;
        /// <summary>
        /// Same name and type (string) as tmprecio.listprecioID, but this class holds only the
        /// text; no navigation property resolves it.
        /// </summary>
        private string _listprecioID;
        /// <summary>
        /// Stored apart from cod_vendedor further down; setting one leaves the other unchanged.
        /// </summary>
        private string _vendedorID;
        private string _zonaID;
        /// <summary>
        /// A nullable int, so null and 0 are distinct states.
        /// </summary>
        private Nullable<int> _diasrotacion;
        /// <summary>
        /// Free text: the setter does not restrict it to any set of values, and nothing ties it to
        /// motivobloqueo.
        /// </summary>
        private string _estado;
        private string _motivobloqueo;
        private string _departamento;
        /// <summary>
        /// Kept separately from ciudadID; assigning either does not update the other.
        /// </summary>
        private string _ciudad;
        private string _condiventa;
        private string _tipoidentificacion;
        private Nullable<decimal> _dtoxventa;
        /// <summary>
        /// Nullable&lt;bool&gt; has three states: null, true and false. A test like perjuridic ==
        /// true treats null the same as false, while perjuridic.Value throws
        /// InvalidOperationException when it is null.
        /// </summary>
        private Nullable<bool> _perjuridic;
        private string _nombrec;
        private string _condipagoID;
        private string _direccion2;
        private string _claseid;
        /// <summary>
        /// A nullable int stored as given; nothing here computes it from codigo or checks it
        /// against codigo.
        /// </summary>
        private Nullable<int> _digver;
        private string _telefono2;
        private string _movil;
        /// <summary>
        /// Stored alongside nombre, nombre2, apellido1, apellido2 and nombrec. The class never
        /// builds it from those parts, so each must be assigned on its own.
        /// </summary>
        private string _nombrecliente;
        private string _cod_canal;
        private string _nom_canal;
        private string _cod_subcanal;
        private string _nom_subcanal;
        private string _califica;
        /// <summary>
        /// Held separately from dtoxventa; both are nullable decimals with no range check.
        /// </summary>
        private Nullable<decimal> _dto_comercial;
        private string _cod_vendedor;
        private string _ciudadID;
        private string _email;
        private string _observa;
    
        public tmptercero()
        {
        }
    
        /// <summary>
        /// Runs the parameterless constructor first, then stores the delegate.
        /// </summary>
        public tmptercero(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        /// <summary>
        /// Each setter stores first and notifies second, unconditionally, so a listener that reads
        /// the property during the notification sees the new value.
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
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
        public string nombre2
        {
            get { return _nombre2; }
            set { _nombre2 = value; OnPropertyChanged("nombre2"); }
        }
        public string apellido1
        {
            get { return _apellido1; }
            set { _apellido1 = value; OnPropertyChanged("apellido1"); }
        }
        public string apellido2
        {
            get { return _apellido2; }
            set { _apellido2 = value; OnPropertyChanged("apellido2"); }
        }
        public string direccion
        {
            get { return _direccion; }
            set { _direccion = value; OnPropertyChanged("direccion"); }
        }
        public string telefono
        {
            get { return _telefono; }
            set { _telefono = value; OnPropertyChanged("telefono"); }
        }
        public Nullable<decimal> cupo
        {
            get { return _cupo; }
            set { _cupo = value; OnPropertyChanged("cupo"); }
        }
        public string listprecioID
        {
            get { return _listprecioID; }
            set { _listprecioID = value; OnPropertyChanged("listprecioID"); }
        }
        public string vendedorID
        {
            get { return _vendedorID; }
            set { _vendedorID = value; OnPropertyChanged("vendedorID"); }
        }
        public string zonaID
        {
            get { return _zonaID; }
            set { _zonaID = value; OnPropertyChanged("zonaID"); }
        }
        public Nullable<int> diasrotacion
        {
            get { return _diasrotacion; }
            set { _diasrotacion = value; OnPropertyChanged("diasrotacion"); }
        }
        public string estado
        {
            get { return _estado; }
            set { _estado = value; OnPropertyChanged("estado"); }
        }
        public string motivobloqueo
        {
            get { return _motivobloqueo; }
            set { _motivobloqueo = value; OnPropertyChanged("motivobloqueo"); }
        }
        public string departamento
        {
            get { return _departamento; }
            set { _departamento = value; OnPropertyChanged("departamento"); }
        }
        public string ciudad
        {
            get { return _ciudad; }
            set { _ciudad = value; OnPropertyChanged("ciudad"); }
        }
        public string condiventa
        {
            get { return _condiventa; }
            set { _condiventa = value; OnPropertyChanged("condiventa"); }
        }
        public string tipoidentificacion
        {
            get { return _tipoidentificacion; }
            set { _tipoidentificacion = value; OnPropertyChanged("tipoidentificacion"); }
        }
        public Nullable<decimal> dtoxventa
        {
            get { return _dtoxventa; }
            set { _dtoxventa = value; OnPropertyChanged("dtoxventa"); }
        }
        public Nullable<bool> perjuridic
        {
            get { return _perjuridic; }
            set { _perjuridic = value; OnPropertyChanged("perjuridic"); }
        }
        public string nombrec
        {
            get { return _nombrec; }
            set { _nombrec = value; OnPropertyChanged("nombrec"); }
        }
        public string condipagoID
        {
            get { return _condipagoID; }
            set { _condipagoID = value; OnPropertyChanged("condipagoID"); }
        }
        public string direccion2
        {
            get { return _direccion2; }
            set { _direccion2 = value; OnPropertyChanged("direccion2"); }
        }
        public string claseid
        {
            get { return _claseid; }
            set { _claseid = value; OnPropertyChanged("claseid"); }
        }
        public Nullable<int> digver
        {
            get { return _digver; }
            set { _digver = value; OnPropertyChanged("digver"); }
        }
        public string telefono2
        {
            get { return _telefono2; }
            set { _telefono2 = value; OnPropertyChanged("telefono2"); }
        }
        public string movil
        {
            get { return _movil; }
            set { _movil = value; OnPropertyChanged("movil"); }
        }
        public string nombrecliente
        {
            get { return _nombrecliente; }
            set { _nombrecliente = value; OnPropertyChanged("nombrecliente"); }
        }
        public string cod_canal
        {
            get { return _cod_canal; }
            set { _cod_canal = value; OnPropertyChanged("cod_canal"); }
        }
        public string nom_canal
        {
            get { return _nom_canal; }
            set { _nom_canal = value; OnPropertyChanged("nom_canal"); }
        }
        public string cod_subcanal
        {
            get { return _cod_subcanal; }
            set { _cod_subcanal = value; OnPropertyChanged("cod_subcanal"); }
        }
        public string nom_subcanal
        {
            get { return _nom_subcanal; }
            set { _nom_subcanal = value; OnPropertyChanged("nom_subcanal"); }
        }
        public string califica
        {
            get { return _califica; }
            set { _califica = value; OnPropertyChanged("califica"); }
        }
        public Nullable<decimal> dto_comercial
        {
            get { return _dto_comercial; }
            set { _dto_comercial = value; OnPropertyChanged("dto_comercial"); }
        }
        public string cod_vendedor
        {
            get { return _cod_vendedor; }
            set { _cod_vendedor = value; OnPropertyChanged("cod_vendedor"); }
        }
        public string ciudadID
        {
            get { return _ciudadID; }
            set { _ciudadID = value; OnPropertyChanged("ciudadID"); }
        }
        /// <summary>
        /// Any text is accepted; the setter applies no format check.
        /// </summary>
        public string email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("email"); }
        }
        public string observa
        {
            get { return _observa; }
            set { _observa = value; OnPropertyChanged("observa"); }
        }
    }
}
