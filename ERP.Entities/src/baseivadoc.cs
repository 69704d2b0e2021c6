/*
 * Holds one baseivadoc row: three int scalars that call OnPropertyChanged when set, and two
 * reference navigations. Those navigations use the same load check as the other entities, pairing
 * _documento?.id with documentoID and _empresa?.id with empresaID.
 */
using ERP.Entities.Extensions;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class baseivadoc : BindableBase
    {
        private int _id;
        private int _documentoID;
        private int _empresaID;
        private documento _documento;
        private empresa _empresa;


        /// <summary>
        /// There are no collections to fill here, so the chained parameterless constructor does
        /// nothing and only the delegate is added.
        /// </summary>
        public baseivadoc(Action<object, string> lazyLoader) : this()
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
        public int documentoID
        {
            get { return _documentoID; }
            set
            {
                _documentoID = value;
                OnPropertyChanged("documentoID");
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
        public virtual documento documento
        {
            // documentoID defaults to 0, so until it is set the check receives 0 as the foreign
            // key. Setting documento below leaves documentoID untouched.
            get { return ShoudLoadNavigationProperty(_documento?.id, documentoID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public baseivadoc()
        {
            
        }
    }
}
