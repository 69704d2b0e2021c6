/*
 * Holds one stored SQL script tied to a versiondb number and to a licversionaplicacion record, and
 * each column setter raises OnPropertyChanged under its own name. The licversionaplicacion getter
 * passes the cached object's id and versionaplicacionID to ShoudLoadNavigationProperty. It calls
 * LazyLoader.Load only when that returns true; otherwise it returns the cached field.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class scriptcambiosdb : BindableBase
    {
        private int _id;
        private int _versiondb;
        private string _scriptsql;
        private int _versionaplicacionID;
        private licversionaplicacion _licversionaplicacion;
        public scriptcambiosdb(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public int versiondb
        {
            get { return _versiondb; }
            set { _versiondb = value; OnPropertyChanged("versiondb"); }
        }

        public string scriptsql
        {
            get { return _scriptsql; }
            set { _scriptsql = value; OnPropertyChanged("scriptsql"); }
        }

        public int versionaplicacionID
        {
            get { return _versionaplicacionID; }
            // versionaplicacionID is a non-nullable int, so a new instance holds 0 until a value
            // is assigned.
            set { _versionaplicacionID = value; OnPropertyChanged("versionaplicacionID"); }
        }


        public virtual licversionaplicacion licversionaplicacion
        {
            get
            {
                if (ShoudLoadNavigationProperty(_licversionaplicacion?.id, versionaplicacionID))
                {
                    return LazyLoader.Load(this, ref _licversionaplicacion);
                }
                return _licversionaplicacion;
            }
            // Only stores the object; versionaplicacionID is not updated and no notification is
            // raised.
            set { _licversionaplicacion = value; }
        }

        public scriptcambiosdb()
        {
        }

    }
}
