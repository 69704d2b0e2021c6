/*
 * Holds a simple record of an int id, a DateTime fecha and a descripcion, each passing its own
 * name to OnPropertyChanged when set. It has no related objects, so the stored LazyLoader is never
 * read here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class dianolaboral : BindableBase
    {
        private int _id;
        private DateTime _fecha;
        private string _descripcion;
        /// <summary>
        /// Runs the empty parameterless constructor first and then keeps the delegate.
        /// </summary>
        public dianolaboral(Action<object, string> lazyLoader) : this(){
            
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
        /// <summary>
        /// fecha is non-nullable, so an unset instance reports DateTime.MinValue.
        /// </summary>
        public DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                OnPropertyChanged("descripcion");
            }
        }
        public dianolaboral()
        {
        }
        public override string ToString()
        {
            // For id 7 and descripcion "Festivo", this gives "7 - Festivo". A null descripcion
            // gives "7 - ".
            return this.id.ToString() + " - " + this.descripcion;
        }
    }
}
