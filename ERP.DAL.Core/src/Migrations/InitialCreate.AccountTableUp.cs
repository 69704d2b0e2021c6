/*
 * Creates the database table for this migration. The table name comes from Constants.TableName,
 * and the table holds an identity key, account classification fields, three decimal balances and
 * optional transaction metadata columns. EF Core applies it through the DbContext and Migration
 * attributes, which link it to ERPContext and to this migration id.
 */
using System;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]

    public partial class InitialCreate : Migration
    {
        #region Protected Methods

        /// <summary>
        /// EF Core calls this when the migration is applied. Because the table and key names are
        /// read from Constants, changing those constants changes what this migration creates on a
        /// new database.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an identity column with seed 1 and increment 1, so the first inserted row gets
            // 1 and the next gets 2. The numeric(12,2) balances allow 10 integer digits and 2
            // decimals, up to 9999999999.99. Columns with nullable: false must have a value on
            // every insert.
            migrationBuilder.CreateTable(
                name: Constants.TableName,
                columns:
                    table =>
                    new
                    {
                        Id = table.Column<long>("bigint", nullable: false).Annotation("SqlServer:Identity", "1, 1"),
                        AccountType = table.Column<int>("int", nullable: false),
                        Code = table.Column<string>("nvarchar(20)", maxLength: 20, nullable: false),
                        Name = table.Column<string>("nvarchar(50)", maxLength: 50, nullable: false),
                        CashFlowType = table.Column<int>("int", nullable: false),
                        ParentId = table.Column<int>("int", nullable: false),
                        RowId = table.Column<long>("bigint", nullable: false),
                        LastId = table.Column<long>("bigint", nullable: true),
                        IsSelect = table.Column<bool>("bit", nullable: false),
                        CurrentBalance = table.Column<decimal>("numeric(12,2)", nullable: false),
                        OpeningBalance = table.Column<decimal>("numeric(12,2)", nullable: false),
                        SavedBalance = table.Column<decimal>("numeric(12,2)", nullable: false),
                        TranRemarks = table.Column<string>("nvarchar(254)", maxLength: 254, nullable: true),
                        TransactionType = table.Column<string>("nvarchar(22)", maxLength: 22, nullable: true),
                        CurrencyCode = table.Column<string>("nvarchar(60)", maxLength: 60, nullable: true),
                        BranchCode = table.Column<string>("nvarchar(60)", maxLength: 60, nullable: true),
                        UserName = table.Column<int>("int", nullable: true),
                        Location = table.Column<string>("nvarchar(20)", maxLength: 20, nullable: true),
                        TDate = table.Column<DateTime>("date", nullable: true),
                        RDate = table.Column<DateTime>("date", nullable: true),
                        ClientRemarks = table.Column<string>("nvarchar(max)", nullable: true),
                        DeviceId = table.Column<string>("nvarchar(20)", maxLength: 20, nullable: true),
                        LastRowId = table.Column<long>("bigint", nullable: true),
                        IsSaved = table.Column<bool>("bit", nullable: false)
                    },
                constraints:
                table =>
                {
                    // The primary key covers only Id, and its constraint name comes from
                    // Constants.PrimaryKeyName.
                    table.PrimaryKey(Constants.PrimaryKeyName, t => t.Id);
                });
        }

        #endregion
    }
}
