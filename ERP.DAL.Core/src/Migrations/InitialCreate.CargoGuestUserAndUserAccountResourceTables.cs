/*
 * Declares the columns and keys of three tables created by the InitialCreate migration: cargo,
 * GuestUser and UserAccountResource. Each table has a pair of static helpers. The Build...Columns
 * helper sets each column's SQL Server type, length and nullability on a ColumnsBuilder and
 * returns them packed in a generic column-holder object. The Build...Constraints helper gets a
 * CreateTableBuilder typed over that holder and adds the primary key and foreign keys by picking
 * the holder's properties in lambdas. Every foreign key here uses NoAction on update and Restrict
 * on delete.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        #region migrationBuilder.CreateTable

        /// <summary>
        /// The holder's constructor maps the six builders to its properties by position, so
        /// reordering the locals or the arguments gives a column the wrong type or nullability.
        /// </summary>
        private static CargoColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>> BuildCargoColumns(ColumnsBuilder table)
        {
            OperationBuilder<AddColumnOperation> val = table.Column<string>(type: "nvarchar(3)", maxLength: 3, unicode: null, nullable: false);
            OperationBuilder<AddColumnOperation> val2 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, unicode: null, nullable: false);
            // This one-character column and the next have the same type and differ only in
            // nullability.
            OperationBuilder<AddColumnOperation> val3 = table.Column<string>(type: "nvarchar(1)", maxLength: 1, unicode: null, nullable: true);
            OperationBuilder<AddColumnOperation> val4 = table.Column<string>(type: "nvarchar(1)", maxLength: 1, unicode: null, nullable: false);
            OperationBuilder<AddColumnOperation> val5 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, unicode: null, nullable: true);
            OperationBuilder<AddColumnOperation> val6 = table.Column<int>(type: "int", nullable: false);
            return new CargoColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>(val, val2, val3, val4, val5, val6);
        }

        private static void BuildCargoConstraints(CreateTableBuilder<CargoColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>> table)
        {
            // Primary key on codigo, made the clustered index by the SqlServer:Clustered
            // annotation.
            table.PrimaryKey("PK_cargo", x => x.codigo).Annotation("SqlServer:Clustered", true);
            // The principal tables are in two schemas: empresa is in dbo and keyed by id, while
            // riesgo and unidadorganizativa are in th and keyed by codigo. Each referencing column
            // must match its principal key's type for the constraint to be created.
            table.ForeignKey("FK_cargo_empresa", x => x.empresaID, "empresa", "id", "dbo", ReferentialAction.NoAction, ReferentialAction.Restrict);
            table.ForeignKey("FK_cargo_riesgo", x => x.riesgoID, "riesgo", "codigo", "th", ReferentialAction.NoAction, ReferentialAction.Restrict);
            table.ForeignKey("FK_cargo_unidadorganizativa", x => x.unidadorganizativaID, "unidadorganizativa", "codigo", "th", ReferentialAction.NoAction, ReferentialAction.Restrict);
        }

        #endregion

        #region migrationBuilder.CreateTable

        private static GuestUserColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>> BuildGuestUserColumns(ColumnsBuilder table)
        {
            // The arguments map to the holder's properties by position. The first is an identity
            // column with seed 1 and increment 1, and it is the one the constraints helper uses as
            // Id.
            return new GuestUserColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>(
                table.Column<int>(type: "int", nullable: false).Annotation("SqlServer:Identity", "1, 1"),
                table.Column<int>(type: "int", nullable: false),
                table.Column<int>(type: "int", nullable: false),
                table.Column<string>(type: "nvarchar(max)", nullable: true));
        }

        private static void BuildGuestUserConstraints(CreateTableBuilder<GuestUserColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>> table)
        {
            table.PrimaryKey("PK_GuestUser", x => x.Id).Annotation("SqlServer:Clustered", true);
            // Both foreign keys point at lic.UserAccount.Id, so each guest row references two
            // accounts. The two constraints need different names because SQL Server requires
            // constraint names to be unique within a schema.
            table.ForeignKey("FK_GuestUser_GuestUserAccount", x => x.GuestUserAccountId, "UserAccount", "Id", "lic", ReferentialAction.NoAction, ReferentialAction.Restrict);
            table.ForeignKey("FK_GuestUser_UserAccount", x => x.UserAccountId, "UserAccount", "Id", "lic", ReferentialAction.NoAction, ReferentialAction.Restrict);
        }

        #endregion

        #region migrationBuilder.CreateTable

        private static UserAccountResourceColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>> BuildUserAccountResourceColumns(ColumnsBuilder table)
        {
            // Identity column with seed 1 and increment 1, so the database generates the key.
            OperationBuilder<AddColumnOperation> operationBuilder = table.Column<int>(type: "int", nullable: false).Annotation("SqlServer:Identity", "1, 1");
            OperationBuilder<AddColumnOperation> operationBuilder2 = table.Column<int>(type: "int", nullable: false);
            OperationBuilder<AddColumnOperation> operationBuilder3 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, unicode: null, nullable: false);
            OperationBuilder<AddColumnOperation> operationBuilder4 = table.Column<int>(type: "int", nullable: false);
            // Maps a C# byte to tinyint, which limits stored values to 0 through 255.
            OperationBuilder<AddColumnOperation> operationBuilder5 = table.Column<byte>(type: "tinyint", nullable: false);
            // Unbounded text that, unlike the GuestUser text column, does not accept null.
            OperationBuilder<AddColumnOperation> operationBuilder6 = table.Column<string>(type: "nvarchar(max)", nullable: false);
            return new UserAccountResourceColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>(operationBuilder, operationBuilder2, operationBuilder3, operationBuilder4, operationBuilder5, operationBuilder6);
        }

        private static void BuildUserAccountResourceConstraints(CreateTableBuilder<UserAccountResourceColumns<OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>, OperationBuilder<AddColumnOperation>>> table)
        {
            // Clustered primary key on Id. The table's single foreign key, below, to
            // lic.UserAccount stops an account from being deleted while resource rows still
            // reference it.
            table.PrimaryKey("PK_UserAccountResource", x => x.Id).Annotation("SqlServer:Clustered", true);
            table.ForeignKey("FK_UserAccountResource_UserAccount", x => x.UserAccountId, "UserAccount", "Id", "lic", ReferentialAction.NoAction, ReferentialAction.Restrict);
        }

        #endregion
    }
}
