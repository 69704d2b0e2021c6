/*
 * Holds the company printing settings as five typed CompanySetting objects, each created from a
 * key, a default, the unit of work and the optional serialized values map. The constructor
 * forwards these arguments and deferredLoad to the base class, creates the settings, and then
 * calls LoadAllSettings. Each property calls Load if its setting reports IsLoaded as false, and
 * returns the same object on every read.
 */
using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    public class PrintingCompanySettings : CompanySettingsGroup
    {
        public PrintingCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // The type argument is written out because a null default has no type to infer from;
            // code that reads this setting must handle null.
            _TipoDocsOmitirAumentarNumimpreAlImprimirDirecto = CreateSetting<string>("TipoDocsOmitirAumentarNumimpreAlImprimirDirecto", null, UOW, serializedCurrentValues);
            _OmitirNumimpreAlVerpantalla = CreateSetting("OmitirNumimpreAlVerpantalla", false, UOW, serializedCurrentValues);
            _PermiteResetNumimpre = CreateSetting("PermiteResetNumimpre", false, UOW, serializedCurrentValues);
            // This is the only bool setting in this group that defaults to true.
            _NuevoModeloImpresion = CreateSetting("NuevoModeloImpresion", true, UOW, serializedCurrentValues);
            // The default is a non-null path string, so T is inferred as string.
            _RutaComprobantesRS = CreateSetting("RutaComprobantesRS", "/Informes/comprobante/", UOW, serializedCurrentValues);
            // Called only after all five fields are assigned, because the getters dereference
            // those fields without a null check.
            LoadAllSettings();
        }
        #region Group settings
        CompanySetting<string> _TipoDocsOmitirAumentarNumimpreAlImprimirDirecto;
        public CompanySetting<string> TipoDocsOmitirAumentarNumimpreAlImprimirDirecto
        {
            get
            {
                // Calls Load only while IsLoaded is false, so a setting left unloaded at
                // construction is fetched on its first read.
                if (!_TipoDocsOmitirAumentarNumimpreAlImprimirDirecto.IsLoaded) _TipoDocsOmitirAumentarNumimpreAlImprimirDirecto.Load();
                return _TipoDocsOmitirAumentarNumimpreAlImprimirDirecto;
            }
        }

        CompanySetting<bool> _OmitirNumimpreAlVerpantalla;
        public CompanySetting<bool> OmitirNumimpreAlVerpantalla
        {
            get
            {
                if (!_OmitirNumimpreAlVerpantalla.IsLoaded) _OmitirNumimpreAlVerpantalla.Load();
                return _OmitirNumimpreAlVerpantalla;
            }
        }

        CompanySetting<bool> _PermiteResetNumimpre;
        public CompanySetting<bool> PermiteResetNumimpre
        {
            get
            {
                if (!_PermiteResetNumimpre.IsLoaded) _PermiteResetNumimpre.Load();
                return _PermiteResetNumimpre;
            }
        }
        CompanySetting<bool> _NuevoModeloImpresion;
        public CompanySetting<bool> NuevoModeloImpresion
        {
            get
            {
                if (!_NuevoModeloImpresion.IsLoaded) _NuevoModeloImpresion.Load();
                return _NuevoModeloImpresion;
            }
        }
        CompanySetting<string> _RutaComprobantesRS;
        public CompanySetting<string> RutaComprobantesRS
        {
            get
            {
                // Returns the setting object itself, so callers read the stored path through it.
                if (!_RutaComprobantesRS.IsLoaded) _RutaComprobantesRS.Load();
                return _RutaComprobantesRS;
            }
        }
        #endregion
    }
}
