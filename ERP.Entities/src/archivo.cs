/*
 * Describes one stored file belonging to an empresa, with these fields: code, observation, version
 * number, classification, state, type, a link URL, a location, an anulado flag, and creation and
 * modification audit fields. Scalar setters call OnPropertyChanged. The clasifidoc and empresa
 * references are resolved on read through ShoudLoadNavigationProperty and the injected loader
 * delegate. Setting those references calls no OnPropertyChanged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace ERP.Entities
{
    public class archivo : BindableBase
    {
        private int _id;
        private string _codigo;
        private string _observacion;
        /// <summary>
        /// versiona is a plain int with no increment logic here, so whatever stores a new version
        /// must set it explicitly.
        /// </summary>
        private int _versiona;
        private int _clasifidocID;
        private string _estado;
        private string _tipo;
        private string _urldropbox;
        private string _ubicacion;
        /// <summary>
        /// anulado is a plain flag, and setting it changes no other field in this class.
        /// </summary>
        private bool _anulado;
        /// <summary>
        /// fcreo and fupdate are nullable. Like creadopor and modifipor, they are never filled in
        /// by this class, so they stay null until a caller assigns them.
        /// </summary>
        private Nullable<System.DateTime> _fcreo;
        private string _creadopor;
        private Nullable<System.DateTime> _fupdate;
        private string _modifipor;
        private int _empresaID;
        private clasifidoc _clasifidoc;
        private empresa _empresa;


        public archivo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged( "id" ); }
        }
        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged( "codigo" ); }
        }
        public string observacion
        {
            get { return _observacion; }
            set { _observacion = value; OnPropertyChanged( "observacion" ); }
        }
        public int versiona
        {
            get { return _versiona; }
            set { _versiona = value; OnPropertyChanged( "versiona" ); }
        }
        public int clasifidocID
        {
            get { return _clasifidocID; }
            // Changing clasifidocID does not clear the cached clasifidoc. The next read of
            // clasifidoc leaves it to ShoudLoadNavigationProperty to compare the two.
            set { _clasifidocID = value; OnPropertyChanged( "clasifidocID" ); }
        }
        public string estado
        {
            get { return _estado; }
            set { _estado = value; OnPropertyChanged( "estado" ); }
        }
        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value; OnPropertyChanged( "tipo" ); }
        }
        public string urldropbox
        {
            get { return _urldropbox; }
            set { _urldropbox = value; OnPropertyChanged( "urldropbox" ); }
        }
        public string ubicacion
        {
            get { return _ubicacion; }
            set { _ubicacion = value; OnPropertyChanged( "ubicacion" ); }
        }
        public bool anulado
        {
            get { return _anulado; }
            set { _anulado = value; OnPropertyChanged( "anulado" ); }
        }
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged( "fcreo" ); }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged( "creadopor" ); }
        }
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged( "fupdate" ); }
        }
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged( "modifipor" ); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged( "empresaID" ); }
        }
        public virtual clasifidoc clasifidoc
        {
            // The classification is matched by int id. The cached clasifidoc's id, null if none is
            // cached, is checked against clasifidocID, and Load runs only when that check passes.
            get { return ShoudLoadNavigationProperty(_clasifidoc?.id,clasifidocID) ? LazyLoader.Load(this, ref _clasifidoc) : _clasifidoc; }
            set { _clasifidoc = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id,empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        /// <summary>
        /// Empty, because archivo owns no collections. The lazyLoader constructor runs this before
        /// it stores the delegate.
        /// </summary>
        public archivo()
        {
        }
    }

}
