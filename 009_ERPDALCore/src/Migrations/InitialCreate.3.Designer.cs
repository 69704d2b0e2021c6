using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "dbo.dictaccountancycompaniesbranches",
                columns: table => new
                {
                    address = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    address1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    address2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    countryid = table.Column<int>(type: "int", nullable: true),
                    emails = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    extnum = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    founder = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    fscn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    headquarfscn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    heauql = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    heaql = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    iban = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    idnumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    issuedquantity = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    issworkingvat = table.Column<bool>(type: "bit", nullable: true),
                    issw = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    jhj = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    kjgj = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    promvar1 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar10 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar11 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar12 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar13 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar14 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar15 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar16 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar17 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar18 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar19 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar2 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar20 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar21 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar22 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar23 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar24 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar25 = table.Column<decimal>(name: "base", type: "decimal(18,2)", nullable: true),
                    promvar26 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar27 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar28 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar29 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar3 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar30 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar31 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar32 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar33 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar34 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar35 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar36 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar37 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar38 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar39 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar4 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar40 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar41 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar42 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar43 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar44 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar45 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar46 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar47 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar48 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar49 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar5 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar50 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar51 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar52 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar53 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar54 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar55 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar56 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar57 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar58 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar59 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar6 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar60 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar61 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar62 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    promvar63 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    sortorder = table.Column<int>(type: "int", nullable: true),
                    updated = table.Column<DateTime>(type: "datetime2", nullable: true),
                    validfrom = table.Column<DateTime>(type: "datetime2", nullable: true),
                    validto = table.Column<DateTime>(type: "datetime2", nullable: true),
                    vatamount = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    vatrate = table.Column<decimal>(type: "decimal(18,2)", nullable: true)
                });
        }
    }
}
