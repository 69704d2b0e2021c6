/*
 * Applies the costeoTmp table's clustered primary key and its foreign key to dbo.empresa, using
 * column selectors that the caller's CreateTableBuilder supplies.
 */
#region

using System;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#nullable disable

#endregion

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
  #region Methods

  private static void CosteoTmpConstraints<TColumns>(
    CreateTableBuilder<TColumns> table,
    Expression<Func<TColumns, object>> id,
    Expression<Func<TColumns, object>> empresaID)
  {
    // The annotation makes this key the table's clustered index on SQL Server.
    table.PrimaryKey("PK_costeoTmp", id).Annotation("SqlServer:Clustered", true);
    // Updates cascade nothing, and Restrict blocks deleting an empresa row while costeoTmp rows
    // still reference it.
    table.ForeignKey("FK_costeoTmp_empresa", empresaID, "empresa", "id", "dbo", ReferentialAction.NoAction, ReferentialAction.Restrict);
  }

  #endregion
}
