/*
 * Reads and writes company settings kept in paramconfig through PayRollSettings. Each setting
 * exposes a Value, which holds its default until a row is stored, and a Save that writes just that
 * setting. The first test saves one value and reads the group back with a new unit of work. The
 * second stores an unreadable value and expects construction to fail. It removes that row in
 * finally, so later tests that build settings are not broken.
 */
using ERP.Entities;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// Company settings (here the payroll group) stored in paramconfig and read back with their
    /// defaults.
    /// </summary>
    [Collection("PostgreSql")]
    public class CompanySettingsTests
    {
        private readonly PostgreSqlDatabase _db;

        public CompanySettingsTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void APayrollSettingSavedForTheCompanyIsReadBackAndTheOthersKeepTheirDefaults()
        {
            using (var uow = _db.CreateUnitOfWork())
            {
                var settings = new PayRollSettings(uow);
                // 6 is this setting's default when nothing is stored.
                Assert.Equal(6, settings.MesesParaPromediarLiquidacionesPrimas.Value);
                settings.MesesParaPromediarLiquidacionesPrimas.Value = 3;
                settings.MesesParaPromediarLiquidacionesPrimas.Save();
            }

            using (var uow = _db.CreateUnitOfWork())
            {
                var settings = new PayRollSettings(uow);
                Assert.Equal(3, settings.MesesParaPromediarLiquidacionesPrimas.Value);
                // Settings that were never saved keep their defaults, here 12 and true.
                Assert.Equal(12, settings.MesesParaPromediarLiquidacionesSalario.Value);
                Assert.True(settings.ValidarHorasMaximasxQuincenaOPeriodo.Value);
            }
        }

        [Fact]
        public void AStoredValueThatIsNeitherXmlNorJsonIsRefused()
        {
            using (var uow = _db.CreateUnitOfWork())
            {
                // The stored text is neither XML nor JSON. Building the settings reads it and
                // throws, not a later access to the value.
                uow.GetRepository<paramconfig>().Add(new paramconfig { id = "AuxilioTransporteVigente", valor = "ciento veinte mil" });
                uow.Save();
            }
            try
            {
                using var uow = _db.CreateUnitOfWork();
                var refusal = Assert.Throws<Exception>(() => new PayRollSettings(uow));
                Assert.Equal("No es una cadenaXML o JSON válida", refusal.Message);
            }
            finally
            {
                using var uow = _db.CreateUnitOfWork();
                var repo = uow.GetRepository<paramconfig>();
                repo.Remove(repo.GetById("AuxilioTransporteVigente"));
                uow.Save();
            }
        }
    }
}
