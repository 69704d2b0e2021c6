/*
 * Defines the ctasflu table for SQL Server through two helpers on one builder. BuildColumns
 * declares four columns and wraps their operation builders in a CtasfluColumns object.
 * BuildConstraints takes a create-table builder typed on that same CtasfluColumns shape, so its
 * lambdas such as x => x.codigo pick out the columns BuildColumns made. It then adds a clustered
 * composite primary key and three foreign keys, each set to Restrict.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        private sealed partial class CtasfluTableBuilder
        {
            /// <summary>
            /// The four type arguments give one operation builder per column, and the constraint
            /// lambdas read them back through CtasfluColumns properties.
            /// </summary>
            internal CtasfluColumns<Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>> BuildColumns(Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.ColumnsBuilder table)
            {
                // Column order matches the CtasfluColumns constructor parameters: a required
                // nvarchar(15), a required nvarchar(1), an optional nvarchar(4) and a required
                // int. Only the nvarchar(4) column accepts null.
                return new CtasfluColumns<Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>>(table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false), table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false), table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true), table.Column<int>(type: "int", nullable: false));
            }

            internal void BuildConstraints(Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.CreateTableBuilder<CtasfluColumns<Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>, Microsoft.EntityFrameworkCore.Migrations.Operations.Builders.OperationBuilder<Microsoft.EntityFrameworkCore.Migrations.Operations.AddColumnOperation>>> table)
            {
                // Rows are unique on the codigo and tipo pair, so the same codigo may appear once
                // per tipo. The clustered annotation makes SQL Server store rows in key order.
                table.PrimaryKey("PK_ctasflu_1", x => new { x.codigo, x.tipo })
                .Annotation("SqlServer:Clustered", true);

                // With Restrict, deleting a cuenta row fails while any ctasflu row still refers to
                // its codigo, and the same holds for empresa and tipodoc below.
                table.ForeignKey(
                name: "FK_ctasflu_cuenta",
                column: x => x.codigo,
                principalSchema: "dbo",
                principalTable: "cuenta",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                name: "FK_ctasflu_empresa",
                column: x => x.empresaID,
                principalSchema: "dbo",
                principalTable: "empresa",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                name: "FK_ctasflu_tipodoc",
                column: x => x.tipodoc,
                principalSchema: "dbo",
                principalTable: "tipodoc",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict);
            }

        }
    }
}
