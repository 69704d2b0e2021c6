/*
 * Pairs two tercero records, deudor and tercero_codeudorID, under one company, and resolves each
 * on demand from its string key. Scalar setters store the value and notify. Each reference getter
 * compares the cached object's id with deudorID, codeudorID or empresaID before deciding whether
 * to go through LazyLoader.Load.
 */
using System;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class codeudor : BindableBase  
    {
        private int _id;
        private string _deudorID;
        private string _codeudorID;
        private int _empresaID;
        private empresa _empresa;
        private tercero _deudor;
        private tercero _tercero_codeudorID;
    
        public codeudor(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        /// <summary>
        /// A string key compared with the cached deudor's id. codeudorID plays the same role for
        /// tercero_codeudorID.
        /// </summary>
        public string deudorID
        {
            get
            {
                return _deudorID;
            }
            set
            {
                _deudorID = value;
                OnPropertyChanged("deudorID");
            }
        }
    
        public string codeudorID
        {
            get
            {
                return _codeudorID;
            }
            set
            {
                _codeudorID = value;
                OnPropertyChanged("codeudorID");
            }
        }
    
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

        public virtual empresa empresa
        {
            // Passes the cached company's id, or null when nothing is cached, with empresaID. When
            // the check is true the getter loads through LazyLoader; otherwise it returns the
            // cached field.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public virtual tercero deudor
        {
            // Both tercero navigations share the type but keep separate fields and keys, so each
            // is checked and loaded on its own.
            get { return ShoudLoadNavigationProperty(_deudor?.id, deudorID) ? LazyLoader.Load(this, ref _deudor) : _deudor; }
            set { _deudor = value; }
        }
    
        public virtual tercero tercero_codeudorID
        {
            get { return ShoudLoadNavigationProperty(_tercero_codeudorID?.id, codeudorID) ? LazyLoader.Load(this, ref _tercero_codeudorID) : _tercero_codeudorID; }
            set { _tercero_codeudorID = value; }
        }

        /// <summary>
        /// Has no collections to seed. LazyLoader stays null on this path.
        /// </summary>
        public codeudor()
        {
        }
    }
}
