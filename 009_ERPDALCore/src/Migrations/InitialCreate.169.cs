using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Creates tables in the default schema. crm.crmentidad must already exist when this runs,
        /// because both foreign keys below reference it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No identity annotation on id, so the database generates no value and every insert
            // must supply one.
            migrationBuilder.CreateTable(
                name: "actividad",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    iniciofecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    realestado = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    finalfecha = table.Column<DateTime>(type: "datetime", nullable: true),
                    tipoactividad = table.Column<int>(type: "int", nullable: true),
                    requerimientoid = table.Column<int>(type: "int", nullable: false),
                    actividadpadreid = table.Column<int>(type: "int", nullable: true),
                    niveltarea = table.Column<int>(type: "int", nullable: true),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false),
                    duracion = table.Column<int>(type: "int", nullable: false),
                    userratingguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    userrating = table.Column<int>(type: "int", nullable: true),
                    ratingdate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ratingcomment = table.Column<string>(type: "varchar(512)", unicode: false, maxLength: 512, nullable: true),
                    requestorguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    workerguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: false),
                    userguid = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                },
                constraints: table =>
                {
                    // id is both the primary key and the foreign key, so each actividad row shares
                    // its id with exactly one crmentidad row.
                    table.PrimaryKey("PK_actividad", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Cascade means deleting the crmentidad row also deletes its actividad row,
                    // with no check from the application.
                    table.ForeignKey(
                        name: "FK_actividad_crmentidad",
                        column: x => x.id,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Cascade);
                });

            // campana uses the same shared-key layout as actividad: its id must already exist in
            // crm.crmentidad.
            migrationBuilder.CreateTable(
                name: "campana",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    nombre = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    descripcion = table.Column<string>(type: "nvarchar(40)", maxLength: 40, nullable: false),
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_campana", x => x.id)
                        .Annotation("SqlServer:Clustered", true);
                    // Restrict makes SQL Server reject deleting a crmentidad row while a campana
                    // row still uses its id, so the campana must be deleted first.
                    table.ForeignKey(
                        name: "FK_campana_crmentidad",
                        column: x => x.id,
                        principalSchema: "crm",
                        principalTable: "crmentidad",
                        principalColumn: "id",
                        onDelete: ReferentialAction.Restrict);
                });

            // suscripcion declares no key or foreign key here, so its id is neither unique-checked
            // nor tied to crmentidad by this migration. ratingcomment in actividad is varchar, so
            // text outside the column's code page is not stored as entered.
            migrationBuilder.CreateTable(
                name: "suscripcion",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false),
                    modelo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    bateria = table.Column<string>(type: "nvarchar(15)", maxLength: 15, nullable: true),
                    periodounidades = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false),
                    periodo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    tipoperiodo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    estadoperiodo = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: true),
                    precio4 = table.Column<string>(type: "nvarchar(83)", maxLength: 83, nullable: true),
                    tipoiva4 = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    transaccion4 = table.Column<string>(type: "nvarchar(22)", maxLength: 22, nullable: true),
                    version = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    contratoguid = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: true),
                    numerocontrato = table.Column<string>(type: "nvarchar(8)", maxLength: 8, nullable: true),
                    actualizada = table.Column<bool>(type: "bit", nullable: false),
                });
        }
    }
}
