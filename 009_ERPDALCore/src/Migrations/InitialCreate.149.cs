namespace ERP.DAL.Core.Migrations
{
    using System;
    using System.Linq.Expressions;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Every link uses Restrict on delete, so a referenced row cannot be deleted while any
        /// restriction row points to it.
        /// </summary>
        private static void GruporestricvendConstraints<TColumns>(CreateTableBuilder<TColumns> table)
        {
            // The primary key on id is the clustered index.
            table.PrimaryKey("PK_gruporestricvend", Column<TColumns>("id"))
                        .Annotation("SqlServer:Clustered", true);

            table.ForeignKey(
                name: "FK_gruporestricvend_empresa",
                column: Column<TColumns>("empresaID"),
                principalSchema: "dbo",
                principalTable: "empresa",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            table.ForeignKey(
                name: "FK_gruporestricvend_fpago",
                column: Column<TColumns>("fpagoID"),
                principalSchema: "dbo",
                principalTable: "fpago",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            table.ForeignKey(
                name: "FK_gruporestricvend_grupo",
                column: Column<TColumns>("grupoID"),
                principalSchema: "dbo",
                principalTable: "grupo",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            table.ForeignKey(
                name: "FK_gruporestricvend_tarete",
                column: Column<TColumns>("tareteID"),
                principalSchema: "dbo",
                principalTable: "tarete",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            table.ForeignKey(
                name: "FK_gruporestricvend_tarica",
                column: Column<TColumns>("taricaID"),
                principalSchema: "dbo",
                principalTable: "tarica",
                principalColumn: "codigo",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // vendedorID points at tercero.id.
            table.ForeignKey(
                name: "FK_gruporestricvend_tercero",
                column: Column<TColumns>("vendedorID"),
                principalSchema: "dbo",
                principalTable: "tercero",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Builds x =&gt; x.propertyName for the column-selector arguments. The name is checked
        /// only when the migration runs, so renaming a column in the table's columns object without
        /// updating these strings fails at that point.
        /// </summary>
        private static Expression<Func<TColumns, object>> Column<TColumns>(string propertyName)
        {
            var x = Expression.Parameter(typeof(TColumns), "x");
            // No conversion node is added, so the property must be a reference type for the lambda
            // to fit Func<TColumns, object>; a value-type property would throw here.
            return Expression.Lambda<Func<TColumns, object>>(Expression.Property(x, propertyName), x);
        }
    }
}
