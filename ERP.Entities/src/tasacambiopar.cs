/*
 * Holds a tasacambiopar record: a pair of currency codes, a factor and an owning empresa, each
 * scalar raising change notifications through BindableBase. Its single navigation getter compares
 * the cached empresa's id with empresaID and calls the stored loader delegate only when that check
 * says so.
 */
#pragma warning disable CS1591
namespace ERP.Entities
{
    using System;
    using System.Text.Json.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Fennetix.Common.Core;
    using Newtonsoft.Json;
    using System.Xml.Serialization;
    using ERP.Entities.Extensions;
    public class tasacambiopar : BindableBase
    {
        /// <summary>
        /// Chains to the empty parameterless constructor, then keeps the delegate the empresa
        /// getter passes to Load.
        /// </summary>
        public tasacambiopar(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }
        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private string _monedaext;
        public string monedaext
        {
            get { return _monedaext; }
            set
            {
                _monedaext = value;
                OnPropertyChanged("monedaext");
            }
        }
        private string _monedaloc;
        public string monedaloc
        {
            get { return _monedaloc; }
            set
            {
                _monedaloc = value;
                OnPropertyChanged("monedaloc");
            }
        }
        private decimal _factor;
        /// <summary>
        /// The setter accepts any decimal, zero and negative values included, and it defaults to 0.
        /// </summary>
        public decimal factor
        {
            get { return _factor; }
            set
            {
                _factor = value;
                OnPropertyChanged("factor");
            }
        }
        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private empresa _empresa;
        public virtual empresa empresa
        {
            get
            {
                // With no empresa cached, the check gets null and empresaID.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa);
            }
            set { _empresa = value; }
        }
        /// <summary>
        /// Sets nothing, so the empresa field starts null.
        /// </summary>
        public tasacambiopar()
        {
        }
    }
}
#pragma warning restore CS1591
