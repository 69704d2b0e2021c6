/*
 * A bindable record that pairs an integer value key with an integer attribute-type key under a
 * company. It also carries an ordering integer and an external code string. Setters store their
 * value and raise a notification. The three navigation getters pass the cached object's id and the
 * matching foreign key to ShoudLoadNavigationProperty to decide whether to fetch through the
 * injected loader.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class artopcionesvalortipoatributo : BindableBase {

        /// <summary>
        /// Runs the empty parameterless constructor, then keeps the loader for the three navigation
        /// getters.
        /// </summary>
        public artopcionesvalortipoatributo(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

		private int _id;

		public int id
		{
					get { return _id; }
					set{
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

		private int _valorID;

		public int valorID
		{
					get { return _valorID; }
					set{
						_valorID=value;
						OnPropertyChanged("valorID");
					}
		}

		private int _tipoatributoID;

		public int tipoatributoID
		{
					get { return _tipoatributoID; }
					set{
						_tipoatributoID=value;
						OnPropertyChanged("tipoatributoID");
					}
		}

		/// <summary>
		/// Stored as given; nothing in this class sorts by it or keeps it unique among rows.
		/// </summary>
		private int _orden;

		public int orden
		{
					get { return _orden; }
					set{
						_orden=value;
						OnPropertyChanged("orden");
					}
		}

		private string _codigo_externo;

		public string codigo_externo
		{
					get { return _codigo_externo; }
					set{
						_codigo_externo=value;
						OnPropertyChanged("codigo_externo");
					}
		}

        private arttipoatributo _arttipoatributo;

        public virtual arttipoatributo arttipoatributo
        {
            get
            {
                // The key for this navigation is tipoatributoID, not a field named after
                // arttipoatributo, so a change to either name must be made in this call too.
                return this.ShoudLoadNavigationProperty(_arttipoatributo?.id, tipoatributoID)
                    ? LazyLoader.Load(this, ref _arttipoatributo)
                    : _arttipoatributo;
            }
            set { _arttipoatributo = value; }
        }

        private artvalor _artvalor;

        public virtual artvalor artvalor
        {
            get
            {
                // artvalor is resolved from valorID; when nothing is cached, the helper receives
                // null beside that int.
                return this.ShoudLoadNavigationProperty(_artvalor?.id, valorID)
                    ? LazyLoader.Load(this, ref _artvalor)
                    : _artvalor;
            }
            // The setter only stores the field, so valorID and the cached value object can
            // disagree until one is updated.
            set { _artvalor = value; }
        }

        private empresa _empresa;

        public virtual empresa empresa
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID)
                    ? LazyLoader.Load(this, ref _empresa)
                    : _empresa;
            }
            set { _empresa = value; }
        }

        public artopcionesvalortipoatributo()
        {
        }
	    }
}
