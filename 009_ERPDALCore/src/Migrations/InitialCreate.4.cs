using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Applies the whole initial schema in one step. The migration id in the attribute above is
        /// the key EF Core records in the migrations history table, so renaming it makes an already
        /// migrated database look unmigrated and this Up would run again against tables that
        /// already exist.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The tables below name no schema, so they go to the default schema. EnsureSchema
            // creates dbo only if it is absent, and it is a no-op on a normal SQL Server database.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // Created with no primary key: the constraints block is empty and every column is
            // nullable. As a result, nothing stops duplicate rows or rows that are entirely null.
            migrationBuilder.CreateTable(
                name: "sysdiagrams",
                columns: table => new
                {
                    name = table.Column<string>(type: "nvarchar(160)", nullable: true),
                    principal_id = table.Column<int>(type: "int", nullable: true),
                    diagram_id = table.Column<int>(type: "int", nullable: true),
                    version = table.Column<int>(type: "int", nullable: true),
                    definition = table.Column<byte[]>(type: "varbinary(max)", nullable: true)
                },
                constraints: table =>
                {
                });

            // Also created with no primary key. Id is non-nullable, but no uniqueness rule applies
            // to it. CreateDate and ChangeDate are datetime, which only accepts dates from 1753
            // onward, so writing DateTime.MinValue into them fails.
            migrationBuilder.CreateTable(
                name: "sysdiagram1",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    Ad = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    MusteriTipi = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Aciklama = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    CreateUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ChangeUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    ChangeDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    TakipKodu = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    DosyaAd = table.Column<string>(type: "nvarchar(70)", nullable: true),
                    MersisNo = table.Column<string>(type: "nvarchar(60)", nullable: true),
                    Url = table.Column<string>(type: "nvarchar(30)", nullable: true)
                },
                constraints: table =>
                {
                });

            // The address and contact register. Every non-nullable bit, int and nvarchar column
            // here has no database default, so an insert must supply a value for each of them. EF
            // Core sends the CLR default (false, 0) for unset non-nullable properties, but a raw
            // SQL INSERT that leaves out any of them fails. KATEGORI, CINSIYET and CODE87 are
            // non-nullable strings, so they need an explicit value even through EF Core, since a
            // null string is rejected.
            migrationBuilder.CreateTable(
                name: "ADRS",
                columns: table => new
                {
                    KATEGORI = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: false),
                    ID_NO = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    ADRS_ID = table.Column<decimal>(type: "numeric(10,0)", nullable: false),
                    CREATED = table.Column<bool>(type: "bit", nullable: false),
                    CANSEND = table.Column<bool>(type: "bit", nullable: false),
                    CINSIYET = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    STOK_KONTROL_TIP = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    SGMREMOTEID = table.Column<byte[]>(type: "timestamp(8)", fixedLength: true, maxLength: 8, rowVersion: true, nullable: false),
                    CHANGED = table.Column<bool>(type: "bit", nullable: false),
                    CODE1 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CODE2 = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: true),
                    CODE3 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    CODE4 = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    CODE5 = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CODE6 = table.Column<DateTime>(type: "datetime", nullable: true),
                    CODE7 = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CODE8 = table.Column<DateTime>(type: "datetime", nullable: true),
                    CODE9 = table.Column<int>(type: "int", nullable: false),
                    CODE10 = table.Column<bool>(type: "bit", nullable: false),
                    CODE11 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE12 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE13 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE14 = table.Column<bool>(type: "bit", nullable: false),
                    CODE15 = table.Column<bool>(type: "bit", nullable: false),
                    CODE16 = table.Column<bool>(type: "bit", nullable: false),
                    CODE17 = table.Column<bool>(type: "bit", nullable: false),
                    CODE18 = table.Column<bool>(type: "bit", nullable: false),
                    CODE19 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CODE20 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE21 = table.Column<bool>(type: "bit", nullable: false),
                    CODE22 = table.Column<bool>(type: "bit", nullable: false),
                    CODE23 = table.Column<bool>(type: "bit", nullable: false),
                    CODE24 = table.Column<bool>(type: "bit", nullable: false),
                    CODE25 = table.Column<bool>(type: "bit", nullable: false),
                    CODE26 = table.Column<int>(type: "int", nullable: true),
                    CODE27 = table.Column<int>(type: "int", nullable: true),
                    CODE28 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE29 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE30 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE31 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE32 = table.Column<bool>(type: "bit", nullable: false),
                    CODE33 = table.Column<bool>(type: "bit", nullable: false),
                    CODE34 = table.Column<bool>(type: "bit", nullable: false),
                    CODE35 = table.Column<bool>(type: "bit", nullable: false),
                    CODE36 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    CODE37 = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    CODE38 = table.Column<DateTime>(type: "date", nullable: true),
                    CODE39 = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    CODE40 = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    CODE41 = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true),
                    CODE42 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE43 = table.Column<bool>(type: "bit", nullable: false),
                    CODE44 = table.Column<bool>(type: "bit", nullable: false),
                    CODE45 = table.Column<bool>(type: "bit", nullable: false),
                    CODE46 = table.Column<bool>(type: "bit", nullable: false),
                    CODE47 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CODE48 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE49 = table.Column<bool>(type: "bit", nullable: false),
                    CODE50 = table.Column<bool>(type: "bit", nullable: false),
                    CODE51 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE52 = table.Column<bool>(type: "bit", nullable: false),
                    CODE53 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE54 = table.Column<bool>(type: "bit", nullable: true),
                    CODE55 = table.Column<bool>(type: "bit", nullable: true),
                    CODE56 = table.Column<bool>(type: "bit", nullable: true),
                    CODE57 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE58 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE59 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE60 = table.Column<bool>(type: "bit", nullable: false),
                    CODE61 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE62 = table.Column<bool>(type: "bit", nullable: false),
                    CODE63 = table.Column<bool>(type: "bit", nullable: false),
                    CODE64 = table.Column<int>(type: "int", nullable: true),
                    CODE65 = table.Column<int>(type: "int", nullable: true),
                    CODE66 = table.Column<int>(type: "int", nullable: true),
                    CODE67 = table.Column<int>(type: "int", nullable: true),
                    CODE68 = table.Column<int>(type: "int", nullable: true),
                    CODE69 = table.Column<int>(type: "int", nullable: true),
                    CODE70 = table.Column<int>(type: "int", nullable: true),
                    CODE71 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE72 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE73 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE74 = table.Column<string>(type: "nvarchar(70)", maxLength: 70, nullable: true),
                    CODE75 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    CODE76 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    CODE77 = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true),
                    CODE78 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE79 = table.Column<bool>(type: "bit", nullable: false),
                    CODE80 = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: true),
                    CODE81 = table.Column<bool>(type: "bit", nullable: false),
                    CODE82 = table.Column<bool>(type: "bit", nullable: true),
                    CODE83 = table.Column<bool>(type: "bit", nullable: false),
                    CODE84 = table.Column<int>(type: "int", nullable: false),
                    CODE85 = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    CODE86 = table.Column<bool>(type: "bit", nullable: false),
                    CODE87 = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    CODE88 = table.Column<bool>(type: "bit", nullable: false),
                    CODE89 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE90 = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: true),
                    CODE91 = table.Column<bool>(type: "bit", nullable: true),
                    CODE92 = table.Column<int>(type: "int", nullable: false),
                    CODE93 = table.Column<bool>(type: "bit", nullable: true),
                    CODE94 = table.Column<bool>(type: "bit", nullable: false),
                    CODE95 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    CODE96 = table.Column<bool>(type: "bit", nullable: false),
                    CODE97 = table.Column<DateTime>(type: "date", nullable: true),
                    CODE98 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    CODE99 = table.Column<bool>(type: "bit", nullable: false),
                    CODE100 = table.Column<bool>(type: "bit", nullable: false),
                    CODE101 = table.Column<bool>(type: "bit", nullable: false),
                    CODE102 = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    // Composite key ordered ADRS_ID first, then ID_NO. The key index is sorted by
                    // ADRS_ID, so a lookup by ID_NO alone cannot seek on it. The same ID_NO may
                    // repeat under different ADRS_ID values. ADRS_ID is numeric(10,0), so it holds
                    // whole numbers of up to ten digits, for example 9999999999, which is beyond
                    // the int range. That is why it maps to decimal rather than int.
                    table.PrimaryKey("PK_ADRS", x => new { x.ADRS_ID, x.ID_NO });
                });

            // The customer account table. The st_ columns carry record status, follow-up plan and
            // stage, and audit fields, while the TliField columns are free custom fields. Name and
            // KisiKod are the only required strings. Every TliField column is nullable, so any of
            // them may be left out on insert.
            migrationBuilder.CreateTable(
                name: "CARI",
                columns: table => new
                {
                    st_Guid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    st_RecStatus = table.Column<int>(type: "int", nullable: false),
                    st_TakipPlanId = table.Column<int>(type: "int", nullable: false),
                    st_TakipStageId = table.Column<int>(type: "int", nullable: true),
                    st_TakipStageStartDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    st_Notmu = table.Column<string>(type: "nvarchar(200)", nullable: true),
                    st_CreateUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    st_CreateDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    st_ChangeUser = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    st_ChangeDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(50)", nullable: false),
                    TaxNumber = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    TaxOffice = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    OwnerNameSurname = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    Address1 = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    Address2 = table.Column<string>(type: "nvarchar(250)", nullable: true),
                    City = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    District = table.Column<string>(type: "nvarchar(50)", nullable: true),
                    Phone1 = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Phone2 = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Mobile = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    Notes = table.Column<string>(type: "nvarchar(500)", nullable: true),
                    EMail = table.Column<string>(type: "nvarchar(30)", nullable: true),
                    KisiKod = table.Column<string>(type: "nvarchar(70)", nullable: false),
                    SaticiId = table.Column<int>(type: "int", nullable: true),
                    TliField1 = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    TliField2 = table.Column<int>(type: "int", nullable: true),
                    TliField3 = table.Column<string>(type: "nvarchar(20)", nullable: true),
                    TliField4 = table.Column<int>(type: "int", nullable: true),
                    TliField5 = table.Column<DateTime>(type: "datetime", nullable: true),
                    TliField6 = table.Column<int>(type: "int", nullable: true),
                    TliField7 = table.Column<int>(type: "int", nullable: true),
                    TliField8 = table.Column<int>(type: "int", nullable: true),
                    TliField9 = table.Column<int>(type: "int", nullable: true),
                    TliField10 = table.Column<int>(type: "int", nullable: true),
                    TliField11 = table.Column<int>(type: "int", nullable: true),
                    TliField12 = table.Column<DateTime>(type: "datetime", nullable: true),
                    TliField13 = table.Column<DateTime>(type: "datetime", nullable: true),
                    TliField14 = table.Column<int>(type: "int", nullable: true),
                    TliField15 = table.Column<int>(type: "int", nullable: true),
                    TliField16 = table.Column<string>(type: "nvarchar(500)", nullable: true),
                    TliField17 = table.Column<string>(type: "nvarchar(100)", nullable: true),
                    TliField18 = table.Column<string>(type: "nvarchar(25)", nullable: true),
                    TliField19 = table.Column<string>(type: "nvarchar(70)", nullable: true),
                    TliField20 = table.Column<string>(type: "nvarchar(70)", nullable: true),
                    TliField21 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField22 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField23 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField24 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField25 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField26 = table.Column<string>(type: "nvarchar(1000)", nullable: true),
                    TliField27 = table.Column<string>(type: "nvarchar(3)", nullable: true),
                    TliField28 = table.Column<bool>(type: "bit", nullable: true),
                    TliField29 = table.Column<string>(type: "nvarchar(2)", nullable: true),
                    TliField30 = table.Column<bool>(type: "bit", nullable: true),
                    TliField31 = table.Column<string>(type: "nvarchar(1)", nullable: true),
                    TliField32 = table.Column<bool>(type: "bit", nullable: true),
                    TliField33 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField34 = table.Column<bool>(type: "bit", nullable: true),
                    TliField35 = table.Column<bool>(type: "bit", nullable: true),
                    TliField36 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField37 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField38 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField39 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField40 = table.Column<bool>(type: "bit", nullable: true),
                    TliField41 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField42 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField43 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField44 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField45 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField46 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField47 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField48 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField49 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField50 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField51 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField52 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField53 = table.Column<decimal>(type: "numeric(10,0)", nullable: true),
                    TliField54 = table.Column<int>(type: "int", nullable: true)
                },
                constraints: table =>
                {
                    // Keyed on a uniqueidentifier, so the application has to assign st_Guid before
                    // insert. No other column here is unique, which means two rows with the same
                    // Name or KisiKod are accepted.
                    table.PrimaryKey("PK_CARI", x => x.st_Guid);
                });
        }

        /// <summary>
        /// Reverses Up by dropping all four tables and every row in them. The dbo schema is left in
        /// place. None of these tables references another, so the drop order is not forced by any
        /// constraint.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // ADRS is dropped together with its row-version column and its composite key, so any
            // concurrency values held by clients become meaningless afterwards.
            migrationBuilder.DropTable(
                name: "ADRS");

            // Dropping CARI also drops PK_CARI. Any later table that adds a foreign key to CARI
            // has to be dropped before this step.
            migrationBuilder.DropTable(
                name: "CARI");

            // Only the table created in Up is dropped here. The matching drop for the other
            // diagram table follows.
            migrationBuilder.DropTable(
                name: "sysdiagram1");

            // sysdiagrams is dropped last. Since it has no key or references, it could be dropped
            // at any point in this sequence.
            migrationBuilder.DropTable(
                name: "sysdiagrams");
        }
    }
}
