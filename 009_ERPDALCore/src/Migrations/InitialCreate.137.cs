using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // numeric(12,2) keeps two decimals and at most 10 integer digits, so 9999999999.99 is
            // the largest value and larger ones overflow. The date columns store no time of day.
            migrationBuilder.CreateTable(
                name: "vehiculo",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    transportaID = table.Column<long>(type: "bigint", nullable: false),
                    placa = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    activo = table.Column<bool>(type: "bit", nullable: false),
                    tipovehiculoID = table.Column<int>(type: "int", nullable: true),
                    numEje = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    capacidadPeso = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    capacidadVolumen = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    marca = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    modelo = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    fechaSOAT = table.Column<DateTime>(type: "date", nullable: true),
                    numeroSOAT = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    fechaTecnoMecanica = table.Column<DateTime>(type: "date", nullable: true),
                    claseVehiculo = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // Identity starts at 1 and steps by 1.
                    table.PrimaryKey("PK_vehiculo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an empresa row fail while any vehicle still
                    // references it, so vehicles must be deleted or reassigned first. The same
                    // applies to the two keys below.
                    table.ForeignKey(
                        name: "FK_vehiculo_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // The carrier is a row of the general tercero table, not a separate carrier
                    // table.
                    table.ForeignKey(
                        name: "FK_vehiculo_tercerotransporta",
                        column: x => x.transportaID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // tipovehiculoID is nullable, so a vehicle may have no type; SQL Server skips
                    // this foreign-key check on null.
                    table.ForeignKey(
                        name: "FK_vehiculo_tipovehiculo",
                        column: x => x.tipovehiculoID,
                        principalTable: "tipovehiculo",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
