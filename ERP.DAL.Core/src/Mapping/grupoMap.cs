/*
 * Describes to Entity Framework Core how the grupo entity maps onto the dbo.grupo table: column
 * types and nullability, the primary key, a row-version column, a link to empresa, and a
 * self-reference through grupopadre that lets groups nest under a parent group. Configure applies
 * the generated mapping first and then passes the same builder to InitializePartial, which removes
 * JerarqIds from the model.
 */
#region

using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;


#endregion

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// As an IEntityTypeConfiguration it has effect only once applied to a ModelBuilder, and since
    /// it holds no state each call to Configure works only on the builder it receives.
    /// </summary>
    public class grupoMap : IEntityTypeConfiguration<grupo>
    {
        /// <summary>
        /// The key codigo is a caller-supplied code of up to 8 characters that the database never
        /// generates. grupopadre uses the same nvarchar(8) type so it can hold a parent's codigo,
        /// and it is nullable so a top-level group has no parent. versionfila is the concurrency
        /// token: EF adds its loaded value to the WHERE clause of updates and deletes, so if the
        /// row changed elsewhere in the meantime, SaveChanges throws DbUpdateConcurrencyException.
        /// With ClientSetNull on the nullable grupopadre link, the database does no cascading, and
        /// EF clears the key only in tracked child groups when their parent is deleted.
        /// </summary>
        public void Configure(EntityTypeBuilder<grupo> builder)
        {
            //ToTable - datatable
            builder.ToTable("grupo", "dbo");

            //HasKey - primary key 
            builder.HasKey(x => x.codigo)
                   .HasName("PK_grupos")
                   .IsClustered();

            // Property - 
            builder.Property(x => x.codigo)
                   .HasColumnName("codigo")
                   .HasColumnType("nvarchar(8)")
                   .HasMaxLength(8)
                   .IsRequired()
                   .ValueGeneratedNever();
            // Property - 
            builder.Property(x => x.nombre)
                   .HasColumnName("nombre")
                   .HasColumnType("nvarchar(50)")
                   .HasMaxLength(50)
                   .IsRequired();
            // Property - 
            builder.Property(x => x.grupopadre)
                   .HasColumnName("grupopadre")
                   .HasColumnType("nvarchar(8)")
                   .HasMaxLength(8)
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.versionfila)
                   .HasColumnName("versionfila")
                   .HasColumnType("timestamp(8)")
                   .HasMaxLength(8)
                   .IsFixedLength(true)
                   .IsRequired()
                   .IsRowVersion();
            // Property - 
            builder.Property(x => x.creadopor)
                   .HasColumnName("creadopor")
                   .HasColumnType("nvarchar(25)")
                   .HasMaxLength(25)
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.fcreo)
                   .HasColumnName("fcreo")
                   .HasColumnType("datetime")
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.modifipor)
                   .HasColumnName("modifipor")
                   .HasColumnType("nvarchar(25)")
                   .HasMaxLength(25)
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.fupdate)
                   .HasColumnName("fupdate")
                   .HasColumnType("datetime")
                   .IsRequired(false);
            // Property - 
            builder.Property(x => x.nopermitedescuentos)
                   .HasColumnName("nopermitedescuentos")
                   .HasColumnType("bit")
                   .IsRequired();
            // Property - 
            builder.Property(x => x.empresaID)
                   .HasColumnName("empresaID")
                   .HasColumnType("int")
                   .IsRequired();
            // Property - 
            builder.Property(x => x.nodispventa)
                   .HasColumnName("nodispventa")
                   .HasColumnType("bit")
                   .IsRequired();


            // Relationship - one to many

            builder.HasOne(a => a.empresa)
                    .WithMany( b => b.grupos)
                    .HasForeignKey( c => c.empresaID)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_grupo_empresa");

            // Relationship - one to many

            builder.HasOne(a => a.grupo_grupopadre)
                    .WithMany( b => b.grupos)
                    .HasForeignKey( c => c.grupopadre)
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_grupos_grupos");

            // Runs after the generated mapping, so any adjustments made there act on the finished
            // configuration.
            this.InitializePartial(builder);
        }

        private void InitializePartial(EntityTypeBuilder<grupo> builder)
        {
            #region For child navigation
			// Ignore keeps JerarqIds out of the model, so EF neither expects a column for it nor
			// reads or writes it, and its value lives only on the object in memory.
			builder.Ignore(t => t.JerarqIds);
			#endregion
        }

    }
}
