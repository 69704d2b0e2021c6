/*
 * Holds one pextendida row. The tabla, campo and detalle strings raise a change notification on
 * each assignment, and the single empresa navigation is loaded through the LazyLoader delegate
 * when ShoudLoadNavigationProperty, given _empresa?.id and empresaID, calls for it.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    /// <summary>
    /// Declares no audit fields such as creadopor or fcreo, unlike the other entity classes here.
    /// </summary>
    public class pextendida : BindableBase
    {
        private int _id;
        private string _tabla;
        private string _campo;
        private string _detalle;
        private int _empresaID;

        private empresa _empresa;

        public pextendida(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get => _id;
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }

        public string tabla
        {
            get => _tabla;
            set
            {
                _tabla = value;
                this.OnPropertyChanged("tabla");
            }
        }

        public string campo
        {
            get => _campo;
            set
            {
                _campo = value;
                this.OnPropertyChanged("campo");
            }
        }

        public string detalle
        {
            get => _detalle;
            set
            {
                _detalle = value;
                this.OnPropertyChanged("detalle");
            }
        }

        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }

        public virtual empresa empresa
        {
            get
            {
                // A null cached empresa contributes null to the check, and a true result hands the
                // field by reference to LazyLoader.Load.
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set => _empresa = value;
        }

        /// <summary>
        /// Empty body: there are no collections to seed and no loader is set.
        /// </summary>
        public pextendida()
        {
        }
    }
}
