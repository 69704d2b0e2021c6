using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The foreign keys below require ccosto, empresa and tercero to already exist in dbo with
        /// the referenced key columns.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // id is an identity starting at 1 and stepping by 1, so inserts must not supply it.
            migrationBuilder.CreateTable(
                name: "fideprograma",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    ccostoID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    clienteID = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    libXRef = table.Column<bool>(type: "bit", nullable: false),
                    libXRefNIT = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    libXRefOrign = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    libXRefCM = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    libXRefFac = table.Column<DateTime>(type: "datetime", nullable: true),
                    libXRefFactura = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    libXRefVenc = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_fideprograma", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // NoAction rejects deleting a cost centre that a programme still uses, while
                    // Cascade rewrites ccostoID here when that codigo changes.
                    table.ForeignKey(
                        name: "FK_fideprograma_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    // Companies follow the same rule: no delete while referenced, and key changes
                    // propagate.
                    table.ForeignKey(
                        name: "FK_fideprograma_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    // A null clienteID skips this check, so only programmes with a client must
                    // match a tercero id.
                    table.ForeignKey(
                        name: "FK_fideprograma_tercerocliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                });
        }
    }
}
