using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations;

/// <summary>
/// Binds this migration to ERPContext. EF Core applies migrations in order of the id's leading
/// timestamp, so later migrations for this context run after this one.
/// </summary>
[DbContext(typeof(ERPContext))]
[Migration("20220829202726_InitialCreate")]
public class InitialCreate : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // No key or other constraint is declared, so the table accepts duplicate rows. The rate
        // and the eight pricing and cost amounts are NOT NULL, so every insert must supply them;
        // all other columns may be null. Every decimal(18,2) column keeps two decimal places, so
        // SQL Server stores a rate of 83.4567 as 83.46.
        migrationBuilder.CreateTable(
            name: "ProductOrderRequest",
            columns: table => new
            {
                intOrderRequestNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intProductID = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chvCompanyName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intQty = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chvUnitName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                monPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chrPriceCurrCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chvProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                monLocalPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chrLocalPrceCurrCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chrRateparity = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decBasicprice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decDiscount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decDiscountAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decTaxPercent = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decTaxAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decNetPrice = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                decTotalAmount = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                chrOrderedMode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                decApprovedQty = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chvIndentorName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                chvstatus = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intOrderNo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                intOrderMasterNo = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                chrCancelReason = table.Column<string>(type: "nvarchar(max)", nullable: true)
            },
            constraints: table =>
            {
            });
    }
}
