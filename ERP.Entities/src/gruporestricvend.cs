/*
 * Records a row for an empresa that links by key to a grupo, a fpago, a tarete, a tarica and a
 * tercero. The empresa key is an integer and the other five keys are strings. Scalar setters store
 * the value and raise a change notification. Each of the six reference getters compares the cached
 * object's key with its foreign key through ShoudLoadNavigationProperty, then returns the cache or
 * goes through the injected loader. No collections are owned, so the parameterless constructor has
 * nothing to set up.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Constants;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class gruporestricvend : BindableBase
    {
        private int _id;
        /// <summary>
        /// The tercero reference below is matched against this value, not against a property named
        /// after tercero.
        /// </summary>
        private string _vendedorID;
        private string _grupoID;
        private int _empresaID;
        private string _fpagoID;
        private string _tareteID;
        private string _taricaID;
        /// <summary>
        /// Each reference field pairs with one key property: empresa-empresaID, fpago-fpagoID,
        /// grupo-grupoID, tarete-tareteID, tarica-taricaID and tercero-vendedorID.
        /// </summary>
        private empresa _empresa;
        private fpago _fpago;
        private grupo _grupo;
        private tarete _tarete;
        private tarica _tarica;
        private tercero _tercero;

        /// <summary>
        /// The loader kept here serves all six reference getters.
        /// </summary>
        public gruporestricvend(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }
        public string vendedorID
        {
            get { return _vendedorID; }
            set
            {
                _vendedorID = value;
                this.OnPropertyChanged("vendedorID");
            }
        }
        public string grupoID
        {
            get { return _grupoID; }
            set
            {
                _grupoID = value;
                this.OnPropertyChanged("grupoID");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }
        public string fpagoID
        {
            get { return _fpagoID; }
            set
            {
                _fpagoID = value;
                this.OnPropertyChanged("fpagoID");
            }
        }
        public string tareteID
        {
            get { return _tareteID; }
            set
            {
                _tareteID = value;
                this.OnPropertyChanged("tareteID");
            }
        }
        public string taricaID
        {
            get { return _taricaID; }
            set
            {
                _taricaID = value;
                this.OnPropertyChanged("taricaID");
            }
        }
        public virtual empresa empresa
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa); 
            }
            set { _empresa = value; }
        }

        public virtual fpago fpago
        {
            get 
            {
                // String keys are compared with codigo on fpago, grupo, tarete and tarica, and
                // with id on tercero. A null key string and an uncached object both reach the
                // check as null.
                if (!this.ShoudLoadNavigationProperty(_fpago?.codigo, fpagoID))
                {

                    return _fpago;
                }
                return LazyLoader.Load(this, ref _fpago); 
            }
            set { _fpago = value; }
        }

        public virtual grupo grupo
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_grupo?.codigo, grupoID))
                {

                    return _grupo;
                }
                return LazyLoader.Load(this, ref _grupo); 
            }
            set { _grupo = value; }
        }

        public virtual tarete tarete
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_tarete?.codigo, tareteID))
                {

                    return _tarete;
                }
                return LazyLoader.Load(this, ref _tarete); 
            }
            set { _tarete = value; }
        }

        public virtual tarica tarica
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_tarica?.codigo, taricaID))
                {

                    return _tarica;
                }
                return LazyLoader.Load(this, ref _tarica); 
            }
            set { _tarica = value; }
        }

        public virtual tercero tercero
        {
            get 
            {
                // The tercero is resolved through vendedorID, so changing vendedorID changes which
                // tercero the check expects.
                if (!this.ShoudLoadNavigationProperty(_tercero?.id, vendedorID))
                {

                    return _tercero;
                }
                return LazyLoader.Load(this, ref _tercero); 
            }
            // Setting tercero does not write vendedorID, and it raises no notification.
            set { _tercero = value; }
        }

        /// <summary>
        /// Leaves every key at its default: empresaID 0 and the string keys null.
        /// </summary>
        public gruporestricvend()
        {
        }
    }
}
