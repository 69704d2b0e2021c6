using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        
/// <summary>
/// Every foreign key here references dbo.itart.id, so that table and key must exist before these
/// tables are created.
/// </summary>
protected override void Up(MigrationBuilder migrationBuilder)
{
migrationBuilder.CreateTable(
                name: "itpedrelafactuprog",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    itfacturaID = table.Column<int>(type: "int", nullable: true),
                    itpedID = table.Column<int>(type: "int", nullable: true),
                    itprefacturaID = table.Column<int>(type: "int", nullable: true),
                    porcentajeprogramado = table.Column<decimal>(type: "numeric(5,4)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itpedrelafactuprog", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // All three references are nullable, so a row may link to any subset of them.
                    // Restrict means a referenced row cannot be deleted while this row points to
                    // it.
                    table.ForeignKey(
                        name: "FK_itpedrelafactuprog_itfactura",
                        column: x => x.itfacturaID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedrelafactuprog_itpedido",
                        column: x => x.itpedID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedrelafactuprog_itprefactura",
                        column: x => x.itprefacturaID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

migrationBuilder.CreateTable(
                name: "itordcomprarelaitpedido",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    itordcompraID = table.Column<int>(type: "int", nullable: false),
                    itpedID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_itordcomprarelaitpedido", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Only this link cascades. Deleting the row referenced by itordcompraID
                    // removes its link rows, while the Restrict on itpedID below blocks deleting
                    // the order-side row while any link still points to it.
                    table.ForeignKey(
                        name: "FK_itordcomprarelaitpedido_itordencompra",
                        column: x => x.itordcompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_itordcomprarelaitpedido_itpedido",
                        column: x => x.itpedID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

migrationBuilder.CreateTable(
                name: "itpedreladoccedi",
                columns: table => new
                {
                    itpedID = table.Column<int>(type: "int", nullable: false),
                    itordcompraID = table.Column<int>(type: "int", nullable: true),
                    itremicompraID = table.Column<int>(type: "int", nullable: true),
                    itcompraID = table.Column<int>(type: "int", nullable: true),
                    itdevolremidespID = table.Column<int>(type: "int", nullable: true),
                    itremidespID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The order id itself is the key, so each order has at most one row of related
                    // documents, and inserting a second row for the same order fails.
                    table.PrimaryKey("PK_itpedreladoccedi", x => x.itpedID)
                        .Annotation("SqlServer:Clustered", true);
                    // Each document column is optional and Restrict, so a referenced document
                    // cannot be deleted while this row points to it.
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itcompra",
                        column: x => x.itcompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itdevolremisiondespacho",
                        column: x => x.itdevolremidespID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itordencompra",
                        column: x => x.itordcompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // itpedID is both the key and a foreign key, so a row can only be created for
                    // an order row that already exists.
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itpedido",
                        column: x => x.itpedID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itremisioncompra",
                        column: x => x.itremicompraID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_itpedreladoccedi_itremisiondespacho",
                        column: x => x.itremidespID,
                        principalSchema: "dbo",
                        principalTable: "itart",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
}

    }
}
