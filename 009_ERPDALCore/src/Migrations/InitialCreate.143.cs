#pragma warning disable 1591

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
            // The tables bodega, empresa and grupoinvenfis in dbo must already exist, because they
            // are not created here and the foreign keys below would fail. Every column is
            // required, and estado defaults to true in the database, so an insert that leaves it
            // out gives an active row.
            migrationBuilder.CreateTable(
                name: "invenfis",
                columns: table => new
                {
                    id = table.Column<string>(type: "nvarchar(4)", nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(50)", nullable: false),
                    acronimo = table.Column<string>(type: "nvarchar(20)", nullable: false),
                    estado = table.Column<bool>(type: "bit", nullable: false, defaultValue: true),
                    empresaID = table.Column<string>(type: "nvarchar(6)", nullable: false),
                    bodegaID = table.Column<int>(type: "int", nullable: false),
                    grupoinvenfisID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_invenfis", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a bodega while any count still points at it. The
                    // same holds for the other two keys.
                    table.ForeignKey(
                        name: "FK_invenfis_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_invenfis_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_invenfis_grupoinvenfis",
                        column: x => x.grupoinvenfisID,
                        principalSchema: "dbo",
                        principalTable: "grupoinvenfis",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });

            // Unlike invenfis, estado has no database default here, so every insert must supply
            // it.
            migrationBuilder.CreateTable(
                name: "pda",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    estado = table.Column<bool>(type: "bit", nullable: false),
                    empresaID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    bodegaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pda", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_pda_bodega",
                        column: x => x.bodegaID,
                        principalSchema: "dbo",
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID is nullable, and SQL Server checks this key only when a value is
                    // present. A device with no company passes.
                    table.ForeignKey(
                        name: "FK_pda_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // vendedorID is optional in the same way, and when set it must match a tercero
                    // id.
                    table.ForeignKey(
                        name: "FK_pda_tercerovendedor",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
