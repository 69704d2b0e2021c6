using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // costo and valor are bigint and hold whole numbers only. numeric(12,2) columns hold
            // at most 9,999,999,999.99. porcentajeDepreciado keeps four decimals, so 12.3456 is
            // stored exactly. The date columns drop the time of day. Only the three dates marked
            // nullable and uuid may be left empty.
            migrationBuilder.CreateTable(
                name: "atfaccesorioactivo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    activoID = table.Column<int>(type: "int", nullable: false),
                    accesorioID = table.Column<int>(type: "int", nullable: false),
                    costo = table.Column<long>(type: "bigint", nullable: false),
                    valor = table.Column<long>(type: "bigint", nullable: false),
                    enDemostracion = table.Column<bool>(type: "bit", nullable: false),
                    compania = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    fechaModificacion = table.Column<DateTime>(type: "date", nullable: false),
                    serial = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    cantidadAccesorios = table.Column<int>(type: "int", nullable: false),
                    fechaInicioDepreciacion = table.Column<DateTime>(type: "date", nullable: false),
                    puntajeCalculado = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    cantidadMaximaAsignar = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    fechaRegistro = table.Column<DateTime>(type: "date", nullable: false),
                    valorDepreciado = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    valorEnLibros = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    fechaFabricacion = table.Column<DateTime>(type: "date", nullable: true),
                    fechaRecepcion = table.Column<DateTime>(type: "date", nullable: true),
                    valorResidual = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    fechaFinalDepreciacion = table.Column<DateTime>(type: "date", nullable: true),
                    aosUtiles = table.Column<int>(type: "int", nullable: false),
                    porcentajeDepreciado = table.Column<decimal>(type: "numeric(12,4)", nullable: false),
                    consumo = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    faltante = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    totalActualConsumo = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    porcentajeConsumo = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    uuid = table.Column<long>(type: "bigint", nullable: true),
                    valorDolar = table.Column<decimal>(type: "numeric(15,4)", nullable: false)
                },
                constraints: table =>
                {
                    // id is an identity starting at 1 and rising by 1, so the clustered order
                    // follows insertion order.
                    table.PrimaryKey("PK_atfaccesorioactivo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means deleting an asset still linked from this table fails, so its
                    // accessory rows must be removed first. activoID is not nullable, so every row
                    // needs an existing asset.
                    table.ForeignKey(
                        name: "FK_atfaccesorioactivo_atfactivo",
                        column: x => x.activoID,
                        principalTable: "atfactivo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The company link runs through empresaID only. compania has no foreign key
                    // here. Restrict blocks deleting a company that still has rows in this table.
                    table.ForeignKey(
                        name: "FK_atfaccesorioactivo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
