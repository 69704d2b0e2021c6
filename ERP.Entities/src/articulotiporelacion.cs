/*
 * A bindable named relation type under a company, with a long key and a collection of relation
 * rows. Scalar setters store their value and raise a notification. The collection getter hands its
 * field to the injected loader on every read, while the company getter does so only when
 * ShoudLoadNavigationProperty allows, given the cached company's id and empresaID.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class articulotiporelacion : BindableBase {

        public articulotiporelacion(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

		private long _id;

		public long id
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

		private string _nombre;

		public string nombre
		{
					get { return _nombre; }
					set{
						_nombre=value;
						OnPropertyChanged("nombre");
					}
		}

        private ICollection<articulorelacion> _articulorelaciones;

        public virtual ICollection<articulorelacion> articulorelaciones
        {
            get
            {
                // There is no key check here: every read goes through Load, with the field passed
                // by ref.
                return LazyLoader.Load(this, ref _articulorelaciones);
            }
            set { _articulorelaciones = value; }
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

        public articulotiporelacion()
        {
            // The set starts empty, and the loader constructor runs this constructor too, so
            // neither path leaves the collection null.
            articulorelaciones = new HashSet<articulorelacion>();
        }
    }
}
