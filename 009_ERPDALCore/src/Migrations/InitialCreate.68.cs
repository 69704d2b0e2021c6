using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    /// <summary>
    /// The migration id in this attribute is what EF records in __EFMigrationsHistory; if it is
    /// renamed, databases that already applied it will treat it as new and run it again.
    /// </summary>
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <summary>
        /// Each database runs Up only once, so later schema changes belong in a new migration
        /// rather than in edits here.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // RECVER is filled by SQL Server on every insert and update, and EF uses it as a
            // concurrency token. The datetime audit columns reject dates before 1753, so
            // DateTime.MinValue cannot be stored. The non-null bit and int columns have no
            // database default.
            migrationBuilder.CreateTable(
                name: "STOK",
                columns: table => new
                {
                    SUP_KOD = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: false),
                    STOK_KOD2 = table.Column<string>(type: "nvarchar(12)", maxLength: 12, nullable: true),
                    BIRIM1 = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    TIP = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: false),
                    AKTIF = table.Column<bool>(type: "bit", nullable: false),
                    MAMULMU = table.Column<bool>(type: "bit", nullable: false),
                    YARI_MAMULMU = table.Column<bool>(type: "bit", nullable: false),
                    KDV_DURUMU = table.Column<bool>(type: "bit", nullable: false),
                    KAPALIMI = table.Column<bool>(type: "bit", nullable: false),
                    YURTDISIMI = table.Column<bool>(type: "bit", nullable: false),
                    FASONMU = table.Column<bool>(type: "bit", nullable: false),
                    MMGIRDISI = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT1 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT2 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT3 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT4 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT5 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT6 = table.Column<bool>(type: "bit", nullable: false),
                    OZELNOT7 = table.Column<bool>(type: "bit", nullable: false),
                    RECVER = table.Column<byte[]>(type: "timestamp(8)", rowVersion: true, maxLength: 8, fixedLength: true, nullable: false),
                    CRE_USER = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    CRE_DATE = table.Column<DateTime>(type: "datetime", nullable: true),
                    LUPD_USER = table.Column<string>(type: "nvarchar(25)", maxLength: 25, nullable: true),
                    LUPD_DATE = table.Column<DateTime>(type: "datetime", nullable: true),
                    SPECODE = table.Column<decimal>(type: "numeric(15,2)", nullable: true),
                    CONFIRMED = table.Column<int>(type: "int", nullable: true),
                    SINIF = table.Column<string>(type: "nvarchar(1)", maxLength: 1, nullable: true),
                    FULLTEST = table.Column<bool>(type: "bit", nullable: true),
                    LOTNOEXISTONLY = table.Column<bool>(type: "bit", nullable: true),
                    LOTNOFULLTRACK = table.Column<bool>(type: "bit", nullable: false),
                    LOTQUANTITY = table.Column<int>(type: "int", nullable: false),
                    TESTWITHGRADING = table.Column<bool>(type: "bit", nullable: false)
                });
        }
    }
}
