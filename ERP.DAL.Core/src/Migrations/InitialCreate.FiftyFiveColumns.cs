using System;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using ColumnOperation = Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>;

#nullable disable

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    [System.Serializable]
    private sealed class TableColumns
    {
        internal iu<
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
            ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation> Create(ColumnsBuilder table)
        {
            return new iu<
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation,
                ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation, ColumnOperation>(
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<DateTime>(type: "datetime2", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<short>(type: "smallint", nullable: false),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<bool>(type: "bit", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<int>(type: "int", nullable: false),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<DateTime>(type: "datetime2", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<DateTime>(type: "datetime2", nullable: false),
                    table.Column<bool>(type: "bit", nullable: false),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true),
                    table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    table.Column<string>(type: "nvarchar(max)", nullable: true));
        }
    }
}
