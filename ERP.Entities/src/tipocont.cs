/*
 * Holds a string codigo and nombre linked to an empresa through empresaID, with no numeric id of
 * its own. Setters store the value and call OnPropertyChanged, and the empresa navigation loads
 * through LazyLoader only when ShoudLoadNavigationProperty allows it.
 */
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class tipocont : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private int _empresaID;

        public string codigo
        {
            get => _codigo;
            set
            {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            }
        }
    
        public string nombre
        {
            get => _nombre;
            set
            {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }
    
        private empresa _empresa;
    
        public virtual empresa empresa
        {
            // The cached empresa's id, or null if none is cached, is checked against empresaID; on
            // false the field is returned as is, possibly null.
            get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => _empresa = value;
        }

        private Action<object, string> LazyLoader { get; set; }

        public tipocont()
        {
        }

        /// <summary>
        /// Chains to the empty constructor, then stores the delegate; with the parameterless
        /// constructor LazyLoader stays null.
        /// </summary>
        public tipocont(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    }
}
