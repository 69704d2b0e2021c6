using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Up creates both tables. Neither references the other, so their order is free, but
        /// th.contrato, dbo.empresa, crm.actividad and dbo.tercero must already exist or creating
        /// the foreign keys fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // One row per balance, tied to one contract and one company. terceroID has no foreign
            // key here, so any int is accepted.
            migrationBuilder.CreateTable(
                name: "saldoprestacionsocial",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    descri = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    contratoID = table.Column<int>(type: "int", nullable: false),
                    fecha = table.Column<DateTime>(type: "int", nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    documento = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    claseconcepto = table.Column<int>(type: "int", nullable: false),
                    valorbaseconcepto = table.Column<decimal>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The identity starts at 1 and steps by 1, so the clustered key grows in
                    // insert order.
                    table.PrimaryKey("PK_saldoprestacionsocial", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting a contract silently deletes its balance rows.
                    table.ForeignKey(
                        name: "FK_saldoprestacionsocial_contrato",
                        column: x => x.contratoID,
                        principalSchema: "th",
                        principalTable: "contrato",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a company also removes its balances, unlike cntactivirel below,
                    // which blocks the delete.
                    table.ForeignKey(
                        name: "FK_saldoprestacionsocial_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                });

            // There is no unique constraint, so the same third party, activity and company can be
            // linked more than once.
            migrationBuilder.CreateTable(
                name: "cntactivirel",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: false),
                    actividadID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_cntactivirel", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting an activity removes its links.
                    table.ForeignKey(
                        name: "FK_cntactivirel_actividad",
                        column: x => x.actividadID,
                        principalSchema: "crm",
                        principalTable: "actividad",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    // Restrict: a company or third party that still has links cannot be deleted
                    // until those links are removed.
                    table.ForeignKey(
                        name: "FK_cntactivirel_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cntactivirel_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
