using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "CustomerItems",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CustomerCode = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    ItemId = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: false),
                    Barcode = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    PackTypeSlmn = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    KdvPrcnt = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    VatIncl = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    IsApproved = table.Column<DateTime>(type: "date", nullable: false),
                    ApprovedUserId = table.Column<DateTime>(type: "date", nullable: false),
                    DiscontinuedMrk = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    TransferDate = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CampaignMrk = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    AdvertMrk = table.Column<decimal>(type: "numeric(12,2)", nullable: false),
                    ProductCategory = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    AvailableStatus = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    CustomerOrderMrk = table.Column<string>(type: "nvarchar(16)", maxLength: 16, nullable: true),
                    CustomerGroup = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    Website = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    HowPointCalc = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    GroupCode = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    ProductGroup = table.Column<int>(type: "int", nullable: true),
                    ProductCode = table.Column<int>(type: "int", nullable: true),
                    IsDiscountDeal = table.Column<bool>(type: "bit", nullable: true),
                    DiscountDealGroup = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    DiscountDealDate = table.Column<DateTime>(type: "date", nullable: true),
                    ShelfLifeType = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    ManufacturerCode = table.Column<int>(type: "int", nullable: true),
                    VatRate = table.Column<int>(type: "int", nullable: true),
                    ItemCodeOld = table.Column<bool>(type: "bit", nullable: true),
                    BrandCode = table.Column<decimal>(type: "numeric(12,2)", nullable: true),
                    BrandCode2 = table.Column<int>(type: "int", nullable: false),
                    BrandCode3 = table.Column<int>(type: "int", nullable: false),
                    ItemDescription = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                    MarketingStrategyCode = table.Column<decimal>(type: "numeric(15,4)", nullable: true),
                    ReferenceCustomer = table.Column<bool>(type: "bit", nullable: false),
                    PriceListNo = table.Column<int>(type: "int", nullable: false),
                    IsBarcodes = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    Haksut = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    D_MODIFIED = table.Column<DateTime>(type: "date", nullable: true)
                },
                constraints: table =>
                {
                });
        }
    }
}
