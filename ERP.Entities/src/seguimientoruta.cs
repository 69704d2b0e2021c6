/*
 * Holds one timestamped record with two coordinate strings, two tercero references (terceroID and
 * vendedorID), text fields tipo, numero, observacion and origen, an extraruta flag and an optional
 * link to a rutavenprogramacion, all scoped to an empresa. Every scalar setter stores its value
 * and raises OnPropertyChanged with the property name. All four navigation getters follow one
 * pattern: they hand the cached object's id and the foreign key to ShoudLoadNavigationProperty,
 * and they call LazyLoader.Load on the backing field only when it returns true. Two of the getters
 * return tercero and differ only in which ID property they read.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class seguimientoruta : BindableBase
    {
        private int _id;
        /// <summary>
        /// Non-nullable DateTime, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _fechahora;
        private string _geocoordenada;
        private string _terceroID;
        private string _vendedorID;
        private string _observacion;
        private string _tipo;
        private string _numero;
        private int _empresaID;
        /// <summary>
        /// A second coordinate string kept apart from geocoordenada; both are plain text, and this
        /// class neither parses nor checks their format.
        /// </summary>
        private string _geocoordenadarv;
        private string _origen;
        /// <summary>
        /// Plain bool, so it reads false until set.
        /// </summary>
        private bool _extraruta;
        /// <summary>
        /// Nullable link; when it is null the rutavenprogramacion getter passes a null key to
        /// ShoudLoadNavigationProperty.
        /// </summary>
        private int? _rutavenprogramacionID;
        private empresa _empresa;
        private rutavenprogramacion _rutavenprogramacion;
        private tercero _tercero_terceroID;
        private tercero _vendedor;
        /// <summary>
        /// Chains to the parameterless constructor before storing the loader.
        /// </summary>
        public seguimientoruta(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public DateTime fechahora
        {
            get { return _fechahora; }
            set { _fechahora = value; OnPropertyChanged("fechahora"); }
        }

        public string geocoordenada
        {
            get { return _geocoordenada; }
            set { _geocoordenada = value; OnPropertyChanged("geocoordenada"); }
        }

        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value; OnPropertyChanged("terceroID"); }
        }

        public string vendedorID
        {
            get { return _vendedorID; }
            set { _vendedorID = value; OnPropertyChanged("vendedorID"); }
        }

        public string observacion
        {
            get { return _observacion; }
            set { _observacion = value; OnPropertyChanged("observacion"); }
        }

        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value; OnPropertyChanged("tipo"); }
        }

        public string numero
        {
            get { return _numero; }
            set { _numero = value; OnPropertyChanged("numero"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public string geocoordenadarv
        {
            get { return _geocoordenadarv; }
            set { _geocoordenadarv = value; OnPropertyChanged("geocoordenadarv"); }
        }

        public string origen
        {
            get { return _origen; }
            set { _origen = value; OnPropertyChanged("origen"); }
        }

        public bool extraruta
        {
            get { return _extraruta; }
            set { _extraruta = value; OnPropertyChanged("extraruta"); }
        }

        public int? rutavenprogramacionID
        {
            get { return _rutavenprogramacionID; }
            set { _rutavenprogramacionID = value; OnPropertyChanged("rutavenprogramacionID"); }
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

        public virtual rutavenprogramacion rutavenprogramacion
        {
            get
            {
                if (ShoudLoadNavigationProperty(_rutavenprogramacion?.id, rutavenprogramacionID))
                {
                    return LazyLoader.Load(this, ref _rutavenprogramacion);
                }
                return _rutavenprogramacion;
            }
            set { _rutavenprogramacion = value; }
        }

        public virtual tercero tercero_terceroID
        {
            get
            {
                // Both tercero navigations compare the cached object's id with a string ID
                // property, terceroID here and vendedorID in vendedor, so each keeps its own
                // cached field and resolves on its own.
                if (ShoudLoadNavigationProperty(_tercero_terceroID?.id, terceroID))
                {
                    return LazyLoader.Load(this, ref _tercero_terceroID);
                }
                return _tercero_terceroID;
            }
            set { _tercero_terceroID = value; }
        }

        public virtual tercero vendedor
        {
            get
            {
                if (ShoudLoadNavigationProperty(_vendedor?.id, vendedorID))
                {
                    return LazyLoader.Load(this, ref _vendedor);
                }
                return _vendedor;
            }
            // Stores the object only; vendedorID keeps its value and no notification is raised.
            set { _vendedor = value; }
        }

        public seguimientoruta()
        {
        }

    }
}
