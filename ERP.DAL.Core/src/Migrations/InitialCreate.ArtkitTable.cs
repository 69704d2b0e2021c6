using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        [Serializable]
        private sealed class ArtkitTable
        {
            internal void ConfigureConstraints(CreateTableBuilder<we<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>> table)
            {
                table.PrimaryKey("PK_artkit", x => x.id).Annotation("SqlServer:Clustered", true);

                table.ForeignKey("FK_artkit_articulo", x => x.articuloID, "articulo", "codigo", "dbo", onDelete: ReferentialAction.Restrict);

                table.ForeignKey("FK_artkit_articulobasevariante", x => x.articulobasevarianteID, "articulobase", "id", "dbo", onDelete: ReferentialAction.Restrict);

                table.ForeignKey("FK_artkit_empresa", x => x.empresaID, "empresa", "id", "dbo", onDelete: ReferentialAction.Restrict);

                table.ForeignKey("FK_artkit_kit", x => x.kitID, "articulo", "codigo", "dbo", onDelete: ReferentialAction.Cascade);

                table.ForeignKey("FK_artkit_presentacion", x => x.presentacionID, "presentacion", "id", "dbo", onDelete: ReferentialAction.Restrict);
            }

            internal wf<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>> BuildColumns(ColumnsBuilder table)
            {
                var idColumn = table.Column<int>(type: "int", nullable: false).Annotation("SqlServer:Identity", "1, 1");

                var nullableIntColumn = table.Column<int>(type: "int", nullable: true);

                var firstCodeColumn = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false);

                var secondCodeColumn = table.Column<string>(type: "nvarchar(35)", maxLength: 35, nullable: false);

                var decimalColumn = table.Column<decimal>(type: "numeric(15,4)", nullable: false);

                var intColumn = table.Column<int>(type: "int", nullable: false);

                var firstTextColumn = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true);

                var firstDateColumn = table.Column<DateTime>(type: "datetime", nullable: true);

                var secondTextColumn = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true);

                var secondDateColumn = table.Column<DateTime>(type: "datetime", nullable: true);

                return new wf<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>(idColumn, nullableIntColumn, firstCodeColumn, secondCodeColumn, decimalColumn, intColumn, firstTextColumn, firstDateColumn, secondTextColumn, secondDateColumn);
            }
        }
    }
}
