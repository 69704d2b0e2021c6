/*
 * Holds one recaudosDw row as bindable properties only. It has a long id and docrelaID, string
 * clienteID and cobradorID, a non-nullable fecha and a decimal valor, and no navigation
 * references.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class recaudosDw: BindableBase 
    {
        /// <summary>
        /// id and docrelaID are long, where the keys on the other entities here are int.
        /// </summary>
        private long _id;
        public long id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        private DateTime _fecha;
        public DateTime fecha { get { return _fecha; }
			set 
			{
				_fecha = value;
				OnPropertyChanged(nameof(fecha));
			}
		}
        private string _clienteID;
        public string clienteID { get { return _clienteID; }
			set 
			{
				_clienteID = value;
				OnPropertyChanged(nameof(clienteID));
			}
		}
        private long _docrelaID;
        public long docrelaID { get { return _docrelaID; }
			set 
			{
				_docrelaID = value;
				OnPropertyChanged(nameof(docrelaID));
			}
		}
        private string _cobradorID;
        public string cobradorID { get { return _cobradorID; }
			set 
			{
				_cobradorID = value;
				OnPropertyChanged(nameof(cobradorID));
			}
		}
        private decimal _valor;
        public decimal valor { get { return _valor; }
			set 
			{
				_valor = value;
				OnPropertyChanged(nameof(valor));
			}
		}

    	

        private Action<object, string> LazyLoader { get; set; }
        /// <summary>
        /// This constructor chains to the empty parameterless constructor and then keeps the
        /// delegate.
        /// </summary>
        public recaudosDw(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public recaudosDw()
        {
        }
    }
}
