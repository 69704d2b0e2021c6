/*
 * Holds a named record for one empresa with an integer mesesplazo and two decimal percentages,
 * porceinteres and porcemora. Scalar setters call OnPropertyChanged, and the empresa reference is
 * resolved through the injected loader delegate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace ERP.Entities
{
    public class amortiza : BindableBase
    {
        private int _id;
        private string _nombre;
        private int _mesesplazo;
        /// <summary>
        /// Both percentages are plain decimals with no range check here, so callers decide whether
        /// 12 or 0.12 means twelve percent.
        /// </summary>
        private decimal _porceinteres;
        private decimal _porcemora;
        private int _empresaID;
        private empresa _empresa;


        public amortiza(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged( "id" ); }
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged( "nombre" ); }
        }
        public int mesesplazo
        {
            get { return _mesesplazo; }
            set { _mesesplazo = value; OnPropertyChanged( "mesesplazo" ); }
        }
        public decimal porceinteres
        {
            get { return _porceinteres; }
            set { _porceinteres = value; OnPropertyChanged( "porceinteres" ); }
        }
        public decimal porcemora
        {
            get { return _porcemora; }
            set { _porcemora = value; OnPropertyChanged( "porcemora" ); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged( "empresaID" ); }
        }
        public virtual empresa empresa
        {
            // When ShoudLoadNavigationProperty rejects the cached empresa's id against empresaID,
            // the cached field is returned without calling Load.
            get { return ShoudLoadNavigationProperty(_empresa?.id,empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        /// <summary>
        /// Empty because there are no collections to initialize.
        /// </summary>
        public amortiza()
        {
        }
    }

}
