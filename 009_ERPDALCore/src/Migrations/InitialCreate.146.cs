using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The referenced tables (th.conceptonomina and dbo areacosto, cuenta and empresa) must
        /// already exist, or creating the foreign keys fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "conceptosporausentismo",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    conceptoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    conceptoausentismoID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_conceptosporausentismo", x => x.id).Annotation("SqlServer:Clustered", true);
                    // Both columns point at th.conceptonomina.codigo, so each row pairs one
                    // payroll concept with another. Restrict makes deleting either concept fail
                    // while a row still references it.
                    table.ForeignKey("FK_conceptosporausentismo_concepto", x => x.conceptoID, "conceptonomina", "codigo", "th", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_conceptosporausentismo_conceptoausentismo", x => x.conceptoausentismoID, "conceptonomina", "codigo", "th", onDelete: ReferentialAction.Restrict);
                });

            // Only the payroll concept is required. Null area, company or account columns are not
            // checked against their foreign keys.
            migrationBuilder.CreateTable(
                name: "ctasconceptonomi",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    conceptonominaID = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    areacostoID = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ctadebitoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    ctacreditoID = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    totalizado = table.Column<bool>(type: "bit", nullable: true),
                    renglon = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ctasconceptonomi", x => x.id).Annotation("SqlServer:Clustered", true);
                    table.ForeignKey("FK_ctasconceptonomi_areacosto", x => x.areacostoID, "areacosto", "codigo", "dbo", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_ctasconceptonomi_conceptonomina", x => x.conceptonominaID, "conceptonomina", "codigo", "th", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_ctasconceptonomi_cuentacr", x => x.ctacreditoID, "cuenta", "codigo", "dbo", onDelete: ReferentialAction.Restrict);
                    table.ForeignKey("FK_ctasconceptonomi_cuentadb", x => x.ctadebitoID, "cuenta", "codigo", "dbo", onDelete: ReferentialAction.Restrict);
                    // Company is matched on empresa.id, not on a codigo column like the other
                    // references.
                    table.ForeignKey("FK_ctasconceptonomi_empresa", x => x.empresaID, "empresa", "id", "dbo", onDelete: ReferentialAction.Restrict);
                });
        }

        /// <summary>
        /// Neither table references the other, so the drop order is free. The referenced tables are
        /// left in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable("conceptosporausentismo");
            migrationBuilder.DropTable("ctasconceptonomi");
        }
    }
}
