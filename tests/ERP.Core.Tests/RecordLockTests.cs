using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A screen locks the record it edits in the name of the signed-in session and of this
/// process; on exit the program releases the record locks this process took. A process that took
/// none (closed from the login window) opens no database to do so.
/// </summary>
[Collection(nameof(Databases))]
public class RecordLockTests
{
    [Fact]
    public void ALockNamesTheSessionProcessAndRecordAndExitReleasesIt()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        var session = SessionHandler.Start(NewUser("Corrugated-42").Id);
        Counter counter;
        Table counters;
        using (var erp = Erp())
        {
            counters = erp.Tables.Add(new Table { Name = "Counters", EntityName = nameof(Counter), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            counter = erp.Counters.Add(new Counter { Code = "INV", Table = counters, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            erp.SaveChanges();
        }
        var model = new CounterModel(counter);

        model.Lock();

        Assert.True(model.IsLocked);
        using (var erp = Erp())
        {
            var recordLock = erp.Locks.Single();
            Assert.Equal((session.Id, counters.Id, counter.Id, Environment.ProcessId, false),
                (recordLock.SessionId, recordLock.TableId, recordLock.TableRecordId, recordLock.Pid, recordLock.IsDeleted));
        }

        BaseModel<User, IGenericTable<ITableField>>.RemoveDeathLocks();

        Assert.False(model.IsLocked);
        using (var erp = Erp())
            Assert.True(erp.Locks.Single().IsDeleted);
        SessionHandler.Destroy();
    }

    [Fact]
    public void ExitingWithoutHeldLocksOpensNoDatabase()
    {
        // A connection named in no configuration: opening it would fail.
        DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString = "name=NoSuchDatabase";

        var failure = Record.Exception(() => BaseModel<User, IGenericTable<ITableField>>.RemoveDeathLocks());

        Assert.Null(failure);
    }
}
