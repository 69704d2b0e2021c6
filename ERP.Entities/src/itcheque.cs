/*
 * Links a document to a cheque as a bindable row. The scalar setters store their value and then
 * call OnPropertyChanged with the property's name. The getters for cheque, documento and empresa
 * ask ShoudLoadNavigationProperty whether the cached entity's key still fits the stored foreign
 * key, and when it does not they load through the constructor-supplied LazyLoader.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class itcheque : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        public int documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        private int _documentID;
    
        /// <summary>
        /// orden is a plain int with no range or uniqueness check here.
        /// </summary>
        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
        private int _orden;
    
        /// <summary>
        /// chequeID is a Guid, and the cheque getter compares it with the cached cheque's own
        /// chequeID, not with an id.
        /// </summary>
        public System.Guid chequeID
        {
            get { return _chequeID; }
            set
            {
                _chequeID = value;
                OnPropertyChanged("chequeID");
            }
        }
        private System.Guid _chequeID;
    
        /// <summary>
        /// estado is a free string; the class applies no list of allowed values.
        /// </summary>
        public string estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }
        private string _estado;

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        #endregion


        #region Navigation Properties
    
        public virtual cheque cheque
        {
            get 
            {
                // While nothing is cached, the first argument is a null Guid?, and the second
                // argument is always a non-nullable Guid.
                if (this.ShoudLoadNavigationProperty(this._cheque?.chequeID, this.chequeID))
                    return LazyLoader.Load(this, ref _cheque, "cheque");
                return _cheque;
            }
            // Assigning cheque does not copy its chequeID into this row's chequeID and raises no
            // notification.
            set { _cheque = value; }
        }
        private cheque _cheque;
    
        public virtual documento documento
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._documento?.id, this.documentID))
                    return LazyLoader.Load(this, ref _documento, "documento");
                return _documento;
            }
            set { _documento = value; }
        }
        private documento _documento;
    
        public virtual empresa empresa
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                    return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set { _empresa = value; }
        }
        private empresa _empresa;

        #endregion
        /// <summary>
        /// LazyLoader is set only here; the parameterless constructor leaves it null.
        /// </summary>
        public itcheque(Action<object, string> lazyLoader)
        {
            LazyLoader = lazyLoader;
        }
        Action<object, string> LazyLoader { get; set; }
        public itcheque()
        {
    
        }
    }
}
