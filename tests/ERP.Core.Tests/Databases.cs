using System.Security;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using AuthDatabase = ERP.Database.Authentication.Database;

namespace ERP.Core.Tests;

/// <summary>
/// The databases of the tests that sign in and read and write: the authentication database the
/// test configuration names, and a company database a test, on the SQLite stand-in for SQL Server.
/// Their tests run one at a time, since the signed-in user and the selected database are the
/// process's.
/// </summary>
[CollectionDefinition(nameof(Databases), DisableParallelization = true)]
public class Databases
{
    private const string Server = "erp";
    private static readonly Lazy<bool> _authentication = new(() =>
    {
        SqlServerOnSqlite.CreateTables(Server, "Authentication", "AuthenticationModel");
        return true;
    });

    public static SecureString Secure(string text)
    {
        var secure = new SecureString();
        foreach (var c in text)
            secure.AppendChar(c);
        secure.MakeReadOnly();
        return secure;
    }

    /// <summary>
    /// A new company database: its catalog with the ERP tables and its row in the authentication
    /// database.
    /// </summary>
    public static AuthDatabase NewCompanyDatabase()
    {
        _ = _authentication.Value;
        string catalog = "Erp" + Guid.NewGuid().ToString("N");
        SqlServerOnSqlite.CreateTables(Server, catalog, "ErpDatabaseModel");
        using var authentication = new AuthenticationDatabaseContainer();
        var database = authentication.Databases.Add(new AuthDatabase { CatalogName = catalog, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        authentication.SaveChanges();
        return database;
    }

    /// <summary>
    /// A new active user of a new role, whose password is stored as the users screen stores it.
    /// </summary>
    public static User NewUser(string password, bool isDeleted = false)
    {
        _ = _authentication.Value;
        using var authentication = new AuthenticationDatabaseContainer();
        string salt = Security.Salt(16);
        var user = authentication.Users.Add(new User
        {
            Username = "user" + Guid.NewGuid().ToString("N"),
            Salt = salt,
            Password = Security.Hash(Secure(password), true, salt),
            IsActive = true,
            isDeleted = isDeleted,
            Role = new Role { Name = "Sales", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now },
            CreatedAt = DateTime.Now,
            UpdatedAt = DateTime.Now
        });
        authentication.SaveChanges();
        return user;
    }

    /// <summary>
    /// The selected company database's context, as the program opens one.
    /// </summary>
    public static ErpDatabaseContainer Erp() => new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

    /// <summary>
    /// A context on the selected company database for tests that write only the rows a rule
    /// reads: the links they leave out are not enforced on its connection, nor validated on save.
    /// </summary>
    public static ErpDatabaseContainer OpenErp()
    {
        var erp = Erp();
        erp.Configuration.ValidateOnSaveEnabled = false;
        erp.Database.Connection.Open();
        erp.Database.ExecuteSqlCommand(System.Data.Entity.TransactionalBehavior.DoNotEnsureTransaction, "PRAGMA foreign_keys = OFF");
        return erp;
    }

    /// <summary>
    /// A new company database, selected, and such a context on it.
    /// </summary>
    public static ErpDatabaseContainer NewErp()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        return OpenErp();
    }
}
