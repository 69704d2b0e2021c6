using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Worked-hours entry tied to a contract, a pay period and a company, with an optional concept
    /// and salary record.
    /// </summary>
    public class horaslab : BindableBase    {
        private int _id;
        private int _contratoID;

        /// <summary>
        /// Both times are nullable. canthoraslab is a separate stored value, and nothing here
        /// derives it from these times.
        /// </summary>
        private System.Nullable<System.DateTime> _horaentrada;

        private System.Nullable<System.DateTime> _horasalida;

        private System.Nullable<decimal> _canthoraslab;

        private int _periodonomiID;

        private int _empresaID;

        /// <summary>
        /// Optional keys. A null value is passed to ShoudLoadNavigationProperty as it is.
        /// </summary>
        private System.Nullable<int> _conceptonovID;

        private System.Nullable<int> _histosalarioID;

        private conceptonov _conceptonov;

        private contrato _contrato;

        private empresa _empresa;

        private histosalario _histosalario;

        private periodonomi _periodonomi;


        public horaslab(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        
    	/// <summary>
    	/// There are no comments for id in the schema.
    	/// </summary>
        public  int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }


    	/// <summary>
    	/// There are no comments for contratoID in the schema.
    	/// </summary>
        public  int contratoID
        {
            get { return _contratoID; }
            set
            {
                _contratoID = value;
                OnPropertyChanged(nameof(contratoID));
            }
        }


    	/// <summary>
    	/// There are no comments for horaentrada in the schema.
    	/// </summary>
        public  System.Nullable<System.DateTime> horaentrada
        {
            get { return _horaentrada; }
            set
            {
                _horaentrada = value;
                OnPropertyChanged(nameof(horaentrada));
            }
        }


    	/// <summary>
    	/// There are no comments for horasalida in the schema.
    	/// </summary>
        public  System.Nullable<System.DateTime> horasalida
        {
            get { return _horasalida; }
            set
            {
                _horasalida = value;
                OnPropertyChanged(nameof(horasalida));
            }
        }


    	/// <summary>
    	/// There are no comments for canthoraslab in the schema.
    	/// </summary>
        public  decimal? canthoraslab
        {
            get { return _canthoraslab; }
            set
            {
                _canthoraslab = value;
                OnPropertyChanged(nameof(canthoraslab));
            }
        }


    	/// <summary>
    	/// There are no comments for periodonomiID in the schema.
    	/// </summary>
        public  int periodonomiID
        {
            get { return _periodonomiID; }
            set
            {
                _periodonomiID = value;
                OnPropertyChanged(nameof(periodonomiID));
            }
        }


    	/// <summary>
    	/// There are no comments for empresaID in the schema.
    	/// </summary>
        public  int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }


    	/// <summary>
    	/// There are no comments for conceptonovID in the schema.
    	/// </summary>
        public  int? conceptonovID
        {
            get { return _conceptonovID; }
            set
            {
                _conceptonovID = value;
                OnPropertyChanged(nameof(conceptonovID));
            }
        }


    	/// <summary>
    	/// There are no comments for histosalarioID in the schema.
    	/// </summary>
        public  int? histosalarioID
        {
            get { return _histosalarioID; }
            set
            {
                _histosalarioID = value;
                OnPropertyChanged(nameof(histosalarioID));
            }
        }

    	/// <summary>
    	/// There are no comments for conceptonov in the schema.
    	/// </summary>
        public virtual conceptonov conceptonov
        {
            get
            {
                // Loads the concept only when the cached entity's id is judged not to match
                // conceptonovID, which may be null.
                if (ShoudLoadNavigationProperty(_conceptonov?.id, conceptonovID  ))
                {
                    return LazyLoader.Load(this, ref _conceptonov);
                }
                return _conceptonov;
            }
            // Navigation setters here leave the related ID untouched and raise no change notice.
            set
            {
                _conceptonov = value;
            }
        }

    	/// <summary>
    	/// There are no comments for contrato in the schema.
    	/// </summary>
        public virtual contrato contrato
        {
            get
            {
                if (ShoudLoadNavigationProperty(_contrato?.id, contratoID  ))
                {
                    return LazyLoader.Load(this, ref _contrato);
                }
                return _contrato;
            }
            set
            {
                _contrato = value;
            }
        }

    	/// <summary>
    	/// There are no comments for empresa in the schema.
    	/// </summary>
        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID  ))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }

    	/// <summary>
    	/// There are no comments for histosalario in the schema.
    	/// </summary>
        public virtual histosalario histosalario
        {
            get
            {
                // The key on histosalario is ID in upper case, unlike the lowercase id on the
                // other related entities.
                if (ShoudLoadNavigationProperty(_histosalario?.ID, histosalarioID  ))
                {
                    return LazyLoader.Load(this, ref _histosalario);
                }
                return _histosalario;
            }
            set
            {
                _histosalario = value;
            }
        }

    	/// <summary>
    	/// There are no comments for periodonomi in the schema.
    	/// </summary>
        public virtual periodonomi periodonomi
        {
            get
            {
                // Loads the pay period only when the cached entity's id is judged not to fit
                // periodonomiID.
                if (ShoudLoadNavigationProperty(_periodonomi?.id, periodonomiID  ))
                {
                    return LazyLoader.Load(this, ref _periodonomi);
                }
                return _periodonomi;
            }
            set
            {
                _periodonomi = value;
            }
        }


        /// <summary>
        /// No collections to set up. Navigations stay null until they are assigned or loaded.
        /// </summary>
        public horaslab()
        {
        }


        
    }
}
