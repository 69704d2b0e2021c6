/*
 * Holds an expression string for a formula, scoped by company and optionally by year, with a
 * vigente flag and start and end dates, as a bindable row. Each setter writes its field and then
 * raises a change notification under the property's name. The empresa and formula getters return
 * the cached row, calling the loader delegate first only when ShoudLoadNavigationProperty, given
 * the cached id and the foreign key, returns true.
 */
using ERP.Entities.Extensions;
using System;
using System.Diagnostics;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    [DebuggerDisplay("id: {id}")]
    public class itformula : BindableBase
    {
        private Int32 _id;
        private Int32 _formulaID;
        private String _expresion;
        /// <summary>
        /// Nullable, so a row can apply without a year; the identifier and its notification string
        /// both use the ñ spelling, so binding paths must match it exactly.
        /// </summary>
        private Nullable<Int32> _año;
        private Boolean _vigente;
        private Int32 _empresaID;
        /// <summary>
        /// fechainicio and fechafin are non-nullable and default to DateTime.MinValue; this class
        /// does not check that the start precedes the end, and vigente is stored independently of
        /// both.
        /// </summary>
        private DateTime _fechainicio;
        private DateTime _fechafin;
    
        private empresa _empresa;
        private formula _formula;
        public itformula(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public Int32 id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public Int32 formulaID
        {
            get { return _formulaID; }
            set
            {
                _formulaID = value;
                OnPropertyChanged("formulaID");
            }
        }
        public String expresion
        {
            get { return _expresion; }
            set
            {
                _expresion = value;
                OnPropertyChanged("expresion");
            }
        }
        public Nullable<Int32> año
        {
            get { return _año; }
            set
            {
                _año = value;
                OnPropertyChanged("año");
            }
        }
        public Boolean vigente
        {
            get { return _vigente; }
            set
            {
                _vigente = value;
                OnPropertyChanged("vigente");
            }
        }
        public Int32 empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public DateTime fechainicio
        {
            get { return _fechainicio; }
            set
            {
                _fechainicio = value;
                OnPropertyChanged("fechainicio");
            }
        }
        public DateTime fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
    
        public virtual empresa empresa
        {
            get { return base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual formula formula
        {
            get { return base.ShoudLoadNavigationProperty(_formula?.id, formulaID) ? LazyLoader.Load(this, ref _formula) : _formula; }
            set { _formula = value; }
        }

        public itformula()
        {
        }
    }
}
