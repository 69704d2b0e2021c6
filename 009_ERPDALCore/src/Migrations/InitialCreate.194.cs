using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Every principal table named below under dbo must already exist when this runs. Otherwise
        /// creating the foreign keys fails and the table is not created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Non-nullable value columns such as aprobado, valorCDCotizacion, guid, numeroDoc and
            // user_id get no database default. Any insert must supply them. decimal(14,4) holds at
            // most 9999999999.9999, and decimal(10,2) at most 99999999.99. Larger values make the
            // insert fail instead of being truncated. Integer columns like vendedorID, gastoID or
            // rutaID have no constraint here, so the database does not check them against any
            // table.
            migrationBuilder.CreateTable(
                name: "itcontab_aux",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    grupoOrigen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    embarqueNro = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    pv_nroDocumento = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    aprobado = table.Column<bool>(type: "bit", maxLength: 1, nullable: false),
                    codigoCD = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    valorCDCotizacion = table.Column<decimal>(type: "decimal(14,4)", nullable: false),
                    concepto = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    serie = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    claveSistorigen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    prefijo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nroContableOrigen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    faultrece = table.Column<decimal>(type: "decimal(10,2)", nullable: false),
                    pesonetoemb = table.Column<decimal>(type: "decimal(10,2)", nullable: false),
                    operacionid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    eventocomercialID = table.Column<int>(type: "int", nullable: true),
                    origendocu = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    relacionaConglomeradoPadre = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    relacionaConglomeradoHijo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DiasFacturacion = table.Column<int>(type: "int", nullable: false),
                    repeat_id = table.Column<int>(type: "int", nullable: false),
                    consignacion = table.Column<bool>(type: "bit", maxLength: 1, nullable: false),
                    anulado = table.Column<bool>(type: "bit", maxLength: 1, nullable: false),
                    saldo = table.Column<decimal>(type: "decimal(14,4)", nullable: false),
                    vendedorID = table.Column<int>(type: "int", nullable: true),
                    documentID = table.Column<int>(type: "int", nullable: true),
                    terceroID = table.Column<int>(type: "int", nullable: true),
                    numeroDoc = table.Column<int>(type: "int", nullable: false),
                    fechaDoc = table.Column<DateTime>(type: "datetime2", nullable: true),
                    fechaConfirma = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ccostoID = table.Column<int>(type: "int", nullable: true),
                    fechafac = table.Column<DateTime>(type: "datetime2", nullable: true),
                    prefactura = table.Column<int>(type: "int", nullable: false),
                    llegada = table.Column<DateTime>(type: "datetime2", nullable: true),
                    vendedorfactID = table.Column<int>(type: "int", nullable: true),
                    vendedorConfID = table.Column<int>(type: "int", nullable: true),
                    bodegaID = table.Column<int>(type: "int", nullable: true),
                    articuloID = table.Column<int>(type: "int", nullable: true),
                    cuentaID = table.Column<int>(type: "int", nullable: true),
                    gastoID = table.Column<int>(type: "int", nullable: true),
                    empresa_PvID = table.Column<int>(type: "int", nullable: true),
                    paisEmbalaje = table.Column<int>(type: "int", nullable: true),
                    vendedorRutaID = table.Column<int>(type: "int", nullable: true),
                    areadatosID = table.Column<int>(type: "int", nullable: true),
                    depto_origen_id = table.Column<int>(type: "int", nullable: true),
                    depto_destino_id = table.Column<int>(type: "int", nullable: true),
                    docrelaID = table.Column<int>(type: "int", nullable: true),
                    transportetipoID = table.Column<int>(type: "int", nullable: true),
                    medioID = table.Column<int>(type: "int", nullable: true),
                    rutaID = table.Column<int>(type: "int", nullable: true),
                    bultoEmb = table.Column<int>(type: "int", nullable: true),
                    unidadbultoEmbID = table.Column<int>(type: "int", nullable: true),
                    unidadmanifiestoID = table.Column<int>(type: "int", nullable: true),
                    unidaddocuID = table.Column<int>(type: "int", nullable: true),
                    proveedorOlt = table.Column<int>(type: "int", nullable: true),
                    user_id = table.Column<int>(type: "int", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: true),
                    fechaVcto = table.Column<DateTime>(type: "datetime2", nullable: true),
                    auxiliar = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    documentoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    unidadID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    documentoRelaID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    referencia = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nroComp = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    factvtoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nro_dcto = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    estado = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IncoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    incoterms2010 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    url = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoBueno1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoBueno2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoFecha1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vistoFecha2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertoembID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertodestinoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertoembIDextra = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    puertodestinoIDextra = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vendedorConfID1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    paisopID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    facturavta = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nrocontrol = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    mcoID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    declaracabecera = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    tipocambioID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    vendedorID1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    gastoID1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    bultosUData3 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    nrocontrolgasOtm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    claveSistOrigenIm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    autoreten = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    autorizacion = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    claveSistOrigen = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key orders rows physically by id. With identity seed 1 and
                    // increment 1 (first row 1, then 2, 3, ...), new rows are appended at the end
                    // of the index.
                    table.PrimaryKey("PK_itcontab_aux", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes deleting a referenced areadatos row fail while any entry
                    // points at it. The entries must first be removed or have areadatosID set to
                    // null. A null value is never checked against the principal, so entries
                    // without a data area are allowed.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_areadatos",
                        column: x => x.areadatosID,
                        principalTable: "areadatos",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike areadatos, this key points at articulo.codigo, not at an id column.
                    // So articuloID must hold the article's codigo value. SQL Server only accepts
                    // the constraint if codigo is a primary or unique key of type int in
                    // dbo.articulo.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_articulo",
                        column: x => x.articuloID,
                        principalTable: "articulo",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // Like the article link, this points at bodega.codigo rather than an id, so
                    // bodegaID stores the warehouse codigo. That column must be a unique int key.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_bodega",
                        column: x => x.bodegaID,
                        principalTable: "bodega",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // ccostoID stores the cost centre's codigo, not an id. The constraint needs
                    // ccosto.codigo to be a unique int key.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_ccosto",
                        column: x => x.ccostoID,
                        principalTable: "ccosto",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // cuentaID stores the ledger account's codigo. The same key and type
                    // requirement applies as for the other codigo links.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_cuenta",
                        column: x => x.cuentaID,
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // documentID points at documento_aux, while docrelaID below points at
                    // documento. The two columns reference different tables, so their values are
                    // not interchangeable.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_document",
                        column: x => x.documentID,
                        principalTable: "documento_aux",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // docrelaID references documento.id. A document cannot be deleted while any
                    // entry still relates to it through this column.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_documentr",
                        column: x => x.docrelaID,
                        principalTable: "documento",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // empresaID references empresa.id. Deleting a company with entries fails.
                    // empresa_PvID has no constraint and is not checked.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // terceroID references tercero.id under the same Restrict rule. The business
                    // partner can be deleted only once no entry refers to it.
                    table.ForeignKey(
                        name: "FK_itcontab_aux_tercero",
                        column: x => x.terceroID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
