using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
	public partial class InitialCreate : Migration
	{
		
		/// <inheritdoc />
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			
			// All seven link columns are nullable, so a row may reference any subset of them; only
			// id is required.
			migrationBuilder.CreateTable(
				name: "flujodoc",
				columns: table => new
				{
					id = table.Column<byte[]>(type: "varbinary(max)", nullable: false, comment: "ID en INT"),
					causalestadoID = table.Column<long>(type: "bigint", nullable: true),
					documentID = table.Column<long>(type: "bigint", nullable: true),
					empresaID = table.Column<long>(type: "bigint", nullable: true),
					estadofludocID = table.Column<long>(type: "bigint", nullable: true),
					itartID = table.Column<long>(type: "bigint", nullable: true),
					planientregaID = table.Column<long>(type: "bigint", nullable: true),
					planientregadtID = table.Column<long>(type: "bigint", nullable: true)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_flujodoc", x => x.id);
					// Every link except the document one uses Restrict: deleting a referenced
					// cause, company, state, item or delivery plan row is refused while a flujodoc
					// row points to it. Null links never block a delete.
					table.ForeignKey(
						name: "FK_flujodoc_devolcausal",
						column: x => x.causalestadoID,
						principalTable: "devolcausal",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					// Deleting a documento row also deletes the flujodoc rows that reference it.
					table.ForeignKey(
						name: "FK_flujodoc_document",
						column: x => x.documentID,
						principalTable: "documento",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Cascade);
					table.ForeignKey(
						name: "FK_flujodoc_empresa",
						column: x => x.empresaID,
						principalTable: "empresa",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_estadofludoc",
						column: x => x.estadofludocID,
						principalTable: "estadofludoc",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_itart",
						column: x => x.itartID,
						principalTable: "itart",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_planientrega",
						column: x => x.planientregaID,
						principalTable: "planientrega",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_flujodoc_planientregadt",
						column: x => x.planientregadtID,
						principalTable: "planientregadt",
						principalColumn: "id",
						principalSchema: "dbo",
						onDelete: ReferentialAction.Restrict);
				});

			migrationBuilder.CreateTable(
				name: "itnomiresolformula",
				columns: table => new
				{
					itnomiPlanillaID = table.Column<long>(type: "bigint", nullable: false),
					id = table.Column<byte[]>(type: "varbinary(max)", nullable: false)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_itnomiresolformula", x => x.id)
						.Annotation("SqlServer:Clustered", true);
					// The key column itself is the foreign key, so each row shares its id with
					// exactly one th.itnomi row. That row must exist first and cannot be deleted
					// while this one remains.
					table.ForeignKey(
						name: "FK_itnomiresolformula_itnomi",
						column: x => x.id,
						principalTable: "itnomi",
						principalColumn: "id",
						principalSchema: "th",
						onDelete: ReferentialAction.Restrict);
				});
		}

	
	}
}
