/*
 * Creates the tariva table in the upward step of a migration for ERPContext, giving it a clustered
 * primary key and ten foreign keys. Up builds the table through a single CreateTable call. Every
 * constraint references a table in the dbo schema, so cuenta, empresa and imptoimpuesto must
 * already exist when this step runs.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.DAL.Core;
#nullable disable
namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        #region InitialCreate
        /// <summary>
        /// EF Core calls this when the migration is applied, and the table is created with its
        /// constraints attached in one step.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable("tariva",
                table => {
                    // The primary key on codigo is marked clustered for SQL Server, so rows are
                    // stored in codigo order.
                    table.PrimaryKey("PK_tariva", x => x.codigo).Annotation("SqlServer:Clustered", true);
                    // Each foreign key passes onUpdate NoAction and onDelete Restrict. A
                    // referenced cuenta row cannot be deleted while a tariva row points to it, and
                    // key changes are not cascaded.
                    table.ForeignKey("FK_tariva_ctagastoivaconsumo", x => x.ctagastoivaconsumoID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivaasumidoID", x => x.ctaivaasumidoID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivacompraID", x => x.ctaivacompraID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivaconsumoID", x => x.ctaivaconsumoID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivadevcompraID", x => x.ctaivadevcompraID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivadevventaID", x => x.ctaivadevventaID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivaredencion", x => x.ctaivaredencionID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    table.ForeignKey("FK_tariva_ctaivaventaID", x => x.ctaivaventaID, "cuenta", "codigo", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    // Unlike the eight account links, which target cuenta.codigo, the company link
                    // targets empresa.id.
                    table.ForeignKey("FK_tariva_empresa", x => x.empresaID, "empresa", "id", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    // The same restriction applies to imptoimpuesto: deleting a referenced row
                    // fails instead of removing or nulling the tariva rows.
                    table.ForeignKey("FK_tariva_imptoimpuesto", x => x.impuestoID, "imptoimpuesto", "id", "dbo", Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction, Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                });
        }
        #endregion
    }
}
