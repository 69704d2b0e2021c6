namespace ERP.Entities.Results
{
    #region Class NomiResuLiquidaNomina_Result
    /// <summary>
    /// Summary row of a payroll run for one contract (id and contratoID are never null). The
    /// suffixes group values by concept: VL, CL, IL and PA appear in the liquidated, base and
    /// novedad amounts, and VA, PR, CE and IC in the provision amounts and their provision and
    /// adjustment accounts. A figure for one concept should be read with the same suffix across
    /// these groups. Averages come in a plain and a bonus (primas) variant, each with and without
    /// transport aid, and their windows are given by fechaprom/fechapromprimas up to fechafinprom
    /// with month counts in mesesprom and mesespromprimas. All amounts are nullable.
    /// </summary>
    public class NomiResuLiquidaNomina_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiResuLiquidaNomina_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// An Int32 value.
        /// </value>
        public int id { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int contratoID { get; set; }

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> sueldobasico { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> sueldobasicoperiodo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> sueldovariable { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> auxtrans { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> promvariable { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> promvariableprimas { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> promvariableSinAuxTrans { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> promvariableSinAuxTransprimas { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorliqVL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorliqCL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorliqIL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorliq1PA { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorliq2PA { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorBaseliqVL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorBaseliqCL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorBaseliqIL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorBaseliqPA { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorConsolAñosAntVL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorprovVA { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorprovPR { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorprovCE { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorprovIC { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasprima1 { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasprima2 { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diascesantias { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasvacaciones { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> diasvacacioneslf { get; set; }

        /// <value>
        /// The ctasalariopagar identifier.
        /// </value>
        public string ctasalariopagarID { get; set; }

        /// <value>
        /// The ctaprimapagar identifier.
        /// </value>
        public string ctaprimapagarID { get; set; }

        /// <value>
        /// The ctavacacionpagar identifier.
        /// </value>
        public string ctavacacionpagarID { get; set; }

        /// <value>
        /// The ctacesantiapagar identifier.
        /// </value>
        public string ctacesantiapagarID { get; set; }

        /// <value>
        /// The ctainterescesantiapagar identifier.
        /// </value>
        public string ctainterescesantiapagarID { get; set; }

        /// <value>
        /// The ctaliquifinalpagar identifier.
        /// </value>
        public string ctaliquifinalpagarID { get; set; }

        /// <value>
        /// The ctaprovva identifier.
        /// </value>
        public string ctaprovvaID { get; set; }

        /// <value>
        /// The ctaprovce identifier.
        /// </value>
        public string ctaprovceID { get; set; }

        /// <value>
        /// The ctaprovic identifier.
        /// </value>
        public string ctaprovicID { get; set; }

        /// <value>
        /// The ctaprovpr identifier.
        /// </value>
        public string ctaprovprID { get; set; }

        /// <value>
        /// The cta aju va.
        /// </value>
        public string ctaAjuVA { get; set; }

        /// <value>
        /// The cta aju pr.
        /// </value>
        public string ctaAjuPR { get; set; }

        /// <value>
        /// The cta aju ce.
        /// </value>
        public string ctaAjuCE { get; set; }

        /// <value>
        /// The cta aju ic.
        /// </value>
        public string ctaAjuIC { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaconsoldesde { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaconsolhasta { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaprima1 { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaprima2 { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechacesantias { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechavacaciones { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechavacacioneslf { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> areadatosID { get; set; }

        /// <value>
        /// The nomina identifier.
        /// </value>
        public string nominaID { get; set; }

        /// <value>
        /// The numcontrato.
        /// </value>
        public string numcontrato { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> documentID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> SalarioAcumMes { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> FactorPrestacionalAcumMes { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ComisionesLiquidadasMes { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> AcumFonSolP { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ValorNovedadVL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ValorNovedadPA { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ValorNovedadCL { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ValorNovedadIL { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaprom { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechapromprimas { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechafinprom { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> FechaFinPrima { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> mesespromprimas { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> mesesprom { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ValorAuxTransVacas { get; set; }

        #endregion Properties
    }
    #endregion Class NomiResuLiquidaNomina_Result
}
