/*
 * Links a tercero to a procedimiento within an empresa from fechainicio onward, with an optional
 * fechafin. Each property stores its value and then raises a change notification. Both tercero and
 * empresa are resolved lazily from their keys through the loader delegate given to the second
 * constructor, and setting either object leaves its key as it was.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // retepoliticaaplica
    public class retepoliticaaplica : BindableBase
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

        public string terceroID
        {
            get { return _terceroID; }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        private string _terceroID;

        public System.DateTime fechainicio
        {
            get { return _fechainicio; }
            set
            {
                _fechainicio = value;
                OnPropertyChanged("fechainicio");
            }
        }
        private System.DateTime _fechainicio;

        /// <summary>
        /// A nullable end date; nothing here checks it against fechainicio or stops two rows for
        /// one tercero from overlapping.
        /// </summary>
        public Nullable<System.DateTime> fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
        private Nullable<System.DateTime> _fechafin;

        /// <summary>
        /// A required int that reads 0 until assigned, matching reteresultado.procedimiento but not
        /// the nullable one in retededucmensual.
        /// </summary>
        public int procedimiento
        {
            get { return _procedimiento; }
            set
            {
                _procedimiento = value;
                OnPropertyChanged("procedimiento");
            }
        }
        private int _procedimiento;
        #endregion

        #region Navigation Properties

        public virtual empresa empresa
        {
            get
            {
                return ShoudLoadNavigationProperty(_empresa, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            }
            set
            {
                _empresa = value;
            }
        }
        private empresa _empresa;

        /// <summary>
        /// Keyed by the string terceroID; assigning the object does not change terceroID.
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                return ShoudLoadNavigationProperty(_tercero, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero;
            }
            set
            {
                _tercero = value;
            }
        }
        private tercero _tercero;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves LazyLoader null; use the delegate constructor when tercero or empresa must load
        /// on demand.
        /// </summary>
        public retepoliticaaplica()
        {
        }

        public retepoliticaaplica(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion

    }
}
