/*
 * Joins an extractob entry to an accounting row as a bindable object. Each scalar setter stores
 * its value and then calls OnPropertyChanged with its name. The navigation getters for areadatos,
 * empresa and extractob compare the cached entity's id with the matching int key through
 * ShoudLoadNavigationProperty, and when that returns true they load through the injected
 * LazyLoader.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class itconcilia : BindableBase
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
    
        /// <summary>
        /// extractoID is the key the extractob getter compares with the cached extractob's id.
        /// </summary>
        public int extractoID
        {
            get { return _extractoID; }
            set
            {
                _extractoID = value;
                OnPropertyChanged("extractoID");
            }
        }
        private int _extractoID;
    
        /// <summary>
        /// itcontabID has no navigation property in this class, so it is only stored and notified.
        /// </summary>
        public int itcontabID
        {
            get { return _itcontabID; }
            set
            {
                _itcontabID = value;
                OnPropertyChanged("itcontabID");
            }
        }
        private int _itcontabID;
    
        /// <summary>
        /// As non-nullable ints, areadatosID and empresaID start at 0 on a new instance.
        /// </summary>
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        private int _areadatosID;
    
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
    
        public virtual areadatos areadatos
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._areadatos?.id, this.areadatosID))
                    return LazyLoader.Load(this, ref _areadatos, "areadatos");
                return _areadatos;
            }
            set { _areadatos = value; }
        }
        private areadatos _areadatos;
    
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
    
        public virtual extractob extractob
        {
            get 
            {
                // If extractoID is 7 and nothing is cached, the call receives (null, 7). Load
                // takes the backing field by ref, so it can store the entity it fetches.
                if (this.ShoudLoadNavigationProperty(this._extractob?.id, this.extractoID))
                    return LazyLoader.Load(this, ref _extractob, "extractob");
                return _extractob;
            }
            // The setter does not update extractoID and raises no notification.
            set { _extractob = value; }
        }
        private extractob _extractob;

        #endregion
        /// <summary>
        /// LazyLoader is set only here; the parameterless constructor leaves it null.
        /// </summary>
        public itconcilia(Action<object, string> lazyLoader)
        {
            LazyLoader = lazyLoader;
        }
        Action<object, string> LazyLoader { get; set; }
        public itconcilia()
        {
    
        }
    }
}
