/*
 * Maps proceso in dbo.proceso for Entity Framework Core. Each row holds its company, state, time,
 * user, machine, free-text parameters and result. It may point to a parent proceso through
 * idpadre, which forms a tree, and a row-version column guards concurrent updates.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class procesoMap : IEntityTypeConfiguration<proceso>
    {
        public void Configure(EntityTypeBuilder<proceso> builder)
        {
            builder.ToTable("proceso", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_proceso");
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // idpadre is nullable, so a row with no parent is a root of the tree.
            builder.Property(x => x.idpadre).HasColumnName("idpadre").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.estado).HasColumnName("estado").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.parametros).HasColumnName("parametros").HasColumnType("nvarchar(max)").IsRequired(false);
            // IsRowVersion makes versionfila a concurrency token that SQL Server fills. An update
            // puts the loaded value in its WHERE clause; if another writer changed the row first,
            // no row matches and SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().HasMaxLength(8).IsFixedLength().IsRowVersion();
            builder.Property(x => x.usuario).HasColumnName("usuario").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.pc).HasColumnName("pc").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.resultado).HasColumnName("resultado").HasColumnType("nvarchar(max)").IsRequired(false);

            builder.HasOne(a => a.empresa).WithMany(b => b.procesos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_proceso_empresa");
            // This is a self-reference: proceso_idpadre is the parent and procesos are its
            // children. Deleting a parent does not cascade in the database.
            builder.HasOne(a => a.proceso_idpadre).WithMany(b => b.procesos).HasForeignKey(c => c.idpadre).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_proceso_procesopadre");

            // The key order is estado, fechahora, idpadre, so the index serves queries that filter
            // by estado, optionally narrowed by time.
            builder.HasIndex(x => new {x.estado,x.fechahora,x.idpadre}).HasName("IX_proceso_estadofechahora");
            builder.HasIndex(x => x.idpadre).HasName("IX_proceso_idpadre");
        }
    }
}
