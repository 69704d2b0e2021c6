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
            // Every one of the fifty columns is nullable, so a row with all fields NULL is
            // accepted and readers must handle NULL in each field, including NotUseFlag. No key or
            // index is declared for this table, so the schema itself does not stop duplicate rows.
            // The property names in this anonymous object become the column names, and entity
            // mappings must match them exactly. There are four int columns, twelve decimal(18,2)
            // columns and thirty-four nvarchar(max) columns. A decimal(18,2) value holds at most
            // sixteen digits before the point and two after, so the largest is
            // 9999999999999999.99, and a value needing a seventeenth integer digit does not fit.
            // The nvarchar(max) columns set no length limit on stored text, but SQL Server does
            // not allow them as index key columns. Changing a column's type here changes only how
            // a new database is created.
            migrationBuilder.CreateTable(
                name: "CompanyUser",
                columns: table => new
                {
                    NotUseFlag = table.Column<int>(type: "int", nullable: true),
                    Attribute0 = table.Column<int>(type: "int", nullable: true),
                    Attribute1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute3 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute4 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute5 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute6 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute7 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute8 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute9 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute10 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute11 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute12 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute13 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute14 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute15 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute16 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute17 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute18 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute19 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute20 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute21 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute22 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute23 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute24 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute25 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute26 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute27 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute28 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute29 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute30 = table.Column<int>(type: "int", nullable: true),
                    Attribute31 = table.Column<int>(type: "int", nullable: true),
                    Attribute32 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute33 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute34 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute35 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute36 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute37 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute38 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute39 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute40 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute41 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute42 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute43 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute44 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute45 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute46 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Attribute47 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Attribute48 = table.Column<string>(type: "nvarchar(max)", nullable: true)
                });
        }
    }
}
