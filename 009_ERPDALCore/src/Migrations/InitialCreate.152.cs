using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
	public partial class InitialCreate : Migration
	{
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Identity "1, 1" numbers rows from 1 in steps of 1, and numeroMarca is the only
			// nullable column.
			migrationBuilder.CreateTable(
					name: "licrecurso",
					columns: table => new
					{
						id = table.Column<int>(type: "int", nullable: false)
							.Annotation("SqlServer:Identity", "1, 1"),
						cuentausuarioID = table.Column<int>(type: "int", nullable: false),
						articuloID = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
						letra = table.Column<byte>(type: "tinyint", nullable: false),
						numeroMarca = table.Column<string>(type: "nvarchar(max)", nullable: true)
					},
					constraints: table =>
			{
				table.PrimaryKey("PK_licrecurso", x => x.id)
							.Annotation("SqlServer:Clustered", true);
				// Restrict blocks deleting an articulo or liccuentausuario row while any
				// licrecurso row still points to it, so dependent rows must be removed first.
				table.ForeignKey(
									name: "FK_licrecurso_articulo",
									column: x => x.articuloID,
									principalSchema: "dbo",
									principalTable: "articulo",
									principalColumn: "codigo",
									onDelete: ReferentialAction.Restrict);
				table.ForeignKey(
									name: "FK_licrecurso_liccuentausuario",
									column: x => x.cuentausuarioID,
									principalSchema: "dbo",
									principalTable: "liccuentausuario",
									principalColumn: "id",
									onDelete: ReferentialAction.Restrict);
			});
		}
	}

}
