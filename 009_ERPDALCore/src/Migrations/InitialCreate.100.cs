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
            // dbo.articulo, dbo.grupoctas, dbo.arttag and dbo.empresa must already exist. This
            // migration creates only the two dependent tables, and each foreign key fails if its
            // principal table is absent.
            migrationBuilder.CreateTable(
                name: "artgrupoctasvigencia",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    monedaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false),
                    fechaVigenciaDesde = table.Column<DateTime>(type: "datetime", nullable: false),
                    fechaVigenciaHasta = table.Column<DateTime>(type: "datetime", nullable: false),
                    grupoctasID = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    fechaGrabacion = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_artgrupoctasvigencia", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting an articulo fail while any validity row still refers
                    // to it, so these rows must be removed first.
                    table.ForeignKey(
                        name: "FK_artgrupoctasvigencia_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // grupoctasID is nullable, so a row may have no account group, and SQL Server
                    // checks this key only for rows where it is set.
                    table.ForeignKey(
                        name: "FK_artgrupoctasvigencia_grupoctas",
                        column: x => x.grupoctasID,
                        principalSchema: "dbo",
                        principalTable: "grupoctas",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "articuloarttag",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    arttagID = table.Column<int>(type: "int", nullable: false),
                    articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    fechaGrabacion = table.Column<DateTime>(type: "datetime", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_articuloarttag", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // SQL Server requires a foreign key column to match the type and length of the
                    // column it references. articuloID must therefore stay nvarchar(35) in both
                    // tables to match codigo.
                    table.ForeignKey(
                        name: "FK_articuloarttag_articulo",
                        column: x => x.articuloID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_articuloarttag_arttag",
                        column: x => x.arttagID,
                        principalSchema: "dbo",
                        principalTable: "arttag",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict likewise blocks deleting a tag or company that still has links
                    // here.
                    table.ForeignKey(
                        name: "FK_articuloarttag_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
