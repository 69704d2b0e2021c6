using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations;

/// <inheritdoc />
public partial class InitialCreate : Migration
{
  /// <inheritdoc />
  protected override void Up(MigrationBuilder migrationBuilder)
  {
    // Only empresaID and promocionID are required. The eight target columns are all nullable, and
    // a NULL key is not checked against its parent. The schema itself does not require any target
    // to be set. The decimal(25,15) columns hold 10 digits before the point and 15 after, so the
    // largest value is 9999999999.999999999999999. puntajeIN/puntajeFN allow 2 decimals. The
    // datetime columns start at 1753 and round to about 3 ms. The varchar columns are non-Unicode.
    migrationBuilder.CreateTable(
              name: "artspromo",
              columns: table => new
              {
                id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                promocionID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                articulobasevarianteID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                articuloID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                listprecioID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                bodegaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                marcaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                lineaID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                grupoID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                proveedorID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                codigo = table.Column<int>(type: "int", nullable: false),
                titulo = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: true),
                descrip1 = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: true),
                descrip2 = table.Column<string>(type: "varchar(100)", unicode: false, maxLength: 100, nullable: true),
                descuento = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                regalo = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                den = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                num = table.Column<decimal>(type: "decimal(25,15)", nullable: false),
                fechaIN = table.Column<DateTime>(type: "datetime", nullable: false),
                fechaFN = table.Column<DateTime>(type: "datetime", nullable: false),
                nitVendedor = table.Column<string>(type: "varchar(35)", unicode: false, maxLength: 35, nullable: true),
                nitUsuario = table.Column<string>(type: "varchar(35)", unicode: false, maxLength: 35, nullable: true),
                nitCliente = table.Column<string>(type: "varchar(35)", unicode: false, maxLength: 35, nullable: true),
                puntajeIN = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                puntajeFN = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                activo = table.Column<bool>(type: "bit", nullable: false),
                addDate = table.Column<DateTime>(type: "datetime", nullable: false),
                updateDate = table.Column<DateTime>(type: "datetime", nullable: false)
              },
              constraints: table =>
              {
                // The table is physically ordered by the Guid id.
                table.PrimaryKey("PK_artspromo", x => x.id)
                      .Annotation("SqlServer:Clustered", true);
                // Six keys here (articulo, bodega, grupo, linea, listprecio, marca) point at the
                // parent's codigo column, not its id. SQL Server requires that column to be a
                // primary key or to have a unique constraint, and it must be uniqueidentifier to
                // match.
                table.ForeignKey(
                          name: "FK_artspromo_articulo",
                          column: x => x.articuloID,
                          principalSchema: "dbo",
                          principalTable: "articulo",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                // The variant key references the articulobase table by id.
                table.ForeignKey(
                          name: "FK_artspromo_articulobasevariante",
                          column: x => x.articulobasevarianteID,
                          principalSchema: "dbo",
                          principalTable: "articulobase",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_bodega",
                          column: x => x.bodegaID,
                          principalSchema: "dbo",
                          principalTable: "bodega",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                // Every row belongs to one empresa, and that empresa cannot be deleted while rows
                // here refer to it.
                table.ForeignKey(
                          name: "FK_artspromo_empresa",
                          column: x => x.empresaID,
                          principalSchema: "dbo",
                          principalTable: "empresa",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_grupo",
                          column: x => x.grupoID,
                          principalSchema: "dbo",
                          principalTable: "grupo",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_linea",
                          column: x => x.lineaID,
                          principalSchema: "dbo",
                          principalTable: "linea",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_listprecio",
                          column: x => x.listprecioID,
                          principalSchema: "dbo",
                          principalTable: "listprecio",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                          name: "FK_artspromo_marca",
                          column: x => x.marcaID,
                          principalSchema: "dbo",
                          principalTable: "marca",
                          principalColumn: "codigo",
                          onDelete: ReferentialAction.Restrict);
                // Restrict means a promocion row cannot be deleted until its artspromo rows are
                // removed first.
                table.ForeignKey(
                          name: "FK_artspromo_promocion",
                          column: x => x.promocionID,
                          principalSchema: "dbo",
                          principalTable: "promocion",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
                // The supplier target is stored in the tercero table under its id, so deleting
                // that tercero row is blocked while a promotion row references it.
                table.ForeignKey(
                          name: "FK_artspromo_terceroProveedor",
                          column: x => x.proveedorID,
                          principalSchema: "dbo",
                          principalTable: "tercero",
                          principalColumn: "id",
                          onDelete: ReferentialAction.Restrict);
              });
  }
}
