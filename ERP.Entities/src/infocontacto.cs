/*
 * Represents an infocontacto row as change-notifying scalar properties, two lazily loaded
 * documento collections and a lazily resolved dircontactbase. The two collections hold the same
 * element type but use separate backing fields, and each is loaded under its own property name.
 * Scalar setters raise OnPropertyChanged on every assignment, while navigation setters only store
 * the value.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class infocontacto : BindableBase
    {
        /// <summary>
        /// id and dircontactbaseID are long, where the other entities in this folder use int keys.
        /// </summary>
        private long _id;
        private long _dircontactbaseID;
        private string _descripcion;
        private string _datocontacto;
        private int _tipo;
        private bool _esprincipal;
        private ICollection<documento> _documentos_infocontactocobroID;
        private ICollection<documento> _documentos_infocontactoenvioID;
        private dircontactbase _dircontactbase;

        /// <summary>
        /// Runs this() first so both collections exist before the loader delegate is stored.
        /// </summary>
        public infocontacto(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public long dircontactbaseID
        {
            get { return _dircontactbaseID; }
            set
            {
                _dircontactbaseID = value;
                OnPropertyChanged("dircontactbaseID");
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

        public string datocontacto
        {
            get { return _datocontacto; }
            set
            {
                _datocontacto = value;
                OnPropertyChanged("datocontacto");
            }
        }

        /// <summary>
        /// tipo is a non-nullable int, so it reads 0 until assigned.
        /// </summary>
        public int tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        /// <summary>
        /// esprincipal is a plain bool and defaults to false. Nothing here keeps it unique among
        /// rows.
        /// </summary>
        public bool esprincipal
        {
            get { return _esprincipal; }
            set
            {
                _esprincipal = value;
                OnPropertyChanged("esprincipal");
            }
        }

    
        /// <summary>
        /// Both collections are documento sets, so the name literal passed to Load is what tells
        /// the two apart. It must stay identical to the property name.
        /// </summary>
        public virtual ICollection<documento> documentos_infocontactocobroID
        {
            get { return PocoLoadingExtensions.Load(LazyLoader, this, ref _documentos_infocontactocobroID, "documentos_infocontactocobroID"); }
            set { _documentos_infocontactocobroID = value; }
        }
    
        public virtual ICollection<documento> documentos_infocontactoenvioID
        {
            get { return PocoLoadingExtensions.Load(LazyLoader, this, ref _documentos_infocontactoenvioID, "documentos_infocontactoenvioID"); }
            set { _documentos_infocontactoenvioID = value; }
        }
    
        public virtual dircontactbase dircontactbase
        {
            get
            {
                // dircontactbaseID is a non-nullable long, so the key passed is never null. The
                // cached id is null until dircontactbase is set or loaded.
                if (!ShoudLoadNavigationProperty(_dircontactbase?.id, dircontactbaseID))
                {
                    return _dircontactbase;
                }
                return PocoLoadingExtensions.Load(LazyLoader, this, ref _dircontactbase, "dircontactbase");
            }
            set { _dircontactbase = value; }
        }

        public infocontacto()
        {

            // Both sets start empty, so reads made before any load see an empty collection rather
            // than null.
            this.documentos_infocontactocobroID = new HashSet<documento>();
            this.documentos_infocontactoenvioID = new HashSet<documento>();
        }

    }
}
