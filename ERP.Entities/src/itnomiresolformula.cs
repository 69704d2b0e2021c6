/*
 * Holds a row with a long id and a byte array, raising OnPropertyChanged on each set, plus an
 * itnomi reference read through a loader delegate.
 */
namespace ERP.Entities
{
    using Fennetix.Common.Core;
    using ERP.Entities.Extensions;
    using System;
    
    public class itnomiresolformula : BindableBase
    {
        private long _id;
        /// <summary>
        /// The setter keeps the array reference it is given.
        /// </summary>
        private byte[] _resolucionformula;

        private itnomi _itnomi;

        public itnomiresolformula(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        public long id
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

        public byte[] resolucionformula
        {
            get
            {
                return _resolucionformula;
            }
            set
            {
                _resolucionformula = value;
                OnPropertyChanged("resolucionformula");
            }
        }

        public virtual itnomi itnomi
        {
            // The key compared with the cached itnomi's id is this row's own id, so the related
            // itnomi is matched by the same id value; assigning itnomi changes neither id.
            get
            {
                if (ShoudLoadNavigationProperty(_itnomi?.id, id))
                    return LazyLoader.Load(this, ref _itnomi, "itnomi");
                return _itnomi;
            }
            set => _itnomi = value;
        }

        public itnomiresolformula()
        {
        }
    }
}
