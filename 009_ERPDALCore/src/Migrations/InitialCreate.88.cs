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
            // numeric(15,2) holds up to 13 integer digits and 2 decimals, so the largest reference
            // amount is 9999999999999.99.
            migrationBuilder.CreateTable(
                name: "presupuesto",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    presupuestomID = table.Column<int>(type: "int", nullable: false),
                    periodo = table.Column<DateTime>(type: "date", nullable: false),
                    ctlg = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    presupuestomReferencia = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    indiceInflacion = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    ccostoID = table.Column<int>(type: "int", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_presupuesto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // ccostoID and cuentaID are nullable, so a line may have no cost centre or
                    // account. Null values are not checked against the referenced table.
                    table.ForeignKey(
                        name: "FK_presupuesto_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_presupuesto_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_presupuesto_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a budget header also deletes its lines here. The other three keys
                    // use Restrict, so a referenced company, account or cost centre cannot be
                    // deleted while lines point at it.
                    table.ForeignKey(
                        name: "FK_presupuesto_presupuestom",
                        column: x => x.presupuestomID,
                        principalSchema: "dbo",
                        principalTable: "presupuestom",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Cascade);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table removes its foreign keys and all budget lines. The referenced
            // tables are left as they are.
            migrationBuilder.DropTable(
                name: "presupuesto");
        }
    }
}
