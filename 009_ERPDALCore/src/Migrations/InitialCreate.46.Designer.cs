using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "itfpago_aux",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    terceroID = table.Column<long>(type: "bigint", nullable: false),
                    bancotransacbancariaID = table.Column<long>(type: "bigint", nullable: false),
                    fpagoID = table.Column<long>(type: "bigint", nullable: false),
                    condipagoID = table.Column<long>(type: "bigint", nullable: false),
                    areadatosID = table.Column<long>(type: "bigint", nullable: true),
                    ccostoID = table.Column<long>(type: "bigint", nullable: true),
                    chequeID = table.Column<long>(type: "bigint", nullable: true),
                    documentID = table.Column<long>(type: "bigint", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itfpago_aux", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_ccosto",
                        column: x => x.ccostoID,
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_cheque",
                        column: x => x.chequeID,
                        principalTable: "cheque",
                        principalColumn: "chequeID",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_condipago",
                        column: x => x.condipagoID,
                        principalTable: "condipago",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_document",
                        column: x => x.documentID,
                        principalTable: "documento_aux",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_fpago",
                        column: x => x.fpagoID,
                        principalTable: "fpago",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itfpago_aux_tercerobanco",
                        column: x => x.bancotransacbancariaID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
