using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ChangeItem is a row version. The server sets it on every update, and EF Core uses it
            // to detect concurrent edits.
            migrationBuilder.CreateTable(
                name: "marca",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false, defaultValue: null),
                    descripcion = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false, defaultValue: null),
                    descripcionweb = table.Column<string>(type: "ntext", nullable: true),
                    ChangeItem = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, maxLength: 8, nullable: false, fixedLength: true),
                    descripcion2 = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    FhAlta = table.Column<DateTime>(type: "datetime", nullable: true),
                    FhModificacion = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    FhUltimaSynchro = table.Column<DateTime>(type: "datetime", nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    marcapadreID = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true)
                },
                constraints: table =>
                {
                    // Brand codes are unique and limited to 8 characters. Parent links match this
                    // key.
                    table.PrimaryKey("PK_marca", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // A company that still has brands cannot be deleted. The dbo.empresa table
                    // must already exist when this step runs.
                    table.ForeignKey(
                        name: "FK_marca_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Self-reference to this same table. The column is nullable, so a top-level
                    // brand has no parent. Restrict means a brand that is still a parent of other
                    // brands cannot be deleted until those child brands are removed or re-pointed.
                    table.ForeignKey(
                        name: "FK_marca_marcapadre",
                        column: x => x.marcapadreID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
