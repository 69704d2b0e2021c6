/*
 * Maps the enumeracion entity to the dbo.enumeracion table, setting each property's column name,
 * SQL type, nullability and maximum length. Entity Framework Core calls Configure when this
 * configuration is applied to a model builder.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class enumeracionMap : IEntityTypeConfiguration<enumeracion>
    {
        public void Configure(EntityTypeBuilder<enumeracion> builder)
        {
            // Primary Key
            builder.ToTable("enumeracion", "dbo");
            // The key is a database-generated identity int, so inserts leave id unset and EF Core
            // reads the new value back. idenum, idtexto and tipoenum may be null, while
            // descripcion is required and limited to 200 characters.
            builder.HasKey(x => x.id).HasName("PK_enumeracion").IsClustered();

            // Properties
            // Column id
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn();

            // Column idenum
            builder.Property(x => x.idenum).HasColumnName(@"idenum").HasColumnType("int").IsRequired(false);

            // Column idtexto
            builder.Property(x => x.idtexto).HasColumnName(@"idtexto").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

            // Column tipoenum
            builder.Property(x => x.tipoenum).HasColumnName(@"tipoenum").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

            // Column descripcion
            builder.Property(x => x.descripcion).HasColumnName(@"descripcion").HasColumnType("nvarchar(200)").IsRequired(true).HasMaxLength(200);
        }
    }
}
