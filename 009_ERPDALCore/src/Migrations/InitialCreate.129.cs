using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // cantidad is decimal(12,3): up to nine digits before the point and three after, so
        // 999999999.999 is the largest value it can hold. observacion holds at most 50 non-Unicode
        // characters.
        migrationBuilder.CreateTable(
            name: "metaitem",
            columns: table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                articuloID = table.Column<int>(type: "int", nullable: false),
                grupoID = table.Column<int>(type: "int", nullable: false),
                marcaID = table.Column<int>(type: "int", nullable: false),
                metaID = table.Column<int>(type: "int", nullable: false),
                cantidad = table.Column<decimal>(type: "decimal(12,3)", nullable: false),
                empresaID = table.Column<int>(type: "int", nullable: false),
                vendedorID = table.Column<int>(type: "int", nullable: true),
                observacion = table.Column<string>(type: "varchar(50)", unicode: false, maxLength: 50, nullable: true)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_metaitem", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                // articulo, grupo and marca are referenced through their codigo column rather than
                // id, so codigo must stay the primary key or a unique column in those tables.
                table.ForeignKey(
                    name: "FK_metaitem_articulo",
                    column: x => x.articuloID,
                    principalSchema: "dbo",
                    principalTable: "articulo",
                    principalColumn: "codigo",
                    onDelete: ReferentialAction.Restrict);
                // Every key uses Restrict, so a referenced row can only be deleted once no lines
                // point to it.
                table.ForeignKey(
                    name: "FK_metaitem_empresa",
                    column: x => x.empresaID,
                    principalSchema: "dbo",
                    principalTable: "empresa",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_metaitem_grupo",
                    column: x => x.grupoID,
                    principalSchema: "dbo",
                    principalTable: "grupo",
                    principalColumn: "codigo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_metaitem_marca",
                    column: x => x.marcaID,
                    principalSchema: "dbo",
                    principalTable: "marca",
                    principalColumn: "codigo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_metaitem_metanombre",
                    column: x => x.metaID,
                    principalSchema: "dbo",
                    principalTable: "meta",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
                // vendedorID is nullable, so a line may have no salesperson. The key is checked
                // only when a value is set, and a tercero that lines refer to cannot be deleted.
                table.ForeignKey(
                    name: "FK_metaitem_tercero",
                    column: x => x.vendedorID,
                    principalSchema: "dbo",
                    principalTable: "tercero",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
            });
    }
}
