/*
 * Holds a customer's place in a delivery sequence for a company, with a decimal order, creation
 * and modification dates and a planillas count. Each scalar setter raises a notification through
 * BindableBase. The company and tercero references are returned on demand after a key comparison
 * and kept in their backing fields.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class rutaentrega : BindableBase
    {
        public rutaentrega()
        {
        }

        public rutaentrega(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private int _id;
        private string _clienteID;
        /// <summary>
        /// A decimal rather than an int, so a value such as 2.5 can sit between 2 and 3.
        /// </summary>
        private decimal _orden;
        /// <summary>
        /// Non-nullable, so a new object reads DateTime.MinValue until this is set, whereas
        /// fmodifica starts out null.
        /// </summary>
        private System.DateTime _fcrea;
        private Nullable<System.DateTime> _fmodifica;
        private int _empresaID;
        /// <summary>
        /// Plain int stored as given, with no range check here.
        /// </summary>
        private int _planillas;
        public int id 
        { 
            get{
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public string clienteID 
        { 
            get{
                return _clienteID;
            }
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }

        public decimal orden 
        { 
            get{
                return _orden;
            }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }

        public System.DateTime fcrea 
        { 
            get{
                return _fcrea;
            }
            set
            {
                _fcrea = value;
                OnPropertyChanged("fcrea");
            }
        }

        public Nullable<System.DateTime> fmodifica 
        { 
            get{
                return _fmodifica;
            }
            set
            {
                _fmodifica = value;
                OnPropertyChanged("fmodifica");
            }
        }

        public int empresaID 
        { 
            get{
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public int planillas 
        { 
            get{
                return _planillas;
            }
            set
            {
                _planillas = value;
                OnPropertyChanged("planillas");
            }
        }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// The setter only stores the object and leaves empresaID untouched.
        /// </summary>
        private empresa _empresa;
        public virtual empresa empresa 
        { 
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                   return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }

        private tercero _tercero;
        public virtual tercero tercero 
        { 
            get
            {
                // The tercero is resolved through clienteID: the check gets the held tercero's id
                // and the customer key, so the navigation name and its key name differ.
                if (this.ShoudLoadNavigationProperty(_tercero?.id, this.clienteID))
                   return LazyLoader.Load(this, ref _tercero, "tercero");
                return _tercero;
            }
            set
            {
                _tercero = value;
            }
        }
        #endregion

    }
}
