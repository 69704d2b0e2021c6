using ERP.DAL.Core;
using Fennetix.Common.Synchronization;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace ERP.DAL.Core.Migrations
{
    public partial class InitialCreate : Migration
    {
    }
}
