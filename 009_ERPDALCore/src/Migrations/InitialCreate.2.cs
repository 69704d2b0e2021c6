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
            // Only id, bn, date, print_count, number_sort, amount_to_pay and amount_to_pay_pln are
            // NOT NULL; every other column accepts null, so readers must treat a missing amount,
            // bank or currency as absent rather than zero. Inserts must supply all seven, apart
            // from id, which the identity assigns starting at 1 and stepping by 1.
            migrationBuilder.CreateTable(
                name: "AdvancePaymentFormat",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    bn = table.Column<DateTime>(type: "date", nullable: false),
                    pl = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    payment_for = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    bank = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: true),
                    amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_seriously = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    amount_seriously_comments = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    amount_commission = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    amount_guarantee = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    amount_account = table.Column<decimal>(type: "numeric(7,2)", nullable: true),
                    amount_account_comments = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    transaction_type = table.Column<string>(type: "nvarchar(14)", maxLength: 14, nullable: true),
                    p_zl = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    p_zl_comments = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    p_pl = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    p_payment_for = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_number_sort = table.Column<int>(type: "int", nullable: true),
                    p_bn = table.Column<DateTime>(type: "date", nullable: true),
                    p_date_due = table.Column<DateTime>(type: "date", nullable: true),
                    p_number = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    p_data_id = table.Column<int>(type: "int", nullable: true),
                    p_document_id = table.Column<long>(type: "bigint", nullable: true),
                    p_number_full = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    p_name = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    p_registration_number = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    p_bank = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    p_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_amount_residual = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_orginal_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_orginal_amount_residual = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_orginal_amount_currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_text = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_data_from = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_creation_user = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    p_tax_group = table.Column<int>(type: "int", nullable: true),
                    p_residual_amount_currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_direction = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_reserch_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    p_currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_document = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    total_amount = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    total_amount_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_document_orginal = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    currency = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    exchange = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    payment_direction = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    available = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_residual = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_residual_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_paid = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    amount_paid_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    date = table.Column<DateTime>(type: "date", nullable: false),
                    registration_number = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    print_count = table.Column<int>(type: "int", nullable: false),
                    pl_document = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    number_sort = table.Column<int>(type: "int", nullable: false),
                    amount_to_pay = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    amount_to_pay_pln = table.Column<decimal>(type: "numeric(15,4)", nullable: false),
                    pay_method = table.Column<int>(type: "int", nullable: true),
                    text = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true)
                },
                constraints: table =>
                {
                    // The key name is fixed here rather than left to EF Core's
                    // "PK_AdvancePaymentFormat" default, so the model's HasName for this key must
                    // match it exactly; a mismatch makes the next generated migration drop and
                    // recreate the primary key.
                    table.PrimaryKey("PK__AdvanceP__3213E83F0FFB44DF", x => x.id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table removes every stored advance payment row with it; nothing here
            // copies the data out first, so rolling back past this migration loses it.
            migrationBuilder.DropTable(
                name: "AdvancePaymentFormat");
        }
    }
}
