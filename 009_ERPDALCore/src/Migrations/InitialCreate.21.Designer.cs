using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "itunegocio",
                columns: table => new
                {
                    cuentaID = table.Column<long>(type: "bigint", nullable: false),
                    unegocioID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    itID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itunegocio", x => new { x.cuentaID, x.unegocioID })
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_itunegocio_cuenta",
                        column: x => x.cuentaID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itunegocio_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itunegocio_itunegocio",
                        column: x => x.unegocioID,
                        principalTable: "unegocio",
                        principalColumn: "id",
                        principalSchema: "un",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "categoriaproyecto",
                columns: table => new
                {
                    id = table.Column<long>(type: "bigint", nullable: false),
                    categoriagastoID = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<long>(type: "bigint", nullable: false),
                    tipo = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_categoriaproyecto", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_categoriaproyecto_categoriagasto",
                        column: x => x.categoriagastoID,
                        principalTable: "categoriagasto",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_categoriaproyecto_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.Cascade);
                });
        }
    }
}
