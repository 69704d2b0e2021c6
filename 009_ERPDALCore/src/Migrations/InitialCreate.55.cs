using Microsoft.EntityFrameworkCore.Migrations;

namespace ERP.DAL.Core.Migrations;

public partial class InitialCreate : Migration
{
    /// <summary>
    /// EF Core runs Up once per database when this migration is applied and records it in
    /// __EFMigrationsHistory, so later schema changes belong in a new migration rather than in
    /// edits here.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Only ZBINDYCONFIGDETAIL_ISHIDDEN, ZBINDYCONFIGDETAIL_VALUETYPE and ZBINDYCONFIGDETAIL_FK
        // are non-nullable, and none has a default, so every insert must supply all three; all
        // other columns become NULL when omitted. Each decimal(18,2) column keeps only two decimal
        // places, so a latitude of 35.123456 is stored as 35.12. Table and column names must stay
        // exactly as written, since the model mapping and any stored queries refer to them by
        // these names.
        migrationBuilder.CreateTable(
            "BIN_ZBIN_DYCONFIG",
            table => new
            {
                ZBINDYCONFIG_DATABASENAME1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_SERVERHOST1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_SQLPASSWORD1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_SQLUSER1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_BACKUPDIRECTORY = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_RESTOREDIRECTORY = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIG_ORDERNO = table.Column<int>("int", nullable: true),
                ZBINDYCONFIG_LATITUDE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIG_LONGITUDE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIG_ACCURACY = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_DEFAULTVALUE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_ENTITYCODE = table.Column<int>("int", nullable: true),
                ZBINDYCONFIGDETAIL_FIELDCODE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_FIELDNAME = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_FIELDTITLE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_HEIGHT = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_ISHIDDEN = table.Column<decimal>("decimal(18,2)", nullable: false),
                ZBINDYCONFIGDETAIL_ORDERNO = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_WIDTH = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_DATASOURCE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_ITEMCODE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_VALUEFROM = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_VALUETO = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_VALUETYPE = table.Column<bool>("bit", nullable: false),
                ZBINDYCONFIGDETAIL_DYCONFIGCODE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_DYCONFIGTYPE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_FONTSIZE = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM1 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM2 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM3 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM4 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_LOOKUPITEM5 = table.Column<string>("nvarchar(max)", nullable: true),
                ZBINDYCONFIGDETAIL_MINUTES = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_NEXTAPPLYINHOURS = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_SOURCETABLENAME = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_FK = table.Column<int>("int", nullable: false),
                ZBINDYCONFIGDETAIL_LATITUDE = table.Column<decimal>("decimal(18,2)", nullable: true),
                ZBINDYCONFIGDETAIL_LONGITUDE = table.Column<decimal>("decimal(18,2)", nullable: true)
            });
    }
}
