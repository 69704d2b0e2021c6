/*
 * Holds one planfideliza row with change-notifying setters, one reglapuntos collection and one
 * empresa reference. The parameterless constructor gives reglapuntos an empty HashSet, and every
 * read of that collection passes the field to LazyLoader.Load. empresa, by contrast, is reloaded
 * only when ShoudLoadNavigationProperty, given the cached id and empresaID, asks for it.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class planfideliza : BindableBase
    {
        /// <summary>
        /// The class declares no integer id field. codigo is a string and comes first, unlike the
        /// id-first layout of the other classes.
        /// </summary>
        private string _codigo;
        private string _nombre;
        /// <summary>
        /// Only stored and reported; nothing in this class reads it.
        /// </summary>
        private bool _noacumulatot;
        private string _tipo;
        private int _empresaID;

        private System.Collections.Generic.ICollection<reglapuntos> _reglapuntos;
        private empresa _empresa;

        public planfideliza(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }

        public string codigo
        {
            get => _codigo;
            set
            {
                _codigo = value;
                this.OnPropertyChanged("codigo");
            }
        }

        public string nombre
        {
            get => _nombre;
            set
            {
                _nombre = value;
                this.OnPropertyChanged("nombre");
            }
        }

        public bool noacumulatot
        {
            get => _noacumulatot;
            set
            {
                _noacumulatot = value;
                this.OnPropertyChanged("noacumulatot");
            }
        }

        public string tipo
        {
            get => _tipo;
            set
            {
                _tipo = value;
                this.OnPropertyChanged("tipo");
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

        public virtual System.Collections.Generic.ICollection<reglapuntos> reglapuntos
        {
            // No key check runs before loading; each access returns the result of LazyLoader.Load.
            get => LazyLoader.Load(this, ref _reglapuntos);
            set => _reglapuntos = value;
        }

        public virtual empresa empresa
        {
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set => _empresa = value;
        }

        public planfideliza()
        {
            // Assigned through the setter, so no notification fires and the loader is not called.
            this.reglapuntos = new System.Collections.Generic.HashSet<reglapuntos>();
        }
    }
}
