/*
 * Holds a company's payroll configuration as typed CompanySetting objects, each tied to a string
 * key and a default value. The constructor creates every setting through the base group's
 * CreateSetting and then calls LoadAllSettings once all of them exist. Each public property
 * returns the setting object held in its private field. Before returning it, the property calls
 * Load if IsLoaded is false, so a read through a property never returns a setting that reports
 * itself unloaded. Callers get the setting object rather than a bare bool, int, decimal or string,
 * and read the value through that object's own members.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Constants;
using System.Collections.Generic;

namespace ERP.Core
{
    /// <summary>
    /// Adds no behaviour beyond creating and exposing settings. Storage, loading and the meaning of
    /// deferredLoad belong to CompanySettingsGroup and CompanySetting.
    /// </summary>
    public class PayRollSettings : CompanySettingsGroup
    {
        /// <summary>
        /// Each backing field is assigned exactly once, in the constructor. The explicit null
        /// initializers on this block and the bare declarations further down behave the same, since
        /// a reference field starts as null either way.
        /// </summary>
        private CompanySetting<bool> _AplicarRedondeosEspeciales = null;
        private CompanySetting<bool> _CancelarComisionElMismoMes = null;
        /// <summary>
        /// Month counts for averaging are ints: primas is created with default 6, while salario,
        /// vacaciones and cesantias below start at 12. A company left on defaults therefore
        /// averages primas over half the span used for the other three.
        /// </summary>
        private CompanySetting<int> _MesesParaPromediarLiquidacionesPrimas = null;
        private CompanySetting<int> _MesesParaPromediarLiquidacionesSalario = null;
        private CompanySetting<int> _MesesParaPromediarLiquidacionesVacaciones = null;
        private CompanySetting<int> _MesesParaPromediarLiquidacionesCesantias = null;
        /// <summary>
        /// A decimal created with default 0, so a company that has not set it reads zero rather
        /// than a missing value.
        /// </summary>
        private CompanySetting<decimal> _AuxilioTransporteVigente = null;
        private CompanySetting<bool> _AuxFullSegSocialPorIncapacidades = null;
        private CompanySetting<bool> _LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes = null;
        private CompanySetting<bool> _ActivarNominaBeneficios = null;
        private CompanySetting<bool> _ActivarRetencionEnLaFuenteEmpleados = null;
        /// <summary>
        /// An int created with default 1. What each number selects is decided by whatever code
        /// reads this setting, not here.
        /// </summary>
        private CompanySetting<int> _PoliticaAplicacionReteFteEmpleados = null;
        private CompanySetting<bool> _LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes = null;
        private CompanySetting<bool> _ValidarHorasMaximasxQuincenaOPeriodo = null;
        private CompanySetting<bool> _ActivarUtilidadDesprendiblesPorCorreo = null;
        private CompanySetting<bool> _ActivarUtilidadNomicertPorCorreo = null;
        private CompanySetting<bool> _PreliquidarParametrosPorAusentismo = null;
        /// <summary>
        /// Its key is passed to CreateSetting with a leading I, unlike the field and property
        /// names. Searching for the property name will not find the key string, and changing either
        /// string alone breaks the match between them.
        /// </summary>
        private CompanySetting<string> _ConfiguracionPlanoPlanillaIntegradaNomina = null;
        private CompanySetting<bool> _RealizarAportesParafiscalesEnDiasDeIncapacidad;
        private CompanySetting<bool> _CotizarDiasDeIncapacidadConEl100DelSalario;
        private CompanySetting<bool> _LiquidarATarifaPlenaPensionXLicenciaNoRemunerada;
        /// <summary>
        /// A string created with an empty default, like ConfiguracionPlanoPlanillaIntegradaNomina
        /// above.
        /// </summary>
        private CompanySetting<string> _CodigoARL;
        private CompanySetting<bool> _LiquidarPensionEnLicenciasNoRemuneradas;
        /// <summary>
        /// The three settings from here form a group: a bool switch, a string formula code and an
        /// int factor. The next three repeat the same shape for IBC. The constructor gives both
        /// groups the same defaults, but each group is stored under its own keys, so changing one
        /// does not change the other.
        /// </summary>
        private CompanySetting<bool> _AplicarRedondeoGeneralEnConceptosDeNomina;
        private CompanySetting<string> _FormulaGeneralRedondeoConceptosNomina;
        private CompanySetting<int> _FactorGeneralRedondeoConceptosNomina;
        private CompanySetting<bool> _AplicarRedondeoGeneralEnIBCDeConceptosDeNomina;
        private CompanySetting<string> _FormulaGeneralRedondeoIBCDeConceptosNomina;
        private CompanySetting<int> _FactorGeneralRedondeoIBCDeConceptosNomina;
        private CompanySetting<bool> _PromediarPorDiasLaborados;
        private CompanySetting<bool> _SumarDiasSiElContratoTerminaEnFebrero28o29;
        /// <summary>
        /// Every property in this class follows this lazy pattern. It checks IsLoaded, calls Load
        /// only when that is false, then returns the field. Whether LoadAllSettings in the
        /// constructor has already loaded a setting depends on the base class and on deferredLoad;
        /// this check covers the case where it has not. A getter whose field was never assigned
        /// would fail on the null reference, so any new property needs a matching CreateSetting
        /// call in the constructor.
        /// </summary>
        public CompanySetting<bool> AplicarRedondeosEspeciales
        {
            get
            {
                if (!_AplicarRedondeosEspeciales.IsLoaded)
                    _AplicarRedondeosEspeciales.Load();
                // The same instance is returned on every read, so all callers share one setting
                // object per group instance.
                return _AplicarRedondeosEspeciales;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        public CompanySetting<bool> CancelarComisionElMismoMes
        {
            get
            {
                if (!_CancelarComisionElMismoMes.IsLoaded)
                    _CancelarComisionElMismoMes.Load();
                return _CancelarComisionElMismoMes;
            }
        }
        /// <summary>
        /// Default 6 months, the only month count not defaulting to 12.
        /// </summary>
        public CompanySetting<int> MesesParaPromediarLiquidacionesPrimas
        {
            get
            {
                if (!_MesesParaPromediarLiquidacionesPrimas.IsLoaded)
                    _MesesParaPromediarLiquidacionesPrimas.Load();
                return _MesesParaPromediarLiquidacionesPrimas;
            }
        }
        /// <summary>
        /// Default 12 months.
        /// </summary>
        public CompanySetting<int> MesesParaPromediarLiquidacionesSalario
        {
            get
            {
                if (!_MesesParaPromediarLiquidacionesSalario.IsLoaded)
                    _MesesParaPromediarLiquidacionesSalario.Load();
                return _MesesParaPromediarLiquidacionesSalario;
            }
        }
        /// <summary>
        /// Default 12 months.
        /// </summary>
        public CompanySetting<int> MesesParaPromediarLiquidacionesVacaciones
        {
            get
            {
                if (!_MesesParaPromediarLiquidacionesVacaciones.IsLoaded)
                    _MesesParaPromediarLiquidacionesVacaciones.Load();
                return _MesesParaPromediarLiquidacionesVacaciones;
            }
        }
        /// <summary>
        /// Default 12 months.
        /// </summary>
        public CompanySetting<int> MesesParaPromediarLiquidacionesCesantias
        {
            get
            {
                if (!_MesesParaPromediarLiquidacionesCesantias.IsLoaded)
                    _MesesParaPromediarLiquidacionesCesantias.Load();
                return _MesesParaPromediarLiquidacionesCesantias;
            }
        }
        /// <summary>
        /// Decimal setting with default 0. It is read through the same IsLoaded/Load check as every
        /// other property.
        /// </summary>
        public CompanySetting<decimal> AuxilioTransporteVigente
        {
            get
            {
                if (!_AuxilioTransporteVigente.IsLoaded)
                    _AuxilioTransporteVigente.Load();
                return _AuxilioTransporteVigente;
            }
        }
        /// <summary>
        /// Bool setting created with default true.
        /// </summary>
        public CompanySetting<bool> AuxFullSegSocialPorIncapacidades
        {
            get
            {
                if (!_AuxFullSegSocialPorIncapacidades.IsLoaded)
                    _AuxFullSegSocialPorIncapacidades.Load();
                return _AuxFullSegSocialPorIncapacidades;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        public CompanySetting<bool> LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes
        {
            get
            {
                if (!_LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes.IsLoaded)
                    _LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes.Load();
                return _LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        public CompanySetting<bool> ActivarNominaBeneficios
        {
            get
            {
                if (!_ActivarNominaBeneficios.IsLoaded)
                    _ActivarNominaBeneficios.Load();
                return _ActivarNominaBeneficios;
            }
        }
        /// <summary>
        /// Bool switch created with default false. PoliticaAplicacionReteFteEmpleados below is a
        /// separate int setting, so neither one forces the value of the other.
        /// </summary>
        public CompanySetting<bool> ActivarRetencionEnLaFuenteEmpleados
        {
            get
            {
                if (!_ActivarRetencionEnLaFuenteEmpleados.IsLoaded)
                    _ActivarRetencionEnLaFuenteEmpleados.Load();
                return _ActivarRetencionEnLaFuenteEmpleados;
            }
        }
        /// <summary>
        /// Int setting with default 1. The number is returned as stored, with no range check in
        /// this class.
        /// </summary>
        public CompanySetting<int> PoliticaAplicacionReteFteEmpleados
        {
            get
            {
                if (!_PoliticaAplicacionReteFteEmpleados.IsLoaded)
                    _PoliticaAplicacionReteFteEmpleados.Load();
                return _PoliticaAplicacionReteFteEmpleados;
            }
        }

        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        public CompanySetting<bool> LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes
        {
            get
            {
                if (!_LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes.IsLoaded)
                    _LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes.Load();
                return _LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes;
            }
        }

        /// <summary>
        /// One of the few switches that start as true.
        /// </summary>
        public CompanySetting<bool> ValidarHorasMaximasxQuincenaOPeriodo
        {
            get
            {
                if (!_ValidarHorasMaximasxQuincenaOPeriodo.IsLoaded)
                    _ValidarHorasMaximasxQuincenaOPeriodo.Load();
                return _ValidarHorasMaximasxQuincenaOPeriodo;
            }
        }
        /// <summary>
        /// Bool setting created with default false. The next property,
        /// ActivarUtilidadNomicertPorCorreo, is a separate switch with the same default.
        /// </summary>
        public CompanySetting<bool> ActivarUtilidadDesprendiblesPorCorreo
        {
            get
            {
                if (!_ActivarUtilidadDesprendiblesPorCorreo.IsLoaded)
                    _ActivarUtilidadDesprendiblesPorCorreo.Load();
                return _ActivarUtilidadDesprendiblesPorCorreo;
            }
        }
        public CompanySetting<bool> ActivarUtilidadNomicertPorCorreo
        {
            get
            {
                if (!_ActivarUtilidadNomicertPorCorreo.IsLoaded)
                    _ActivarUtilidadNomicertPorCorreo.Load();
                return _ActivarUtilidadNomicertPorCorreo;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        public CompanySetting<bool> PreliquidarParametrosPorAusentismo
        {
            get
            {
                if (!_PreliquidarParametrosPorAusentismo.IsLoaded)
                    _PreliquidarParametrosPorAusentismo.Load();
                return _PreliquidarParametrosPorAusentismo;
            }
        }

        /// <summary>
        /// Returns the setting whose key carries the leading I; the property name itself has no I.
        /// </summary>
        public CompanySetting<string> ConfiguracionPlanoPlanillaIntegradaNomina
        {
            get
            {
                if (!_ConfiguracionPlanoPlanillaIntegradaNomina.IsLoaded)
                    _ConfiguracionPlanoPlanillaIntegradaNomina.Load();
                return _ConfiguracionPlanoPlanillaIntegradaNomina;
            }
        }
        /// <summary>
        /// This and the next bool both start as false.
        /// </summary>
        public CompanySetting<bool> RealizarAportesParafiscalesEnDiasDeIncapacidad
        {
            get
            {
                if (!_RealizarAportesParafiscalesEnDiasDeIncapacidad.IsLoaded)
                    _RealizarAportesParafiscalesEnDiasDeIncapacidad.Load();
                return _RealizarAportesParafiscalesEnDiasDeIncapacidad;
            }
        }
        public CompanySetting<bool> CotizarDiasDeIncapacidadConEl100DelSalario
        {
            get
            {
                if (!_CotizarDiasDeIncapacidadConEl100DelSalario.IsLoaded)
                    _CotizarDiasDeIncapacidadConEl100DelSalario.Load();
                return _CotizarDiasDeIncapacidadConEl100DelSalario;
            }
        }
        /// <summary>
        /// Starts as false, while LiquidarPensionEnLicenciasNoRemuneradas further down starts as
        /// true. The two are independent settings.
        /// </summary>
        public CompanySetting<bool> LiquidarATarifaPlenaPensionXLicenciaNoRemunerada
        {
            get
            {
                if (!_LiquidarATarifaPlenaPensionXLicenciaNoRemunerada.IsLoaded)
                    _LiquidarATarifaPlenaPensionXLicenciaNoRemunerada.Load();
                return _LiquidarATarifaPlenaPensionXLicenciaNoRemunerada;
            }
        }
        /// <summary>
        /// String setting with an empty default. This class does no format check on it.
        /// </summary>
        public CompanySetting<string> CodigoARL
        {
            get
            {
                if (!_CodigoARL.IsLoaded)
                    _CodigoARL.Load();
                return _CodigoARL;
            }
        }
        /// <summary>
        /// Bool setting created with default true.
        /// </summary>
        public CompanySetting<bool> LiquidarPensionEnLicenciasNoRemuneradas
        {
            get
            {
                if (!_LiquidarPensionEnLicenciasNoRemuneradas.IsLoaded)
                    _LiquidarPensionEnLicenciasNoRemuneradas.Load();
                return _LiquidarPensionEnLicenciasNoRemuneradas;
            }
        }
        /// <summary>
        /// Starts as true, so the general rounding switch is on unless a company turns it off.
        /// </summary>
        public CompanySetting<bool> AplicarRedondeoGeneralEnConceptosDeNomina
        {
            get
            {
                if (!_AplicarRedondeoGeneralEnConceptosDeNomina.IsLoaded)
                    _AplicarRedondeoGeneralEnConceptosDeNomina.Load();
                return _AplicarRedondeoGeneralEnConceptosDeNomina;
            }
        }
        /// <summary>
        /// Holds a formula code as a string. Its default comes from
        /// FormulasRedondeo.Redondmult.Codigo, not from a literal.
        /// </summary>
        public CompanySetting<string> FormulaGeneralRedondeoConceptosNomina
        {
            get
            {
                if (!_FormulaGeneralRedondeoConceptosNomina.IsLoaded)
                    _FormulaGeneralRedondeoConceptosNomina.Load();
                return _FormulaGeneralRedondeoConceptosNomina;
            }
        }
        /// <summary>
        /// Int factor created with default 100. It pairs with the formula code above.
        /// </summary>
        public CompanySetting<int> FactorGeneralRedondeoConceptosNomina
        {
            get
            {
                if (!_FactorGeneralRedondeoConceptosNomina.IsLoaded)
                    _FactorGeneralRedondeoConceptosNomina.Load();
                return _FactorGeneralRedondeoConceptosNomina;
            }
        }
        /// <summary>
        /// IBC counterpart of AplicarRedondeoGeneralEnConceptosDeNomina, also starting as true.
        /// </summary>
        public CompanySetting<bool> AplicarRedondeoGeneralEnIBCDeConceptosDeNomina
        {
            get
            {
                if (!_AplicarRedondeoGeneralEnIBCDeConceptosDeNomina.IsLoaded)
                    _AplicarRedondeoGeneralEnIBCDeConceptosDeNomina.Load();
                return _AplicarRedondeoGeneralEnIBCDeConceptosDeNomina;
            }
        }
        /// <summary>
        /// Defaults to the same FormulasRedondeo.Redondmult.Codigo as the non-IBC formula.
        /// </summary>
        public CompanySetting<string> FormulaGeneralRedondeoIBCDeConceptosNomina
        {
            get
            {
                if (!_FormulaGeneralRedondeoIBCDeConceptosNomina.IsLoaded)
                    _FormulaGeneralRedondeoIBCDeConceptosNomina.Load();
                return _FormulaGeneralRedondeoIBCDeConceptosNomina;
            }
        }
        /// <summary>
        /// Int factor created with default 100, the same as its non-IBC counterpart.
        /// </summary>
        public CompanySetting<int> FactorGeneralRedondeoIBCDeConceptosNomina
        {
            get
            {
                if (!_FactorGeneralRedondeoIBCDeConceptosNomina.IsLoaded)
                    _FactorGeneralRedondeoIBCDeConceptosNomina.Load();
                return _FactorGeneralRedondeoIBCDeConceptosNomina;
            }
        }
        /// <summary>
        /// Bool setting created with default true.
        /// </summary>
        public CompanySetting<bool> PromediarPorDiasLaborados
        {
            get
            {
                if (!_PromediarPorDiasLaborados.IsLoaded)
                    _PromediarPorDiasLaborados.Load();
                return _PromediarPorDiasLaborados;
            }
        }
        /// <summary>
        /// Bool setting created with default true.
        /// </summary>
        public CompanySetting<bool> SumarDiasSiElContratoTerminaEnFebrero28o29
        {
            get
            {
                if (!_SumarDiasSiElContratoTerminaEnFebrero28o29.IsLoaded)
                    _SumarDiasSiElContratoTerminaEnFebrero28o29.Load();
                return _SumarDiasSiElContratoTerminaEnFebrero28o29;
            }
        }
        /// <summary>
        /// From here on, each backing field is declared right above its property instead of in the
        /// top block. Placement makes no difference to behaviour.
        /// </summary>
        private CompanySetting<bool> _Ano360Dias;
        /// <summary>
        /// Bool setting created with default true.
        /// </summary>
        public CompanySetting<bool> Ano360Dias
        {
            get
            {
                if (!_Ano360Dias.IsLoaded)
                    _Ano360Dias.Load();
                return _Ano360Dias;
            }
        }
        /// <summary>
        /// The five ClaseConceptoBase settings are plain strings holding comma-separated codes.
        /// This class never splits or checks them; callers must parse the list. Defaults shrink
        /// step by step: 1 has fourteen codes; 2 drops AT from 1, leaving thirteen; 3 keeps only
        /// CO,HE,SA,VL,VD,AT; 4 is 3 without AT.
        /// </summary>
        private CompanySetting<string> _ClaseConceptoBase1;
        public CompanySetting<string> ClaseConceptoBase1
        {
            get
            {
                if (!_ClaseConceptoBase1.IsLoaded)
                    _ClaseConceptoBase1.Load();
                return _ClaseConceptoBase1;
            }
        }
        private CompanySetting<string> _ClaseConceptoBase2;
        public CompanySetting<string> ClaseConceptoBase2
        {
            get
            {
                if (!_ClaseConceptoBase2.IsLoaded)
                    _ClaseConceptoBase2.Load();
                return _ClaseConceptoBase2;
            }
        }
        private CompanySetting<string> _ClaseConceptoBase3;
        public CompanySetting<string> ClaseConceptoBase3
        {
            get
            {
                if (!_ClaseConceptoBase3.IsLoaded)
                    _ClaseConceptoBase3.Load();
                return _ClaseConceptoBase3;
            }
        }
        private CompanySetting<string> _ClaseConceptoBase4;
        public CompanySetting<string> ClaseConceptoBase4
        {
            get
            {
                if (!_ClaseConceptoBase4.IsLoaded)
                    _ClaseConceptoBase4.Load();
                return _ClaseConceptoBase4;
            }
        }
        /// <summary>
        /// Unlike the other four, this one has no codes in its default.
        /// </summary>
        private CompanySetting<string> _ClaseConceptoBase5;
        public CompanySetting<string> ClaseConceptoBase5
        {
            get
            {
                if (!_ClaseConceptoBase5.IsLoaded)
                    _ClaseConceptoBase5.Load();
                return _ClaseConceptoBase5;
            }
        }

        /// <summary>
        /// The five Sumatoria settings are also comma-separated code strings. Sumatoria1, 2 and 3
        /// share the identical default HE,BS,CO,VL,VD but live under separate keys, so each can be
        /// changed on its own.
        /// </summary>
        private CompanySetting<string> _Sumatoria1;
        public CompanySetting<string> Sumatoria1
        {
            get
            {
                if (!_Sumatoria1.IsLoaded)
                    _Sumatoria1.Load();
                return _Sumatoria1;
            }
        }
        private CompanySetting<string> _Sumatoria2;
        public CompanySetting<string> Sumatoria2
        {
            get
            {
                if (!_Sumatoria2.IsLoaded)
                    _Sumatoria2.Load();
                return _Sumatoria2;
            }
        }
        private CompanySetting<string> _Sumatoria3;
        public CompanySetting<string> Sumatoria3
        {
            get
            {
                if (!_Sumatoria3.IsLoaded)
                    _Sumatoria3.Load();
                return _Sumatoria3;
            }
        }
        /// <summary>
        /// Its default holds the single code SA.
        /// </summary>
        private CompanySetting<string> _Sumatoria4;
        public CompanySetting<string> Sumatoria4
        {
            get
            {
                if (!_Sumatoria4.IsLoaded)
                    _Sumatoria4.Load();
                return _Sumatoria4;
            }
        }
        /// <summary>
        /// Its default lists nine codes: GG,GE,GS,RX,RS,GP,GX,LM,CR.
        /// </summary>
        private CompanySetting<string> _Sumatoria5;
        public CompanySetting<string> Sumatoria5
        {
            get
            {
                if (!_Sumatoria5.IsLoaded)
                    _Sumatoria5.Load();
                return _Sumatoria5;
            }
        }

        /// <summary>
        /// This and ParaCesantiasSoloPromediarVigenciaActual are separate switches that both start
        /// as true.
        /// </summary>
        private CompanySetting<bool> _ParaPrimasSoloPromediarVigenciaActual;
        public CompanySetting<bool> ParaPrimasSoloPromediarVigenciaActual
        {
            get
            {
                if (!_ParaPrimasSoloPromediarVigenciaActual.IsLoaded)
                    _ParaPrimasSoloPromediarVigenciaActual.Load();
                return _ParaPrimasSoloPromediarVigenciaActual;
            }
        }
        private CompanySetting<bool> _ParaCesantiasSoloPromediarVigenciaActual;
        public CompanySetting<bool> ParaCesantiasSoloPromediarVigenciaActual
        {
            get
            {
                if (!_ParaCesantiasSoloPromediarVigenciaActual.IsLoaded)
                    _ParaCesantiasSoloPromediarVigenciaActual.Load();
                return _ParaCesantiasSoloPromediarVigenciaActual;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        private CompanySetting<bool> _TomarElMayorValorEntrePromedioYBasicoDelContrato;
        public CompanySetting<bool> TomarElMayorValorEntrePromedioYBasicoDelContrato
        {
            get
            {
                if (!_TomarElMayorValorEntrePromedioYBasicoDelContrato.IsLoaded)
                    _TomarElMayorValorEntrePromedioYBasicoDelContrato.Load();
                return _TomarElMayorValorEntrePromedioYBasicoDelContrato;
            }
        }
        /// <summary>
        /// Both IncluirMesActual switches start as true. The one for sumatorias is created later in
        /// the constructor than its declaration order suggests.
        /// </summary>
        private CompanySetting<bool> _IncluirMesActualEnPromediosParaLiquidacionesFinales;
        public CompanySetting<bool> IncluirMesActualEnPromediosParaLiquidacionesFinales
        {
            get
            {
                if (!_IncluirMesActualEnPromediosParaLiquidacionesFinales.IsLoaded)
                    _IncluirMesActualEnPromediosParaLiquidacionesFinales.Load();
                return _IncluirMesActualEnPromediosParaLiquidacionesFinales;
            }
        }
        private CompanySetting<bool> _IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales;
        public CompanySetting<bool> IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales
        {
            get
            {
                if (!_IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales.IsLoaded)
                    _IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales.Load();
                return _IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales;
            }
        }

        /// <summary>
        /// The two Porcen settings are decimals with defaults 50 and 75, whole numbers rather than
        /// fractions such as 0.5. Code that reads them must work on that scale.
        /// </summary>
        private CompanySetting<decimal> _SueldoPorcenPasantesEtapaLectiva;
        public CompanySetting<decimal> SueldoPorcenPasantesEtapaLectiva
        {
            get
            {
                if (!_SueldoPorcenPasantesEtapaLectiva.IsLoaded)
                    _SueldoPorcenPasantesEtapaLectiva.Load();
                return _SueldoPorcenPasantesEtapaLectiva;
            }
        }
        /// <summary>
        /// Default 75, against 50 for the Lectiva setting.
        /// </summary>
        private CompanySetting<decimal> _SueldoPorcenPasantesEtapaProductiva;
        public CompanySetting<decimal> SueldoPorcenPasantesEtapaProductiva
        {
            get
            {
                if (!_SueldoPorcenPasantesEtapaProductiva.IsLoaded)
                    _SueldoPorcenPasantesEtapaProductiva.Load();
                return _SueldoPorcenPasantesEtapaProductiva;
            }
        }

        /// <summary>
        /// The four IndDias settings are decimals created with defaults 30, 20, 20 and 15, in this
        /// order: PrimerAñoMenor10SMLV, PrimerAñoMayorIgual10SMLV, DespuesPrimerAñoMenor10SMLV,
        /// DespuesPrimerAñoMayorIgual10SMLV. Within each year group, the MayorIgual10SMLV default
        /// is the lower one.
        /// </summary>
        private CompanySetting<decimal> _IndDiasPrimerAñoMenor10SMLV;
        public CompanySetting<decimal> IndDiasPrimerAñoMenor10SMLV
        {
            get
            {
                if (!_IndDiasPrimerAñoMenor10SMLV.IsLoaded)
                    _IndDiasPrimerAñoMenor10SMLV.Load();
                return _IndDiasPrimerAñoMenor10SMLV;
            }
        }
        private CompanySetting<decimal> _IndDiasPrimerAñoMayorIgual10SMLV;
        public CompanySetting<decimal> IndDiasPrimerAñoMayorIgual10SMLV
        {
            get
            {
                if (!_IndDiasPrimerAñoMayorIgual10SMLV.IsLoaded)
                    _IndDiasPrimerAñoMayorIgual10SMLV.Load();
                return _IndDiasPrimerAñoMayorIgual10SMLV;
            }
        }
        private CompanySetting<decimal> _IndDiasDespuesPrimerAñoMenor10SMLV;
        public CompanySetting<decimal> IndDiasDespuesPrimerAñoMenor10SMLV
        {
            get
            {
                if (!_IndDiasDespuesPrimerAñoMenor10SMLV.IsLoaded)
                    _IndDiasDespuesPrimerAñoMenor10SMLV.Load();
                return _IndDiasDespuesPrimerAñoMenor10SMLV;
            }
        }
        /// <summary>
        /// Default 15, the lowest of the four IndDias values.
        /// </summary>
        private CompanySetting<decimal> _IndDiasDespuesPrimerAñoMayorIgual10SMLV;
        public CompanySetting<decimal> IndDiasDespuesPrimerAñoMayorIgual10SMLV
        {
            get
            {
                if (!_IndDiasDespuesPrimerAñoMayorIgual10SMLV.IsLoaded)
                    _IndDiasDespuesPrimerAñoMayorIgual10SMLV.Load();
                return _IndDiasDespuesPrimerAñoMayorIgual10SMLV;
            }
        }
        /// <summary>
        /// Decimal setting created with default 15.
        /// </summary>
        private CompanySetting<decimal> _FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa;
        public CompanySetting<decimal> FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa
        {
            get
            {
                if (!_FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa.IsLoaded)
                    _FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa.Load();
                return _FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa;
            }
        }
        /// <summary>
        /// Decimal setting created with default 30.
        /// </summary>
        private CompanySetting<decimal> _NoSuperarEsteLimiteEnIncapacidades;
        public CompanySetting<decimal> NoSuperarEsteLimiteEnIncapacidades
        {
            get
            {
                if (!_NoSuperarEsteLimiteEnIncapacidades.IsLoaded)
                    _NoSuperarEsteLimiteEnIncapacidades.Load();
                return _NoSuperarEsteLimiteEnIncapacidades;
            }
        }

        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        private CompanySetting<bool> _ModPromSalarioBasicoMasPromedioSalarioVariable;
        public CompanySetting<bool> ModPromSalarioBasicoMasPromedioSalarioVariable
        {
            get
            {
                if (!_ModPromSalarioBasicoMasPromedioSalarioVariable.IsLoaded)
                    _ModPromSalarioBasicoMasPromedioSalarioVariable.Load();
                return _ModPromSalarioBasicoMasPromedioSalarioVariable;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        private CompanySetting<bool> _EstablecerDia1DelAñoDeFechaDocumentoProm;
        public CompanySetting<bool> EstablecerDia1DelAñoDeFechaDocumentoProm
        {
            get
            {
                if (!_EstablecerDia1DelAñoDeFechaDocumentoProm.IsLoaded)
                    _EstablecerDia1DelAñoDeFechaDocumentoProm.Load();
                return _EstablecerDia1DelAñoDeFechaDocumentoProm;
            }
        }
        /// <summary>
        /// A month count stored as a decimal with default 3. The MesesParaPromediar settings above
        /// are ints, so the two kinds do not share one type.
        /// </summary>
        private CompanySetting<decimal> _MesesMinimosVarSalarioParaPromediar;
        public CompanySetting<decimal> MesesMinimosVarSalarioParaPromediar
        {
            get
            {
                if (!_MesesMinimosVarSalarioParaPromediar.IsLoaded)
                    _MesesMinimosVarSalarioParaPromediar.Load();
                return _MesesMinimosVarSalarioParaPromediar;
            }
        }

        /// <summary>
        /// LiqATCompletoPrimas and LiqATCompletoCesantias are independent switches that both start
        /// as true.
        /// </summary>
        private CompanySetting<bool> _LiqATCompletoPrimas;
        public CompanySetting<bool> LiqATCompletoPrimas
        {
            get
            {
                if (!_LiqATCompletoPrimas.IsLoaded)
                    _LiqATCompletoPrimas.Load();
                return _LiqATCompletoPrimas;
            }
        }
        private CompanySetting<bool> _LiqATCompletoCesantias;
        public CompanySetting<bool> LiqATCompletoCesantias
        {
            get
            {
                if (!_LiqATCompletoCesantias.IsLoaded)
                    _LiqATCompletoCesantias.Load();
                return _LiqATCompletoCesantias;
            }
        }

        /// <summary>
        /// String setting whose default is a fixed Spanish notice text written into the
        /// constructor.
        /// </summary>
        private CompanySetting<string> _Message;
        public CompanySetting<string> Message
        {
            get
            {
                if (!_Message.IsLoaded)
                    _Message.Load();
                return _Message;
            }
        }
        /// <summary>
        /// Bool setting created with default false.
        /// </summary>
        private CompanySetting<bool> _DontShowAgain;
        public CompanySetting<bool> DontShowAgain
        {
            get
            {
                if (!_DontShowAgain.IsLoaded)
                    _DontShowAgain.Load();
                return _DontShowAgain;
            }
        }
        /// <summary>
        /// String setting with an empty default.
        /// </summary>
        private CompanySetting<string> _URLMessageHelp;
        public CompanySetting<string> URLMessageHelp
        {
            get
            {
                if (!_URLMessageHelp.IsLoaded)
                    _URLMessageHelp.Load();
                return _URLMessageHelp;
            }
        }

        /// <summary>
        /// serializedCurrentValues and deferredLoad are passed to the base unchanged, with null and
        /// false when omitted. The base constructor runs before this body, so at that point none of
        /// this class's fields have been assigned yet.
        /// </summary>
        public PayRollSettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false) : base(uow, serializedCurrentValues, deferredLoad)
        {
            // Each call pairs a key with a default, and the generic argument sets the value type.
            // In every call except ConfiguracionPlanoPlanillaIntegradaNomina, the key equals the
            // field name without its underscore. A new setting needs a field, a property and a
            // call here.
            _AplicarRedondeosEspeciales = CreateSetting<bool>("AplicarRedondeosEspeciales", true);
            _CancelarComisionElMismoMes = CreateSetting<bool>("CancelarComisionElMismoMes", false);
            _MesesParaPromediarLiquidacionesPrimas = CreateSetting<int>("MesesParaPromediarLiquidacionesPrimas", 6);
            _MesesParaPromediarLiquidacionesSalario = CreateSetting<int>("MesesParaPromediarLiquidacionesSalario", 12);
            _MesesParaPromediarLiquidacionesVacaciones = CreateSetting<int>("MesesParaPromediarLiquidacionesVacaciones", 12);
            _MesesParaPromediarLiquidacionesCesantias = CreateSetting<int>("MesesParaPromediarLiquidacionesCesantias", 12);
            _AuxilioTransporteVigente = CreateSetting<decimal>("AuxilioTransporteVigente", 0);
            _AuxFullSegSocialPorIncapacidades = CreateSetting<bool>("AuxFullSegSocialPorIncapacidades", true);
            _LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes = CreateSetting<bool>("LiquidarDiasCompletosSiNoLaboraLos30DiasDelMes", false);
            _ActivarNominaBeneficios = CreateSetting<bool>("ActivarNominaBeneficios", false);
            _ActivarRetencionEnLaFuenteEmpleados = CreateSetting<bool>("ActivarRetencionEnLaFuenteEmpleados", false);
            _PoliticaAplicacionReteFteEmpleados = CreateSetting<int>("PoliticaAplicacionReteFteEmpleados", 1);
            _LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes = CreateSetting<bool>("LiquidarUnMismoConceptoEnUnMismoPeriodoDifsComprobantes", false);
            _ValidarHorasMaximasxQuincenaOPeriodo = CreateSetting<bool>("ValidarHorasMaximasxQuincenaOPeriodo", true);
            _ActivarUtilidadDesprendiblesPorCorreo = CreateSetting<bool>("ActivarUtilidadDesprendiblesPorCorreo", false);
            _ActivarUtilidadNomicertPorCorreo = CreateSetting<bool>("ActivarUtilidadNomicertPorCorreo", false);
            _PreliquidarParametrosPorAusentismo = CreateSetting<bool>("PreliquidarParametrosPorAusentismo", false);
            // The key passed here is IConfiguracionPlanoPlanillaIntegradaNomina, not the property
            // name.
            _ConfiguracionPlanoPlanillaIntegradaNomina = CreateSetting<string>("IConfiguracionPlanoPlanillaIntegradaNomina", string.Empty);
            _RealizarAportesParafiscalesEnDiasDeIncapacidad = CreateSetting<bool>("RealizarAportesParafiscalesEnDiasDeIncapacidad", false);
            _CotizarDiasDeIncapacidadConEl100DelSalario = CreateSetting<bool>("CotizarDiasDeIncapacidadConEl100DelSalario", false);
            _CodigoARL = CreateSetting<string>("CodigoARL", string.Empty);
            _LiquidarATarifaPlenaPensionXLicenciaNoRemunerada = CreateSetting<bool>("LiquidarATarifaPlenaPensionXLicenciaNoRemunerada", false);
            _LiquidarPensionEnLicenciasNoRemuneradas = CreateSetting<bool>("LiquidarPensionEnLicenciasNoRemuneradas", true);
            _AplicarRedondeoGeneralEnConceptosDeNomina = CreateSetting<bool>("AplicarRedondeoGeneralEnConceptosDeNomina", true);
            // The general formula and the IBC formula take their default from the same
            // FormulasRedondeo.Redondmult.Codigo, and both factors start at 100.
            _FormulaGeneralRedondeoConceptosNomina = CreateSetting<string>("FormulaGeneralRedondeoConceptosNomina", FormulasRedondeo.Redondmult.Codigo);
            _FactorGeneralRedondeoConceptosNomina = CreateSetting<int>("FactorGeneralRedondeoConceptosNomina", 100);
            _AplicarRedondeoGeneralEnIBCDeConceptosDeNomina = CreateSetting<bool>("AplicarRedondeoGeneralEnIBCDeConceptosDeNomina", true);
            _FormulaGeneralRedondeoIBCDeConceptosNomina = CreateSetting<string>("FormulaGeneralRedondeoIBCDeConceptosNomina", FormulasRedondeo.Redondmult.Codigo);
            _FactorGeneralRedondeoIBCDeConceptosNomina = CreateSetting<int>("FactorGeneralRedondeoIBCDeConceptosNomina", 100);
            _PromediarPorDiasLaborados = CreateSetting<bool>("PromediarPorDiasLaborados", true);
            _SumarDiasSiElContratoTerminaEnFebrero28o29 = CreateSetting<bool>("SumarDiasSiElContratoTerminaEnFebrero28o29", true);
            _Ano360Dias = CreateSetting<bool>("Ano360Dias", true);
            // Code-list defaults are literal strings. Their order inside each string is kept
            // exactly as written.
            _ClaseConceptoBase1 = CreateSetting<string>("ClaseConceptoBase1", "CO,HE,SA,VL,VD,AT,GS,GE,GX,GP,LM,RS,RX,CR");
            _ClaseConceptoBase2 = CreateSetting<string>("ClaseConceptoBase2", "CO,HE,SA,VL,VD,GS,GE,GX,GP,LM,RS,RX,CR");
            _ClaseConceptoBase3 = CreateSetting<string>("ClaseConceptoBase3", "CO,HE,SA,VL,VD,AT");
            _ClaseConceptoBase4 = CreateSetting<string>("ClaseConceptoBase4", "CO,HE,SA,VL,VD");
            _ClaseConceptoBase5 = CreateSetting<string>("ClaseConceptoBase5", "");
            _Sumatoria1 = CreateSetting<string>("Sumatoria1", "HE,BS,CO,VL,VD");
            _Sumatoria2 = CreateSetting<string>("Sumatoria2", "HE,BS,CO,VL,VD");
            _Sumatoria3 = CreateSetting<string>("Sumatoria3", "HE,BS,CO,VL,VD");
            _Sumatoria4 = CreateSetting<string>("Sumatoria4", "SA");
            _Sumatoria5 = CreateSetting<string>("Sumatoria5", "GG,GE,GS,RX,RS,GP,GX,LM,CR");
            _ParaPrimasSoloPromediarVigenciaActual = CreateSetting<bool>("ParaPrimasSoloPromediarVigenciaActual", true);
            _ParaCesantiasSoloPromediarVigenciaActual = CreateSetting<bool>("ParaCesantiasSoloPromediarVigenciaActual", true);
            _TomarElMayorValorEntrePromedioYBasicoDelContrato = CreateSetting<bool>("TomarElMayorValorEntrePromedioYBasicoDelContrato", false);
            _IncluirMesActualEnPromediosParaLiquidacionesFinales = CreateSetting<bool>("IncluirMesActualEnPromediosParaLiquidacionesFinales", true);
            _SueldoPorcenPasantesEtapaLectiva = CreateSetting<decimal>("SueldoPorcenPasantesEtapaLectiva", 50);
            _SueldoPorcenPasantesEtapaProductiva = CreateSetting<decimal>("SueldoPorcenPasantesEtapaProductiva", 75);
            _IndDiasPrimerAñoMenor10SMLV = CreateSetting<decimal>("IndDiasPrimerAñoMenor10SMLV", 30);
            _IndDiasPrimerAñoMayorIgual10SMLV = CreateSetting<decimal>("IndDiasPrimerAñoMayorIgual10SMLV", 20);
            _IndDiasDespuesPrimerAñoMenor10SMLV = CreateSetting<decimal>("IndDiasDespuesPrimerAñoMenor10SMLV", 20);
            _IndDiasDespuesPrimerAñoMayorIgual10SMLV = CreateSetting<decimal>("IndDiasDespuesPrimerAñoMayorIgual10SMLV", 15);
            _FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa = CreateSetting<decimal>("FijDiasMinimosPagarPorLiquidacionContratoSinJustaCausa", 15);
            _NoSuperarEsteLimiteEnIncapacidades = CreateSetting<decimal>("NoSuperarEsteLimiteEnIncapacidades", 30);
           // Creation order here does not follow declaration order. This call comes before
           // IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales, although that field is
           // declared earlier.
           _ModPromSalarioBasicoMasPromedioSalarioVariable = CreateSetting<bool>("ModPromSalarioBasicoMasPromedioSalarioVariable", false);
            _IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales = CreateSetting<bool>("IncluirMesActualEnSumatoriasParaCalcularPrestacionesSociales", true);
            _EstablecerDia1DelAñoDeFechaDocumentoProm = CreateSetting<bool>("EstablecerDia1DelAñoDeFechaDocumentoProm", false);
            _MesesMinimosVarSalarioParaPromediar = CreateSetting<decimal>("MesesMinimosVarSalarioParaPromediar", 3);
            _LiqATCompletoPrimas = CreateSetting<bool>("LiqATCompletoPrimas", true);
            _LiqATCompletoCesantias = CreateSetting<bool>("LiqATCompletoCesantias", true);
            // The default is a long fixed Spanish text.
            _Message = CreateSetting<string>("Message", "Desde el 16 de Julio del 2023, entra en vigencia la ley 2102 del 2021, en la cual las horas laboradas disminuyen de 48 a 47 semanales, por ende las horas laboradas por días pasan a ser de 7,833");
            _DontShowAgain = CreateSetting<bool>("DontShowAgain", false);
            _URLMessageHelp = CreateSetting<string>("URLMessageHelp", "");

            // Runs only after every CreateSetting call above, so each field is already assigned
            // when it is reached. Any new CreateSetting call belongs above this line.
            LoadAllSettings();
        }
    }
}
