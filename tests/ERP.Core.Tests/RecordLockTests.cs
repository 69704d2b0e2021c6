using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;

namespace ERP.Core.Tests;

/// <summary>
/// A4: on exit the program releases the record locks this process took; a process that took
/// none (closed from the login window) opens no database to do so: here the connection it
/// would open is named in no configuration, so opening it would fail.
/// </summary>
public class RecordLockTests
{
    [Fact]
    public void ExitingWithoutHeldLocksOpensNoDatabase()
    {
        var failure = Record.Exception(() => BaseModel<User, IGenericTable<ITableField>>.RemoveDeathLocks());

        Assert.Null(failure);
    }
}
