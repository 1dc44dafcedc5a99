// Stand-in for System.Data.SqlServerCe (SQL Server Compact 3.5 for devices), which no package
// registry serves. It hands every call on to SQLite through Mono.Data.Sqlite (Debian package
// libmono-sqlite4.0-cil, part of mono-complete), which loads the system's libsqlite3.so.0 (Debian
// package libsqlite3-0) through Mono's own dllmap for "sqlite3". The .sdf file is an SQLite file.
// Only the members that M3060_Menus calls are here. It translates the SQL Server Compact
// dialect that M3060Database writes:
// - "int IDENTITY (1,1) ... PRIMARY KEY" becomes "INTEGER ... PRIMARY KEY AUTOINCREMENT";
// - "ALTER TABLE t ALTER COLUMN c type" rewrites the column in the table's definition, and
//   "ALTER TABLE t ADD COLUMN" is refused, as the engine takes only "ADD c type";
// - nvarchar(n) columns refuse values longer than n, as the engine does;
// - an index name is per table (SQLite's are global), so "DTIndex" on ErrorLog is ErrorLog$DTIndex;
// - a string inserted into a datetime column is converted to a date and stored sortably, and
//   datetime columns read back as DateTime (int/integer as Int32, smallint as Int16, and so on);
// - TableDirect commands with IndexName read the table in that index's (or primary key's) order.
// Paths in "Data Source" take Windows CE's backslashes; SQLite opens files natively, outside
// MONO_IOMAP, so they become slashes here. No settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions
    {
        Updatable = 1,
        Scrollable = 2,
    }

    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string m_Path;

        public SqlCeEngine(string connectionString)
        {
            m_Path = SqlCeDialect.DataSource(connectionString);
        }

        /// <summary>
        /// Creates an empty database file; the file must not exist yet.
        /// </summary>
        public void CreateDatabase()
        {
            if (File.Exists(m_Path))
            {
                throw new SqlCeException("The database file already exists. [ File name = " + m_Path + " ]", 0);
            }
            try
            {
                using (SqliteConnection connection = new SqliteConnection(SqlCeDialect.SqliteConnectionString(m_Path, false)))
                {
                    connection.Open();
                    using (SqliteCommand cmd = connection.CreateCommand())
                    {
                        // Writes the file header, so the new file is not left empty.
                        cmd.CommandText = "PRAGMA user_version = 0";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqliteException ex)
            {
                throw SqlCeDialect.Wrap(ex);
            }
        }

        /// <summary>
        /// A file of this engine needs no conversion. Any other file (such as an older .sdf) cannot
        /// be converted and throws SqlCeInvalidDatabaseFormatException.
        /// </summary>
        public void Upgrade()
        {
            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + m_Path + "'"))
            {
                connection.Open();
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlCeConnection : IDisposable
    {
        private readonly string m_Path;
        internal SqliteConnection m_Sqlite;

        public SqlCeConnection(string connectionString)
        {
            m_Path = SqlCeDialect.DataSource(connectionString);
        }

        public void Open()
        {
            if (!File.Exists(m_Path))
            {
                throw new SqlCeException("The database file cannot be found. [ File name = " + m_Path + " ]", 0);
            }
            SqliteConnection connection = new SqliteConnection(SqlCeDialect.SqliteConnectionString(m_Path, true));
            try
            {
                connection.Open();
            }
            catch (SqliteException ex)
            {
                connection.Dispose();
                throw SqlCeDialect.Wrap(ex);
            }
            m_Sqlite = connection;
        }

        public void Close()
        {
            if (m_Sqlite != null)
            {
                m_Sqlite.Close();
                m_Sqlite.Dispose();
                m_Sqlite = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }
    }

    public sealed class SqlCeParameter
    {
        internal readonly string ParameterName;
        internal readonly object Value;

        internal SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }
    }

    public sealed class SqlCeParameterCollection : IEnumerable
    {
        private readonly List<SqlCeParameter> m_Items = new List<SqlCeParameter>();

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, value);
            m_Items.Add(parameter);
            return parameter;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
            CommandType = CommandType.Text;
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeConnection Connection { get; private set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        /// <summary>
        /// For TableDirect: the index (or primary key constraint) whose order the rows are read in.
        /// </summary>
        public string IndexName { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand cmd = CreateSqliteCommand(SqlCeDialect.Translate(Connection.m_Sqlite, CommandText)))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (SqliteException ex)
            {
                throw SqlCeDialect.Wrap(ex);
            }
        }

        /// <summary>
        /// Reads which rows the command selects, in its order, so that they can be visited by
        /// position and deleted.
        /// </summary>
        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            try
            {
                string table;
                string sql;
                if (CommandType == CommandType.TableDirect)
                {
                    table = SqlCeDialect.Bare(CommandText);
                    sql = "SELECT rowid FROM [" + table + "]";
                    if (!string.IsNullOrEmpty(IndexName))
                    {
                        sql += " ORDER BY " + SqlCeDialect.IndexOrder(Connection.m_Sqlite, table, IndexName);
                    }
                }
                else
                {
                    Match m = SqlCeDialect.SelectFrom.Match(CommandText);
                    if (!m.Success)
                    {
                        throw new SqlCeException("A result set takes a SELECT from one table. [ " + CommandText + " ]", 0);
                    }
                    table = SqlCeDialect.Bare(m.Groups["t"].Value);
                    sql = "SELECT [" + table + "].rowid, " + m.Groups["list"].Value + " FROM " + m.Groups["t"].Value + m.Groups["rest"].Value;
                }
                List<long> rows = new List<long>();
                using (SqliteCommand cmd = CreateSqliteCommand(sql))
                {
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            rows.Add(Convert.ToInt64(reader.GetValue(0)));
                        }
                    }
                }
                return new SqlCeResultSet(Connection, table, rows, options);
            }
            catch (SqliteException ex)
            {
                throw SqlCeDialect.Wrap(ex);
            }
        }

        internal SqliteCommand CreateSqliteCommand(string sql)
        {
            if (Connection == null || Connection.m_Sqlite == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            SqliteCommand cmd = Connection.m_Sqlite.CreateCommand();
            cmd.CommandText = sql;
            foreach (SqlCeParameter parameter in Parameters)
            {
                cmd.Parameters.Add(new SqliteParameter(parameter.ParameterName, SqlCeDialect.ToSqlite(parameter.Value)));
            }
            return cmd;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The rows of a result set by position. Delete removes the current row from the table and
    /// from the set, so the rows after it move up one position.
    /// </summary>
    public sealed class SqlCeResultSet : IDisposable
    {
        private readonly SqlCeConnection m_Connection;
        private readonly string m_Table;
        private readonly List<long> m_Rows;
        private readonly ResultSetOptions m_Options;
        private int m_Current = -1;

        internal SqlCeResultSet(SqlCeConnection connection, string table, List<long> rows, ResultSetOptions options)
        {
            m_Connection = connection;
            m_Table = table;
            m_Rows = rows;
            m_Options = options;
        }

        /// <summary>
        /// Moves to the row at the 0-based position (negative: counted back from the end).
        /// </summary>
        public bool ReadAbsolute(int position)
        {
            if (position < 0)
            {
                position += m_Rows.Count;
            }
            m_Current = (position >= 0 && position < m_Rows.Count) ? position : -1;
            return m_Current >= 0;
        }

        public void Delete()
        {
            if ((m_Options & ResultSetOptions.Updatable) == 0 || m_Current < 0)
            {
                throw new InvalidOperationException("The result set is not updatable or has no current row.");
            }
            SqlCeCommand cmd = new SqlCeCommand("DELETE FROM [" + m_Table + "] WHERE rowid = @rowid", m_Connection);
            cmd.Parameters.AddWithValue("@rowid", m_Rows[m_Current]);
            cmd.ExecuteNonQuery();
            m_Rows.RemoveAt(m_Current);
            m_Current = -1;
        }

        public void Close()
        {
            m_Current = -1;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class SqlCeDataAdapter : IDisposable
    {
        public SqlCeDataAdapter()
        {
        }

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlCeCommand SelectCommand { get; set; }

        /// <summary>
        /// Adds the selected rows to the named table of the data set, with the column types the
        /// engine gives (datetime as DateTime, int as Int32, ...). Returns the number of rows.
        /// </summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable);
            int count = 0;
            try
            {
                using (SqliteCommand cmd = SelectCommand.CreateSqliteCommand(SqlCeDialect.Translate(SelectCommand.Connection.m_Sqlite, SelectCommand.CommandText)))
                {
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        Type[] types = new Type[reader.FieldCount];
                        for (int i = 0; i < types.Length; i++)
                        {
                            types[i] = SqlCeDialect.ClrType(reader.GetDataTypeName(i)) ?? reader.GetFieldType(i);
                            if (!table.Columns.Contains(reader.GetName(i)))
                            {
                                table.Columns.Add(reader.GetName(i), types[i]);
                            }
                        }
                        table.BeginLoadData();
                        while (reader.Read())
                        {
                            object[] values = new object[types.Length];
                            for (int i = 0; i < types.Length; i++)
                            {
                                values[i] = SqlCeDialect.Read(reader, i, types[i]);
                            }
                            table.LoadDataRow(values, true);
                            count++;
                        }
                        table.EndLoadData();
                    }
                }
            }
            catch (SqliteException ex)
            {
                throw SqlCeDialect.Wrap(ex);
            }
            return count;
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlCeError
    {
        internal SqlCeError(string message, int nativeError)
        {
            Message = message;
            NativeError = nativeError;
        }

        public int HResult { get { return unchecked((int)0x80004005); } }
        public string Message { get; private set; }
        /// <summary>
        /// SQLite's result code where the error came from SQLite, else 0.
        /// </summary>
        public int NativeError { get; private set; }
        public string Source { get { return "SQLite (System.Data.SqlServerCe stand-in)"; } }
        public int[] NumericErrorParameters { get { return new int[3]; } }
        public string[] ErrorParameters { get { return new string[] { string.Empty, string.Empty, string.Empty }; } }
    }

    public sealed class SqlCeErrorCollection : IEnumerable
    {
        private readonly List<SqlCeError> m_Errors = new List<SqlCeError>();

        internal SqlCeErrorCollection(SqlCeError error)
        {
            m_Errors.Add(error);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Errors.GetEnumerator();
        }
    }

    public class SqlCeException : DbException
    {
        private readonly SqlCeErrorCollection m_Errors;

        internal SqlCeException(string message, int nativeError) : base(message)
        {
            m_Errors = new SqlCeErrorCollection(new SqlCeError(message, nativeError));
        }

        public SqlCeErrorCollection Errors { get { return m_Errors; } }
    }

    public class SqlCeInvalidDatabaseFormatException : SqlCeException
    {
        internal SqlCeInvalidDatabaseFormatException(string message, int nativeError) : base(message, nativeError)
        {
        }
    }

    /// <summary>
    /// The translation from SQL Server Compact's dialect and types to SQLite's.
    /// </summary>
    internal static class SqlCeDialect
    {
        /// <summary>
        /// How a datetime is stored: text in this form sorts and compares in time order.
        /// </summary>
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private const string Name = @"(?:\[[^\]]+\]|\w+)";
        private static readonly Regex Identity = new Regex(@"(?<col>" + Name + @")\s+int\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)(?<rest>[^,]*?PRIMARY\s+KEY)", RegexOptions.IgnoreCase);
        private static readonly Regex CharWidth = new Regex(@"(?<col>" + Name + @")\s+(?<type>n?(?:var)?char\s*\(\s*(?<n>\d+)\s*\))", RegexOptions.IgnoreCase);
        private static readonly Regex CreateIndex = new Regex(@"^\s*CREATE\s+(?<u>UNIQUE\s+)?INDEX\s+(?<i>" + Name + @")\s+ON\s+(?<t>" + Name + ")", RegexOptions.IgnoreCase);
        private static readonly Regex Insert = new Regex(@"^\s*INSERT\s+INTO\s+(?<t>" + Name + @")\s*\((?<c>[^)]*)\)\s*VALUES\s*\((?<v>.*)\)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex AlterColumn = new Regex(@"^\s*ALTER\s+TABLE\s+(?<t>" + Name + @")\s+ALTER\s+COLUMN\s+(?<c>" + Name + @")\s+(?<def>.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex AddColumn = new Regex(@"^\s*ALTER\s+TABLE\s+" + Name + @"\s+ADD\s+COLUMN\s", RegexOptions.IgnoreCase);
        internal static readonly Regex SelectFrom = new Regex(@"^\s*SELECT\s+(?<list>.*?)\s+FROM\s+(?<t>" + Name + @")(?<rest>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        internal static string DataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return ((string)builder["Data Source"]).Replace('\\', '/');
        }

        internal static string SqliteConnectionString(string path, bool failIfMissing)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            builder.FailIfMissing = failIfMissing;
            return builder.ConnectionString;
        }

        internal static SqlCeException Wrap(SqliteException ex)
        {
            string message = ex.Message.Replace('\n', ' ');
            if (ex.ErrorCode == SQLiteErrorCode.NotADatabase)
            {
                return new SqlCeInvalidDatabaseFormatException(message, (int)ex.ErrorCode);
            }
            return new SqlCeException(message, (int)ex.ErrorCode);
        }

        internal static string Bare(string name)
        {
            name = name.Trim();
            return name.StartsWith("[") ? name.Substring(1, name.Length - 2) : name;
        }

        private static string IndexKey(string table, string index)
        {
            return "[" + Bare(table) + "$" + Bare(index) + "]";
        }

        /// <summary>
        /// Rewrites the statements whose dialect differs; all others go to SQLite as written.
        /// </summary>
        internal static string Translate(SqliteConnection connection, string sql)
        {
            string head = sql.TrimStart();
            if (AddColumn.IsMatch(sql))
            {
                throw new SqlCeException("There was an error parsing the query. [ Token in error = COLUMN ]", 0);
            }
            Match m = AlterColumn.Match(sql);
            if (m.Success)
            {
                return AlterColumnType(connection, Bare(m.Groups["t"].Value), Bare(m.Groups["c"].Value), m.Groups["def"].Value);
            }
            if (head.StartsWith("CREATE TABLE", StringComparison.OrdinalIgnoreCase) || head.StartsWith("ALTER TABLE", StringComparison.OrdinalIgnoreCase))
            {
                sql = Identity.Replace(sql, "${col} INTEGER${rest} AUTOINCREMENT");
                return CharWidth.Replace(sql, "${col} ${type} CHECK (length(${col}) <= ${n})");
            }
            m = CreateIndex.Match(sql);
            if (m.Success)
            {
                return "CREATE " + m.Groups["u"].Value + "INDEX " + IndexKey(m.Groups["t"].Value, m.Groups["i"].Value) + " ON " + m.Groups["t"].Value + sql.Substring(m.Length);
            }
            m = Insert.Match(sql);
            if (m.Success)
            {
                return InsertDates(connection, sql, m);
            }
            return sql;
        }

        /// <summary>
        /// SQLite cannot change a column's type, so the column's definition is rewritten in the
        /// table's stored CREATE TABLE statement (the rows are kept as they are).
        /// </summary>
        private static string AlterColumnType(SqliteConnection connection, string table, string column, string definition)
        {
            string create;
            int version;
            using (SqliteCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table";
                cmd.Parameters.Add(new SqliteParameter("@table", table));
                create = Convert.ToString(cmd.ExecuteScalar());
                cmd.CommandText = "PRAGMA schema_version";
                version = Convert.ToInt32(cmd.ExecuteScalar());
            }
            int open = create.IndexOf('('), close = create.LastIndexOf(')');
            List<string> columns = open < 0 ? new List<string>() : SplitValues(create.Substring(open + 1, close - open - 1));
            int i = columns.FindIndex(c => Bare(c.Trim().Split(' ')[0]).Equals(column, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                throw new SqlCeException("The column name is not valid. [ Data type (if known) = , Node name (if any) = , Column name = " + column + " ]", 0);
            }
            columns[i] = " " + CharWidth.Replace(column + " " + definition, "${col} ${type} CHECK (length(${col}) <= ${n})");
            create = create.Substring(0, open + 1) + string.Join(",", columns.ToArray()) + create.Substring(close);
            return "PRAGMA writable_schema = ON; UPDATE sqlite_master SET sql = " + Literal(create) + " WHERE type = 'table' AND name = " + Literal(table) +
                "; PRAGMA schema_version = " + (version + 1) + "; PRAGMA writable_schema = OFF;";
        }

        /// <summary>
        /// The engine converts a string inserted into a datetime column; here the string is
        /// converted to a date and written back in the stored form.
        /// </summary>
        private static string InsertDates(SqliteConnection connection, string sql, Match m)
        {
            string[] columns = m.Groups["c"].Value.Split(',');
            List<string> values = SplitValues(m.Groups["v"].Value);
            if (columns.Length != values.Count)
            {
                return sql;
            }
            List<string> dateColumns = new List<string>();
            using (SqliteCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = "PRAGMA table_info(" + Literal(Bare(m.Groups["t"].Value)) + ")";
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (ClrType(Convert.ToString(reader["type"])) == typeof(DateTime))
                        {
                            dateColumns.Add(Convert.ToString(reader["name"]).ToUpperInvariant());
                        }
                    }
                }
            }
            bool changed = false;
            for (int i = 0; i < columns.Length; i++)
            {
                string value = values[i].Trim();
                if (dateColumns.Contains(Bare(columns[i]).ToUpperInvariant()) && value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                {
                    values[i] = Literal(ParseDate(value.Substring(1, value.Length - 2).Replace("''", "'")).ToString(DateFormat, CultureInfo.InvariantCulture));
                    changed = true;
                }
            }
            if (!changed)
            {
                return sql;
            }
            return sql.Substring(0, m.Groups["v"].Index) + string.Join(",", values.ToArray()) + sql.Substring(m.Groups["v"].Index + m.Groups["v"].Length);
        }

        /// <summary>
        /// Splits a VALUES list at the commas outside quotes and parentheses.
        /// </summary>
        private static List<string> SplitValues(string text)
        {
            List<string> values = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            foreach (char c in text)
            {
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')')
                {
                    depth--;
                }
                else if (!quoted && depth == 0 && c == ',')
                {
                    values.Add(current.ToString());
                    current.Length = 0;
                    continue;
                }
                current.Append(c);
            }
            values.Add(current.ToString());
            return values;
        }

        private static string Literal(string text)
        {
            return "'" + text.Replace("'", "''") + "'";
        }

        /// <summary>
        /// The ORDER BY of a TableDirect read: the columns of the table's index of that name, or
        /// the primary key columns when the name is the table's primary key constraint. Rows with
        /// equal keys follow their insertion order in the index's first direction.
        /// </summary>
        internal static string IndexOrder(SqliteConnection connection, string table, string index)
        {
            List<string> keys = new List<string>();
            bool descending = false;
            using (SqliteCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = "PRAGMA index_xinfo(" + Literal(Bare(IndexKey(table, index))) + ")";
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (Convert.ToInt32(reader["key"]) == 1)
                        {
                            bool desc = Convert.ToInt32(reader["desc"]) == 1;
                            descending |= keys.Count == 0 && desc;
                            keys.Add("[" + Convert.ToString(reader["name"]) + "]" + (desc ? " DESC" : ""));
                        }
                    }
                }
            }
            if (keys.Count == 0)
            {
                using (SqliteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table";
                    cmd.Parameters.Add(new SqliteParameter("@table", table));
                    string create = Convert.ToString(cmd.ExecuteScalar());
                    if (Regex.IsMatch(create, @"CONSTRAINT\s+\[?" + Regex.Escape(Bare(index)) + @"\]?\s+PRIMARY\s+KEY", RegexOptions.IgnoreCase))
                    {
                        SortedList<int, string> primary = new SortedList<int, string>();
                        cmd.CommandText = "PRAGMA table_info(" + Literal(table) + ")";
                        using (SqliteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (Convert.ToInt32(reader["pk"]) > 0)
                                {
                                    primary.Add(Convert.ToInt32(reader["pk"]), "[" + Convert.ToString(reader["name"]) + "]");
                                }
                            }
                        }
                        keys.AddRange(primary.Values);
                    }
                }
            }
            if (keys.Count == 0)
            {
                throw new SqlCeException("The specified index does not exist. [ " + index + ", " + table + " ]", 0);
            }
            return string.Join(", ", keys.ToArray()) + ", rowid" + (descending ? " DESC" : "");
        }

        /// <summary>
        /// The CLR type the engine gives a column of the declared type, or null when unknown.
        /// </summary>
        internal static Type ClrType(string declaredType)
        {
            switch (Regex.Match(declaredType ?? string.Empty, @"^\s*([A-Za-z]+)").Groups[1].Value.ToLowerInvariant())
            {
                case "int":
                case "integer":
                    return typeof(int);
                case "smallint":
                    return typeof(short);
                case "tinyint":
                    return typeof(byte);
                case "float":
                    return typeof(double);
                case "datetime":
                    return typeof(DateTime);
                case "nvarchar":
                    return typeof(string);
                default:
                    return null;
            }
        }

        internal static object Read(SqliteDataReader reader, int i, Type type)
        {
            if (reader.IsDBNull(i))
            {
                return DBNull.Value;
            }
            if (type == typeof(DateTime))
            {
                return ParseDate(reader.GetString(i));
            }
            object value = reader.GetValue(i);
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return value is IConvertible ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value;
        }

        /// <summary>
        /// Reads a date as the engine does: the stored form, else month/day/year, else the
        /// current culture's form.
        /// </summary>
        internal static DateTime ParseDate(string text)
        {
            DateTime date;
            if (DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            throw new SqlCeException("Data conversion failed. [ " + text + " to datetime ]", 0);
        }

        internal static object ToSqlite(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }
}
