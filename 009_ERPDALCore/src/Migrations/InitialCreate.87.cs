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
            // No schema is given, so the table lands in the connection's default schema.
            migrationBuilder.CreateTable(
                name: "clasifidoc",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    diastimerecordatorioobligatorio = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    tiempoenviocorreoporvencer = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    enviarecordatorioobligatorio = table.Column<int>(type: "int", nullable: false),
                    horarioenviorecordatorio = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true),
                    repetirrecordatorioobligatorio = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    procenegocioID = table.Column<int>(type: "int", nullable: true),
                    definicion = table.Column<string>(type: "nvarchar(4000)", maxLength: 4000, nullable: true),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_clasifidoc", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // empresa is not created by this migration, so dbo.empresa must already exist.
                    // Restrict makes deleting a company fail while any classification still points
                    // to it.
                    table.ForeignKey(
                        name: "FK_clasifidoc_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The principal table is in the gd schema, not dbo. procenegocioID is
                    // nullable, so rows without a process escape this check. Deleting a process
                    // fails while rows still reference it.
                    table.ForeignKey(
                        name: "FK_clasifidoc_procenegocio",
                        column: x => x.procenegocioID,
                        principalSchema: "gd",
                        principalTable: "procenegocio",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes both foreign keys. Companies and processes are left
            // untouched.
            migrationBuilder.DropTable(
                name: "clasifidoc");
        }
    }
}
