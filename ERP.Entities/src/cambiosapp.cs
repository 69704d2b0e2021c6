/*
 * Holds one cambiosapp row: an id, a comentarios text and empresaID, each of which calls
 * OnPropertyChanged when set. It also has a single empresa navigation that loads through the
 * LazyLoader delegate only when ShoudLoadNavigationProperty, given _empresa?.id and empresaID,
 * returns true.
 */
using ERP.Entities.Extensions;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class cambiosapp : BindableBase
    {
        private int _id;
        private string _comentarios;
        private int _empresaID;
        private empresa _empresa;


        /// <summary>
        /// The chained parameterless constructor is empty, so only the delegate is added. Objects
        /// built with cambiosapp() keep a null LazyLoader.
        /// </summary>
        public cambiosapp(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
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
        public string comentarios
        {
            get { return _comentarios; }
            set
            {
                _comentarios = value;
                OnPropertyChanged("comentarios");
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
        public virtual empresa empresa
        {
            // empresaID defaults to 0, so that is the key checked until it is set. Assigning
            // empresa below does not change empresaID.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public cambiosapp()
        {
            
        }
    }
}
