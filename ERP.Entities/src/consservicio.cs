/*
 * Represents one service line, optionally tied to a contract, as a bindable entity with value,
 * quantity, period dates and text fields. Scalar setters raise change notifications. Each of the
 * three navigation getters loads through LazyLoader.Load when ShoudLoadNavigationProperty says so
 * for the cached entity's key and its foreign key. ToString identifies a row by its id and
 * detalle.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class consservicio : BindableBase
    {
        private int _id;
        private bool _activo;
        /// <summary>
        /// Nullable, so a row may have no contract; this nullable value is what the contratocop
        /// getter compares against contratocop.id.
        /// </summary>
        private Nullable<int> _contratocopID;
        /// <summary>
        /// Foreign key for the articulo navigation property: the service is an articulo matched on
        /// its codigo.
        /// </summary>
        private string _servicioID;
        private decimal _valor;
        private decimal _cantidad;
        private string _tipo;
        private string _comoaplica;
        /// <summary>
        /// These non-nullable dates hold DateTime.MinValue until they are set.
        /// </summary>
        private System.DateTime _periodoini;
        private System.DateTime _periodofin;
        private string _detalle;
        private string _observac;
        private int _empresaID;
        private articulo _articulo;
        private contratocop _contratocop;
        private empresa _empresa;

        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the loader used by all three
        /// navigation getters.
        /// </summary>
        public consservicio(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Propiedades simples con OnPropertyChanged

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id");}
        }
        public bool activo
        {
            get { return _activo; }
            set { _activo = value; OnPropertyChanged("activo");}
        }
        public Nullable<int> contratocopID
        {
            get { return _contratocopID; }
            set { _contratocopID = value; OnPropertyChanged("contratocopID");}
        }
        public string servicioID
        {
            get { return _servicioID; }
            set { _servicioID = value; OnPropertyChanged("servicioID");}
        }
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor");}
        }
        public decimal cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; OnPropertyChanged("cantidad");}
        }
        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value; OnPropertyChanged("tipo");}
        }
        public string comoaplica
        {
            get { return _comoaplica; }
            set { _comoaplica = value; OnPropertyChanged("comoaplica");}
        }
        public System.DateTime periodoini
        {
            get { return _periodoini; }
            set { _periodoini = value; OnPropertyChanged("periodoini");}
        }
        public System.DateTime periodofin
        {
            get { return _periodofin; }
            set { _periodofin = value; OnPropertyChanged("periodofin");}
        }
        public string detalle
        {
            get { return _detalle; }
            set { _detalle = value; OnPropertyChanged("detalle");}
        }
        public string observac
        {
            get { return _observac; }
            set { _observac = value; OnPropertyChanged("observac");}
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID");}
        }
        public virtual articulo articulo
        {
            get { return ShoudLoadNavigationProperty(_articulo?.codigo, servicioID) ? LazyLoader.Load(this, ref _articulo) : _articulo; }
            set { _articulo = value; }
        }
        public virtual contratocop contratocop
        {
            get { return ShoudLoadNavigationProperty(_contratocop?.id, contratocopID) ? LazyLoader.Load(this, ref _contratocop) : _contratocop; }
            set { _contratocop = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        #endregion
        public consservicio()
        {
            
        }


        /// <summary>
        /// A new instance with no detalle prints "0 - ".
        /// </summary>
        public override string ToString()
        {
            return id.ToString() + " - " + detalle;
        }

    }
}
