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
            // dbo.empresa, dbo.grupoter and dbo.tercero must already exist before this runs, since
            // the foreign keys below reference them.
            migrationBuilder.CreateTable(
                name: "tergrupo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    terceroID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    Recibos = table.Column<bool>(type: "bit", nullable: false),
                    FechaHoraModifico = table.Column<DateTime>(type: "datetime", nullable: true),
                    Usuario = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    grupoterID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_tergrupo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a company cannot be deleted while any tergrupo row still
                    // points at it.
                    table.ForeignKey(
                        name: "FK_tergrupo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // This key targets grupoter.codigo rather than an id column; a group with
                    // assigned customers cannot be deleted.
                    table.ForeignKey(
                        name: "FK_tergrupo_grupoter",
                        column: x => x.grupoterID,
                        principalSchema: "dbo",
                        principalTable: "grupoter",
                        principalColumn: "codigo",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tergrupo_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });

            // Both clienteID and vendedorID reference tercero, so customers and salespeople come
            // from the same table and are told apart only by column.
            migrationBuilder.CreateTable(
                name: "tervend",
                columns: table => new
                {
                    empresaID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    clienteID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    vendedorID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    comision = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    id = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // id has no identity annotation here, unlike tergrupo, so every insert must
                    // supply its own unique id value.
                    table.PrimaryKey("PK_tervend", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // clienteID is nullable, so a row may name a salesperson with no customer; SQL
                    // Server checks this key only when a value is present.
                    table.ForeignKey(
                        name: "FK_tervend_cliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_tervend_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                    // A tercero used as salesperson cannot be deleted while referenced here.
                    table.ForeignKey(
                        name: "FK_tervend_tercero",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onUpdate: ReferentialAction.NoAction,
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
