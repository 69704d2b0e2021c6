namespace ERP.DAL.Mobile
{
  public partial class SQLiteDatabase
  {
    /// <summary>
    /// Schema version written with the creation script and by Update; each database overrides it.
    /// </summary>
    public virtual int CURRENT_VERSION
    {
      get { return 1; }
    }
  }
}
