#nullable disable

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

            // The id column has no identity setting, so every insert must supply its own key;
            // duplicates fail on the primary key.
            migrationBuilder.CreateTable(
                name: "saldos",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    estado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    modo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    options = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    coddianbaseID = table.Column<int>(type: "int", nullable: true),
                    cuentaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    terceroID = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // The clustered key stores rows in id order.
                    table.PrimaryKey("PK_saldos", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // The column is nullable, so rows without a tax code skip this check; a
                    // non-null value must exist in coddian.
                    table.ForeignKey(
                        name: "FK_saldos_coddian",
                        column: x => x.coddianbaseID,
                        principalSchema: "dbo",
                        principalTable: "coddian",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The link is to cuenta.codigo rather than an id, so codigo must be unique in
                    // cuenta and values are capped at 20 characters.
                    table.ForeignKey(
                        name: "FK_saldos_cuenta",
                        column: x => x.cuentaID,
                        principalSchema: "dbo",
                        principalTable: "cuenta",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict means a company cannot be deleted while balances refer to it.
                    table.ForeignKey(
                        name: "FK_saldos_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // A null terceroID leaves a balance with no third party; otherwise deleting
                    // the referenced tercero is refused.
                    table.ForeignKey(
                        name: "FK_saldos_tercero",
                        column: x => x.terceroID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "supervision",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    supervidorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    trabajadorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    options = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_supervision", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict means a company cannot be deleted while supervision rows refer to
                    // it.
                    table.ForeignKey(
                        name: "FK_supervision_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Both people columns point at tercero with Restrict, so a third party cannot
                    // be deleted while it is either a supervisor or a worker in any row.
                    table.ForeignKey(
                        name: "FK_supervision_tercerosupervisor",
                        column: x => x.supervidorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_supervision_tercerotrabajador",
                        column: x => x.trabajadorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

 
        }
    }
}
