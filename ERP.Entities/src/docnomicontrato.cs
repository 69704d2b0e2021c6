/*
 * Links a documento to a contrato with a cune, an int estadone and an optional fechavalidacionne,
 * and may point through docnomicontratorelaID to another object of its own type. The parameterless
 * constructor seeds two collections with empty HashSets, and the delegate constructor calls it
 * before storing LazyLoader. Collection getters always go through LazyLoader.Load.
 * Single-reference getters consult ShoudLoadNavigationProperty with the cached id and the key
 * first. Scalar setters raise OnPropertyChanged, while navigation setters only assign the field.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;


namespace ERP.Entities
{
    public class docnomicontrato : BindableBase
    {
        public docnomicontrato()
        {
            // These go through the property setters, which just store the field, so both
            // collections start out non-null and empty.
            this.docnomicontratos = new HashSet<docnomicontrato>();
            this.itestadofes = new HashSet<itestadofe>();
        }

        public docnomicontrato(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged(nameof(id)); }
        }

        private int _documentID;
        public int documentID
        {
            get { return _documentID; }
            set { _documentID = value; OnPropertyChanged(nameof(documentID)); }
        }

        private int _contratoID;
        public int contratoID
        {
            get { return _contratoID; }
            set { _contratoID = value; OnPropertyChanged(nameof(contratoID)); }
        }

        private Nullable<int> _docnomicontratorelaID;
        public Nullable<int> docnomicontratorelaID
        {
            get { return _docnomicontratorelaID; }
            set { _docnomicontratorelaID = value; OnPropertyChanged(nameof(docnomicontratorelaID)); }
        }

        private string _cune;
        public string cune
        {
            get { return _cune; }
            set { _cune = value; OnPropertyChanged(nameof(cune)); }
        }

        private int _estadone;
        public int estadone
        {
            get { return _estadone; }
            set { _estadone = value; OnPropertyChanged(nameof(estadone)); }
        }

        private Nullable<DateTime> _fechavalidacionne;
        public Nullable<DateTime> fechavalidacionne
        {
            get { return _fechavalidacionne; }
            set { _fechavalidacionne = value; OnPropertyChanged(nameof(fechavalidacionne)); }
        }

        private ICollection<docnomicontrato> _docnomicontratos;
        public virtual ICollection<docnomicontrato> docnomicontratos
        {
            // There is no key check here: every read hands the field to LazyLoader.Load and
            // returns its result as is.
            get => LazyLoader.Load(this, ref _docnomicontratos);
            set => _docnomicontratos = value;
        }

        private ICollection<itestadofe> _itestadofes;
        public virtual ICollection<itestadofe> itestadofes
        {
            get => LazyLoader.Load(this, ref _itestadofes);
            set => _itestadofes = value;
        }

        private contrato _contrato;
        public virtual contrato contrato
        {
            get => this.ShoudLoadNavigationProperty(_contrato?.id, contratoID) ? LazyLoader.Load(this, ref _contrato) : _contrato;
            set => _contrato = value;
        }

        private docnomicontrato _docnomicontratorela;
        public virtual docnomicontrato docnomicontratorela
        {
            // docnomicontratorelaID is nullable, so an unlinked object passes a null key; the
            // loaded object has the same type as this one.
            get => this.ShoudLoadNavigationProperty(_docnomicontratorela?.id, docnomicontratorelaID) ? LazyLoader.Load(this, ref _docnomicontratorela) : _docnomicontratorela;
            set => _docnomicontratorela = value;
        }

        private documento _documento;
        public virtual documento documento
        {
            // documentID is a plain int here, unlike the nullable documentID in distrisepara, so a
            // freshly built object passes zero as the key.
            get => this.ShoudLoadNavigationProperty(_documento?.id, documentID) ? LazyLoader.Load(this, ref _documento) : _documento;
            set => _documento = value;
        }
    }
}
