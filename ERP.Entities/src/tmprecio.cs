/*
 * Holds six bindable values, each backed by a private field whose property setter stores the value
 * and then calls OnPropertyChanged with the property's name; there are no navigation properties or
 * computed members.
 */
using Fennetix.Common.Core;
using System;
namespace ERP.Entities
{
    public class tmprecio : BindableBase
    {
        /// <summary>
        /// The key property is spelled "Id" here, and the notification string in its setter uses
        /// the same capital I, unlike the lowercase "id" in the other entities.
        /// </summary>
        private int _Id;
        private string _articuloID;
        private decimal _valor;
        /// <summary>
        /// Nullable, unlike valor just above, so valormiva can be absent while valor always holds a
        /// number (0 by default).
        /// </summary>
        private Nullable<decimal> _valormiva;
        private string _listprecioID;
        private string _nomlistprecio;
    
        public tmprecio()
        {
        }
    
        /// <summary>
        /// Chains to the parameterless constructor, then stores the delegate in the private
        /// property.
        /// </summary>
        public tmprecio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public int Id
        {
            get { return _Id; }
            set { _Id = value; OnPropertyChanged("Id"); }
        }
        public string articuloID
        {
            get { return _articuloID; }
            set { _articuloID = value; OnPropertyChanged("articuloID"); }
        }
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }
        public Nullable<decimal> valormiva
        {
            get { return _valormiva; }
            set { _valormiva = value; OnPropertyChanged("valormiva"); }
        }
        public string listprecioID
        {
            get { return _listprecioID; }
            set { _listprecioID = value; OnPropertyChanged("listprecioID"); }
        }
        public string nomlistprecio
        {
            get { return _nomlistprecio; }
            set { _nomlistprecio = value; OnPropertyChanged("nomlistprecio"); }
        }
    }
}
