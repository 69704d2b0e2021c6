/*
 * Holds one gsitpedidoservicio record: id, empresaID and pedidoservicioID, orden, tipotransaccion,
 * descripcion, the decimals cantidad, cantestimada and vrtotal, four nullable DateTime values, a
 * registrado flag and several optional foreign keys. Every scalar setter stores its value and
 * raises OnPropertyChanged with the property's name through BindableBase. Nine navigation getters
 * each pair the held entity's key with the matching foreign key and pass them to
 * ShoudLoadNavigationProperty. Its result decides whether the backing field goes to the Load
 * extension with the injected loader delegate or is returned as is. docusref is a plain list
 * outside that scheme.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class gsitpedidoservicio : BindableBase
    {
        /// <summary>
        /// Chains to the parameterless constructor, which sets nothing. docusref gets its list from
        /// its initializer in either case, and the loader is the only other state supplied here.
        /// </summary>
        public gsitpedidoservicio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Every navigation getter below calls Load on this delegate when
        /// ShoudLoadNavigationProperty returns true; it is null when the parameterless constructor
        /// was used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Campos 
        private long _id;
        private int _empresaID;
        private long _pedidoservicioID;
        private int _orden;
        /// <summary>
        /// The nullable long keys (idexterno, objetoservicioID, tareaservicioID,
        /// categoriaproyectoID, inventdimID, relacionobjetoservicioID) can be absent. empresaID and
        /// pedidoservicioID are plain values that read 0 until set.
        /// </summary>
        private Nullable<long> _idexterno;
        private int _tipotransaccion;
        private Nullable<long> _objetoservicioID;
        private Nullable<long> _tareaservicioID;
        private Nullable<long> _categoriaproyectoID;
        private string _descripcion;
        /// <summary>
        /// cantidad, cantestimada and vrtotal are decimal, so they start at 0m.
        /// </summary>
        private decimal _cantidad;
        private decimal _cantestimada;
        private decimal _vrtotal;
        private Nullable<System.DateTime> _fechahorainicio;
        private Nullable<System.DateTime> _fechahorafinal;
        /// <summary>
        /// articuloID and trabajadorID are string keys; the navigation getters pair them with
        /// articulo.codigo and tercero.id rather than with a numeric id.
        /// </summary>
        private string _articuloID;
        private Nullable<System.DateTime> _horaempezardespues;
        private Nullable<System.DateTime> _horaterminaantes;
        private string _trabajadorID;
        private Nullable<long> _inventdimID;
        private Nullable<long> _relacionobjetoservicioID;
        private bool _registrado;
        #endregion

        #region Constructor 


        /// <summary>
        /// Nothing to seed: this type has no lazily loaded collections, and docusref is filled by
        /// its own initializer.
        /// </summary>
        public gsitpedidoservicio()
        {
        }
        #endregion

        #region Propiedades 
        /// <summary>
        /// As in every scalar property here, the setter assigns and notifies without checking
        /// whether the value changed.
        /// </summary>
        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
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
        public long pedidoservicioID
        {
            get { return _pedidoservicioID; }
            set
            {
                _pedidoservicioID = value;
                OnPropertyChanged("pedidoservicioID");
            }
        }
        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
        public Nullable<long> idexterno
        {
            get { return _idexterno; }
            set
            {
                _idexterno = value;
                OnPropertyChanged("idexterno");
            }
        }
        public int tipotransaccion
        {
            get { return _tipotransaccion; }
            set
            {
                _tipotransaccion = value;
                OnPropertyChanged("tipotransaccion");
            }
        }
        public Nullable<long> objetoservicioID
        {
            get { return _objetoservicioID; }
            set
            {
                _objetoservicioID = value;
                OnPropertyChanged("objetoservicioID");
            }
        }
        public Nullable<long> tareaservicioID
        {
            get { return _tareaservicioID; }
            set
            {
                _tareaservicioID = value;
                OnPropertyChanged("tareaservicioID");
            }
        }
        public Nullable<long> categoriaproyectoID
        {
            get { return _categoriaproyectoID; }
            set
            {
                _categoriaproyectoID = value;
                OnPropertyChanged("categoriaproyectoID");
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
        public decimal cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }
        public decimal cantestimada
        {
            get { return _cantestimada; }
            set
            {
                _cantestimada = value;
                OnPropertyChanged("cantestimada");
            }
        }
        public decimal vrtotal
        {
            get { return _vrtotal; }
            set
            {
                _vrtotal = value;
                OnPropertyChanged("vrtotal");
            }
        }
        public Nullable<System.DateTime> fechahorainicio
        {
            get { return _fechahorainicio; }
            set
            {
                _fechahorainicio = value;
                OnPropertyChanged("fechahorainicio");
            }
        }
        public Nullable<System.DateTime> fechahorafinal
        {
            get { return _fechahorafinal; }
            set
            {
                _fechahorafinal = value;
                OnPropertyChanged("fechahorafinal");
            }
        }
        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        public Nullable<System.DateTime> horaempezardespues
        {
            get { return _horaempezardespues; }
            set
            {
                _horaempezardespues = value;
                OnPropertyChanged("horaempezardespues");
            }
        }
        public Nullable<System.DateTime> horaterminaantes
        {
            get { return _horaterminaantes; }
            set
            {
                _horaterminaantes = value;
                OnPropertyChanged("horaterminaantes");
            }
        }
        public string trabajadorID
        {
            get { return _trabajadorID; }
            set
            {
                _trabajadorID = value;
                OnPropertyChanged("trabajadorID");
            }
        }
        public Nullable<long> inventdimID
        {
            get { return _inventdimID; }
            set
            {
                _inventdimID = value;
                OnPropertyChanged("inventdimID");
            }
        }
        public Nullable<long> relacionobjetoservicioID
        {
            get { return _relacionobjetoservicioID; }
            set
            {
                _relacionobjetoservicioID = value;
                OnPropertyChanged("relacionobjetoservicioID");
            }
        }
        /// <summary>
        /// A plain bool, so it reads false until assigned.
        /// </summary>
        public bool registrado
        {
            get { return _registrado; }
            set
            {
                _registrado = value;
                OnPropertyChanged("registrado");
            }
        }
        #endregion

        #region Entidades (Relaciones)
        private articulo _articulo;
        private categoriaproyecto _categoriaproyecto;
        private empresa _empresa;
        private gsobjetoservicio _gsobjetoservicio;
        private gspedidoservicio _gspedidoservicio;
        private gsrelacionobjetoservicio _gsrelacionobjetoservicio;
        private gstareaservicio _gstareaservicio;
        private inventdim _inventdim;
        private tercero _trabajador;
        #endregion

        #region Navegación
        public virtual articulo articulo
        {
            get
            {
                // articulo is matched by its codigo, not an id. With no articulo held the pair is
                // (null, articuloID), and if articuloID is also null both arguments are null; the
                // helper's answer for that pair picks the branch.
                if (ShoudLoadNavigationProperty<string, string>(_articulo?.codigo, this.articuloID))
                    return LazyLoader.Load(this, ref _articulo);
                else
                    return _articulo;

            }
            // Navigation setters here only replace the backing field and raise no change
            // notification.
            set { _articulo = value; }
        }
        public virtual categoriaproyecto categoriaproyecto
        {
            get
            {
                // Both type arguments are long? because categoriaproyectoID is itself nullable, so
                // the pair can be (null, null) when neither a category nor a key is present.
                if (ShoudLoadNavigationProperty<long?, long?>(_categoriaproyecto?.id, this.categoriaproyectoID))
                    return LazyLoader.Load(this, ref _categoriaproyecto);
                else
                    return _categoriaproyecto;

            }
            set { _categoriaproyecto = value; }
        }
        public virtual empresa empresa
        {
            get
            {
                // empresaID is a non-nullable int, so the second type argument is int while the
                // held id may still be null.
                if (ShoudLoadNavigationProperty<int?, int>(_empresa?.id, this.empresaID))
                    return LazyLoader.Load(this, ref _empresa);
                else
                    return _empresa;

            }
            set { _empresa = value; }
        }
        public virtual gsobjetoservicio gsobjetoservicio
        {
            get
            {
                // Same nullable-to-nullable pairing as categoriaproyecto, keyed on
                // objetoservicioID.
                if (ShoudLoadNavigationProperty<long?, long?>(_gsobjetoservicio?.id, this.objetoservicioID))
                    return LazyLoader.Load(this, ref _gsobjetoservicio);
                else
                    return _gsobjetoservicio;

            }
            set { _gsobjetoservicio = value; }
        }
        public virtual gspedidoservicio gspedidoservicio
        {
            get
            {
                // pedidoservicioID is a non-nullable long, hence <long?, long>; an unset line
                // passes 0 as the key.
                if (ShoudLoadNavigationProperty<long?, long>(_gspedidoservicio?.id, this.pedidoservicioID))
                    return LazyLoader.Load(this, ref _gspedidoservicio);
                else
                    return _gspedidoservicio;

            }
            set { _gspedidoservicio = value; }
        }
        public virtual gsrelacionobjetoservicio gsrelacionobjetoservicio
        {
            get
            {
                // Keyed on relacionobjetoservicioID, nullable on both sides.
                if (ShoudLoadNavigationProperty<long?, long?>(_gsrelacionobjetoservicio?.id, this.relacionobjetoservicioID))
                    return LazyLoader.Load(this, ref _gsrelacionobjetoservicio);
                else
                    return _gsrelacionobjetoservicio;

            }
            set { _gsrelacionobjetoservicio = value; }
        }
        public virtual gstareaservicio gstareaservicio
        {
            get
            {
                // Keyed on tareaservicioID. Like the others, the getter returns whatever Load
                // hands back when the helper says to load.
                if (ShoudLoadNavigationProperty<long?, long?>(_gstareaservicio?.id, this.tareaservicioID))
                    return LazyLoader.Load(this, ref _gstareaservicio);
                else
                    return _gstareaservicio;

            }
            set { _gstareaservicio = value; }
        }
        public virtual inventdim inventdim
        {
            get
            {
                // Keyed on inventdimID; a null key and no held inventdim yield the pair (null,
                // null).
                if (ShoudLoadNavigationProperty<long?, long?>(_inventdim?.id, this.inventdimID))
                    return LazyLoader.Load(this, ref _inventdim);
                else
                    return _inventdim;

            }
            set { _inventdim = value; }
        }
        public virtual tercero trabajador
        {
            get
            {
                // trabajador is a tercero matched on its string id against trabajadorID, so the
                // property name follows the key rather than the type.
                if (ShoudLoadNavigationProperty<string, string>(_trabajador?.id, this.trabajadorID))
                    return LazyLoader.Load(this, ref _trabajador);
                else
                    return _trabajador;

            }
            set { _trabajador = value; }
        }
        /// <summary>
        /// Unlike the other navigations this is an auto-property: it starts as an empty List, never
        /// goes through the loader, and raises no change notification when replaced.
        /// </summary>
        public ICollection<docuref> docusref { get; set; } = new List<docuref>();
        #endregion
    }
}
