/*
 * Defines a seven-member enum whose default value, zero, is Written.
 */
namespace ERP.Database
{
    /// <summary>
    /// Members are numbered zero to six in order, so reordering renumbers them.
    /// </summary>
    public enum SyncDataState { Written, Read, Sent, Confirmed, Error, WrittenCancelled, ReadCancelled }
}
