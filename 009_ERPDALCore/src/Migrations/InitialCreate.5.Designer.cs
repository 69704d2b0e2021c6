using ERP.DAL.Core;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion.Internal;

namespace ERP.DAL.Core.Migrations
{
    [DbContext(typeof(ERPContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20220829202726_InitialCreate")]
    public partial class InitialCreate : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
