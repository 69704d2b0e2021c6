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
            // SQL Server fills intIUDTransactionID as an identity that starts at 1 and steps by 1,
            // so inserts must leave it out unless IDENTITY_INSERT is on. numeric(12,2) keeps two
            // decimals and tops out at 9,999,999,999.99; numeric(15,2) allows 13 integer digits.
            // Columns typed date drop any time of day, and chrSAPManualRefNo holds one character.
            migrationBuilder.CreateTable(
                name: "ECommercMasterOrder",
                columns: table => new
                {
                    intIUDTransactionID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    IsNullable = table.Column<bool>(type: "bit", nullable: false),
                    RequiredJunctionTable = table.Column<bool>(type: "bit", nullable: false),
                    chrSAPManualRefNo = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    chrCurrency = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    mnyLocalCurrecyValue = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    intWHStatusID = table.Column<int>(type: "int", nullable: false),
                    chrOrderCurrency = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    intHasDiscount = table.Column<int>(type: "int", nullable: true),
                    intPromotionCode = table.Column<int>(type: "int", nullable: true),
                    dtmCancelDate = table.Column<DateTime>(type: "date", nullable: true),
                    dtmInvDate = table.Column<DateTime>(type: "date", nullable: true),
                    intGrandTotal = table.Column<int>(type: "int", nullable: false),
                    intInvoiceNo = table.Column<int>(type: "int", nullable: false),
                    monDiscountValue = table.Column<decimal>(type: "numeric(15,2)", nullable: false),
                    chrOrderStatus = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true)
                });
        }
    }
}
