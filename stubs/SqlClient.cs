// Stand-in for the SQL Server client (System.Data.SqlClient), whose server can't be had here.
// These types live in the global namespace, so GetReports finds them before the real ones, and
// hand every call on to MariaDB through MySqlConnector: a procedure is called by name, its
// parameters are matched by name (a parameter the caller leaves out is passed as NULL, as a SQL
// Server default would be), and every result set is filled into the DataSet as Table, Table1, ...
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

public class SqlConnection : IDisposable
{
    internal readonly MySqlConnection Inner;

    public SqlConnection(string connectionString)
    {
        Inner = new MySqlConnection(connectionString);
    }

    public ConnectionState State => Inner.State;

    public void Open() => Inner.Open();

    public void Close() => Inner.Close();

    public void Dispose() => Inner.Dispose();
}

public class SqlParameter
{
    public SqlParameter(string parameterName, object value)
    {
        ParameterName = parameterName;
        Value = value;
    }

    public string ParameterName { get; set; }

    public object Value { get; set; }
}

public class SqlParameterCollection : List<SqlParameter>
{
    public new SqlParameter Add(SqlParameter parameter)
    {
        base.Add(parameter);
        return parameter;
    }
}

public class SqlCommand : IDisposable
{
    public string CommandText { get; set; }

    public CommandType CommandType { get; set; }

    public SqlConnection Connection { get; set; }

    public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

    public int ExecuteNonQuery()
    {
        using (MySqlCommand command = Build())
            return command.ExecuteNonQuery();
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// A procedure becomes "CALL name(@a, @b, ...)" in the order of its declared parameters.
    /// </summary>
    internal MySqlCommand Build()
    {
        var command = new MySqlCommand { Connection = Connection.Inner, CommandText = CommandText };
        var names = new List<string>();
        using (var lookup = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION", Connection.Inner))
        {
            lookup.Parameters.AddWithValue("@name", CommandText);
            using (MySqlDataReader reader = lookup.ExecuteReader())
                while (reader.Read())
                    names.Add(reader.GetString(0));
        }
        var placeholders = new List<string>();
        foreach (string name in names)
        {
            SqlParameter given = Parameters.Find(p => string.Equals(p.ParameterName.TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
            placeholders.Add("@" + name);
            command.Parameters.AddWithValue("@" + name, given?.Value ?? DBNull.Value);
        }
        command.CommandText = "CALL `" + CommandText.Replace("`", "``") + "`(" + string.Join(", ", placeholders) + ")";
        return command;
    }
}

public class SqlDataAdapter : IDisposable
{
    public SqlCommand SelectCommand { get; set; }

    public int Fill(DataSet dataSet)
    {
        using (MySqlCommand command = SelectCommand.Build())
        using (var adapter = new MySqlDataAdapter(command))
            return adapter.Fill(dataSet);
    }

    public void Dispose()
    {
    }
}
