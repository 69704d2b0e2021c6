using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        [System.Serializable]
        private sealed class TableColumns
        {
            internal (OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>,
                OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>,
                OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>,
                OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>,
                OperationBuilder<AddColumnOperation>) Build(ColumnsBuilder table) =>
            (
                table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1"),
                table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false),
                table.Column<decimal>(type: "decimal(15,4)", nullable: false),
                table.Column<string>(type: "nvarchar(max)", nullable: true),
                table.Column<int>(type: "int", nullable: true),
                table.Column<decimal>(type: "decimal(12,2)", nullable: false),
                table.Column<int>(type: "int", nullable: false),
                table.Column<long>(type: "bigint", nullable: false),
                table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                table.Column<DateTime>(type: "datetime", nullable: true),
                table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                table.Column<DateTime>(type: "datetime", nullable: true)
            );
        }
    }
}
