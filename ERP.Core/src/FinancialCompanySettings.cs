/*
 * Holds three company accounting settings, two booleans and one string, as CompanySetting fields
 * created in the constructor. Each property calls Load only when IsLoaded is false and then
 * returns the same object each time.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    public class FinancialCompanySettings : CompanySettingsGroup
    {
        #region Properties

        CompanySetting<bool> _NIIFactiva;
        public CompanySetting<bool> NIIFactiva
        {
            get
            {
                if (!_NIIFactiva.IsLoaded)
                    _NIIFactiva.Load();
                return _NIIFactiva;
            }
        }

		/// <summary>
		/// Boolean with default false, read lazily like NIIFactiva.
		/// </summary>
		CompanySetting<bool> _ContabilizarDtoFinBajoNIIF;
        public CompanySetting<bool> ContabilizarDtoFinBajoNIIF
        {
            get
            {
                if(!_ContabilizarDtoFinBajoNIIF.IsLoaded)
                    _ContabilizarDtoFinBajoNIIF.Load();
                return _ContabilizarDtoFinBajoNIIF;
            }
        }

        /// <summary>
        /// String setting with a null default, so CreateSetting&lt;string&gt; has to be written
        /// explicitly in the constructor.
        /// </summary>
        CompanySetting<string> _UserLayoutTreeListCuentaMapTaxonif;
        public CompanySetting<string> UserLayoutTreeListCuentaMapTaxonif
        {
            get
            {
                if (!_UserLayoutTreeListCuentaMapTaxonif.IsLoaded)
                    _UserLayoutTreeListCuentaMapTaxonif.Load();
                return _UserLayoutTreeListCuentaMapTaxonif;
            }
        }


	
	#endregion

        #region Constructors

        /// <summary>
        /// Forwards uow, serializedCurrentValues and deferredLoad to the base class, creates the
        /// three settings, and calls LoadAllSettings last.
        /// </summary>
        public FinancialCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            _NIIFactiva = CreateSetting("NIIFactiva", false, UOW, serializedCurrentValues);
            _ContabilizarDtoFinBajoNIIF = CreateSetting("ContabilizarDtoFinBajoNIIF", false, UOW, serializedCurrentValues);
            _UserLayoutTreeListCuentaMapTaxonif = CreateSetting<string>("UserLayoutTreeListCuentaMapTaxonif", null, UOW, serializedCurrentValues);
            LoadAllSettings();
        }

        #endregion Constructors
    }
}
