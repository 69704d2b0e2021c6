/*
 * Declares the primary key and six foreign keys of the conceptonomina table on a migration's table
 * builder. Constraints receives the CreateTableBuilder and, for each constraint, calls Column to
 * turn a column name into a lambda that selects that property of the column type. Every foreign
 * key uses Restrict, so deleting a referenced row fails while conceptonomina rows still point to
 * it.
 */
using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        private sealed class ConceptonominaTable : object
        {
            internal void Constraints<TColumns>(CreateTableBuilder<TColumns> table)
            {
                // The key is the codigo column, and the annotation asks SQL Server to make it the
                // clustered index.
                table.PrimaryKey(@"PK_conceptonomina", Column<TColumns>(@"codigo"))
                    .Annotation(@"SqlServer:Clustered", true);
                table.ForeignKey(
                        name: @"FK_conceptonomina_ccosto",
                        column: Column<TColumns>(@"ccostoID"),
                        principalTable: @"ccosto",
                        principalColumn: @"codigo",
                        principalSchema: @"dbo",
                        onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                        name: @"FK_conceptonomina_coddian",
                        column: Column<TColumns>(@"coddianID"),
                        principalTable: @"coddian",
                        principalColumn: @"id",
                        principalSchema: @"dbo",
                        onDelete: ReferentialAction.Restrict);
                // A second, separate column also points at coddian.id, so one row can reference
                // two coddian rows.
                table.ForeignKey(
                        name: @"FK_conceptonomina_coddian2",
                        column: Column<TColumns>(@"coddianID2"),
                        principalTable: @"coddian",
                        principalColumn: @"id",
                        principalSchema: @"dbo",
                        onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                        name: @"FK_conceptonomina_empresa",
                        column: Column<TColumns>(@"empresaID"),
                        principalTable: @"empresa",
                        principalColumn: @"id",
                        principalSchema: @"dbo",
                        onDelete: ReferentialAction.Restrict);
                // Unlike the other principal tables, formula is looked up in the th schema, not
                // dbo.
                table.ForeignKey(
                        name: @"FK_conceptonomina_formula",
                        column: Column<TColumns>(@"formulaID"),
                        principalTable: @"formula",
                        principalColumn: @"id",
                        principalSchema: @"th",
                        onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                        name: @"FK_conceptonomina_tercero",
                        column: Column<TColumns>(@"terceroID"),
                        principalTable: @"tercero",
                        principalColumn: @"id",
                        principalSchema: @"dbo",
                        onDelete: ReferentialAction.Restrict);
            }

            /// <summary>
            /// Builds x =&gt; (object)x.name at runtime. Expression.Property throws if TColumns has
            /// no property with that exact name, so each string here must match a column declared
            /// for the table. Convert boxes value-type columns so the lambda fits Func&lt;TColumns,
            /// object&gt;.
            /// </summary>
            private static Expression<Func<TColumns, object>> Column<TColumns>(string name)
            {
                var columns = Expression.Parameter(typeof(TColumns), "x");
                return Expression.Lambda<Func<TColumns, object>>(
                    Expression.Convert(Expression.Property(columns, name), typeof(object)),
                    columns);
            }
        }
    }
}
