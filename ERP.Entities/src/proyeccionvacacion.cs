/*
 * Holds one proyeccionvacacion row as a flat set of bindable properties. These cover identifiers,
 * stored text such as nomnomina and nomter, contract dates, and a group of nullable day counts and
 * a value. Every setter stores its value and raises OnPropertyChanged for that property name. Only
 * areadatos and empresa are navigations, each resolved through ShoudLoadNavigationProperty and the
 * injected LazyLoader. contratoID, nominaID and terceroID are kept as plain values with no
 * navigation over them.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class proyeccionvacacion: BindableBase 
    {
        /// <summary>
        /// Each setter below assigns and notifies unconditionally with no range checks, so negative
        /// day counts or a contract end before its start are accepted as given.
        /// </summary>
        private int _id;
        public int id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        private int _contratoID;
        public int contratoID { get { return _contratoID; }
			set 
			{
				_contratoID = value;
				OnPropertyChanged(nameof(contratoID));
			}
		}
        private int _empresaID;
        public int empresaID { get { return _empresaID; }
			set 
			{
				_empresaID = value;
				OnPropertyChanged(nameof(empresaID));
			}
		}
        private int _areadatosID;
        public int areadatosID { get { return _areadatosID; }
			set 
			{
				_areadatosID = value;
				OnPropertyChanged(nameof(areadatosID));
			}
		}
        /// <summary>
        /// estadocontrato, nomnomina, nomter and numcontrato are stored text rather than lookups,
        /// and nothing in this class refreshes them from related rows.
        /// </summary>
        private string _estadocontrato;
        public string estadocontrato { get { return _estadocontrato; }
			set 
			{
				_estadocontrato = value;
				OnPropertyChanged(nameof(estadocontrato));
			}
		}
        private int _nominaID;
        public int nominaID { get { return _nominaID; }
			set 
			{
				_nominaID = value;
				OnPropertyChanged(nameof(nominaID));
			}
		}
        private string _terceroID;
        public string terceroID { get { return _terceroID; }
			set 
			{
				_terceroID = value;
				OnPropertyChanged(nameof(terceroID));
			}
		}
        private string _nomnomina;
        public string nomnomina { get { return _nomnomina; }
			set 
			{
				_nomnomina = value;
				OnPropertyChanged(nameof(nomnomina));
			}
		}
        private string _nomter;
        public string nomter { get { return _nomter; }
			set 
			{
				_nomter = value;
				OnPropertyChanged(nameof(nomter));
			}
		}
        private string _numcontrato;
        public string numcontrato { get { return _numcontrato; }
			set 
			{
				_numcontrato = value;
				OnPropertyChanged(nameof(numcontrato));
			}
		}
        /// <summary>
        /// fechainicontrato, fechafincontrato and fechacorte are non-nullable DateTime, so an unset
        /// value is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _fechainicontrato;
        public DateTime fechainicontrato { get { return _fechainicontrato; }
			set 
			{
				_fechainicontrato = value;
				OnPropertyChanged(nameof(fechainicontrato));
			}
		}
        private DateTime _fechafincontrato;
        public DateTime fechafincontrato { get { return _fechafincontrato; }
			set 
			{
				_fechafincontrato = value;
				OnPropertyChanged(nameof(fechafincontrato));
			}
		}
        private DateTime _fechacorte;
        public DateTime fechacorte { get { return _fechacorte; }
			set 
			{
				_fechacorte = value;
				OnPropertyChanged(nameof(fechacorte));
			}
		}
        /// <summary>
        /// The day counts and valor are nullable decimals, so null stays distinct from 0, and
        /// decimal keeps fractional days such as 7.5 exactly.
        /// </summary>
        private decimal? _diaspendientes;
        public decimal? diaspendientes { get { return _diaspendientes; }
			set 
			{
				_diaspendientes = value;
				OnPropertyChanged(nameof(diaspendientes));
			}
		}
        private decimal? _diashabilescumplidoshistorico;
        public decimal? diashabilescumplidoshistorico { get { return _diashabilescumplidoshistorico; }
			set 
			{
				_diashabilescumplidoshistorico = value;
				OnPropertyChanged(nameof(diashabilescumplidoshistorico));
			}
		}
        private decimal? _diashabilescumplidosalcorte;
        public decimal? diashabilescumplidosalcorte { get { return _diashabilescumplidosalcorte; }
			set 
			{
				_diashabilescumplidosalcorte = value;
				OnPropertyChanged(nameof(diashabilescumplidosalcorte));
			}
		}
        private decimal? _diascompletosdisfrutados;
        public decimal? diascompletosdisfrutados { get { return _diascompletosdisfrutados; }
			set 
			{
				_diascompletosdisfrutados = value;
				OnPropertyChanged(nameof(diascompletosdisfrutados));
			}
		}
        private decimal? _diashabilesdisfrutados;
        public decimal? diashabilesdisfrutados { get { return _diashabilesdisfrutados; }
			set 
			{
				_diashabilesdisfrutados = value;
				OnPropertyChanged(nameof(diashabilesdisfrutados));
			}
		}
        private decimal? _diasdescontablesdisfrutadosperiodo;
        public decimal? diasdescontablesdisfrutadosperiodo { get { return _diasdescontablesdisfrutadosperiodo; }
			set 
			{
				_diasdescontablesdisfrutadosperiodo = value;
				OnPropertyChanged(nameof(diasdescontablesdisfrutadosperiodo));
			}
		}
        private decimal? _diascalendariodisfrutadosperiodo;
        public decimal? diascalendariodisfrutadosperiodo { get { return _diascalendariodisfrutadosperiodo; }
			set 
			{
				_diascalendariodisfrutadosperiodo = value;
				OnPropertyChanged(nameof(diascalendariodisfrutadosperiodo));
			}
		}
        private decimal? _valor;
        public decimal? valor { get { return _valor; }
			set 
			{
				_valor = value;
				OnPropertyChanged(nameof(valor));
			}
		}
        /// <summary>
        /// This is the only integer count, and null means no value was set, which is distinct from
        /// 0.
        /// </summary>
        private int? _cantidadcumplealcorte;
        public int? cantidadcumplealcorte { get { return _cantidadcumplealcorte; }
			set 
			{
				_cantidadcumplealcorte = value;
				OnPropertyChanged(nameof(cantidadcumplealcorte));
			}
		}

    	


        private areadatos _areadatos;
        private empresa _empresa;
        /// <summary>
        /// This is null unless the overload constructor supplied it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        public proyeccionvacacion(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public proyeccionvacacion()
        {
        }

        public virtual areadatos areadatos
        {
            // Passes the cached areadatos id, or null when none is cached, and areadatosID to
            // ShoudLoadNavigationProperty. On true, Load fills _areadatos by ref; otherwise the
            // cached object is returned as is.
            get { return ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    }
}
