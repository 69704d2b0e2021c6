/*
 * Holds one row that ties a document ID, an article ID string and a company ID to two nullable
 * decimal cost figures. Every scalar setter stores its value and raises OnPropertyChanged with its
 * name. The single related empresa object is read through a getter that passes its backing field
 * to Load on the LazyLoader delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class costeoTmp : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        public int documentID
        {
            get => _documentID;
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        private int _documentID;
    
        public string articuloID
        {
            get => _articuloID;
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
        private string _articuloID;
    
        /// <summary>
        /// This is nullable, so null stays distinct from 0. Arithmetic on costopromanterior or
        /// costopromnuevo uses lifted decimal? operators, so a null operand makes the result null,
        /// for example null + 5m gives null.
        /// </summary>
        public decimal? costopromanterior
        {
            get => _costopromanterior;
            set
            {
                _costopromanterior = value;
                OnPropertyChanged("costopromanterior");
            }
        }
        private decimal? _costopromanterior;
    
        public decimal? costopromnuevo
        {
            get => _costopromnuevo;
            set
            {
                _costopromnuevo = value;
                OnPropertyChanged("costopromnuevo");
            }
        }
        private decimal? _costopromnuevo;
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        #endregion

        #region Navigation Properties
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;

        #endregion

        /// <summary>
        /// This leaves LazyLoader unset. Only the overload below assigns it, after this empty body
        /// has run through the this() call.
        /// </summary>
        public costeoTmp()
        {
        }

        public costeoTmp(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
