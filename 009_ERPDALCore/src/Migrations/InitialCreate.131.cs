using System;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing vendedor rows need no default value. numeric(15,4) keeps 11
            // integer and 4 decimal digits, e.g. 12345678901.2345.
            migrationBuilder.AddColumn<Decimal>(
                name: "montoComisionGenerada",
                table: "vendedor",
                type: "numeric(15,4)",
                nullable: true);

            migrationBuilder.AddColumn<Decimal>(
                name: "porcientoComisionGenerada",
                table: "vendedor",
                type: "numeric(15,4)",
                nullable: true);

            // The same pair of columns is added to tercero with the same type, so both tables hold
            // the same precision.
            migrationBuilder.AddColumn<Decimal>(
                name: "montoComisionGenerada",
                table: "tercero",
                type: "numeric(15,4)",
                nullable: true);

            migrationBuilder.AddColumn<Decimal>(
                name: "porcientoComisionGenerada",
                table: "tercero",
                type: "numeric(15,4)",
                nullable: true);

            // Every column but id is nullable, so a collection result may lack a company or
            // collector, and foreign keys are checked only when a value is present.
            // fechaHoraMostrar is a date column, so any time of day is dropped.
            migrationBuilder.CreateTable(
                name: "objrecresultado",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    cobradorID = table.Column<int>(type: "int", nullable: true),
                    nombreEmpresa = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    nombreCobrador = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    fechaHoraMostrar = table.Column<DateTime>(type: "date", nullable: true),
                    numeroPoliza = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    prestamoPoliza = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    montoPrincipalCobrado = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoPolizaCobrada = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoCargosCobrados = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoMoraCobrada = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoOtrosCobrados = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    montoAbonoSatendoBalance = table.Column<decimal>(type: "numeric(15,4)", nullable: true)
                },
                constraints: table =>
                {
                    // Clustered on the identity id, which starts at 1 and steps by 1.
                    table.PrimaryKey("PK_objrecresultado", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while any collection result still
                    // references it.
                    table.ForeignKey(
                        name: "FK_objrecresultado_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The collector is a row of tercero. Restrict makes deleting a third party
                    // fail while collection results still point at it.
                    table.ForeignKey(
                        name: "FK_objrecresultado_vendedor",
                        column: x => x.cobradorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike objrecresultado, every column here is NOT NULL with no default, so each
            // insert must give the company, seller, date, policy, loan and all four amounts.
            migrationBuilder.CreateTable(
                name: "objvenresultado",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    nombreVendedor = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    fechaTransaccion = table.Column<DateTime>(type: "date", nullable: false),
                    numeroPoliza = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    prestamoPoliza = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    montoTotalPrestamo = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    montoOtrosCargos = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    montoActual = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    montoMoraRegistrada = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_objvenresultado", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company fail while sales results still reference
                    // it.
                    table.ForeignKey(
                        name: "FK_objvenresultado_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Sellers are rows of tercero; Restrict makes deleting a third party fail
                    // while sales results still point at it.
                    table.ForeignKey(
                        name: "FK_objvenresultado_vendedor",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
