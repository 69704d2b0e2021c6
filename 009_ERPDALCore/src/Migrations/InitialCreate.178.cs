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
            // The crm tables and dbo.tercero must already exist when this runs, or the foreign
            // keys fail.
            migrationBuilder.CreateTable(
                name: "oportunidad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    prefijo = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    campanaID = table.Column<int>(type: "int", nullable: true),
                    clienteID = table.Column<int>(type: "int", nullable: false),
                    valoraproxcierre = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                    origencontactoID = table.Column<int>(type: "int", nullable: true),
                    fecha = table.Column<DateTime>(type: "date", nullable: false),
                    notas = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    causperdioportuID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_oportunidad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A null campanaID skips this check. Restrict blocks deleting a campaign that
                    // is still referenced.
                    table.ForeignKey(
                        name: "FK_oportunidad_campana",
                        column: x => x.campanaID,
                        principalSchema: "crm",
                        principalTable: "campana",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // causperdioportuID is a non-nullable string, so every row needs a matching
                    // reason row.
                    table.ForeignKey(
                        name: "FK_oportunidad_causperdioportuni",
                        column: x => x.causperdioportuID,
                        principalSchema: "crm",
                        principalTable: "causperdioportu",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // id is both the primary key and a foreign key to crm.crmentidad, so each
                    // opportunity shares its key with an existing entity row. The column has no
                    // identity, so the value must come from that entity. Deleting the entity row
                    // cascades and removes the opportunity.
                    table.ForeignKey(
                        name: "FK_oportunidad_crmentidad",
                        column: x => x.id,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_oportunidad_origencontacto",
                        column: x => x.origencontactoID,
                        principalSchema: "crm",
                        principalTable: "origencontacto",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // The customer table lives in dbo, not crm.
                    table.ForeignKey(
                        name: "FK_oportunidad_tercero",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
