#region

using Microsoft.EntityFrameworkCore.Migrations;

#endregion

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table gets no primary key and no constraints, so nothing stops duplicate rows.
            // CalculatedTotalMP is the only required column, so every insert must supply it; every
            // other column accepts null. Each decimal(18,2) column stores two decimal places and
            // at most 16 digits before the point, so amounts such as 9999999999999999.99 fit but
            // anything larger fails on insert.
            migrationBuilder.CreateTable(
                "CommissionReports",
                table => new
                {
                    Address = table.Column<string>("nvarchar(max)", nullable: true),
                    Code = table.Column<string>("nvarchar(max)", nullable: true),
                    Comment = table.Column<string>("nvarchar(max)", nullable: true),
                    DeletedByWe = table.Column<string>("nvarchar(max)", nullable: true),
                    ModifiedByWe = table.Column<string>("nvarchar(max)", nullable: true),
                    Name = table.Column<string>("nvarchar(max)", nullable: true),
                    Phone = table.Column<string>("nvarchar(max)", nullable: true),
                    CurrentRealizedTotalMP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    CalculatedTotalMP = table.Column<decimal>("decimal(18,2)", nullable: false),
                    Amount = table.Column<decimal>("decimal(18,2)", nullable: true),
                    CalculatedTotalGP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    PlanTotalGP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    ProductCode = table.Column<string>("nvarchar(max)", nullable: true),
                    PlanTotalMP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    ProductPriceForClient = table.Column<decimal>("decimal(18,2)", nullable: true),
                    ProductTrueProfit = table.Column<decimal>("decimal(18,2)", nullable: true),
                    CurrentRealizedTotalGP = table.Column<decimal>("decimal(18,2)", nullable: true),
                    UserName = table.Column<string>("nvarchar(max)", nullable: true),
                    IsSmsPayment = table.Column<bool>("bit", nullable: true),
                    PaymentUsd = table.Column<decimal>("decimal(18,2)", nullable: true),
                    PaymentUserName = table.Column<string>("nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                });
        }
    }
}
