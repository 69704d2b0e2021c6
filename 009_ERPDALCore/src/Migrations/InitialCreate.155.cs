using System;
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
            // Every column is NOT NULL except Nombre and TipoDocumentoAFIP, so inserts must supply
            // all amounts, the flag and both dates. The numeric(15,2) columns keep two decimals
            // and 13 integer digits, so 9999999999999.99 is the largest storable amount.
            migrationBuilder.CreateTable(
                name: "TiposDocumento",
                columns: table => new
                {
                    id_TipoDocumento = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    id_Empresa = table.Column<int>(type: "int", nullable: false),
                    Activa = table.Column<bool>(type: "bit", nullable: false),
                    FechaAlta = table.Column<DateTime>(type: "date", nullable: false),
                    FechaModificacion = table.Column<DateTime>(type: "date", nullable: false),
                    IVAComprasSobretasa = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoBase = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoExcento = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoExento = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoIVA = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoIVASobretasa = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoNeto = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    ImporteMaximoNoGravado = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    Nombre = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    PorcentajeSobretasa = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    TipoDocumentoAFIP = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    // The identity column is the only key, and no other index or uniqueness rule
                    // is declared on this table.
                    table.PrimaryKey("PK_TiposDocumento", x => x.id_TipoDocumento);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by dropping the table together with every stored row.
            migrationBuilder.DropTable(
                name: "TiposDocumento");
        }
    }
}
