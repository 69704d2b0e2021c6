/*
 * Wraps one DbCommand created from an Entity Framework Database connection. It adds named
 * parameters and substitutes their placeholders into a formatted query text before running it.
 * Callers set the text through the constructor, call Dynamize, and then call FetchResults or
 * Execute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.Utilities.String;

namespace ERP.Domain.Utilities.Sql
{
	public class DynamicQuery
	{
		public readonly Database Database;
		private DbCommand _dbCommand;
		public DbCommand DbCommand
		{
			// Created on first access and reused, so the text and parameters accumulate on one
			// command.
			get
			{
				if (_dbCommand == null)
				{
					_dbCommand = Database.Connection.CreateCommand();
				}
				return _dbCommand;
			}
		}

		public DynamicQuery(Database database)
		{
			Database = database;
		}
		public DynamicQuery(Database database, string queryFormat)
		{
			Database = database;
			DbCommand.CommandText = queryFormat;
		}

		public void Dynamize(List<KeyValuePair<string, object>> variables)
		{
			int i = 0;
			// Iterates a copy because entries of variables are replaced inside the loop, and
			// replacing them while enumerating the list itself would throw.
			foreach (KeyValuePair<string, object> variable in variables.ToList())
			{
				var variableName = variable.Key;
				if (DbCommandExtensions.IsValidParameterString(variableName, out string parameterName))
				{
					// Values of recognized keys must be a Tuple<object, DbType>, and each is
					// replaced by the command's parameter placeholder. Other entries reach Format
					// unchanged.
					var variableValue = variables[i].Value as Tuple<object, DbType>;
					var parameter = AddParameter(parameterName, variableValue.Item1, variableValue.Item2);
					variables[i] = new KeyValuePair<string, object>(variables[i].Key, DbCommandExtensions.GetParameterString(DbCommand, parameter.ParameterName));
				}
				i++;
			}
			DbCommand.CommandText = DbCommand.CommandText.Format(variables);
		}
		public DbParameter AddParameter(string name, object value, DbType dbType)
		{
			var parameter = DbCommand.CreateParameter();
			// The index is the parameter count before adding, which keeps names unique; for
			// example, a third parameter named Id becomes Param2_Id.
			parameter.ParameterName = string.Format("Param{0}_{1}", DbCommand.Parameters.Count, name);
			parameter.Value = value;
			parameter.DbType = dbType;
			DbCommand.Parameters.Add(parameter);
			return parameter;
		}
		public void RemoveParameter(object value)
		{
			DbCommand.Parameters.Remove(value);
		}
		public IEnumerable<Dictionary<string, object>> FetchResults()
		{
			return DbCommand.ReadAsDictionary();
		}
		public int Execute()
		{
			// Returns the number of rows affected.
			return DbCommand.ExecuteNonQuery();
		}
	}
}
