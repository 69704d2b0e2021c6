#pragma warning disable 1591

namespace ERP.DAL.Core.Migrations
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::ERP.DAL.Core.ERPContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
#pragma warning restore 1591
