namespace ERP.Database.Authentication
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    /// <summary>
    /// Database-first context of the authentication database: users, roles, employees, the
    /// companies and the ERP databases they may open. Its model comes from the metadata named in
    /// the connection string.
    /// </summary>
    public partial class AuthenticationDatabaseContainer : DbContext
    {
        public AuthenticationDatabaseContainer()
            : base("name=AuthenticationDatabaseContainer")
        {
        }

        public AuthenticationDatabaseContainer(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Whether the context has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model is read from the metadata in the connection string; building one from the
            // classes would only hide a wrong connection string.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<User> Users { get; set; }
        public DbSet<Role> Roles { get; set; }
        public DbSet<Employee> Employees { get; set; }
        public DbSet<Company> Companies { get; set; }
        public DbSet<Database> Databases { get; set; }
        public DbSet<CompanyDatabase> CompaniesDatabases { get; set; }
        public DbSet<AuthenticationEntity> AuthenticationEntities { get; set; }
        public DbSet<CompanyAuthenticationEntity> CompaniesAuthenticationEntities { get; set; }
        public DbSet<AuthenticationTable> AuthenticationTables { get; set; }
        public DbSet<AuthenticationTableField> AuthenticationTableFields { get; set; }
        public DbSet<EmployeeDepartment> EmployeesDepartments { get; set; }
        public DbSet<EmployeeCostCenter> EmployeesCostCenters { get; set; }
        public DbSet<EmployeeDeposit> EmployeesDeposits { get; set; }
        public DbSet<EmployeeProductGroup> EmployeesProductGroups { get; set; }
        public DbSet<RoleCostCenter> RoleCostCenters { get; set; }
    }
}
