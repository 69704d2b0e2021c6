/*
 * Holds one flat record of 45 values for data binding. Each private field is exposed through a
 * public property whose getter returns it and whose setter stores the new value and then calls
 * OnPropertyChanged, inherited from BindableBase, with the property's name. No property computes,
 * validates or converts anything, and none refers to another entity, so an instance is a plain
 * holder that other code fills and reads. A second constructor also accepts an Action<object,
 * string> and keeps it in a private property.
 */
using Fennetix.Common.Core;
using System;
namespace ERP.Entities
{
    /// <summary>
    /// Derives from BindableBase, which supplies the OnPropertyChanged method that every setter
    /// below calls.
    /// </summary>
    public class tmpinventario : BindableBase
    {
        /// <summary>
        /// Backing fields start at their type defaults until a setter assigns them: null for
        /// strings and Nullable values, 0 for int and decimal, false for bool.
        /// </summary>
        private int _id;
        private string _codigo;
        private string _codigo2;
        /// <summary>
        /// Nullable&lt;long&gt;, so it can be absent (null) and can also hold values beyond the int
        /// range; code reading sku must handle HasValue being false.
        /// </summary>
        private Nullable<long> _sku;
        private string _detalle;
        private string _descripcion;
        private string _descripcion2;
        /// <summary>
        /// Unlike the nearby nullable decimals this is a plain decimal, so it can never be null and
        /// reads as 0 on a fresh instance; a missing source value has to become some number before
        /// it is assigned.
        /// </summary>
        private decimal _saldo;
        private string _codbar;
        /// <summary>
        /// The ten numbered valorventa slots are separate nullable fields rather than a collection.
        /// Code that needs all of them must name each property, and any slot may be null
        /// independently of the others.
        /// </summary>
        private Nullable<decimal> _valorventa1;
        private Nullable<decimal> _valorventa2;
        private Nullable<decimal> _valorventa3;
        private Nullable<decimal> _valorventa4;
        private Nullable<decimal> _valorventa5;
        private Nullable<decimal> _valorventa6;
        private Nullable<decimal> _valorventa7;
        private Nullable<decimal> _valorventa8;
        private Nullable<decimal> _valorventa9;
        private Nullable<decimal> _valorventa10;
        private string _tarivaID;
        private Nullable<decimal> _bonificacion1;
        private Nullable<decimal> _bonificacion2;
        /// <summary>
        /// Like fvencimientoboni2 and fvenciobserva, this is typed as string, so the setter takes
        /// any text unparsed; no format is checked, and comparing or ordering the values falls to
        /// the caller.
        /// </summary>
        private string _fvencimientoboni1;
        private string _fvencimientoboni2;
        private Nullable<decimal> _bonificacion3;
        private Nullable<decimal> _porcebonificacion3;
        private Nullable<decimal> _maxporcendtopermitido;
        private string _observacion;
        private string _fvenciobserva;
        /// <summary>
        /// A string, not a bool: any text is accepted, and nothing in the class turns it into a
        /// true or false answer.
        /// </summary>
        private string _permitemodprecio;
        /// <summary>
        /// The paired ID and name fields (marcaID/nommarca, grupoID/nomgrupo, lineaID/nomlinea) are
        /// stored independently. Changing one does not touch the other, so keeping them in step is
        /// up to whoever assigns them.
        /// </summary>
        private string _marcaID;
        private string _nommarca;
        private string _nombrepres;
        private string _grupoID;
        private string _nomgrupo;
        /// <summary>
        /// Also a string, so any numeric content arrives as text and nothing here converts it.
        /// </summary>
        private string _pesot;
        private string _unid_inv;
        private string _ccostoID;
        private string _nom_tipo_pr;
        private string _nom_sublinea_mercadeo;
        private string _tipo_inv;
        private string _empaque_ppal;
        private string _lineaID;
        private string _nomlinea;
        /// <summary>
        /// Plain bool, so it reads false on a new instance and has no null state.
        /// </summary>
        private bool _inactivo;
    
        /// <summary>
        /// Leaves LazyLoader null and every field at its default.
        /// </summary>
        public tmpinventario()
        {
        }
    
        /// <summary>
        /// Chains to the parameterless constructor first, then keeps the delegate in the private
        /// LazyLoader property.
        /// </summary>
        public tmpinventario(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        /// <summary>
        /// Private, so only the constructor above assigns it and callers can neither read nor
        /// replace it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
    
        /// <summary>
        /// Every setter in this class has the same shape: it stores the value and calls
        /// OnPropertyChanged with a hand-written name literal. There is no equality check, so
        /// assigning the current value again still raises a notification.
        /// </summary>
        public int id
        {
            get { return _id; }
            // The literal must match the property name exactly, casing included ("id", not "Id").
            // Renaming the property without changing the string would notify under a stale name.
            set { _id = value; OnPropertyChanged("id"); }
        }
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo"); }
        }
        public string codigo2
        {
            get { return _codigo2; }
            set { _codigo2 = value; OnPropertyChanged("codigo2"); }
        }
        public Nullable<long> sku
        {
            get { return _sku; }
            set { _sku = value; OnPropertyChanged("sku"); }
        }
        public string detalle
        {
            get { return _detalle; }
            set { _detalle = value; OnPropertyChanged("detalle"); }
        }
        public string descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; OnPropertyChanged("descripcion"); }
        }
        public string descripcion2
        {
            get { return _descripcion2; }
            set { _descripcion2 = value; OnPropertyChanged("descripcion2"); }
        }
        /// <summary>
        /// Accepts any decimal, zero or negative included; nothing here checks a range.
        /// </summary>
        public decimal saldo
        {
            get { return _saldo; }
            set { _saldo = value; OnPropertyChanged("saldo"); }
        }
        public string codbar
        {
            get { return _codbar; }
            set { _codbar = value; OnPropertyChanged("codbar"); }
        }
        /// <summary>
        /// Assigning null clears the slot and still raises the notification.
        /// </summary>
        public Nullable<decimal> valorventa1
        {
            get { return _valorventa1; }
            set { _valorventa1 = value; OnPropertyChanged("valorventa1"); }
        }
        public Nullable<decimal> valorventa2
        {
            get { return _valorventa2; }
            set { _valorventa2 = value; OnPropertyChanged("valorventa2"); }
        }
        public Nullable<decimal> valorventa3
        {
            get { return _valorventa3; }
            set { _valorventa3 = value; OnPropertyChanged("valorventa3"); }
        }
        public Nullable<decimal> valorventa4
        {
            get { return _valorventa4; }
            set { _valorventa4 = value; OnPropertyChanged("valorventa4"); }
        }
        public Nullable<decimal> valorventa5
        {
            get { return _valorventa5; }
            set { _valorventa5 = value; OnPropertyChanged("valorventa5"); }
        }
        public Nullable<decimal> valorventa6
        {
            get { return _valorventa6; }
            set { _valorventa6 = value; OnPropertyChanged("valorventa6"); }
        }
        public Nullable<decimal> valorventa7
        {
            get { return _valorventa7; }
            set { _valorventa7 = value; OnPropertyChanged("valorventa7"); }
        }
        public Nullable<decimal> valorventa8
        {
            get { return _valorventa8; }
            set { _valorventa8 = value; OnPropertyChanged("valorventa8"); }
        }
        public Nullable<decimal> valorventa9
        {
            get { return _valorventa9; }
            set { _valorventa9 = value; OnPropertyChanged("valorventa9"); }
        }
        public Nullable<decimal> valorventa10
        {
            get { return _valorventa10; }
            set { _valorventa10 = value; OnPropertyChanged("valorventa10"); }
        }
        public string tarivaID
        {
            get { return _tarivaID; }
            set { _tarivaID = value; OnPropertyChanged("tarivaID"); }
        }
        /// <summary>
        /// Accepts any decimal or null without checking it against fvencimientoboni1 or any other
        /// field.
        /// </summary>
        public Nullable<decimal> bonificacion1
        {
            get { return _bonificacion1; }
            set { _bonificacion1 = value; OnPropertyChanged("bonificacion1"); }
        }
        public Nullable<decimal> bonificacion2
        {
            get { return _bonificacion2; }
            set { _bonificacion2 = value; OnPropertyChanged("bonificacion2"); }
        }
        public string fvencimientoboni1
        {
            get { return _fvencimientoboni1; }
            set { _fvencimientoboni1 = value; OnPropertyChanged("fvencimientoboni1"); }
        }
        public string fvencimientoboni2
        {
            get { return _fvencimientoboni2; }
            set { _fvencimientoboni2 = value; OnPropertyChanged("fvencimientoboni2"); }
        }
        public Nullable<decimal> bonificacion3
        {
            get { return _bonificacion3; }
            set { _bonificacion3 = value; OnPropertyChanged("bonificacion3"); }
        }
        public Nullable<decimal> porcebonificacion3
        {
            get { return _porcebonificacion3; }
            set { _porcebonificacion3 = value; OnPropertyChanged("porcebonificacion3"); }
        }
        /// <summary>
        /// No bound is enforced here; the setter stores whatever decimal or null it receives.
        /// </summary>
        public Nullable<decimal> maxporcendtopermitido
        {
            get { return _maxporcendtopermitido; }
            set { _maxporcendtopermitido = value; OnPropertyChanged("maxporcendtopermitido"); }
        }
        public string observacion
        {
            get { return _observacion; }
            set { _observacion = value; OnPropertyChanged("observacion"); }
        }
        public string fvenciobserva
        {
            get { return _fvenciobserva; }
            set { _fvenciobserva = value; OnPropertyChanged("fvenciobserva"); }
        }
        public string permitemodprecio
        {
            get { return _permitemodprecio; }
            set { _permitemodprecio = value; OnPropertyChanged("permitemodprecio"); }
        }
        public string marcaID
        {
            get { return _marcaID; }
            set { _marcaID = value; OnPropertyChanged("marcaID"); }
        }
        public string nommarca
        {
            get { return _nommarca; }
            set { _nommarca = value; OnPropertyChanged("nommarca"); }
        }
        public string nombrepres
        {
            get { return _nombrepres; }
            set { _nombrepres = value; OnPropertyChanged("nombrepres"); }
        }
        public string grupoID
        {
            get { return _grupoID; }
            set { _grupoID = value; OnPropertyChanged("grupoID"); }
        }
        public string nomgrupo
        {
            get { return _nomgrupo; }
            set { _nomgrupo = value; OnPropertyChanged("nomgrupo"); }
        }
        public string pesot
        {
            get { return _pesot; }
            set { _pesot = value; OnPropertyChanged("pesot"); }
        }
        public string unid_inv
        {
            get { return _unid_inv; }
            set { _unid_inv = value; OnPropertyChanged("unid_inv"); }
        }
        public string ccostoID
        {
            get { return _ccostoID; }
            set { _ccostoID = value; OnPropertyChanged("ccostoID"); }
        }
        public string nom_tipo_pr
        {
            get { return _nom_tipo_pr; }
            set { _nom_tipo_pr = value; OnPropertyChanged("nom_tipo_pr"); }
        }
        public string nom_sublinea_mercadeo
        {
            get { return _nom_sublinea_mercadeo; }
            set { _nom_sublinea_mercadeo = value; OnPropertyChanged("nom_sublinea_mercadeo"); }
        }
        public string tipo_inv
        {
            get { return _tipo_inv; }
            set { _tipo_inv = value; OnPropertyChanged("tipo_inv"); }
        }
        public string empaque_ppal
        {
            get { return _empaque_ppal; }
            set { _empaque_ppal = value; OnPropertyChanged("empaque_ppal"); }
        }
        public string lineaID
        {
            get { return _lineaID; }
            set { _lineaID = value; OnPropertyChanged("lineaID"); }
        }
        public string nomlinea
        {
            get { return _nomlinea; }
            set { _nomlinea = value; OnPropertyChanged("nomlinea"); }
        }
        public bool inactivo
        {
            get { return _inactivo; }
            set { _inactivo = value; OnPropertyChanged("inactivo"); }
        }
    }
}
