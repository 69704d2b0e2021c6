using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Internal;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <summary>
    /// EF Core applies migrations in order of this id and records each applied id in
    /// __EFMigrationsHistory. Changing the id makes a database that already has the table try to
    /// create it again.
    /// </summary>
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an IDENTITY(1,1) column, so SQL Server assigns 1, 2, 3 and so on. Inserts must
            // leave it out unless IDENTITY_INSERT is on. Codigo, ClienteDescuento5 and
            // ArchivoDescargado are NOT NULL and have no default, so every insert must supply
            // them. Every numeric(15,4) column keeps 11 integer digits and 4 decimals, up to
            // 99999999999.9999. SQL Server rounds extra decimals, so 1234.56789 is stored as
            // 1234.5679. A larger integer part fails with an overflow error. String values longer
            // than their maxLength are rejected on insert rather than cut short.
            migrationBuilder.CreateTable(
                name: "Gastos",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Codigo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    Descripcion = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ModificadoId = table.Column<long>(type: "bigint", nullable: true),
                    DispositivoId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    BodegaId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    AlmacenId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    ClienteDescuento5 = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    Meses6Ago = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    CostoPromedio = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CostoPromedioSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    Costo = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CostoSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CantidadRecibida = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista1 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista2 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista3 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    PrecioLista4 = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    MonedaId = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    TasaCambio = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    MargenUtilidad = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    TipoCodigoDevolucion = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    CodigoDevolucion = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    NuevoCosto = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    NuevoCostoSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    CostoEstandarSinImp = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    ServicioId = table.Column<string>(type: "nvarchar(254)", maxLength: 254, nullable: true),
                    Porcentaje = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    ReferenciaId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    VariacionId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Serie6 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    Campan1 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan2 = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Campan3 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan4 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan5 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan6 = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Campan7 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan8 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Campan9 = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    Campan10 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Ultimodescuentoid = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Ultimocupon = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    ArchivoDescargado = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // Rows are identified only by Id. On SQL Server this primary key is clustered
                    // by default, so rows are stored in Id order.
                    table.PrimaryKey("PK_Gastos", x => x.Id);
                });
        }
    }
}
