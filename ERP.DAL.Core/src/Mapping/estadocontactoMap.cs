/*
 * Maps estadocontacto to the crm.estadocontacto table, with an identity key, a required estado of
 * up to 50 characters and a required empresaID. The foreign key lets each empresa hold many of
 * these rows through its estadocontactos collection.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class estadocontactoMap : IEntityTypeConfiguration<estadocontacto>
    {
        /// <summary>
        /// ClientSetNull means the database does not cascade an empresa delete. EF Core instead
        /// tries to null empresaID on tracked rows, and because empresaID is a required int,
        /// SaveChanges throws while such rows remain.
        /// </summary>
        public void Configure(EntityTypeBuilder<estadocontacto> builder)
        {
            // Primary Key
            builder.ToTable("estadocontacto", "crm");
            builder.HasKey(x => x.id).HasName("PK_estadocontacto").IsClustered();

            // Properties
            // Column id
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn();

            // Column estado
            builder.Property(x => x.estado).HasColumnName(@"estado").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);

            // Column empresaID
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.estadocontactos)
                   .HasForeignKey(c => c.empresaID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_estadocontacto_empresa");
        }
    }
}
