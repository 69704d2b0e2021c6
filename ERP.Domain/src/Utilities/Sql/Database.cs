/*
 * Wraps one SqlConnection, built from the constructor's string and shared by every query. Connect
 * and Disconnect catch every failure and only print to the console, so callers get no signal of
 * success. Both Execute methods are lazy iterators: nothing runs until enumeration begins. A first
 * ExecuteReader serves only to catch query errors, printing the message and yielding nothing. Its
 * reader is closed before the rows are read through DbCommandExtensions on the same command.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ERP.Domain.Utilities.Sql
{
  public class Database
  {
    private string _connetionString;
    private SqlConnection _connection;

    public SqlConnection Connection => _connection;

    public Database(string connectionString)
    {
      _connetionString = connectionString;
      _connection = new SqlConnection(_connetionString);
    }

    public void Connect()
    {
      try
      {
        _connection.Open();
        Console.WriteLine("Connected Successfully!");

      }
      catch (Exception)
      {
        Console.WriteLine("Errore");
      }
    }

    public void Disconnect()
    {

      try
      {
        _connection.Close();
        Console.WriteLine("Disconnected Successfully!");

      }
      catch (Exception)
      {
        Console.WriteLine("Error while disconnecting");

      }
    }

    /// <summary>
    /// Each row comes back as a list of column values turned into strings. The connection must
    /// already be open; otherwise ExecuteReader throws, the message is printed and the sequence is
    /// empty.
    /// </summary>
    public IEnumerable<List<string>> ExecuteAsList(string query)
    {
      using (SqlCommand command = new SqlCommand(query, _connection))
      {
        SqlDataReader results;
        try
        {
          results = command.ExecuteReader();

        }
        catch (Exception e)
        {
          Console.Write(e.Message);
          yield break;
        }

        // Closing here is needed because a SqlConnection allows only one open reader by default,
        // and ReadAsList opens a new one on the same connection.
        results.Close();
        foreach (var item in DbCommandExtensions.ReadAsList(command))
        {
          yield return item;
        }
        results.Close();
      }
    }

    /// <summary>
    /// Same flow as ExecuteAsList, but each row is a dictionary from column name to raw value.
    /// </summary>
    public IEnumerable<Dictionary<string, object>> ExecuteAsDictionary(string query)
    {
      using (SqlCommand command = new SqlCommand(query, _connection))
      {
        SqlDataReader results;
        try
        {
          results = command.ExecuteReader();

        }
        catch (Exception e)
        {
          Console.Write(e.Message);
          yield break;
        }

        results.Close();
        foreach (var item in DbCommandExtensions.ReadAsDictionary(command))
        {
          yield return item;
        }
        results.Close();
      }
    }
  }
}
