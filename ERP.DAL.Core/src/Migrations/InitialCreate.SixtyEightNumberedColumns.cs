using System;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate
    {
        private sealed class TableColumns
        {
            public OperationBuilder<AddColumnOperation> Column01 { get; set; }
            public OperationBuilder<AddColumnOperation> Column02 { get; set; }
            public OperationBuilder<AddColumnOperation> Column03 { get; set; }
            public OperationBuilder<AddColumnOperation> Column04 { get; set; }
            public OperationBuilder<AddColumnOperation> Column05 { get; set; }
            public OperationBuilder<AddColumnOperation> Column06 { get; set; }
            public OperationBuilder<AddColumnOperation> Column07 { get; set; }
            public OperationBuilder<AddColumnOperation> Column08 { get; set; }
            public OperationBuilder<AddColumnOperation> Column09 { get; set; }
            public OperationBuilder<AddColumnOperation> Column10 { get; set; }
            public OperationBuilder<AddColumnOperation> Column11 { get; set; }
            public OperationBuilder<AddColumnOperation> Column12 { get; set; }
            public OperationBuilder<AddColumnOperation> Column13 { get; set; }
            public OperationBuilder<AddColumnOperation> Column14 { get; set; }
            public OperationBuilder<AddColumnOperation> Column15 { get; set; }
            public OperationBuilder<AddColumnOperation> Column16 { get; set; }
            public OperationBuilder<AddColumnOperation> Column17 { get; set; }
            public OperationBuilder<AddColumnOperation> Column18 { get; set; }
            public OperationBuilder<AddColumnOperation> Column19 { get; set; }
            public OperationBuilder<AddColumnOperation> Column20 { get; set; }
            public OperationBuilder<AddColumnOperation> Column21 { get; set; }
            public OperationBuilder<AddColumnOperation> Column22 { get; set; }
            public OperationBuilder<AddColumnOperation> Column23 { get; set; }
            public OperationBuilder<AddColumnOperation> Column24 { get; set; }
            public OperationBuilder<AddColumnOperation> Column25 { get; set; }
            public OperationBuilder<AddColumnOperation> Column26 { get; set; }
            public OperationBuilder<AddColumnOperation> Column27 { get; set; }
            public OperationBuilder<AddColumnOperation> Column28 { get; set; }
            public OperationBuilder<AddColumnOperation> Column29 { get; set; }
            public OperationBuilder<AddColumnOperation> Column30 { get; set; }
            public OperationBuilder<AddColumnOperation> Column31 { get; set; }
            public OperationBuilder<AddColumnOperation> Column32 { get; set; }
            public OperationBuilder<AddColumnOperation> Column33 { get; set; }
            public OperationBuilder<AddColumnOperation> Column34 { get; set; }
            public OperationBuilder<AddColumnOperation> Column35 { get; set; }
            public OperationBuilder<AddColumnOperation> Column36 { get; set; }
            public OperationBuilder<AddColumnOperation> Column37 { get; set; }
            public OperationBuilder<AddColumnOperation> Column38 { get; set; }
            public OperationBuilder<AddColumnOperation> Column39 { get; set; }
            public OperationBuilder<AddColumnOperation> Column40 { get; set; }
            public OperationBuilder<AddColumnOperation> Column41 { get; set; }
            public OperationBuilder<AddColumnOperation> Column42 { get; set; }
            public OperationBuilder<AddColumnOperation> Column43 { get; set; }
            public OperationBuilder<AddColumnOperation> Column44 { get; set; }
            public OperationBuilder<AddColumnOperation> Column45 { get; set; }
            public OperationBuilder<AddColumnOperation> Column46 { get; set; }
            public OperationBuilder<AddColumnOperation> Column47 { get; set; }
            public OperationBuilder<AddColumnOperation> Column48 { get; set; }
            public OperationBuilder<AddColumnOperation> Column49 { get; set; }
            public OperationBuilder<AddColumnOperation> Column50 { get; set; }
            public OperationBuilder<AddColumnOperation> Column51 { get; set; }
            public OperationBuilder<AddColumnOperation> Column52 { get; set; }
            public OperationBuilder<AddColumnOperation> Column53 { get; set; }
            public OperationBuilder<AddColumnOperation> Column54 { get; set; }
            public OperationBuilder<AddColumnOperation> Column55 { get; set; }
            public OperationBuilder<AddColumnOperation> Column56 { get; set; }
            public OperationBuilder<AddColumnOperation> Column57 { get; set; }
            public OperationBuilder<AddColumnOperation> Column58 { get; set; }
            public OperationBuilder<AddColumnOperation> Column59 { get; set; }
            public OperationBuilder<AddColumnOperation> Column60 { get; set; }
            public OperationBuilder<AddColumnOperation> Column61 { get; set; }
            public OperationBuilder<AddColumnOperation> Column62 { get; set; }
            public OperationBuilder<AddColumnOperation> Column63 { get; set; }
            public OperationBuilder<AddColumnOperation> Column64 { get; set; }
            public OperationBuilder<AddColumnOperation> Column65 { get; set; }
            public OperationBuilder<AddColumnOperation> Column66 { get; set; }
            public OperationBuilder<AddColumnOperation> Column67 { get; set; }
            public OperationBuilder<AddColumnOperation> Column68 { get; set; }
        }

        private static TableColumns BuildTableColumns(ColumnsBuilder table)
        {
            return new TableColumns
            {
                Column01 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column02 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column03 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column04 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column05 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column06 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column07 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column08 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column09 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column10 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column11 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column12 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column13 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column14 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column15 = table.Column<DateTime>(type: "datetime2", nullable: true),
                Column16 = table.Column<DateTime>(type: "datetime2", nullable: true),
                Column17 = table.Column<DateTime>(type: "datetime2", nullable: true),
                Column18 = table.Column<int>(type: "int", nullable: true),
                Column19 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column20 = table.Column<int>(type: "int", nullable: true),
                Column21 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column22 = table.Column<int>(type: "int", nullable: true),
                Column23 = table.Column<int>(type: "int", nullable: true),
                Column24 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column25 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column26 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column27 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column28 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column29 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column30 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column31 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column32 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column33 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column34 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column35 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column36 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column37 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column38 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column39 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column40 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column41 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column42 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column43 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column44 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column45 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column46 = table.Column<int>(type: "int", nullable: true),
                Column47 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column48 = table.Column<int>(type: "int", nullable: true),
                Column49 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column50 = table.Column<int>(type: "int", nullable: true),
                Column51 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column52 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column53 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column54 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column55 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column56 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column57 = table.Column<int>(type: "int", nullable: true),
                Column58 = table.Column<int>(type: "int", nullable: true),
                Column59 = table.Column<int>(type: "int", nullable: true),
                Column60 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column61 = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                Column62 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column63 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column64 = table.Column<int>(type: "int", nullable: false),
                Column65 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column66 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column67 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Column68 = table.Column<bool>(type: "bit", nullable: true)
            };
        }
    }
}
