/*
 * Holds one price list row as a bindable entity. Every scalar property stores its value in a
 * private field and then raises OnPropertyChanged with its own name, so bound views refresh after
 * each assignment. Related rows are reached through virtual navigation properties whose getters
 * route through the LazyLoader.Load extension from ERP.Entities.Extensions, handing over the
 * backing field by reference. The parameterless constructor fills each collection with an empty
 * HashSet. The lazy-loading constructor chains to it first, so both creation paths start with the
 * same non-null collections before the loader delegate is stored.
 */
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class listprecio : Fennetix.Common.Core.BindableBase
    {
        private string _codigo;
        private string _nombre;
        private bool _inactivo;
        /// <summary>
        /// Stores the array reference exactly as it is passed in. Replacing bytes inside that same
        /// array raises no change notification; only assigning a different array does.
        /// </summary>
        private byte[] _versionfila;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private bool _exclumovil;
        /// <summary>
        /// Typed as a string, not an int like the other foreign keys, because the listpresust
        /// getter pairs it with the codigo of another listprecio.
        /// </summary>
        private string _listpresustID;
        private bool _esprebase;
        private int _areadatosID;
        private bool _interad;
        private int _empresaID;
        private Nullable<int> _modeloprecioID;
        private bool _comun;

        private ICollection<artsmodelopre> _artsmodelopres;
        private ICollection<artspromo> _artspromos;
        private ICollection<cliente> _clientes;
        private ICollection<condicionpromo> _condicionpromos;
        private ICollection<documento> _documentos;
        private ICollection<itart_aux> _itart_aux;
        private ICollection<itart> _itarts;
        private ICollection<listprecio> _listprecios;
        private ICollection<precio> _precios;
        private ICollection<tipodoc> _tipodocs;
        private areadatos _areadatos;
        private empresa _empresa;
        private listprecio _listpresust;
        private modeloprecio _modeloprecio;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public listprecio(Action<object, string> lazyLoader) : this()
        {
            // Assigned after this() has run, so the HashSets already exist when the loader is
            // stored. A listprecio built with the parameterless constructor keeps this property
            // null.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public string codigo { get => _codigo;
            set {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            } 
        }

        public string nombre { get => _nombre;
            set {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            } 
        }

        public bool inactivo { get => _inactivo;
            set {
                _inactivo = value;
                OnPropertyChanged(nameof(inactivo));
            } 
        }

        public byte[] versionfila { get => _versionfila;
            set {
                _versionfila = value;
                OnPropertyChanged(nameof(versionfila));
            } 
        }

        public string creadopor { get => _creadopor;
            set {
                _creadopor = value;
                OnPropertyChanged(nameof(creadopor));
            } 
        }

        public Nullable<System.DateTime> fcreo { get => _fcreo;
            set {
                _fcreo = value;
                OnPropertyChanged(nameof(fcreo));
            } 
        }

        public string modifipor { get => _modifipor;
            set {
                _modifipor = value;
                OnPropertyChanged(nameof(modifipor));
            } 
        }

        public Nullable<System.DateTime> fupdate { get => _fupdate;
            set {
                _fupdate = value;
                OnPropertyChanged(nameof(fupdate));
            } 
        }

        public bool exclumovil { get => _exclumovil;
            set {
                _exclumovil = value;
                OnPropertyChanged(nameof(exclumovil));
            } 
        }

        public string listpresustID { get => _listpresustID;
            set {
                _listpresustID = value;
                OnPropertyChanged(nameof(listpresustID));
            } 
        }

        public bool esprebase { get => _esprebase;
            set {
                _esprebase = value;
                OnPropertyChanged(nameof(esprebase));
            } 
        }

        public int areadatosID { get => _areadatosID;
            set {
                _areadatosID = value;
                OnPropertyChanged(nameof(areadatosID));
            } 
        }

        public bool interad { get => _interad;
            set {
                _interad = value;
                OnPropertyChanged(nameof(interad));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        public Nullable<int> modeloprecioID { get => _modeloprecioID;
            set {
                _modeloprecioID = value;
                OnPropertyChanged(nameof(modeloprecioID));
            } 
        }

        public bool comun { get => _comun;
            set {
                _comun = value;
                OnPropertyChanged(nameof(comun));
            } 
        }

        /// <summary>
        /// Collection getters pass only the backing field to Load. The setters write the field
        /// directly and raise no change notification, unlike the scalar properties above.
        /// </summary>
        public virtual ICollection<artsmodelopre> artsmodelopres { get => LazyLoader.Load(this, ref _artsmodelopres); set => _artsmodelopres = value; }
        public virtual ICollection<artspromo> artspromos { get => LazyLoader.Load(this, ref _artspromos); set => _artspromos = value; }
        public virtual ICollection<cliente> clientes { get => LazyLoader.Load(this, ref _clientes); set => _clientes = value; }
        public virtual ICollection<condicionpromo> condicionpromos { get => LazyLoader.Load(this, ref _condicionpromos); set => _condicionpromos = value; }
        public virtual ICollection<documento> documentos { get => LazyLoader.Load(this, ref _documentos); set => _documentos = value; }
        public virtual ICollection<itart_aux> itart_aux { get => LazyLoader.Load(this, ref _itart_aux); set => _itart_aux = value; }
        public virtual ICollection<itart> itarts { get => LazyLoader.Load(this, ref _itarts); set => _itarts = value; }
        /// <summary>
        /// A collection of the same type as its owner; together with listpresust it links price
        /// lists to one another.
        /// </summary>
        public virtual ICollection<listprecio> listprecios { get => LazyLoader.Load(this, ref _listprecios); set => _listprecios = value; }
        public virtual ICollection<precio> precios { get => LazyLoader.Load(this, ref _precios); set => _precios = value; }
        public virtual ICollection<tipodoc> tipodocs { get => LazyLoader.Load(this, ref _tipodocs); set => _tipodocs = value; }
        /// <summary>
        /// Reference getters also pass two values: the key of the entity currently held, which is
        /// null through ?. when the field is empty, and the matching foreign-key property. For
        /// example, _areadatos?.id is passed beside areadatosID.
        /// </summary>
        public virtual areadatos areadatos { get => LazyLoader.Load(this, ref _areadatos, _areadatos?.id, areadatosID); set => _areadatos = value; }
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }
        /// <summary>
        /// Self-reference keyed by codigo rather than an id, which is why it pairs with the string
        /// listpresustID.
        /// </summary>
        public virtual listprecio listpresust { get => LazyLoader.Load(this, ref _listpresust, _listpresust?.codigo, listpresustID); set => _listpresust = value; }
        /// <summary>
        /// modeloprecioID is nullable, so the foreign-key argument here can be null. By contrast,
        /// areadatosID and empresaID are plain ints and read 0 until set.
        /// </summary>
        public virtual modeloprecio modeloprecio { get => LazyLoader.Load(this, ref _modeloprecio, _modeloprecio?.id, modeloprecioID); set => _modeloprecio = value; }


        /// <summary>
        /// A compile-time constant, so its text is copied into every assembly that references it,
        /// and those callers must be rebuilt if it changes.
        /// </summary>
        public const string ConsGeneral = "(error sin lista)";

        /// <summary>
        /// Each collection is assigned through its property setter, which writes only the backing
        /// field, so no lazy load runs during construction.
        /// </summary>
        public listprecio()
        {

            this.artsmodelopres = new HashSet<artsmodelopre>();
            this.artspromos = new HashSet<artspromo>();
            this.clientes = new HashSet<cliente>();
            this.condicionpromos = new HashSet<condicionpromo>();
            this.documentos = new HashSet<documento>();
            this.itarts = new HashSet<itart>();
            this.itart_aux = new HashSet<itart_aux>();
            this.listprecios = new HashSet<listprecio>();
            this.precios = new HashSet<precio>();
            this.tipodocs = new HashSet<tipodoc>();
        }

        public override string ToString()
        {
            // Joins codigo and nombre with a spaced dash. For example, codigo "L1" with nombre
            // "Base" gives "L1 - Base". Interpolation renders a null part as empty text, so a
            // blank list gives " - ".
            return $"{codigo} - {nombre}";
        }

    }

}
