using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is non-nullable, so a cheque can only be saved once a bank,
            // beneficiary, holder and guarantor (all rows in tercero) and a company exist. One
            // tercero may fill several of these roles.
            migrationBuilder.CreateTable(
                name: "cheque",
                columns: table => new
                {
                    chequeID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    bancoID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    beneficiarioID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false),
                    avalistaID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    titularID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false)
                },
                constraints: table =>
                {
                    // Identity seed 1, step 1, so the first cheque gets chequeID 1. Rows are
                    // stored in chequeID order.
                    table.PrimaryKey("PK_cheque_1", x => x.chequeID)
                        .Annotation("SqlServer:Clustered", true);
                    // The four keys into tercero must stay Restrict. SQL Server rejects a table
                    // with several cascading paths to the same parent, so switching two of them to
                    // Cascade would make CreateTable fail.
                    table.ForeignKey(
                        name: "FK_cheque_banco",
                        column: x => x.bancoID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cheque_beneficiario",
                        column: x => x.beneficiarioID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // The referenced tables must already exist in dbo when this runs, or the
                    // foreign keys cannot be created.
                    table.ForeignKey(
                        name: "FK_cheque_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cheque_terceroaval",
                        column: x => x.avalistaID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_cheque_titular",
                        column: x => x.titularID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
            
            // Each row links one client and one salesperson (both tercero ids) to a brand within a
            // company.
            migrationBuilder.CreateTable(
                name: "clientemarcavend",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    clienteID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    vendedorID = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    marcaID = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: false),
                    empresaID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_clientemarcavend", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    table.ForeignKey(
                        name: "FK_clientemarcavend_empresa",
                        column: x => x.empresaID,
                        principalSchema: "dbo",
                        principalTable: "empresa",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // marcaID must keep the same type and length as marca.codigo, and clienteID
                    // and vendedorID must match tercero.id. SQL Server refuses a foreign key whose
                    // column type differs from the key it references.
                    table.ForeignKey(
                        name: "FK_clientemarcavend_marca",
                        column: x => x.marcaID,
                        principalSchema: "dbo",
                        principalTable: "marca",
                        principalColumn: "codigo",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_clientemarcavend_tercerocliente",
                        column: x => x.clienteID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                    // Restrict here means a tercero still assigned as a client or salesperson
                    // cannot be deleted.
                    table.ForeignKey(
                        name: "FK_clientemarcavend_tercerovendedor",
                        column: x => x.vendedorID,
                        principalSchema: "dbo",
                        principalTable: "tercero",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
