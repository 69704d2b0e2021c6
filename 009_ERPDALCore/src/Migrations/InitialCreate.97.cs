using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The new table takes the connection's default schema, but every foreign key below
            // names dbo, including the self-reference to articulo. The default schema must
            // therefore be dbo, and articulobase, arttipocaducidad, ccosto, cuenta, empresa,
            // grupo, grupoctas, linea, marca, tarete and tariva must already exist there.
            // Otherwise this step fails as a whole.
            migrationBuilder.CreateTable(
                name: "articulo",
                columns: table => new
                {
                    codigo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: false),
                    descripcionalterna = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    archivado = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    bloqueado = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    lineaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    categoriaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    grupoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    subgrupoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    codigobarras1 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    codigobarras2 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    serie = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    unidadmedidaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    eq = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((1))"),
                    tariprecio = table.Column<string>(type: "nchar(4)", fixedLength: true, maxLength: 4, nullable: true, defaultValueSql: "((1))"),
                    tariva = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((1))"),
                    riva = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((0))"),
                    tasaiva = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp1 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    alic = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    alic2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    imp5 = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((1))"),
                    unidadmedidaID2 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    unidadmedidaID3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    eq2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    eq3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    fecharegsistema = table.Column<DateTime>(type: "datetime", nullable: false, defaultValueSql: "(getdate())"),
                    id = table.Column<decimal>(type: "decimal(13,0)", nullable: false, defaultValueSql: "((0))"),
                    ts = table.Column<byte[]>(type: "rowversion", nullable: false)
                        .Annotation("SqlServer:IsRowVersion", true),
                    cantempaque = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    metodo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((1))"),
                    productoR = table.Column<decimal>(type: "decimal(18,8)", nullable: true),
                    productoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    marcaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    oitdescitemo = table.Column<decimal>(type: "decimal(18,8)", nullable: true, defaultValueSql: "((0))"),
                    precisiondecimal = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((4))"),
                    precisiondecimalcantidad = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((4))"),
                    imp6 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precisiondecimalprecio = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((2))"),
                    tipocaducidadID = table.Column<decimal>(type: "decimal(18,8)", nullable: true),
                    tareterentaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    requierealquiler = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    categoriaclaseID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    grupoctasID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    oitdescitemoo = table.Column<decimal>(type: "decimal(18,8)", nullable: true, defaultValueSql: "((0))"),
                    imp5o = table.Column<decimal>(type: "decimal(16,8)", nullable: false, defaultValueSql: "((1))"),
                    hispanosiefactura = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((1))"),
                    maximo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    minimo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    puntoreorden = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    leadtime = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    inventario = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((1))"),
                    PuntoVentaOpciones = table.Column<char>(type: "nchar(20)", fixedLength: true, maxLength: 20, nullable: true),
                    DescuentoPuntoVentaMaximo = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    DescuentoPuntoVentaEscritura = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    IoDepartamentoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    IoCategoriaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    PuntoVentaCantidades = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    preparableSICPOS = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    EstatusId = table.Column<int>(type: "int", nullable: false, defaultValueSql: "((0))"),
                    srcnvo = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    pulgadas = table.Column<decimal>(type: "decimal(18,8)", nullable: true, defaultValueSql: "((0))"),
                    imliegueneral = table.Column<short>(type: "smallint", nullable: false, defaultValueSql: "((0))"),
                    articulobaseID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    comision = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comision2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    ctahabientes = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctapasivos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaingresos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaingresos2 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaeventualidades = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctareintegros = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctadescuentos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctapendientes = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaanotaciones = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctacostos = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctapor = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvInvent = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvDefectuoso = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvInventExento = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvDefectuosoExento = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctainvExenta = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaorden = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaajuste = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaentrada = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctasalida = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcada = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcCantidad = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcPrecio = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcDif = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcGasto = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctaarcComision = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctarenta = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ctarentaxcobrar = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ccostoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    costoactual = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    origendemanda = table.Column<char>(type: "nchar(2)", fixedLength: true, maxLength: 2, nullable: true),
                    TrabajaPorCorte = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "((0))"),
                    existencia = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    existenciapeps = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    existencia2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    promediopond = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    promediopondproveebase = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    ultcosprom = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio1 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio11 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi1 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio12 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi2 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio13 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi3 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio4 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio14 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi4 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio5 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio15 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi5 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio6 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio16 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi6 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio7 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio17 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi7 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio8 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio18 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi8 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio9 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio19 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi9 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio10 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    precio20 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    comi10 = table.Column<decimal>(type: "decimal(18,8)", nullable: false, defaultValueSql: "((0))"),
                    ArchivosAdjuntos = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    ctainvenID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    empresaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    tarivaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // codigo is the clustered key, so rows are stored in codigo order and each
                    // code must be unique and non-null. Codes inserted out of order split pages.
                    // Every column that references an item, such as productoID, must match
                    // nvarchar(20).
                    table.PrimaryKey("PK_articulo", x => x.codigo)
                        .Annotation("SqlServer:Clustered", true);
                    // articulobaseID refers to articulobase.id rather than a codigo column. The
                    // referenced id must be nvarchar(20) for this constraint to be created. A null
                    // leaves the item without a base.
                    table.ForeignKey(
                        name: "FK_articulo_articulobase",
                        column: x => x.articulobaseID,
                        principalSchema: "dbo",
                        principalTable: "articulobase",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // tipocaducidadID is declared decimal(18,8). SQL Server accepts this
                    // constraint only if arttipocaducidad.id has exactly that type. A null here
                    // skips the check.
                    table.ForeignKey(
                        name: "FK_articulo_arttipocaducidad",
                        column: x => x.tipocaducidadID,
                        principalSchema: "dbo",
                        principalTable: "arttipocaducidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // ccostoID is optional. When it is set, it must match a ccosto.codigo, and
                    // that cost centre cannot be deleted while it is referenced here.
                    table.ForeignKey(
                        name: "FK_articulo_ccosto",
                        column: x => x.ccostoID,
                        principalSchema: "dbo",
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Of all the cta* account columns, only ctainvenID is checked against
                    // cuenta.codigo. The others accept any text up to 20 characters. A cuenta row
                    // cannot be deleted while an item uses it in ctainvenID.
                    table.ForeignKey(
                        name: "FK_articulo_cuenta",
                        column: x => x.ctainvenID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID links to empresa.id, and a null is allowed. An empresa row cannot
                    // be deleted while any item still refers to it.
                    table.ForeignKey(
                        name: "FK_articulo_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Of the grouping columns, only grupoID is constrained. categoriaID,
                    // subgrupoID and categoriaclaseID take any value. A grupo row in use by an
                    // item cannot be deleted.
                    table.ForeignKey(
                        name: "FK_articulo_grupo",
                        column: x => x.grupoID,
                        principalSchema: "dbo",
                        principalTable: "grupo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // grupoctasID links to grupoctas.id, and a null is allowed. With Restrict, the
                    // grupoctas row must first be detached from every item before it can be
                    // deleted.
                    table.ForeignKey(
                        name: "FK_articulo_grupoctas",
                        column: x => x.grupoctasID,
                        principalSchema: "dbo",
                        principalTable: "grupoctas",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // lineaID is the only required link, so every item needs an existing linea row
                    // when it is written. A linea row cannot be deleted while any item still uses
                    // it.
                    table.ForeignKey(
                        name: "FK_articulo_linea",
                        column: x => x.lineaID,
                        principalSchema: "dbo",
                        principalTable: "linea",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // marcaID is optional. When it is set, it must match marca.codigo, and a brand
                    // in use by any item cannot be deleted.
                    table.ForeignKey(
                        name: "FK_articulo_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // The item table references itself: productoID must name an existing
                    // articulo.codigo or be null. Because the action is Restrict, an item cannot
                    // be deleted while another item points at it through productoID. Load a parent
                    // before its children, or insert children with a null productoID and fill it
                    // in afterwards.
                    table.ForeignKey(
                        name: "FK_articulo_producto",
                        column: x => x.productoID,
                        principalSchema: "dbo",
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // tareterentaID is checked against the codigo of the dbo.tarete table.
                    // Deleting that tarete row is refused while an item points at it.
                    table.ForeignKey(
                        name: "FK_articulo_tareterenta",
                        column: x => x.tareterentaID,
                        principalSchema: "dbo",
                        principalTable: "tarete",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // This constraint checks only the text code in tarivaID against tariva.codigo.
                    // The numeric tariva and tasaiva columns are not linked to any table.
                    table.ForeignKey(
                        name: "FK_articulo_tariva",
                        column: x => x.tarivaID,
                        principalSchema: "dbo",
                        principalTable: "tariva",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
