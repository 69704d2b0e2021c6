using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        private sealed partial class TableDefinitions
        {
            internal void BuildPromocionConstraints(CreateTableBuilder<PromocionColumns> table)
            {
                table.PrimaryKey("PK_promocion", x => x.id).Annotation("SqlServer:Clustered", true);

                table.ForeignKey("FK_promocion_empresa", x => x.empresaID, "empresa", "id", principalSchema: "dbo", onDelete: ReferentialAction.Restrict);

                table.ForeignKey("FK_promocion_grupopromo", x => x.grupopromoID, "grupopromo", "id", principalSchema: "dbo", onDelete: ReferentialAction.Restrict);
            }

            internal GsDiagnosticoColumns BuildGsDiagnosticoColumns(ColumnsBuilder table)
            {
                return new GsDiagnosticoColumns(table.Column<long>(type: "bigint"), table.Column<int>(type: "int"), table.Column<string>(type: "nvarchar(10)", maxLength: 10), table.Column<string>(type: "nvarchar(60)", maxLength: 60), table.Column<long>(type: "bigint"));
            }

            internal void BuildGsDiagnosticoConstraints(CreateTableBuilder<GsDiagnosticoColumns> table)
            {
                table.PrimaryKey("PK_gsdiagnostico", x => x.id).Annotation("SqlServer:Clustered", true);

                table.ForeignKey("FK_gsdiagnostico_empresa", x => x.empresaID, "empresa", "id", principalSchema: "dbo", onDelete: ReferentialAction.Restrict);

                table.ForeignKey("FK_gsdiagnostico_gsareadiagnostico", x => x.areadiagnosticoID, "gsareadiagnostico", "id", principalSchema: "dbo", onDelete: ReferentialAction.Restrict);
            }
        }
    }
}
