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
            // The referenced tables in the dbo and th schemas must already exist when this runs,
            // or adding the foreign keys fails. No schema is given for either new table, so both
            // go to the model's default schema.
            migrationBuilder.CreateTable(
                name: "itnovedad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    novedadID = table.Column<int>(type: "int", nullable: false),
                    periodonomiID = table.Column<int>(type: "int", nullable: false),
                    clave = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    tipo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    contabilizado = table.Column<bool>(type: "bit", nullable: false),
                    min1 = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity column starts at 1 and steps by 1, and the server generates its
                    // values, so inserts must not supply id.
                    table.PrimaryKey("PK_itnovedad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Every key uses Restrict, so deleting a company, novedad or periodonomi row
                    // still referenced here fails; the itnovedad rows must be removed or repointed
                    // first.
                    table.ForeignKey(
                        name: "FK_itnovedad_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnovedad_novedad",
                        column: x => x.novedadID,
                        principalSchema: "th",
                        principalTable: "novedad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itnovedad_periodonomi",
                        column: x => x.periodonomiID,
                        principalSchema: "th",
                        principalTable: "periodonomi",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "tarjetabonocliente",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    clienteID = table.Column<int>(type: "int", nullable: false),
                    tarjetaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: true),
                    activa = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tarjetabonocliente", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_tarjetabonocliente_cliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "cliente",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // As in itnovedad, Restrict blocks deleting a customer, company or card that
                    // is still linked here.
                    table.ForeignKey(
                        name: "FK_tarjetabonocliente_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // tarjetaID is a nullable nvarchar(20), so this key only holds if tarjeta.id
                    // is a compatible string column. Rows with a null tarjetaID are not checked
                    // against tarjeta.
                    table.ForeignKey(
                        name: "FK_tarjetabonocliente_tarjeta",
                        column: x => x.tarjetaID,
                        principalSchema: "dbo",
                        principalTable: "tarjeta",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
