using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Salary record that covers the period from fechadesde to fechahasta. The class itself does
    /// not check that the dates are in order.
    /// </summary>
    public class histosalario : BindableBase    {
        private int _ID;
        private System.DateTime _fechadesde;

        private System.DateTime _fechahasta;

        private decimal _salariobasico;

        /// <summary>
        /// Nullable, so a salary record may exist without a contract. In that case the contrato
        /// getter receives a null key.
        /// </summary>
        private System.Nullable<int> _contratoID;

        /// <summary>
        /// Nullable amounts here mean "not set", which is different from zero. Decide how a
        /// calculation should treat them before adding them up.
        /// </summary>
        private System.Nullable<decimal> _salariovariable;

        private int _empresaID;

        private System.Nullable<decimal> _auxtrans;

        private System.Nullable<decimal> _salfacprest;

        /// <summary>
        /// Stored as a plain column. Nothing in this class works it out from the other amounts.
        /// </summary>
        private decimal _salariomasbeneficio;

        private decimal _beneficionosalarial;

        private System.Collections.Generic.ICollection<horaslab> _horaslab;

        private contrato _contrato;

        private empresa _empresa;


        public histosalario(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        
    	/// <summary>
    	/// There are no comments for ID in the schema.
    	/// </summary>
        public  int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                OnPropertyChanged(nameof(ID));
            }
        }


    	/// <summary>
    	/// There are no comments for fechadesde in the schema.
    	/// </summary>
        public System.DateTime fechadesde
        {
            get { return _fechadesde; }
            set
            {
                _fechadesde = value;
                OnPropertyChanged(nameof(fechadesde));
            }
        }


    	/// <summary>
    	/// There are no comments for fechahasta in the schema.
    	/// </summary>
        public System.DateTime fechahasta
        {
            get { return _fechahasta; }
            set
            {
                _fechahasta = value;
                OnPropertyChanged(nameof(fechahasta));
            }
        }


    	/// <summary>
    	/// There are no comments for salariobasico in the schema.
    	/// </summary>
        public  decimal salariobasico
        {
            get { return _salariobasico; }
            set
            {
                _salariobasico = value;
                OnPropertyChanged(nameof(salariobasico));
            }
        }


    	/// <summary>
    	/// There are no comments for contratoID in the schema.
    	/// </summary>
        public  int? contratoID
        {
            get { return _contratoID; }
            set
            {
                _contratoID = value;
                OnPropertyChanged(nameof(contratoID));
            }
        }


    	/// <summary>
    	/// There are no comments for salariovariable in the schema.
    	/// </summary>
        public  decimal? salariovariable
        {
            get { return _salariovariable; }
            set
            {
                _salariovariable = value;
                OnPropertyChanged(nameof(salariovariable));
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
    	/// There are no comments for auxtrans in the schema.
    	/// </summary>
        public  decimal? auxtrans
        {
            get { return _auxtrans; }
            set
            {
                _auxtrans = value;
                OnPropertyChanged(nameof(auxtrans));
            }
        }


    	/// <summary>
    	/// There are no comments for salfacprest in the schema.
    	/// </summary>
        public  decimal? salfacprest
        {
            get { return _salfacprest; }
            set
            {
                _salfacprest = value;
                OnPropertyChanged(nameof(salfacprest));
            }
        }


    	/// <summary>
    	/// There are no comments for salariomasbeneficio in the schema.
    	/// </summary>
        public  decimal salariomasbeneficio
        {
            get { return _salariomasbeneficio; }
            set
            {
                _salariomasbeneficio = value;
                OnPropertyChanged(nameof(salariomasbeneficio));
            }
        }


    	/// <summary>
    	/// There are no comments for beneficionosalarial in the schema.
    	/// </summary>
        public  decimal beneficionosalarial
        {
            get { return _beneficionosalarial; }
            set
            {
                _beneficionosalarial = value;
                OnPropertyChanged(nameof(beneficionosalarial));
            }
        }

    	/// <summary>
    	/// There are no comments for horaslab in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<horaslab> horaslab
        {
            get
            {
                // Collection of hour entries, read through the lazy loader on every access.
                return LazyLoader.Load(this, ref _horaslab);
            }
            set { _horaslab = value; }
        }

    	/// <summary>
    	/// There are no comments for contrato in the schema.
    	/// </summary>
        public virtual contrato contrato
        {
            get
            {
                // contratoID is int? while the key compared against it comes from contrato.id.
                // With a null contratoID, ShoudLoadNavigationProperty decides on its own whether
                // to load.
                if (ShoudLoadNavigationProperty(_contrato?.id, contratoID  ))
                {
                    return LazyLoader.Load(this, ref _contrato);
                }
                return _contrato;
            }
            // Does not update contratoID and raises no notice.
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
                // Loads the company only when the cached empresa's id is judged not to fit
                // empresaID.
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
        /// horaslab starts as an empty HashSet, so its getter never begins from a null field.
        /// </summary>
        public histosalario()
        {
            this.horaslab = new System.Collections.Generic.HashSet<horaslab>();
        }


        
    }
}
