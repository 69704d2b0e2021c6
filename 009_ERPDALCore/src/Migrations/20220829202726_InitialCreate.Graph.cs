#pragma warning disable CS1591

namespace ERP.DAL.Core.Migrations
{
    using Microsoft.EntityFrameworkCore.Migrations;

    public partial class InitialCreate : Migration
    {
    }
}

#pragma warning restore CS1591
