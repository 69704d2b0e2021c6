/*
 * Defines a bindable entity holding one row of dates, amounts, balances, document references and a
 * flag, tied to an empresa by empresaID. Each scalar setter stores the value and then raises
 * OnPropertyChanged with the property name. The empresa reference is loaded through LazyLoader
 * only when ShoudLoadNavigationProperty accepts the cached empresa id paired with empresaID;
 * otherwise the cached value is returned.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public  class conciliabanco : BindableBase
    {
        private int _id;
        /// <summary>
        /// fecha is nullable, but fdesde and fhasta are not, so an unset range holds
        /// default(DateTime) rather than null.
        /// </summary>
        private Nullable<System.DateTime> _fecha;
        private string _detalle;
        private decimal _valor;
        private System.DateTime _fdesde;
        private System.DateTime _fhasta;
        private string _cuentaID;
        private decimal _saldoext;
        private string _tipo;
        private string _numero;
        /// <summary>
        /// salini, debito, credito and saldo are stored independently; no member here computes
        /// saldo from the others, so callers must keep them consistent.
        /// </summary>
        private decimal _salini;
        private decimal _debito;
        private decimal _credito;
        private decimal _saldo;
        private string _cheque;
        private bool _concilia;
        private string _voucher;
        private int _empresaID;
        private empresa _empresa;
    
        /// <summary>
        /// Runs this() first, then stores the delegate; with the parameterless constructor alone
        /// LazyLoader stays null.
        /// </summary>
        public conciliabanco(Action<object, string> lazyLoader): this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public Nullable<System.DateTime> fecha
        {
            get { return _fecha; }
            set { _fecha = value; OnPropertyChanged("fecha"); }
        }
        public string detalle
        {
            get { return _detalle; }
            set { _detalle = value; OnPropertyChanged("detalle"); }
        }
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }
        public System.DateTime fdesde
        {
            get { return _fdesde; }
            set { _fdesde = value; OnPropertyChanged("fdesde"); }
        }
        public System.DateTime fhasta
        {
            get { return _fhasta; }
            set { _fhasta = value; OnPropertyChanged("fhasta"); }
        }
        public string cuentaID
        {
            get { return _cuentaID; }
            set { _cuentaID = value; OnPropertyChanged("cuentaID"); }
        }
        public decimal saldoext
        {
            get { return _saldoext; }
            set { _saldoext = value; OnPropertyChanged("saldoext"); }
        }
        public string tipo
        {
            get { return _tipo; }
            set { _tipo = value; OnPropertyChanged("tipo"); }
        }
        public string numero
        {
            get { return _numero; }
            set { _numero = value; OnPropertyChanged("numero"); }
        }
        public decimal salini
        {
            get { return _salini; }
            set { _salini = value; OnPropertyChanged("salini"); }
        }
        public decimal debito
        {
            get { return _debito; }
            set { _debito = value; OnPropertyChanged("debito"); }
        }
        public decimal credito
        {
            get { return _credito; }
            set { _credito = value; OnPropertyChanged("credito"); }
        }
        public decimal saldo
        {
            get { return _saldo; }
            set { _saldo = value; OnPropertyChanged("saldo"); }
        }
        public string cheque
        {
            get { return _cheque; }
            set { _cheque = value; OnPropertyChanged("cheque"); }
        }
        public bool concilia
        {
            get { return _concilia; }
            set { _concilia = value; OnPropertyChanged("concilia"); }
        }
        public string voucher
        {
            get { return _voucher; }
            set { _voucher = value; OnPropertyChanged("voucher"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }
    
        public virtual empresa empresa
        {
            // The non-nullable empresaID means the check always gets a number, 0 if never set;
            // with nothing cached it receives (null, empresaID).
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public conciliabanco()
        {
        }
    }
}
