using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "ciudad",
                columns: table => new
                {
                    codigo = table.Column<string>(nullable: false),
                    ciudadID = table.Column<string>(nullable: true),
                    dptoID = table.Column<string>(nullable: true),
                    empresaID = table.Column<int>(nullable: true)
                },
				constraints: table =>
				{
					// Rows are stored in codigo order.
					table.PrimaryKey("PK_ciudad", x => x.codigo)
						.Annotation("SqlServer:Clustered", true);
					// Self-reference: a null ciudadID means the row has no parent, and Restrict
					// blocks deleting a city while any row still points to it.
					table.ForeignKey(
						name: "FK_ciudad_corregim",
						column: x => x.ciudadID,
						principalTable: "ciudad",
						principalColumn: "codigo",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					// dbo.dpto and dbo.empresa must already exist when Up runs, or creating these
					// constraints fails.
					table.ForeignKey(
						name: "FK_ciudad_dpto",
						column: x => x.dptoID,
						principalTable: "dpto",
						principalColumn: "codigo",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_ciudad_empresa",
						column: x => x.empresaID,
						principalTable: "empresa",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
				});
        }
    }
}
