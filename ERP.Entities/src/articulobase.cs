/*
 * A bindable record for a base article under a company: a long key, an optional parent key of the
 * same type, a code, two integer type fields and a search name. Scalar setters store their value
 * and raise a change notification named after the property. The parameterless constructor creates
 * sixteen collection navigations as empty HashSets, and their getters pass them through the
 * injected loader on every read. The parent and company references go to the loader only when
 * ShoudLoadNavigationProperty allows it, given the cached object's key and the foreign key.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class articulobase : BindableBase {

        /// <summary>
        /// Runs the parameterless constructor first, so all sixteen sets exist before the loader is
        /// stored. The fields later passed to Load are therefore empty sets, not null, unless a
        /// setter has since replaced them.
        /// </summary>
        public articulobase(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private and assigned only by the constructor above. It stays null for instances built
        /// with the parameterless constructor, and every getter below still passes it to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

		private long _id;

		public long id
		{
					get { return _id; }
					set{
						// The notification fires on each set, even when the new value equals the
						// old one; listeners must tolerate repeats.
						_id=value;
						OnPropertyChanged("id");
					}
		}

		private int _empresaID;

		public int empresaID
		{
					get { return _empresaID; }
					set{
						_empresaID=value;
						OnPropertyChanged("empresaID");
					}
		}

		/// <summary>
		/// Nullable: a base article with no parent keeps null here, and articulobasepadre hands
		/// that null to ShoudLoadNavigationProperty.
		/// </summary>
		private long? _articulobasepadreID;

		public long? articulobasepadreID
		{
					get { return _articulobasepadreID; }
					set{
						_articulobasepadreID=value;
						OnPropertyChanged("articulobasepadreID");
					}
		}

		private string _codigo;

		public string codigo
		{
					get { return _codigo; }
					set{
						_codigo=value;
						OnPropertyChanged("codigo");
					}
		}

		private int _relacioninstanciatipo;

		public int relacioninstanciatipo
		{
					get { return _relacioninstanciatipo; }
					set{
						_relacioninstanciatipo=value;
						OnPropertyChanged("relacioninstanciatipo");
					}
		}

		private int _tipoproducto;

		public int tipoproducto
		{
					get { return _tipoproducto; }
					set{
						_tipoproducto=value;
						OnPropertyChanged("tipoproducto");
					}
		}

		private string _nombrebusqueda;

		public string nombrebusqueda
		{
					get { return _nombrebusqueda; }
					set{
						_nombrebusqueda=value;
						OnPropertyChanged("nombrebusqueda");
					}
		}

        private ICollection<artdimvariantearticulo> _artdimvariantearticulos;

        public virtual ICollection<artdimvariantearticulo> artdimvariantearticulos
        {
            get
            {
                // Unlike the reference navigations, collection getters skip
                // ShoudLoadNavigationProperty and call Load on every read. The field is passed by
                // ref, so the loader can replace the set stored in it.
                return LazyLoader.Load(this, ref _artdimvariantearticulos);
            }
            // The setter only swaps the field. It raises no change notification, and whatever it
            // stores, null included, is what the next read passes to Load.
            set { _artdimvariantearticulos = value; }
        }

        private ICollection<artgrupodimalmacenamientoarticulo> _artgrupodimalmacenamientoarticulos;

        public virtual ICollection<artgrupodimalmacenamientoarticulo> artgrupodimalmacenamientoarticulos
        {
            get
            {
                return LazyLoader.Load(this, ref _artgrupodimalmacenamientoarticulos);
            }
            set { _artgrupodimalmacenamientoarticulos = value; }
        }

        private ICollection<artgrupodimarticuloarticulo> _artgrupodimarticuloarticulos;

        public virtual ICollection<artgrupodimarticuloarticulo> artgrupodimarticuloarticulos
        {
            get
            {
                return LazyLoader.Load(this, ref _artgrupodimarticuloarticulos);
            }
            set { _artgrupodimarticuloarticulos = value; }
        }

        private ICollection<artgrupodimseguimientoarticulo> _artgrupodimseguimientoarticulos;

        public virtual ICollection<artgrupodimseguimientoarticulo> artgrupodimseguimientoarticulos
        {
            get
            {
                return LazyLoader.Load(this, ref _artgrupodimseguimientoarticulos);
            }
            set { _artgrupodimseguimientoarticulos = value; }
        }

        private ICollection<articulo> _articulos;

        public virtual ICollection<articulo> articulos
        {
            get
            {
                return LazyLoader.Load(this, ref _articulos);
            }
            set { _articulos = value; }
        }

        private ICollection<articulobase> _articulobases;

        /// <summary>
        /// The element type is this same class. Nothing in this class ties the members of this set
        /// to articulobasepadreID or to the parent navigation.
        /// </summary>
        public virtual ICollection<articulobase> articulobases
        {
            get
            {
                return LazyLoader.Load(this, ref _articulobases);
            }
            set { _articulobases = value; }
        }

        private ICollection<artkit> _artkits;

        public virtual ICollection<artkit> artkits
        {
            get
            {
                return LazyLoader.Load(this, ref _artkits);
            }
            set { _artkits = value; }
        }

        private ICollection<artspromo> _artspromos;

        public virtual ICollection<artspromo> artspromos
        {
            get
            {
                return LazyLoader.Load(this, ref _artspromos);
            }
            set { _artspromos = value; }
        }

        private ICollection<artvaloratributoarticulobase> _artvaloratributoarticulobases;

        public virtual ICollection<artvaloratributoarticulobase> artvaloratributoarticulobases
        {
            get
            {
                return LazyLoader.Load(this, ref _artvaloratributoarticulobases);
            }
            set { _artvaloratributoarticulobases = value; }
        }

        private ICollection<artvaloratributoarticulomaestro> _artvaloratributoarticulomaestros;

        public virtual ICollection<artvaloratributoarticulomaestro> artvaloratributoarticulomaestros
        {
            get
            {
                return LazyLoader.Load(this, ref _artvaloratributoarticulomaestros);
            }
            set { _artvaloratributoarticulomaestros = value; }
        }

        private ICollection<artvariantecombinacion> _artvariantecombinaciones;

        public virtual ICollection<artvariantecombinacion> artvariantecombinaciones
        {
            get
            {
                return LazyLoader.Load(this, ref _artvariantecombinaciones);
            }
            set { _artvariantecombinaciones = value; }
        }

        private ICollection<condicionpromo> _condicionpromos;

        public virtual ICollection<condicionpromo> condicionpromos
        {
            get
            {
                return LazyLoader.Load(this, ref _condicionpromos);
            }
            set { _condicionpromos = value; }
        }

        private ICollection<inventdimcombinacion> _inventdimcombinaciones;

        public virtual ICollection<inventdimcombinacion> inventdimcombinaciones
        {
            get
            {
                return LazyLoader.Load(this, ref _inventdimcombinaciones);
            }
            set { _inventdimcombinaciones = value; }
        }

        private ICollection<itart_aux> _itart_aux;

        public virtual ICollection<itart_aux> itart_aux
        {
            get
            {
                return LazyLoader.Load(this, ref _itart_aux);
            }
            set { _itart_aux = value; }
        }

        private ICollection<itart> _itarts;

        public virtual ICollection<itart> itarts
        {
            get
            {
                return LazyLoader.Load(this, ref _itarts);
            }
            set { _itarts = value; }
        }

        private ICollection<limitepromo> _limitepromos;

        public virtual ICollection<limitepromo> limitepromos
        {
            get
            {
                return LazyLoader.Load(this, ref _limitepromos);
            }
            set { _limitepromos = value; }
        }

        private articulobase _articulobasepadre;

        public virtual articulobase articulobasepadre
        {
            get
            {
                // For example, with articulobasepadreID = 42 and no parent cached, the helper
                // receives (null, 42). With articulobasepadreID null and nothing cached, it
                // receives (null, null).
                return this.ShoudLoadNavigationProperty(_articulobasepadre?.id, articulobasepadreID)
                    ? LazyLoader.Load(this, ref _articulobasepadre)
                    : _articulobasepadre;
            }
            // Setting the parent does not copy its id into articulobasepadreID. The two can
            // disagree until one is changed, and the next read hands both to the helper.
            set { _articulobasepadre = value; }
        }

        private empresa _empresa;

        public virtual empresa empresa
        {
            get
            {
                // The company key is a non-nullable int, so a never-assigned empresaID reaches the
                // helper as 0, not null.
                return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID)
                    ? LazyLoader.Load(this, ref _empresa)
                    : _empresa;
            }
            set { _empresa = value; }
        }

        /// <summary>
        /// Each collection starts as an empty HashSet so callers can add items at once. The
        /// assignments go through the property setters, which only store the field, so no loader
        /// call happens during construction.
        /// </summary>
        public articulobase()
        {
            artdimvariantearticulos = new HashSet<artdimvariantearticulo>();
            artgrupodimalmacenamientoarticulos = new HashSet<artgrupodimalmacenamientoarticulo>();
            artgrupodimarticuloarticulos = new HashSet<artgrupodimarticuloarticulo>();
            artgrupodimseguimientoarticulos = new HashSet<artgrupodimseguimientoarticulo>();
            articulos = new HashSet<articulo>();
            articulobases = new HashSet<articulobase>();
            artkits = new HashSet<artkit>();
            artspromos = new HashSet<artspromo>();
            artvaloratributoarticulobases = new HashSet<artvaloratributoarticulobase>();
            artvaloratributoarticulomaestros = new HashSet<artvaloratributoarticulomaestro>();
            artvariantecombinaciones = new HashSet<artvariantecombinacion>();
            condicionpromos = new HashSet<condicionpromo>();
            inventdimcombinaciones = new HashSet<inventdimcombinacion>();
            itarts = new HashSet<itart>();
            // The this qualifier makes clear that the property is assigned, not the type that
            // shares its name.
            this.itart_aux = new HashSet<itart_aux>();
            limitepromos = new HashSet<limitepromo>();
        }
    }
}
