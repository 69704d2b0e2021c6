using Microsoft.EntityFrameworkCore.Infrastructure;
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
            // No schema is given, so this table goes in the model's default schema. The crm and
            // dbo principal tables must already exist, or adding the foreign keys fails.
            migrationBuilder.CreateTable(
                name: "crmactivirel",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    actividadID = table.Column<int>(type: "int", nullable: true),
                    crmentidadID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    clienteID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_crmactivirel", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Deleting an activity deletes its link rows. Rows with a null actividadID are
                    // never cascaded.
                    table.ForeignKey(
                        name: "FK_crmactivirel_actividad",
                        column: x => x.actividadID,
                        principalSchema: "crm",
                        principalTable: "actividad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    // A null crmentidadID is not checked. A set value must match a crmentidad id,
                    // so this column must keep the principal key's nvarchar(20) type.
                    table.ForeignKey(
                        name: "FK_crmactivirel_crmentidad",
                        column: x => x.crmentidadID,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The company and client keys are required, so every link names both. Restrict
                    // makes their deletes fail while links exist.
                    table.ForeignKey(
                        name: "FK_crmactivirel_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_crmactivirel_tercero",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
