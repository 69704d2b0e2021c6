/*
 * Holds one record with id, idenum, cuentaID and empresaID, each stored in a private field that
 * passes its own property name to OnPropertyChanged on set. It also exposes two related objects,
 * cuenta and empresa, which are fetched through an injected loader delegate. Each related-object
 * getter pairs the cached object's key with the matching ID field, so the scalar ID fields decide
 * which object is asked for.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class cuentatipocuenta : BindableBase
    {
        private int _id;
        private int _idenum;
        private string _cuentaID;
        private int _empresaID;
        private cuenta _cuenta;
        private empresa _empresa;
        /// <summary>
        /// Runs the parameterless constructor first and then stores the delegate. An instance built
        /// only with the parameterless constructor keeps LazyLoader null.
        /// </summary>
        public cuentatipocuenta(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
        }
        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public int idenum
        {
            get { return _idenum; }
            set
            {
                _idenum = value;
                OnPropertyChanged("idenum");
            }
        }
        public string cuentaID
        {
            get { return _cuentaID; }
            set
            {
                _cuentaID = value;
                OnPropertyChanged("cuentaID");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public virtual cuenta cuenta
        {
            get
            {
                // Passes the cached cuenta's codigo (null when nothing is cached) and cuentaID. A
                // false result returns the cached object as is. Otherwise the field goes by ref to
                // Load, which can overwrite it before the value is returned.
                if (!ShoudLoadNavigationProperty<string, string>(_cuenta?.codigo, _cuentaID))
                {
                    return _cuenta;
                }
                return LazyLoader.Load(this, ref _cuenta);
            }
            set
            {
                // Storing the object leaves cuentaID unchanged and calls no OnPropertyChanged, so
                // the two can hold different accounts until one of them is set again.
                _cuenta = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, _empresaID))
                {
                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public cuentatipocuenta()
        {
        }
    }
}
