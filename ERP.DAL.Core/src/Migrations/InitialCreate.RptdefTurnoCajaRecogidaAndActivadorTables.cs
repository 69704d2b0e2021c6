using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.Extensions.DependencyInjection;
using ERP.DAL.Core;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
        private sealed partial class TableDefinitions
        {
            internal sealed class RptdefColumnSet
            {
                public OperationBuilder<AddColumnOperation> id { get; set; }
                public OperationBuilder<AddColumnOperation> empresaID { get; set; }
                public OperationBuilder<AddColumnOperation> seriesesClause { get; set; }
                public OperationBuilder<AddColumnOperation> tipodocID { get; set; }
                public OperationBuilder<AddColumnOperation> name { get; set; }
                public OperationBuilder<AddColumnOperation> xmlPath { get; set; }
                public OperationBuilder<AddColumnOperation> printerName { get; set; }
                public OperationBuilder<AddColumnOperation> printerPath { get; set; }
                public OperationBuilder<AddColumnOperation> active { get; set; }
            }

            internal sealed class TurnoCajaRecogidaColumnSet
            {
                public OperationBuilder<AddColumnOperation> id { get; set; }
                public OperationBuilder<AddColumnOperation> turnocajaID { get; set; }
                public OperationBuilder<AddColumnOperation> monto { get; set; }
                public OperationBuilder<AddColumnOperation> fecha { get; set; }
            }

            internal sealed class ActivadorColumnSet
            {
                public OperationBuilder<AddColumnOperation> activadorID { get; set; }
                public OperationBuilder<AddColumnOperation> nombre { get; set; }
                public OperationBuilder<AddColumnOperation> descripcion { get; set; }
                public OperationBuilder<AddColumnOperation> tablaname { get; set; }
                public OperationBuilder<AddColumnOperation> reccstatus { get; set; }
                public OperationBuilder<AddColumnOperation> webuser { get; set; }
            }

            internal RptdefColumnSet RptdefColumns(ColumnsBuilder table)
            {
                var id = table.Column<int>(type: "int", nullable: false)
                    .Annotation("SqlServer:Identity", "1, 1");

                var empresaID = table.Column<int>(type: "int", nullable: true);

                var seriesesClause = table.Column<string>(type: "nvarchar(max)", nullable: false);

                var tipodocID = table.Column<string>(type: "nvarchar(4)", maxLength: 4, nullable: true);

                var name = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: true);

                var xmlPath = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true);

                var printerName = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: true);

                var printerPath = table.Column<string>(type: "nvarchar(20)", maxLength: 20, nullable: false);

                var active = table.Column<bool>(type: "bit", nullable: false);
                return new RptdefColumnSet
                {
                    id = id,
                    empresaID = empresaID,
                    seriesesClause = seriesesClause,
                    tipodocID = tipodocID,
                    name = name,
                    xmlPath = xmlPath,
                    printerName = printerName,
                    printerPath = printerPath,
                    active = active
                };
            }

            internal void RptdefConstraints(CreateTableBuilder<RptdefColumnSet> table)
            {
                table.PrimaryKey("PK_rptdef", x => x.id)
                    .Annotation("SqlServer:Clustered", true);

                table.ForeignKey(
                    name: "FK_rptdef_empresa",
                    column: x => x.empresaID,
                    principalTable: "empresa",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);

                table.ForeignKey(
                    name: "FK_rptdef_tipodoc",
                    column: x => x.tipodocID,
                    principalTable: "tipodoc",
                    principalColumn: "codigo",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
            }

            internal TurnoCajaRecogidaColumnSet TurnoCajaRecogidaColumns(ColumnsBuilder table)
            {
                return new TurnoCajaRecogidaColumnSet
                {
                    id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    turnocajaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    monto = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    fecha = table.Column<DateTime>(type: "datetime", nullable: false)
                };
            }

            internal void TurnoCajaRecogidaConstraints(CreateTableBuilder<TurnoCajaRecogidaColumnSet> table)
            {
                table.PrimaryKey("PK_turnocajarecogida", x => x.id)
                    .Annotation("SqlServer:Clustered", true);

                table.ForeignKey(
                    name: "FK_turnocajarecogida_tunocaja",
                    column: x => x.turnocajaID,
                    principalTable: "turnocaja",
                    principalColumn: "id",
                    principalSchema: "dbo",
                    onUpdate: ReferentialAction.NoAction,
                    onDelete: ReferentialAction.Restrict);
            }

            internal ActivadorColumnSet ActivadorColumns(ColumnsBuilder table)
            {
                var activadorID = table.Column<int>(type: "int", nullable: false);

                var nombre = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true);

                var descripcion = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: true);

                var tablaname = table.Column<string>(type: "nvarchar(1000)", maxLength: 1000, nullable: true);

                var reccstatus = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true);

                var webuser = table.Column<string>(type: "nvarchar(6)", maxLength: 6, nullable: false);

                return new ActivadorColumnSet
                {
                    activadorID = activadorID,
                    nombre = nombre,
                    descripcion = descripcion,
                    tablaname = tablaname,
                    reccstatus = reccstatus,
                    webuser = webuser
                };
            }
        }
    }
}
