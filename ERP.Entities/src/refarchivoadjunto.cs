/*
 * Holds one refarchivoadjunto row that links a refarchivo to a row named by nombretablarelacionada
 * and filarelacionadaID, with refarchivo and documento references resolved lazily through the
 * injected LazyLoader.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class refarchivoadjunto: BindableBase 
    {
        private int _id;
        public int id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        private int _refarchivoID;
        public int refarchivoID { get { return _refarchivoID; }
			set 
			{
				_refarchivoID = value;
				OnPropertyChanged(nameof(refarchivoID));
			}
		}
        private string _nombretablarelacionada;
        public string nombretablarelacionada { get { return _nombretablarelacionada; }
			set 
			{
				_nombretablarelacionada = value;
				OnPropertyChanged(nameof(nombretablarelacionada));
			}
		}
        /// <summary>
        /// filarelacionadaID is the key the documento getter compares against, whatever
        /// nombretablarelacionada holds.
        /// </summary>
        private int _filarelacionadaID;
        public int filarelacionadaID { get { return _filarelacionadaID; }
			set 
			{
				_filarelacionadaID = value;
				OnPropertyChanged(nameof(filarelacionadaID));
			}
		}



        private documento _documento;
        private refarchivo _refarchivo;
        private Action<object, string> LazyLoader { get; set; }
        public refarchivoadjunto(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public refarchivoadjunto()
        {
        }

        public virtual documento documento
        {
            // Checks the cached documento's id, or null, against filarelacionadaID. For example,
            // with nothing cached and filarelacionadaID 12, the check gets null and 12, and only
            // on true does Load fill _documento.
            get { return ShoudLoadNavigationProperty(_documento?.id, filarelacionadaID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }
        public virtual refarchivo refarchivo
        {
            // Compares the cached refarchivo's id, or null, with refarchivoID, and returns the
            // cached object unless the check asks for a load.
            get { return ShoudLoadNavigationProperty(_refarchivo?.id, refarchivoID) ? LazyLoader.Load(this, ref _refarchivo) : _refarchivo; }
            set { _refarchivo = value; }
        }
    }
}
