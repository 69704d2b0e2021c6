using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Columns marked nullable: false become NOT NULL and have no default, so every insert must
        // supply xLen, xRow, xWidth, xx, xy, xz, yLen, yRow, yy, yz, current, id, zRow, zz and
        // zIndex.
        migrationBuilder.CreateTable(
            name: "tblUIM",
            columns: table => new
            {
                CreateDT = table.Column<DateTime>(type: "datetime2", nullable: true),
                CreatedDT = table.Column<DateTime>(type: "datetime2", nullable: true),
                Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                IsMaster = table.Column<bool>(type: "bit", nullable: true),
                LongName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                ShortName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Symbol = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Type = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMKind = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMLongStr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMStr = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                UIMVolume = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                XCodeNationalID = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbHeight = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbLen = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbWidth = table.Column<string>(type: "nvarchar(max)", nullable: true),
                dbislocked = table.Column<bool>(type: "bit", nullable: true),
                dbrefId = table.Column<int>(type: "int", nullable: true),
                dbuser = table.Column<string>(type: "nvarchar(max)", nullable: true),
                rowid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                serverid = table.Column<string>(type: "nvarchar(max)", nullable: true),
                xLen = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xRow = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xWidth = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xx = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xy = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                xz = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yLen = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yRow = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yy = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                yz = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                isLocked = table.Column<bool>(type: "bit", nullable: true),
                current = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                id = table.Column<int>(type: "int", nullable: false),
                zRow = table.Column<int>(type: "int", nullable: false),
                save = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zLen = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                zz = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                width = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zIndex = table.Column<int>(type: "int", nullable: false),
                zX = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zY = table.Column<string>(type: "nvarchar(max)", nullable: true),
                zZ = table.Column<string>(type: "nvarchar(max)", nullable: true),
                КодЕдИзмерения = table.Column<string>(type: "nvarchar(max)", nullable: true)
            });
    }
}
