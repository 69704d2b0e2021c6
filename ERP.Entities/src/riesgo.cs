/*
 * Holds a coded item with a name, an employer percentage and a company, along with collections of
 * related cargo and contrato objects and a company reference. The parameterless constructor starts
 * both collections as empty HashSets, and the loader constructor runs it first. The collection
 * getters call Load on every read with no prior check, while the company getter checks keys before
 * loading.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{

    public class riesgo : BindableBase
    {
        /// <summary>
        /// Gives a new object empty sets it can add to; these assignments go through the property
        /// setters into the backing fields.
        /// </summary>
        public riesgo()
        {
            cargos = new HashSet<cargo>();
            contratos = new HashSet<contrato>();
        }

        public riesgo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private string _codigo;
        private string _nombre;
        /// <summary>
        /// Stored as a decimal exactly as given; nothing in this class checks its range.
        /// </summary>
        private decimal _porcen_empleador;
        private int _empresaID;
        public string codigo 
        { 
            get{
                return _codigo;
            }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        public string nombre 
        { 
            get{
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public decimal porcen_empleador 
        { 
            get{
                return _porcen_empleador;
            }
            set
            {
                _porcen_empleador = value;
                OnPropertyChanged("porcen_empleador");
            }
        }

        public int empresaID 
        { 
            get{
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        #endregion

        #region Navigation Properties
        private ICollection<cargo> _cargos;
        public virtual ICollection<cargo> cargos 
        { 
            get
            {
                // No key check precedes this call, unlike the single-reference getters, so every
                // read goes through Load with the backing field passed by ref.
                return LazyLoader.Load(this, ref _cargos, "cargos");
            }
            set
            {
                _cargos = value;
            }
        }

        private ICollection<contrato> _contratos;
        public virtual ICollection<contrato> contratos 
        { 
            get
            {
                return LazyLoader.Load(this, ref _contratos, "contratos");
            }
            set
            {
                _contratos = value;
            }
        }

        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                   return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns nombre unchanged, so a record with no name yields null rather than an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            return nombre;
        }

    }
}
