/*
 * Holds five general company settings, four strings and one int, each as a CompanySetting created
 * in the constructor. Each property loads its setting on first read when IsLoaded is false and
 * then returns the same object. All fields must be assigned before any getter runs, since the
 * getters do not check for null.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Serialization;
using ERP.DAL.Repositories;
using System.Collections.Generic;
using ERP.DAL.Core;

namespace ERP.Core
{
    public class EnterpriseSettings : CompanySettingsGroup
    {
        /// <summary>
        /// Stored as a string with a null default, so the property returns the stored text as is
        /// rather than a parsed date.
        /// </summary>
        CompanySetting<string> _FechaContratoSoporte;
        public CompanySetting<string> FechaContratoSoporte
        {
            get
            {
                if (!_FechaContratoSoporte.IsLoaded)
                    _FechaContratoSoporte.Load();
                return _FechaContratoSoporte;
            }
        }

        CompanySetting<string> _FechaFinAnticipoContratoSoporte;
        public CompanySetting<string> FechaFinAnticipoContratoSoporte
        {
            get
            {
                if (!_FechaFinAnticipoContratoSoporte.IsLoaded)
                    _FechaFinAnticipoContratoSoporte.Load();
                return _FechaFinAnticipoContratoSoporte;
            }
        }
        /// <summary>
        /// The only non-string setting here; the constructor's literal 0 makes the compiler infer
        /// int.
        /// </summary>
        CompanySetting<int> _AreadatosPrincipal;
        public CompanySetting<int> AreadatosPrincipal
        {
            get
            {
                if (!_AreadatosPrincipal.IsLoaded)
                    _AreadatosPrincipal.Load();
                return _AreadatosPrincipal;
            }
        }

        CompanySetting<string> _MonedaEmpresa;
        public CompanySetting<string> MonedaEmpresa
        { 
            get
            {
                if (!_MonedaEmpresa.IsLoaded)
                    _MonedaEmpresa.Load();
                return _MonedaEmpresa;
            }
        }

        CompanySetting<string> _ModalDistribucion;
        public CompanySetting<string> ModalDistribucion
        {
            get
            {
                if (!_ModalDistribucion.IsLoaded)
                    _ModalDistribucion.Load();
                return _ModalDistribucion;
            }
        }

        /// <summary>
        /// Optional arguments go to the base constructor first; serializedCurrentValues is then
        /// reused for each CreateSetting call.
        /// </summary>
        public EnterpriseSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            _FechaContratoSoporte = CreateSetting<string>("FechaContratoSoporte", null, UOW, serializedCurrentValues);
            _FechaFinAnticipoContratoSoporte = CreateSetting<string>("FechaFinAnticipoContratoSoporte", null, UOW, serializedCurrentValues);
            // Default 0 is the value this int setting takes when no stored value replaces it.
            _AreadatosPrincipal = CreateSetting("AreadatosPrincipal", 0, UOW, serializedCurrentValues);
            _MonedaEmpresa = CreateSetting<string>("MonedaEmpresa", null, UOW, serializedCurrentValues);
            _ModalDistribucion = CreateSetting<string>("ModalDistribucion", null, UOW, serializedCurrentValues);
            // Called only after all five fields exist.
            LoadAllSettings();
        }
    }
}
