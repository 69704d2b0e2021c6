using System;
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
			// Cost columns use numeric(12,2), holding up to 9,999,999,999.99. Weight, conversion
			// unit and cost_promDLR use numeric(15,2), holding up to 9,999,999,999,999.99.
			migrationBuilder.CreateTable(
				name: "codbar",
				columns: table => new
				{
					id = table.Column<int>(type: "int", nullable: false)
						.Annotation("SqlServer:Identity", "1, 1"),
					codigo = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
					articuloID = table.Column<int>(type: "int", nullable: true),
					cod_presentacion = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
					peso = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
					unidad_convertir = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
					principal = table.Column<bool>(type: "bit", nullable: false),
					empresaID = table.Column<int>(type: "int", nullable: false),
					presentacionID = table.Column<int>(type: "int", nullable: false),
					creado_el = table.Column<DateTime>(type: "datetime", nullable: true),
					creado_por = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
					actualizado_por = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
					actualizado_el = table.Column<DateTime>(type: "datetime", nullable: true),
					cost_last = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
					cost_ave = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
					cost_promBD = table.Column<bool>(type: "bit", nullable: false),
					cost_promDLR = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
					margen = table.Column<int>(type: "int", nullable: false)
				},
				constraints: table =>
				{
					table.PrimaryKey("PK_codbar", x => x.id).Annotation("SqlServer:Clustered", true);
					// articuloID references articulo.codigo, not an id column. It is nullable, so
					// a barcode can exist without a product. Restrict blocks deleting a product
					// that is still referenced.
					table.ForeignKey(
						name: "FK_codbar_articulo",
						column: x => x.articuloID,
						principalSchema: "dbo",
						principalTable: "articulo",
						principalColumn: "codigo",
						onDelete: ReferentialAction.Restrict);
					// The company and packaging links are required. With Restrict, deleting a
					// company or packaging row fails while any barcode points to it.
					table.ForeignKey(
						name: "FK_codbar_empresa",
						column: x => x.empresaID,
						principalSchema: "dbo",
						principalTable: "empresa",
						principalColumn: "id",
						onDelete: ReferentialAction.Restrict);
					table.ForeignKey(
						name: "FK_codbar_presentacion",
						column: x => x.presentacionID,
						principalSchema: "dbo",
						principalTable: "presentacion",
						principalColumn: "id",
						onDelete: ReferentialAction.Restrict);
				});
		}
	}
}
