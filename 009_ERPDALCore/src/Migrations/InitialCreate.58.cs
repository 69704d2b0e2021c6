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
            // Each numeric(15,4) column keeps 4 decimal places and 11 digits before the point, so
            // the largest value is 99,999,999,999.9999. The identity "1, 1" starts Id at 1 and
            // adds 1 per row.
            migrationBuilder.CreateTable(
                name: "Accounting",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AccountNumber = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    VoucherLetter = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    VoucherNumber = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    SubscriptionNumber = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    CorrelationId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: false),
                    DebitAmount = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    CreditAmount = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    DebitQuantity = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    CreditQuantity = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    ExternalId = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    ExternalLocation = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    EmployeeId = table.Column<int>(type: "int", nullable: true),
                    SyncVersion = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SyncAction = table.Column<int>(type: "int", nullable: true),
                    SyncClient = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SyncUser = table.Column<int>(type: "int", nullable: true),
                    SyncError = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    SyncServerDestController = table.Column<int>(type: "int", nullable: true),
                    SyncContent = table.Column<decimal>(type: "numeric(15,4)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Accounting", x => x.Id);
                });

            // The index is not unique, so one account number can appear on any number of postings.
            migrationBuilder.CreateIndex(
                name: "IX_Accounting_AccountNumber",
                table: "Accounting",
                column: "AccountNumber");

            // EmployeeId is nullable, so postings without an employee are indexed under null.
            migrationBuilder.CreateIndex(
                name: "IX_Accounting_EmployeeId",
                table: "Accounting",
                column: "EmployeeId");

            // Column order matters: this index serves lookups by VoucherLetter alone or by both
            // columns, but not by VoucherNumber alone.
            migrationBuilder.CreateIndex(
                name: "IX_Accounting_VoucherLetter_VoucherNumber",
                table: "Accounting",
                columns: new[] { "VoucherLetter", "VoucherNumber" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its three indexes and all postings, so Down needs no
            // separate DropIndex calls.
            migrationBuilder.DropTable(
                name: "Accounting");
        }
    }
}
