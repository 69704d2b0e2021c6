/*
 * Maps audit rows to dbo.logaudit. Each row stores a table name, key values, old and new values, a
 * user name, an operation and a required empresaID tied to empresa. Non-unique indexes speed up
 * lookups by table name or by any of the three optional id columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Metadata;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logauditMap : IEntityTypeConfiguration<logaudit>
    {
       public void Configure(EntityTypeBuilder<logaudit> builder)
       {
		    builder.ToTable("logaudit", "dbo");
		    builder.HasKey(x => x.id).IsClustered().HasName("PK_logaudit");
		
			// A bigint identity starting at 1 lets the key run past the int limit of 2,147,483,647
			// rows; EF Core reads the assigned value back after the insert.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.datetime).HasColumnName("datetime").HasColumnType("datetime").IsRequired();
			builder.Property(x => x.tablename).HasColumnName("tablename").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
			builder.Property(x => x.keyvalues).HasColumnName("keyvalues").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
			// Both value columns are nullable nvarchar(max), so a row may store only one side, and
			// content of any length fits.
			builder.Property(x => x.oldvalues).HasColumnName("oldvalues").HasColumnType("nvarchar(max)").IsRequired(false);
			builder.Property(x => x.newvalues).HasColumnName("newvalues").HasColumnType("nvarchar(max)").IsRequired(false);
			builder.Property(x => x.username).HasColumnName("username").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
			builder.Property(x => x.operation).HasColumnName("operation").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
			// idi, idb and idsk are an int, a bigint and a string of up to 50 characters, all
			// optional, each with its own index below.
			builder.Property(x => x.idi).HasColumnName("idi").HasColumnType("int").IsRequired(false);
			builder.Property(x => x.idb).HasColumnName("idb").HasColumnType("bigint").IsRequired(false);
			builder.Property(x => x.idsk).HasColumnName("idsk").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

		    builder.HasOne(a => a.empresa).WithMany(b => b.logaudits).HasForeignKey(c => c.empresaID).HasConstraintName("FK_logaudit_empresa").OnDelete(DeleteBehavior.ClientSetNull);

				// None of these indexes is unique, so many audit rows may share a value.
				builder.HasIndex(x => x.idb).HasName("IX_logaudit_idb");
				builder.HasIndex(x => x.idi).HasName("IX_logaudit_idi");
				builder.HasIndex(x => x.idsk).HasName("IX_logaudit_idsk");
				builder.HasIndex(x => x.tablename).HasName("IX_logaudit_tablename");


       }
    }
}
