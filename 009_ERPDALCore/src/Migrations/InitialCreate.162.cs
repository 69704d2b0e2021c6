using System.Diagnostics.CodeAnalysis;
using Microsoft.EntityFrameworkCore.Migrations;
using Z.EntityFramework.Extensions;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;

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
            // Only id is unique, so the same company, device and group can appear in several rows;
            // id counts up from 1 by 1.
            migrationBuilder.CreateTable(
                name: "pdatipodocgrupo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    pdaID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    tipodocgrupoID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_pdatipodocgrupo", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a company, device or document group fail while rows
                    // here still reference it, so remove the linking rows first.
                    table.ForeignKey(
                        name: "FK_pdatipodocgrupo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_pdatipodocgrupo_pda",
                        column: x => x.pdaID,
                        principalSchema: "dbo",
                        principalTable: "pda",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // tipodocgrupoID is nullable, so a row may have no group and skip this check;
                    // any non-null value must match an existing tipodocgrupo.codigo.
                    table.ForeignKey(
                        name: "FK_pdatipodocgrupo_tipodocgrupo",
                        column: x => x.tipodocgrupoID,
                        principalSchema: "dbo",
                        principalTable: "tipodocgrupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
