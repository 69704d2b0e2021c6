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
            // The four link columns allow null, so an entry can exist without an area, contract,
            // document or company, and the foreign keys check only non-null values.
            migrationBuilder.CreateTable("itprestacionsocial", columns: table => new {
                id = table.Column<int>(nullable: false),
                areadatosID = table.Column<int>(nullable: true),
                contratoID = table.Column<int>(nullable: true),
                documentID = table.Column<int>(nullable: true),
                empresaID = table.Column<int>(nullable: true)
            }, constraints: table => {
                table.PrimaryKey("PK_itprestacionsocial", x => x.id);
                // Restrict makes the database refuse to delete a referenced row while any entry
                // still points to it.
                table.ForeignKey(name: "FK_itprestacionsocial_areadatos", column: x => x.areadatosID, principalSchema: "dbo", principalTable: "areadatos", principalColumn: "id", onDelete: ReferentialAction.Restrict);
                // The contract table sits in the th schema, not dbo.
                table.ForeignKey(name: "FK_itprestacionsocial_contrato", column: x => x.contratoID, principalSchema: "th", principalTable: "contrato", principalColumn: "id", onDelete: ReferentialAction.Restrict);
                table.ForeignKey(name: "FK_itprestacionsocial_document", column: x => x.documentID, principalSchema: "dbo", principalTable: "documento", principalColumn: "id", onDelete: ReferentialAction.Restrict);
                table.ForeignKey(name: "FK_itprestacionsocial_empresa", column: x => x.empresaID, principalSchema: "dbo", principalTable: "empresa", principalColumn: "id", onDelete: ReferentialAction.Restrict);
            });
        }
    }
}
