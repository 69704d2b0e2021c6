using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using AddColumnBuilder = Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        private sealed partial class TableBuilders
        {
            internal void NiifTaxoCalcConstraints(CreateTableBuilder<uo<AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder>> table)
            {
                table.PrimaryKey("PK_niiftaxocalc", x => x.id)
                    .Annotation("SqlServer:Clustered", true);

                table.ForeignKey(
                    name: "FK_niiftaxocalc_empresa",
                    column: x => x.empresaID,
                    principalSchema: "dbo",
                    principalTable: "empresa",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);

                table.ForeignKey(
                    name: "FK_niiftaxocalc_niifxbrlc",
                    column: x => x.xbrlcID,
                    principalSchema: "dbo",
                    principalTable: "niifxbrlc",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);

                table.ForeignKey(
                    name: "FK_niiftaxocalc_niifxbrlcpadre",
                    column: x => x.xbrlcpadreID,
                    principalSchema: "dbo",
                    principalTable: "niifxbrlc",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
            }

            internal void NiifTaxonomiaConstraints(CreateTableBuilder<up<AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder>> table)
            {
                table.PrimaryKey("PK_niiftaxonomia", x => x.id);

                table.ForeignKey(
                    name: "FK_niiftaxonomia_empresa",
                    column: x => x.empresaID,
                    principalSchema: "dbo",
                    principalTable: "empresa",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);

                table.ForeignKey(
                    name: "FK_niiftaxonomia_niiftaxocomponente",
                    column: x => x.taxocomponenteID,
                    principalSchema: "dbo",
                    principalTable: "niiftaxocomponente",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);

                table.ForeignKey(
                    name: "FK_niiftaxonomia_niifxbrlc",
                    column: x => x.xbrlcID,
                    principalSchema: "dbo",
                    principalTable: "niifxbrlc",
                    principalColumn: "id",
                    onDelete: ReferentialAction.Restrict);
            }

            internal up<AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder> NiifTaxonomiaColumns(ColumnsBuilder table)
            {
                var identityColumn = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1");
                var secondColumn = table.Column<int>(type: "int", nullable: false);
                var thirdColumn = table.Column<int>(type: "int", nullable: false);
                var fourthColumn = table.Column<int>(type: "int", nullable: false);
                var fifthColumn = table.Column<int>(type: "int", nullable: true);
                var sixthColumn = table.Column<int>(type: "int", nullable: false);
                var longTextColumn = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: false);
                var shortTextColumn = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true);
                var mediumTextColumn = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false);

                return new up<AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder, AddColumnBuilder>(
                    identityColumn,
                    secondColumn,
                    thirdColumn,
                    fourthColumn,
                    fifthColumn,
                    sixthColumn,
                    longTextColumn,
                    shortTextColumn,
                    mediumTextColumn);
            }
        }
    }
}
