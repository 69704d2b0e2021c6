/*
 * Holds one row that ties a pdaID, a tipodocgrupoID and an empresaID together under its own int
 * id. Scalar setters store the value and then call OnPropertyChanged with the property's name.
 * Each of the three reference properties is read by giving ShoudLoadNavigationProperty the cached
 * object's key and the matching foreign-key value; only when that returns true is the backing
 * field handed by ref to LazyLoader.Load.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class pdatipodocgrupo : BindableBase
    {
        #region Fields

        private int _id;
        private string _pdaID;
        private string _tipodocgrupoID;
        private int _empresaID;
        private empresa _empresa;
        private pda _pda;
        private tipodocgrupo _tipodocgrupo;

        #endregion

        #region Constructors

        public pdatipodocgrupo()
        {
        }

        /// <summary>
        /// The delegate is stored only by this constructor. The parameterless one leaves LazyLoader
        /// null, and the navigation getters still pass it to Load.
        /// </summary>
        public pdatipodocgrupo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        #endregion

        #region LazyLoader

        private Action<object, string> LazyLoader { get; set; }

        #endregion

        #region Properties

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }

        public string pdaID
        {
            get { return _pdaID; }
            set
            {
                _pdaID = value;
                OnPropertyChanged(nameof(pdaID));
            }
        }

        public string tipodocgrupoID
        {
            get { return _tipodocgrupoID; }
            set
            {
                _tipodocgrupoID = value;
                OnPropertyChanged(nameof(tipodocgrupoID));
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }

        #endregion

        #region Navigation Properties

        public virtual empresa empresa
        {
            get
            {
                // The first argument is null when no empresa is cached, otherwise its id. A false
                // result returns the field as it is, possibly null, without calling the loader.
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa;

                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public virtual pda pda
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_pda?.codigo, pdaID)) return _pda;

                return LazyLoader.Load(this, ref _pda);
            }
            set
            {
                _pda = value;
            }
        }
        public virtual tipodocgrupo tipodocgrupo
        {
            get
            {
                // tipodocgrupo is matched on its codigo against tipodocgrupoID. Passing the field
                // by ref lets Load write its result into _tipodocgrupo.
                if (!ShoudLoadNavigationProperty(_tipodocgrupo?.codigo, tipodocgrupoID)) return _tipodocgrupo;

                return LazyLoader.Load(this, ref _tipodocgrupo);
            }
            set
            {
                _tipodocgrupo = value;
            }
        }

        #endregion
    }
}
