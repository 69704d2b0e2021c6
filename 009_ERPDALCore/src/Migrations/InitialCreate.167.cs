using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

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
            // Columns with defaultValueSql get 0 when an insert omits them. The int columns such
            // as cantdcto1, cantmin and proteccion1 have no default, so every insert must supply
            // them. decimal(18,4) keeps four decimals, so 12.34567 is stored as 12.3457. The
            // decimal(18,2) columns keep two, so 12.345 becomes 12.35. datetime values are rounded
            // to steps of about 3 ms.
            migrationBuilder.CreateTable(
               name: "regla",
               columns: table => new
               {       
                   id = table.Column<int>(type: "int", nullable: false)
                       .Annotation("SqlServer:Identity", "1, 1"),
                   codigo = table.Column<string>(type: "varchar(10)", maxLength: 10, nullable: false),
                   nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                   monto2 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                   porcentaje = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   monto = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   fechad = table.Column<DateTime>(type: "datetime", nullable: true),
                   fechah = table.Column<DateTime>(type: "datetime", nullable: true),
                   cantdcto1 = table.Column<int>(type: "int", nullable: false),
                   cantdcto2 = table.Column<int>(type: "int", nullable: false),
                   dcto3 = table.Column<decimal>(type: "decimal(18,2)", nullable: false, defaultValueSql: "((0))"),
                   aumento = table.Column<decimal>(type: "decimal(18,2)", nullable: false, defaultValueSql: "((0))"),
                   cantmin = table.Column<int>(type: "int", nullable: false),
                   cantmax = table.Column<int>(type: "int", nullable: false),
                   montodesc2 = table.Column<decimal>(type: "decimal(18,2)", nullable: false, defaultValueSql: "((0))"),
                   proteccion1 = table.Column<int>(type: "int", nullable: false),
                   proteccion2 = table.Column<int>(type: "int", nullable: false),
                   porcentajefactura = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   montofactura = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porcen = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspref = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspcli1 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspcli2 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspcli3 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                   porspres1 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspres2 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspres3 = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolCli = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolRes = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolD = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolH = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                porspvolP = table.Column<decimal>(type: "decimal(18,4)", nullable: false, defaultValueSql: "((0))"),
                                cantmincombo = table.Column<int>(type: "int", nullable: false),
                                id_ext = table.Column<int>(type: "int", nullable: false),
                                versionControl = table.Column<long>(type: "bigint", nullable: false),
                                estado = table.Column<int>(type: "int", nullable: false),
                                creadoPor = table.Column<int>(type: "int", nullable: false),
                                modificadoPor = table.Column<int>(type: "int", nullable: false),
                                creado = table.Column<DateTime>(type: "datetime", nullable: false),
                                modificado = table.Column<DateTime>(type: "datetime", nullable: false),
                                bodegaID = table.Column<int>(type: "int", nullable: true),
                                empresaID = table.Column<int>(type: "int", nullable: true),
                                gruporeglaID = table.Column<int>(type: "int", nullable: true),
                                grupoterID = table.Column<int>(type: "int", nullable: true),
                                grupovendID = table.Column<int>(type: "int", nullable: true),
                                tipodocID = table.Column<int>(type: "int", nullable: true),
                                tipodocgrupoID = table.Column<int>(type: "int", nullable: true),
                                clienteID = table.Column<int>(type: "int", nullable: true),
                                proveedorID = table.Column<int>(type: "int", nullable: true),
                                vendedorID = table.Column<int>(type: "int", nullable: true),
                                zonaID = table.Column<int>(type: "int", nullable: true),
                                fpagoID = table.Column<int>(type: "int", nullable: true)
               },
               constraints: table =>
               {
                   // A clustered key stores rows in id order. The identity seed and step of 1 give
                   // the first rule id 1, then 2, 3 and so on.
                   table.PrimaryKey("PK_regla", x => x.id)
                      .Annotation("SqlServer:Clustered", true);
                   // This key and the other rule keys below use Restrict, so deleting a referenced
                   // row fails while any rule still points at it. A null key column is not
                   // checked, so a rule may be tied to none of these tables. The principal tables
                   // live in dbo and must already exist when this migration runs, or creating the
                   // constraint fails.
                   table.ForeignKey(
                            name: "FK_regla_bodega",
                            column: x => x.bodegaID,
                            principalTable: "bodega",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        // The customer, supplier and seller keys all reference tercero.id, so one
                        // tercero row can fill any of the three roles on the same or different
                        // rules.
                        table.ForeignKey(
                            name: "FK_regla_cliente",
                            column: x => x.clienteID,
                            principalTable: "tercero",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_empresa",
                            column: x => x.empresaID,
                            principalTable: "empresa",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_fpago",
                            column: x => x.fpagoID,
                            principalTable: "fpago",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_gruporegla",
                            column: x => x.gruporeglaID,
                            principalTable: "gruporegla",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_grupoter",
                            column: x => x.grupoterID,
                            principalTable: "grupoter",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_grupovendedor",
                            column: x => x.grupovendID,
                            principalTable: "grupoter",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_proveedor",
                            column: x => x.proveedorID,
                            principalTable: "tercero",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_tipodoc",
                            column: x => x.tipodocID,
                            principalTable: "tipodoc",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_tipodocgrupo",
                            column: x => x.tipodocgrupoID,
                            principalTable: "tipodocgrupo",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_vendedor",
                            column: x => x.vendedorID,
                            principalTable: "tercero",
                            principalColumn: "id",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                        table.ForeignKey(
                            name: "FK_regla_zona",
                            column: x => x.zonaID,
                            principalTable: "zona",
                            principalColumn: "codigo",
                            principalSchema: "dbo",
                            onDelete: ReferentialAction.Restrict);
                    });

                // The call runs once for each listed name, after the table has been created;
                // adding a name to the array applies the same call to that table.
                foreach (var tableName in new[] { "regla" })
                {
                    migrationBuilder.EnableVersionControl(tableName);
                }

                // id here is not an identity column, so each insert must supply it. min and max
                // are text up to varchar(max), and neither accepts null.
                migrationBuilder.CreateTable(
                  name: "reglacondicion",
                  columns: table => new
                  {
                      id = table.Column<int>(type: "int", nullable: false),
                      categoria = table.Column<int>(type: "int", nullable: false),
                      tipo = table.Column<int>(type: "int", nullable: false),
                      hijoIndex = table.Column<int>(type: "int", nullable: true),
                      min = table.Column<string>(type: "varchar(max)", nullable: false),
                      max = table.Column<string>(type: "varchar(max)", nullable: false),
                      reglaID = table.Column<int>(type: "int", nullable: false)
                  },
                  constraints: table =>
                  {
                      // Cascade means deleting a rule also deletes all of its conditions. reglaID
                      // is not nullable, so every condition must belong to an existing rule.
                      table.ForeignKey(
                            name: "FK_regla_rangoMonto",
                            column: x => x.reglaID,
                            principalTable: "regla",
                            principalColumn: "id",
                            onDelete: ReferentialAction.Cascade);
                  });

                // This call follows the same pattern as for regla and runs only after
                // reglacondicion has been created.
                foreach (var tableName in new[] { "reglacondicion" })
                {
                    migrationBuilder.EnableVersionControl(tableName);
                }
            }

            /// <inheritdoc />
            protected override void Down(MigrationBuilder migrationBuilder)
            {
                // The conditions table is dropped first because its foreign key points at regla;
                // dropping regla while that constraint still exists would fail.
                migrationBuilder.DropTable(
                  name: "reglacondicion");
                // regla is dropped only after the table that references it is gone.
                migrationBuilder.DropTable(
                    name: "regla");
            }
        }
    }
