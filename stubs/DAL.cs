// Stand-in for SmartFrame's data access, which no registry serves: commands, reads and updates
// are handed to MySqlConnector, on the connection string "SmartFrame" of the program's App.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using MySqlConnector;

namespace SmartFrame.DAL
{
    public class SmartDbParameter
    {
        public readonly MySqlParameter Parameter;

        public SmartDbParameter(string name, DbType dbType, object value)
        {
            Parameter = new MySqlParameter(name, value ?? DBNull.Value) { DbType = dbType };
        }
    }

    public interface IDbCommandBuilder
    {
        MySqlCommand Command { get; }
    }

    internal class DbCommandBuilder : IDbCommandBuilder
    {
        public MySqlCommand Command { get; set; }
    }

    public static class DbCommandBuilderFactory
    {
        public static IDbCommandBuilder GetStoredPrucedureDbCommandBuilder(string procedureName, List<SmartDbParameter> parameters)
        {
            return Build(procedureName, CommandType.StoredProcedure, parameters);
        }

        /// <summary>
        /// SELECT of the columns (all where columns is null) of the table, with one "column = @parameter" condition a parameter.
        /// </summary>
        public static IDbCommandBuilder GetSelectDbCommandBuilder(string columns, string tableName, List<SmartDbParameter> parameters)
        {
            var conditions = string.Concat(parameters.Select(p => " AND `" + p.Parameter.ParameterName + "` = @" + p.Parameter.ParameterName));
            return Build("SELECT " + (columns ?? "*") + " FROM `" + tableName + "` WHERE 1 = 1" + conditions, CommandType.Text, parameters);
        }

        private static IDbCommandBuilder Build(string text, CommandType type, List<SmartDbParameter> parameters)
        {
            var builder = new DbCommandBuilder { Command = new MySqlCommand(text) { CommandType = type } };
            builder.Command.Parameters.AddRange(parameters.Select(p => p.Parameter).ToArray());
            return builder;
        }
    }

    public class DatabaseFacade
    {
        private static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["SmartFrame"].ConnectionString;

        public DataTable GetDataTable(IDbCommandBuilder builder, string tableName)
        {
            var dt = new DataTable(tableName);
            builder.Command.Connection = new MySqlConnection(ConnectionString);
            new MySqlDataAdapter(builder.Command).Fill(dt);
            return dt;
        }

        /// <summary>
        /// An empty table of that name with the table's columns and primary key.
        /// </summary>
        public DataTable GetTableStructure(string tableName)
        {
            var dt = new DataTable(tableName);
            SelectAll(tableName).FillSchema(dt, SchemaType.Source);
            return dt;
        }

        /// <summary>
        /// Writes the added, changed and deleted rows to the table that TableName names.
        /// </summary>
        public void Update(DataTable dt)
        {
            var adapter = SelectAll(dt.TableName);
            new MySqlCommandBuilder(adapter);
            adapter.Update(dt);
        }

        private static MySqlDataAdapter SelectAll(string tableName)
        {
            return new MySqlDataAdapter("SELECT * FROM `" + tableName + "`", ConnectionString);
        }
    }
}
