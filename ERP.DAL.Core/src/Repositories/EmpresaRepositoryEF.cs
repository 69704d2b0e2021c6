using System.Text.Json;
using System.Xml.Serialization;
using ERP.Constants;
using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.Results;

namespace ERP.DAL.Repositories
{
    public class EmpresaRepositoryEF : RepositoryEF<empresa>
    {
        public EmpresaRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// The company the context works for (its current transaction company), as a query.
        /// </summary>
        public IQueryable<empresa> GetEmpresaQueryable()
        {
            var empresaID = DC.CurrentTransactionEnterpriseID;
            return Set.Where(e => e.id == empresaID);
        }

        /// <summary>
        /// Price settings of the current company: rounding factor and automatic rounding and the use
        /// of POS prices from the company row; the rounding formula and whether the margin is taken
        /// over the price from the company settings (paramconfig), with their defaults when unset.
        /// </summary>
        public CompanyPriceSettingResult GetCompanyPriceSettingResult()
        {
            var empresa = GetEmpresaQueryable().Select(e => new { e.RedondeoPrecioAuto, e.FactorRedondPrecio, e.UtilizaPreciosPOS }).Single();
            return new CompanyPriceSettingResult
            {
                RedondeoPrecioAuto = empresa.RedondeoPrecioAuto,
                FactorRedondPrecio = empresa.FactorRedondPrecio,
                PredetPreciosPOS = empresa.UtilizaPreciosPOS,
                CalcPrecioConRentabilidad = GetSetting("CalcPrecioConRentabilidad", false),
                FormulaRedondPrecios = GetSetting("FormulaRedondPrecios", FormulasRedondeo.Redondmult_mas.Codigo),
            };
        }

        /// <summary>
        /// A company setting stored in paramconfig under its name, serialized as XML or JSON.
        /// </summary>
        private T GetSetting<T>(string name, T defaultValue)
        {
            var valor = DC.paramconfig.Where(p => p.id == name).Select(p => p.valor).FirstOrDefault();
            if (string.IsNullOrWhiteSpace(valor))
                return defaultValue;
            if (valor.TrimStart().StartsWith("<"))
            {
                using var reader = new StringReader(valor);
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            return JsonSerializer.Deserialize<T>(valor);
        }
    }
}
