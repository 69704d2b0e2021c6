/*
 * Describes the twenty-five columns of one table for an Entity Framework Core migration, giving
 * each column its SQL Server store type, length limit and nullability through a single
 * ColumnsBuilder. The helper keeps no state, so each call returns a fresh set of column
 * descriptions.
 */
namespace ERP.DAL.Core.Migrations
{
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Every column is created from the builder passed in, so that builder must belong to the
        /// table being defined. The result is an anonymous object typed as object, so callers see
        /// none of the property names Column1 to Column25 at compile time.
        /// </summary>
        private static object BuildColumns(ColumnsBuilder table)
        {
            // Only Column1, Column3, Column5 and Column23 are non-nullable. Each string length is
            // written twice, in the store type and in maxLength. Changing one, such as
            // nvarchar(15) and 15 on Column2, means changing the other to match. Column24 uses
            // nvarchar(max) and so has no maxLength.
            return new
            {
                Column1 = table.Column<int>(type: "int", nullable: false),
                Column2 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                Column3 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                Column4 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                Column5 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                Column6 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                Column7 = table.Column<string>(type: "nvarchar(83)", maxLength: 83, nullable: true),
                Column8 = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                Column9 = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                Column10 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                Column11 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                Column12 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                Column13 = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true),
                Column14 = table.Column<string>(type: "nvarchar(5)", maxLength: 5, nullable: true),
                Column15 = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                Column16 = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                Column17 = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: true),
                Column18 = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                Column19 = table.Column<int>(type: "int", nullable: true),
                Column20 = table.Column<int>(type: "int", nullable: true),
                Column21 = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                Column22 = table.Column<int>(type: "int", nullable: true),
                Column23 = table.Column<bool>(type: "bit", nullable: false),
                Column24 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column25 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true)
            };
        }
    }
}
