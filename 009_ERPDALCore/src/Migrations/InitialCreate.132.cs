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
            // Nothing here makes company, salesperson and date unique together, so repeated
            // inserts for one day are not rejected. The base_* columns have no default and store
            // NULL when omitted, while the order, delivery note, invoice and other counters fall
            // back to 0. decimal(16,4) holds up to 999,999,999,999.9999, and decimal(10,2) up to
            // 99,999,999.99.
            migrationBuilder.CreateTable(
                name: "resucomi",
                columns: table => new
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "NEWSEQUENTIALID()", comment: "Identificador único"),
                    empresaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false, comment: "Referencia empresa"),
                    tervendID = table.Column<Guid>(type: "uniqueidentifier", nullable: false, comment: "Referencia tercero"),
                    fecha = table.Column<DateOnly>(type: "date", nullable: false, comment: "Fecha resumen"),
                    base_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: true, comment: "Saldo clientes"),
                    base_vencida = table.Column<decimal>(type: "decimal(17,4)", nullable: true, comment: "Cuentas vencidas"),
                    base_prom_pago = table.Column<decimal>(type: "decimal(10,2)", nullable: true, comment: "Promedio vida de pago"),
                    pedido_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Pedidos (valor saldo)"),
                    pedido_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Pedidos (cantidad)"),
                    remision_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Remisiones (valor saldo)"),
                    remision_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Remisiones (cantidad)"),
                    factura_saldo = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Facturas (valor saldo)"),
                    factura_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Facturas (cantidad)"),
                    libroventa_valor = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Libro de venta (valor)"),
                    libroventa_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Libro de venta (cantidad)"),
                    libroventabase_valor = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Libro de venta (valor - sin impuestos)"),
                    libroventabase_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Libro de venta (cantidad - sin impuestos)"),
                    agenda_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Agendamiento (Cantidad)"),
                    agenda_valor_hasta_hoy = table.Column<decimal>(type: "decimal(16,4)", nullable: false, defaultValue: 0m, comment: "Agenda (Hasta Hoy)"),
                    estcta_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Estado de cuenta (cantidad)"),
                    cart_cantidad = table.Column<int>(type: "int", nullable: false, defaultValue: 0, comment: "Cartera (cantidad)")
                },
                constraints: table =>
                {
                    // The default NEWSEQUENTIALID() fills id only when an insert leaves it out.
                    // Its ascending values let new rows append at the end of this clustered index
                    // instead of landing at random pages.
                    table.PrimaryKey("PK_resucomi", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict blocks deleting a company while any summary row still points to it,
                    // so those rows must be removed first.
                    table.ForeignKey(
                        name: "FK_resulcomi_empresa",
                        column: x => x.empresaID,
                        principalTable: "empresa",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                    // tervendID must match an existing tercero id, and that tercero cannot be
                    // deleted while summary rows reference it.
                    table.ForeignKey(
                        name: "FK_resulcomi_tercerovend",
                        column: x => x.tervendID,
                        principalTable: "tercero",
                        principalColumn: "id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
