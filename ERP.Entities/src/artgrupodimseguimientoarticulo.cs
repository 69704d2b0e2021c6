/*
 * Holds one row linking an articulobase to an artgrupodimseguimiento under an empresa. Each
 * foreign key is kept as a plain id beside a navigation property that fetches the related entity
 * on demand. Scalar setters raise change notifications through BindableBase. Each navigation
 * getter first gives ShoudLoadNavigationProperty the cached entity's id and the stored id, and
 * calls the injected LazyLoader only when that check returns true. An instance built with the
 * parameterless constructor has no loader.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
namespace ERP.Entities
{
    public class artgrupodimseguimientoarticulo : BindableBase
    {
        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the loader; this is the only
        /// place LazyLoader is assigned.
        /// </summary>
        public artgrupodimseguimientoarticulo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Called through the Load extension with this entity and a property name; null when the
        /// parameterless constructor is used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        private long _id; 	
        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Notifies on every assignment, even one that stores the same id, because no
                // comparison is made before raising.
                OnPropertyChanged("id");
            }
        }
		
        private int _empresaID; 	
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
		
        private long _articulobaseID; 	
        public long articulobaseID
        {
            get
            {
                return _articulobaseID;
            }
            set
            {
                _articulobaseID = value;
                OnPropertyChanged("articulobaseID");
            }
        }
		
        private long _grupodimseguimientoID; 	
        public long grupodimseguimientoID
        {
            get
            {
                return _grupodimseguimientoID;
            }
            set
            {
                _grupodimseguimientoID = value;
                OnPropertyChanged("grupodimseguimientoID");
            }
        }
		
        private artgrupodimseguimiento _artgrupodimseguimiento;         
        public virtual artgrupodimseguimiento artgrupodimseguimiento
        {
            get
            {
                // While _artgrupodimseguimiento is unset the cached key passed is null. A false
                // answer returns the field as it is, without touching LazyLoader.
                if (!this.ShoudLoadNavigationProperty(_artgrupodimseguimiento?.id, grupodimseguimientoID))                
        		    return _artgrupodimseguimiento;
        		// The backing field goes by ref so Load can write the fetched entity into it.
        		return LazyLoader.Load(this, ref _artgrupodimseguimiento, "artgrupodimseguimiento");
            }
            set
            {
                // Stores the entity without updating grupodimseguimientoID or raising a change
                // notification.
                _artgrupodimseguimiento = value;
            }
        }
		
        private articulobase _articulobase;         
        public virtual articulobase articulobase
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_articulobase?.id, articulobaseID))                
        		    return _articulobase;
        		return LazyLoader.Load(this, ref _articulobase, "articulobase");
            }
            set
            {
                _articulobase = value;
            }
        }
		
        private empresa _empresa;         
        public virtual empresa empresa
        {
            get
            {
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))                
        		    return _empresa;
        		return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set
            {
                _empresa = value;
            }
        }

        /// <summary>
        /// Leaves LazyLoader null.
        /// </summary>
        public artgrupodimseguimientoarticulo()
        {

        }
    }
}
