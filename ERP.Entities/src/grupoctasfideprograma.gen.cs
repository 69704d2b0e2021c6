/*
 * Holds one grupoctasfideprograma record, which ties a grupoctas (via string grupoctasID) to a
 * fideprograma (via int programaID) for an empresa and carries two cuenta keys. Each setter stores
 * its value, then calls OnPropertyChanged. Each navigation getter calls LazyLoader.Load only when
 * ShoudLoadNavigationProperty returns true for the cached record's key against the stored foreign
 * key; otherwise it returns the cached field.
 */
using System;
using Fennetix.Common.Core;
using ERP.Constants;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using ERP.Entities.Extensions;

#region ERP.Entities

namespace ERP.Entities
{
    public class grupoctasfideprograma : BindableBase
    {
        #region Kernel

        /// <summary>
        /// There are no collections to prepare, so this body is empty. LazyLoader stays null unless
        /// the loader constructor is used.
        /// </summary>
        public grupoctasfideprograma()
        {
        }
        
        #endregion
        
        #region Lazy load

        /// <summary>
        /// Chains to the empty constructor, then stores the delegate that all four navigation
        /// getters may hand to LazyLoader.Load.
        /// </summary>
        public grupoctasfideprograma(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #endregion
    

        #region Primitive Properties

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;

                OnPropertyChanged("id");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;

                OnPropertyChanged("empresaID");
            }
        }

        /// <summary>
        /// Compared with the id of a cached grupoctas, the same string that grupoctas.ToString
        /// prints first.
        /// </summary>
        private string _grupoctasID;
        public string grupoctasID
        {
            get { return _grupoctasID; }
            set
            {
                _grupoctasID = value;

                OnPropertyChanged("grupoctasID");
            }
        }

        /// <summary>
        /// Backs the fideprograma navigation property, whose name differs from this key's. The
        /// getter compares it with the cached fideprograma's id.
        /// </summary>
        private int _programaID;
        public int programaID
        {
            get { return _programaID; }
            set
            {
                _programaID = value;

                OnPropertyChanged("programaID");
            }
        }

        private string _ctacostoinventariotransitoID;
        public string ctacostoinventariotransitoID
        {
            get { return _ctacostoinventariotransitoID; }
            set
            {
                _ctacostoinventariotransitoID = value;

                OnPropertyChanged("ctacostoinventariotransitoID");
            }
        }

        private string _ctacostoventaprovisionadoID;
        public string ctacostoventaprovisionadoID
        {
            get { return _ctacostoventaprovisionadoID; }
            set
            {
                _ctacostoventaprovisionadoID = value;

                OnPropertyChanged("ctacostoventaprovisionadoID");
            }
        }

        /// <summary>
        /// Non-nullable, so a new instance holds DateTime.MinValue until set, unlike the nullable
        /// grupoctas.fupdate.
        /// </summary>
        private DateTime _fupdate;
        public DateTime fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;

                OnPropertyChanged("fupdate");
            }
        }

        #endregion

        #region Navigation Properties

        private cuenta _ctacostoinventariotransito;
        public virtual cuenta ctacostoinventariotransito
        {
            // With nothing cached, the check gets (null, ctacostoinventariotransitoID). Setting
            // the navigation does not update that key.
            get { return ShoudLoadNavigationProperty(_ctacostoinventariotransito?.codigo, ctacostoinventariotransitoID) ? LazyLoader.Load(this, ref _ctacostoinventariotransito, nameof(ctacostoinventariotransito)) : _ctacostoinventariotransito; }
            set { _ctacostoinventariotransito = value; }
        }

        private cuenta _ctacostoventaprovisionado;
        public virtual cuenta ctacostoventaprovisionado
        {
            get { return ShoudLoadNavigationProperty(_ctacostoventaprovisionado?.codigo, ctacostoventaprovisionadoID) ? LazyLoader.Load(this, ref _ctacostoventaprovisionado, nameof(ctacostoventaprovisionado)) : _ctacostoventaprovisionado; }
            set { _ctacostoventaprovisionado = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, nameof(empresa)) : _empresa; }
            set { _empresa = value; }
        }

        private fideprograma _fideprograma;
        public virtual fideprograma fideprograma
        {
            // Keyed by programaID, not by a field named after fideprograma. Changing programaID
            // leaves the cached fideprograma in place until the check on the next read.
            get { return ShoudLoadNavigationProperty(_fideprograma?.id, programaID) ? LazyLoader.Load(this, ref _fideprograma, nameof(fideprograma)) : _fideprograma; }
            set { _fideprograma = value; }
        }

        private grupoctas _grupoctas;
        public virtual grupoctas grupoctas
        {
            // Reading this does not touch grupoctas.grupoctasfideprogramas. That collection is
            // loaded separately by its own getter, with no key check.
            get { return ShoudLoadNavigationProperty(_grupoctas?.id, grupoctasID) ? LazyLoader.Load(this, ref _grupoctas, nameof(grupoctas)) : _grupoctas; }
            set { _grupoctas = value; }
        }

        #endregion

    }
}

#endregion
