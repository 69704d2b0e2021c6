using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public static class MigrationBuilderExtensions
    {
        /// <summary>
        /// Turns on SQL Server change tracking for a dbo table, so that its changes can be read by
        /// version (CHANGE_TRACKING_CURRENT_VERSION, as ERPContext does for synchronization).
        /// </summary>
        public static OperationBuilder<SqlOperation> EnableVersionControl(this MigrationBuilder migrationBuilder, string tableName) =>
            migrationBuilder.Sql($"ALTER TABLE [dbo].[{tableName}] ENABLE CHANGE_TRACKING");
    }
}
