using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// The referenced tables in dbo must already exist when this runs, because each foreign key
        /// is created together with its table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
           // Every column is non-nullable and each reference has a foreign key, so a row can only
           // be inserted once the article, warehouse, company, group, line, brand, supplier and
           // rule all exist; no dimension can be left empty.
           migrationBuilder.CreateTable(
            name: "reglaart",
            columns: table => new
            {
                id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                empresaID = table.Column<int>(type: "int", nullable: false),
                articuloID = table.Column<int>(type: "int", nullable: false),
                grupoID = table.Column<int>(type: "int", nullable: false),
                bodegaID = table.Column<int>(type: "int", nullable: false),
                lineaID = table.Column<int>(type: "int", nullable: false),
                marcaID = table.Column<int>(type: "int", nullable: false),
                proveedorID = table.Column<int>(type: "int", nullable: false),
                reglaID = table.Column<int>(type: "int", nullable: false)
            },
            constraints: table =>
            {
                // Identity "1, 1" seeds at 1 and steps by 1, so ids run 1, 2, 3 and so on.
                table.PrimaryKey("PK_reglaart", x => x.id)
                    .Annotation("SqlServer:Clustered", true);
                // Restrict makes deleting a referenced row fail rather than cascade, so dependent
                // reglaart rows must be removed first. The same holds for every key below.
                table.ForeignKey(
                    name: "FK_reglaart_articulo",
                    column: x => x.articuloID,
                    principalTable: "articulo",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_bodega",
                    column: x => x.bodegaID,
                    principalTable: "bodega",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_grupo",
                    column: x => x.grupoID,
                    principalTable: "grupo",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_linea",
                    column: x => x.lineaID,
                    principalTable: "linea",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_marca",
                    column: x => x.marcaID,
                    principalTable: "marca",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_reglaart_promocion",
                    column: x => x.reglaID,
                    principalTable: "regla",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
                // proveedorID references tercero.id, so any tercero row satisfies this key.
                table.ForeignKey(
                    name: "FK_reglaart_terceroProveedor",
                    column: x => x.proveedorID,
                    principalTable: "tercero",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onDelete: ReferentialAction.Restrict);
            });

            // tipo is smallint, so stored values must lie between -32768 and 32767.
            migrationBuilder.CreateTable(
                name: "licmoduloempresa",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    recursoempresaID = table.Column<int>(type: "int", nullable: false),
                    tipo = table.Column<short>(type: "smallint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_licmoduloempresa", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // A licrecursoempresa row cannot be deleted while module licences still
                    // reference it.
                    table.ForeignKey(
                        name: "FK_licmoduloempresa_licrecursoempresa",
                        column: x => x.recursoempresaID,
                        principalTable: "licrecursoempresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
