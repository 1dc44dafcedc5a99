/*
 * Manages one SQL Server Compact database file that holds weighing transactions, accumulator
 * totals and several capped logs (audit trail, errors, overloads, underloads, maintenance). OpenDB
 * is the entry point. It creates the file and schema when the file is absent, upgrades a file
 * whose header marks it as v3_1, and deletes and recreates a file the engine rejects as an invalid
 * format. Every other method works through the static m_DatabaseConnection, so OpenDB (or
 * CreateDB) must have left it open first. The add methods insert a row and then prune the oldest
 * rows past a fixed cap. Most failures are written into the ErrorLog table through
 * AddErrorLogRecord, which uses that same connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace M3060_Menus
{
    /// <summary>
    /// All members are static, and the state is process-wide. Every query, insert and delete runs
    /// on m_DatabaseConnection and assumes it is already open.
    /// </summary>
    public static class M3060Database
    {
        /// <summary>
        /// The value GetDatabaseVersion reports from the file header. In OpenDB only v3_1 leads to
        /// UpgradeDB; v3_5 and Unknown files are opened as they are.
        /// </summary>
        internal enum SSCEVersion
        {
            Unknown = 0,
            v3_1 = 1,    //3.1
            v3_5 = 2     //3.5
        }
        /// <summary>
        /// Column widths used when the CREATE and ALTER statements are built. AddErrorLogRecord
        /// cuts messages to DATABASE_ERROR_MSG_LENGTH, and AddMaintenanceRecord cuts its two fields
        /// to the maintenance widths, so inserts fit the columns.
        /// </summary>
        public const int DATABASE_STRING_LENGTH = 32;
        public const int DATABASE_PARAMETER_ID_LENGTH = 40;
        /// <summary>
        /// Row caps that the prune loops pass to ReadAbsolute. MAX_MAINTENANCE_RECORDS (1000) also
        /// serves as the modulus for the millisecond offset added to some timestamps.
        /// </summary>
        public const int MAX_AUDIT_TRAIL_RECORDS = 2000;
        public const int MAX_ERROR_LOG_RECORDS = 500;
        public const int MAX_OVERLOAD_RECORDS = 100;
        public const int MAX_UNDERLOAD_RECORDS = 100;
        public const int MAX_TRANSACTION_RECORDS = 2000;
        public const int MAX_MAINTENANCE_RECORDS = 1000;
        public const int DATABASE_MODULE_NAME_LENGTH = 40;
        public const int DATABASE_ERROR_MSG_LENGTH = 80;
        public const int DATABASE_MAINTENANCE_DESCR_LENGTH = 20;
        public const int DATABASE_MAINTENANCE_INFO_LENGTH = 80;
        public const string DATABASE_NAME = "M3060.sdf";

        /// <summary>
        /// Stored in the ErrorLog Severity column as the enum's ordinal cast to byte: INFO 0,
        /// WARNING 1, ERROR 2, CRITICAL 3.
        /// </summary>
        public enum ERROR_SEVERITY
        {
            INFO,
            WARNING,
            ERROR,
            CRITICAL,
        }
        /// <summary>
        /// Error log codes of the menu dependency rules (MenuDependencies).
        /// </summary>
        public enum ERROR_CODES
        {
            CLOG_MENU_DEPEND_NODE = 20300,
            CLOG_MENU_DEPEND_AFFECTEDPROP = 20301,
            CLOG_MENU_DEPEND_AFFECTEDMENU = 20302,
            CLOG_MENU_DEPEND_CONSTRUCTOR = 20303,
            CLOG_MENU_DEPEND_OMENUID = 20304,
            CLOG_MENU_DEPEND_OPROPID = 20305,
        }
        /// <summary>
        /// Shared by all callers. OpenDB, CreateDB and UpgradeDB replace it without closing any
        /// earlier instance, except that OpenDB closes the one UpgradeDB opened.
        /// </summary>
        public static SqlCeConnection m_DatabaseConnection;
        /// <summary>
        /// In this class only ResetAuditTrail writes this counter, setting it to zero after the
        /// audit trail is emptied.
        /// </summary>
        public static int m_TransactionCount;
        #region "Utilities"

        /// <summary>
        /// Reads four bytes from the file header to tell which engine format the file has, without
        /// opening it through the engine. The file must exist, or FileStream throws. Both streams
        /// are disposed before returning, so the file is free when OpenDB opens it afterwards.
        /// </summary>
        internal static SSCEVersion GetDatabaseVersion(string path)
        {
            uint num = 0;
            using (FileStream fsSource = new FileStream(path, FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(fsSource))
                {
                    // The signature sits at byte offset 16. BinaryReader reads the next four bytes
                    // as a little-endian unsigned integer.
                    fsSource.Seek(16, SeekOrigin.Begin);
                    num = reader.ReadUInt32();
                }
            }

            // Only two signature values are recognised. Any other value, including one from a file
            // that is not a database at all, gives Unknown, and OpenDB then tries a normal open.
            switch (num)
            {
                case 3004180:
                    return SSCEVersion.v3_1;
                case 3505053:
                    return SSCEVersion.v3_5;
                default:
                    return SSCEVersion.Unknown;
            }
        }
        #endregion
        #region "Database Routines - Item Data"
        /// <summary>
        /// Despite the name, nothing is displayed. The inner exception, if any, and each SqlCeError
        /// in the collection become separate ErrorLog rows under code 20022, each cut to 80
        /// characters by AddErrorLogRecord.
        /// </summary>
        public static void ShowErrors(SqlCeException ex)
        {
            SqlCeErrorCollection errorCollection = ex.Errors;
            StringBuilder bld = new StringBuilder();
            Exception inner = ex.InnerException;
            // The inner exception is logged once, before the per-error rows, as its full ToString
            // text. After the "Inner Exception: " prefix, only the first 63 characters survive the
            // 80-character cut.
            if (inner != null)
            {
                AddErrorLogRecord(20022, ERROR_SEVERITY.ERROR, "Inner Exception: " + inner.ToString());
            }
            // Each record starts with a 14-character label plus the hex HResult (8 digits for a
            // negative code), then another 14-character label. That leaves about 44 characters of
            // the message inside the 80-character limit, so the later lines (minor error, source,
            // parameters) rarely reach the table.
            foreach (SqlCeError err in errorCollection)
            {
                bld.Append("\n Error Code: " + err.HResult.ToString("X"));
                bld.Append("\n Message   : " + err.Message);
                bld.Append("\n Minor Err.: " + err.NativeError);
                bld.Append("\n Source    : " + err.Source);

                foreach (int numPar in err.NumericErrorParameters)
                {
                    // Unused numeric parameter slots hold zero and are skipped, as are empty
                    // string parameters below.
                    if (numPar != 0)
                    {
                        bld.Append( "\n Num. Par. : " + numPar.ToString());
                    }
                }

                foreach (string errPar in err.ErrorParameters)
                {
                    if (errPar != string.Empty)
                    {
                        bld.Append( "\n Err. Par. : " + errPar);
                    }
                }
                AddErrorLogRecord(20022, ERROR_SEVERITY.ERROR, bld.ToString());
                // The builder is cleared so the next error's record holds only its own details.
                bld.Remove(0, bld.Length);
            }
        }
        /// <summary>
        /// Tests only that a file exists at the path; it says nothing about whether the file is a
        /// valid or current database.
        /// </summary>
        public static bool DBExists( string database_path)
        {
            return File.Exists(database_path);
        }
        /// <summary>
        /// Converts an older-format file in place with SqlCeEngine.Upgrade, then reshapes the
        /// schema. Several columns are widened to nvarchar(32), ActualPieces is added and filled,
        /// and a DatabaseVersion table is created with one row. The new connection is left open in
        /// m_DatabaseConnection; OpenDB closes it before reopening. Errors appear only as message
        /// boxes.
        /// </summary>
        public static void UpgradeDB(string database_path)
        {
            try
            {
                SqlCeEngine engine;
                DateTime timestamp;
                // Captured before the upgrade runs, so the audit row records the start time rather
                // than the finish time.
                timestamp = DateTime.Now;
                engine = new SqlCeEngine("Data Source=" + database_path);
                // Upgrade rewrites the file in the engine's current format. The SqlCeConnection
                // below can only open the file after this step.
                engine.Upgrade();
                engine.Dispose();
                m_DatabaseConnection = new SqlCeConnection("Data Source=" + database_path);
                try
                {
                    m_DatabaseConnection.Open();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    engine.Dispose();
                }
                
                SqlCeCommand cmd = m_DatabaseConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Each ALTER runs as its own statement. None depends on another except the
                // ActualPieces pair below, so their order among themselves can change.
                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN ProNumber " +  "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN ScaleID " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN CarriageID " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN SiteID " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN ForkLiftID " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN EmployeeID " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN Length " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN Width " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN Height " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN User1 " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN User2 " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN User3 " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN User4 " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN User5 " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN User6 " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN TareDescription " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Transactions ALTER COLUMN UnitOfMeasure " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                // ActualPieces must be added before the UPDATE that fills it. Swapping the two
                // statements would make the UPDATE fail on an unknown column.
                cmd.CommandText = "ALTER TABLE Transactions ADD ActualPieces " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                // Existing rows get ActualPieces copied from User2, so old data keeps its piece
                // count in the new column.
                cmd.CommandText = "UPDATE Transactions SET ActualPieces = User2;";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE Accumulator ALTER COLUMN ProNumber " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE AuditTrail ALTER COLUMN OldValue " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "ALTER TABLE AuditTrail ALTER COLUMN NewValue " + "nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ");";
                cmd.ExecuteNonQuery();

                // Created only here. CreateDB builds no DatabaseVersion table, so a freshly
                // created file has none.
                cmd.CommandText = "CREATE TABLE DatabaseVersion " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_DBVER PRIMARY KEY, " +
                           "DatabaseVersion float )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "INSERT INTO DatabaseVersion (DatabaseVersion) VALUES ('1.0')";
                cmd.ExecuteNonQuery();

                // Logs the version change as old value '0.0' and new value '1.0', matching the row
                // just inserted into DatabaseVersion.
                cmd.CommandText = "INSERT INTO AuditTrail (ParameterID,DateAndTime,OldValue,NewValue) VALUES ('DATABASE UPGRADED','" +
                   timestamp.ToString("MM/dd/yyyy") + " " + timestamp.ToLongTimeString() +
                    "','0.0','1.0' )";
                cmd.ExecuteNonQuery();

                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // The statements run without a transaction. A failure part way stops the rest,
                // while those already executed stay applied, and the method still returns
                // normally.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Creates a new file and its full schema: Transactions, Accumulator, AuditTrail, ErrorLog,
        /// OverLoad, UnderLoad and Maintenance. Each log table is seeded or indexed as needed. It
        /// returns true with m_DatabaseConnection left open for later calls. Any failure returns
        /// false, after ShowErrors for engine errors or a message box otherwise.
        /// </summary>
        public static bool CreateDB(string database_path)
        {
            SqlCeEngine engine;
            DateTime timestamp;
            try
            {
                timestamp = DateTime.Now;
                engine = new SqlCeEngine("Data Source=" + database_path);
                // CreateDatabase fails if the file already exists. OpenDB therefore calls this
                // only when DBExists is false or after deleting the file.
                engine.CreateDatabase();
                engine.Dispose();
                // On success this connection stays open and becomes the shared one that every
                // other method uses.
                m_DatabaseConnection = new SqlCeConnection("Data Source=" + database_path);
                try
                {
                    m_DatabaseConnection.Open();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    engine.Dispose();
                    return false;
                }

                SqlCeCommand cmd = m_DatabaseConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Transactions keeps most fields as nvarchar(32), including the dimensions and the
                // six user fields. Only the weights are float, and only the timestamp is datetime.
                // The column list matches what UpgradeDB produces on an older file.
                cmd.CommandText = "CREATE TABLE Transactions " +
                            "( ID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_Transactions PRIMARY KEY, " +
                            "ProNumber nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "RecordType tinyint, " +
                            "ScaleID nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "CarriageID nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "SiteID nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "ForkLiftID nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "EmployeeID nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "Length nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "Width nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "Height nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "User1 nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "User2 nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "User3 nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "User4 nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "User5 nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "User6 nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "TareDescription nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "UnitOfMeasure nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                            "DateAndTime datetime, " +
                            "Gross float, " +
                            "Tare float, " +
                            "Net float, " +
                            "ActualPieces nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ") )";
                cmd.ExecuteNonQuery();

                // One row per ProNumber total, holding estimated and actual counts and weights.
                // Nothing in this class writes to it after creation.
                cmd.CommandText = "CREATE TABLE Accumulator " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_Accumulator PRIMARY KEY, " +
                           "ProNumber nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                           "DateAndTime DateTime," +
                           "EstCount integer, " +
                           "EstWeight float, " +
                           "Count integer, " +
                           "Transactions integer, " +
                           "Gross float, " +
                           "Tare float, " +
                           "Net float )";
                cmd.ExecuteNonQuery();

                // ParameterID is 40 characters wide and the old and new values 32.
                // AddAuditTrailRecord passes values as they are, so longer strings reach the
                // engine untruncated.
                cmd.CommandText = "CREATE TABLE AuditTrail " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_AuditTrail PRIMARY KEY, " +
                           "ParameterID nvarchar (" + DATABASE_PARAMETER_ID_LENGTH.ToString() + "), " +
                           "DateAndTime DateTime," +
                           "OldValue nvarchar (" + DATABASE_STRING_LENGTH.ToString() + "), " +
                           "NewValue nvarchar (" + DATABASE_STRING_LENGTH.ToString() + ") )";
                cmd.ExecuteNonQuery();

                // Seeds the trail with a creation row that has empty old and new values.
                cmd.CommandText = "INSERT INTO AuditTrail (ParameterID,DateAndTime,OldValue,NewValue) VALUES ('AUDIT TRAIL CREATED','" +
                    timestamp.ToString("MM/dd/yyyy") + " " + timestamp.ToLongTimeString() +
                    "','','' )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE TABLE ErrorLog " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_ErrorLog PRIMARY KEY, " +
                           "DateAndTime DateTime, " +
                           "Code integer, " +
                           "Severity smallint, " +
                           "Module nvarchar (" + DATABASE_MODULE_NAME_LENGTH.ToString() + "), " +
                           "Message nvarchar (" + DATABASE_ERROR_MSG_LENGTH.ToString() + ") )";
                cmd.ExecuteNonQuery();

                // The descending DateAndTime index lets the TableDirect prune loops read rows
                // newest first. The same name DTIndex is used on ErrorLog, OverLoad and UnderLoad.
                cmd.CommandText = "CREATE INDEX DTIndex ON ErrorLog (DateAndTime DESC)";
                cmd.ExecuteNonQuery();

                string module;
                // FullName has the form "Name, Version=..., Culture=...". Everything before the
                // first comma is the simple assembly name, which goes into the Module column.
                module = Assembly.GetCallingAssembly().FullName;
                module = module.Substring(0, module.IndexOf(','));
                // The seed row uses code 1 and severity INFO, which is 0.
                cmd.CommandText = "INSERT INTO ErrorLog (DateAndTime,Code,Severity, Module, Message) " +
                        "VALUES ('" +
                        timestamp.ToString("MM/dd/yyyy") + " " + timestamp.ToLongTimeString() +
                        "','" + 1.ToString() + "','" +
                        (byte)ERROR_SEVERITY.INFO + "','" +
                        module + "','ERROR LOG CREATED' )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE TABLE OverLoad " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_OverLoad PRIMARY KEY, " +
                           "DateAndTime DateTime, " +
                           "Weight float, " +
                           "Code tinyint )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX DTIndex ON OverLoad (DateAndTime DESC)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE TABLE UnderLoad " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_UnderLoad PRIMARY KEY, " +
                           "DateAndTime DateTime, " +
                           "Weight float, " +
                           "Code tinyint )";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "CREATE INDEX DTIndex ON UnderLoad (DateAndTime DESC)";
                cmd.ExecuteNonQuery();

                // Maintenance gets no DTIndex, so AddMaintenanceRecord prunes with an ORDER BY
                // RecordID query instead of TableDirect.
                cmd.CommandText = "CREATE TABLE Maintenance " +
                           "( RecordID int IDENTITY (1,1) NOT NULL CONSTRAINT PK_Maintenance PRIMARY KEY, " +
                           "DateAndTime DateTime," +
                           "Description nvarchar (" + DATABASE_MAINTENANCE_DESCR_LENGTH.ToString() + "), " +
                           "Info nvarchar (" + DATABASE_MAINTENANCE_INFO_LENGTH.ToString() + ") )";
                cmd.ExecuteNonQuery();

                cmd.Dispose();
                return true;
                
            }
            catch (SqlCeException ex)
            {
                // Engine errors are written into ErrorLog through ShowErrors. That works only if
                // the ErrorLog table was created before the failure.
                ShowErrors(ex);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show( "CreateDB - " + ex.ToString());
                return false;
            }
             
        }
        /// <summary>
        /// Returns true when the shared connection ends up open on a usable database. A missing
        /// file is created. A v3_1 file is upgraded and then reopened. A file the engine rejects as
        /// an invalid format is deleted and recreated empty, with the loss noted in the audit
        /// trail.
        /// </summary>
        public static bool OpenDB(string database_path)
        {
            if (!DBExists(database_path))
            {
                if (!CreateDB(database_path))
                {
                    return false;
                }
            }
            else
            {
                try
                {
                    // Reading the header can throw, for example if the file is locked. The outer
                    // catch then shows the error and returns false.
                    SSCEVersion ver = GetDatabaseVersion(database_path);
                    if (ver == SSCEVersion.v3_1)
                    {
                        UpgradeDB(database_path);
                        // UpgradeDB leaves its own connection open; it is closed before the file is
                        // opened again below.
                        if (m_DatabaseConnection != null)
                        {
                            m_DatabaseConnection.Close();
                        }
                    }
                    // The path is quoted inside the connection string, unlike in CreateDB and
                    // UpgradeDB.
                    m_DatabaseConnection = new SqlCeConnection("Data Source='" + database_path + "'");
                    try
                    {
                        m_DatabaseConnection.Open();
                      }
                    catch (SqlCeInvalidDatabaseFormatException)
                    {
                        // This handler must stay ahead of the SqlCeException handler because the
                        // exception type derives from SqlCeException. In the reverse order the
                        // compiler rejects the unreachable catch.
                        m_DatabaseConnection.Close();
                        m_DatabaseConnection.Dispose();
                        // Deleting the file discards every table and row. CreateDB then builds an
                        // empty schema, since it cannot run while the file exists.
                        File.Delete(database_path);
                        try
                        {
                            if (!CreateDB(database_path))
                            {
                                return false;
                            }
                            else  //database created, let everyone know we upgraded
                            {
                                // The recreated trail therefore holds two rows: the creation seed
                                // and this notice.
                                AddAuditTrailRecord(DateTime.Now, "Database Upgrade Completed", "", "");
                            }
                        }
                        catch(Exception ex)
                        {
                            MessageBox.Show("OpenDB - " + ex.ToString());
                        }
                    }
                    catch (SqlCeException dbex)
                    {
                        // Other engine errors on open are logged to ErrorLog through ShowErrors,
                        // which runs on the same connection that failed to open.
                        ShowErrors(dbex);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("OpenDB - " + ex.ToString());
                    return false;
                }
            }
                // Reached after creation, after a normal open, and after the delete-and-recreate
                // path.
                return true;
        }
        /// <summary>
        /// Empties the ErrorLog table. An engine error is passed to ShowErrors and the method still
        /// returns true; only a non-engine exception makes it return false.
        /// </summary>
        public static bool ResetErrorLogDatabase()
        {
            bool bRetval = true;

            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "DELETE FROM ErrorLog";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "ResetErrorLogDatabase - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Empties OverLoad, with the same error handling and return rule as ResetErrorLogDatabase.
        /// </summary>
        public static bool ResetOverLoad()
        {
            bool bRetval = true;

            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "DELETE FROM OverLoad";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "ResetOverload - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Empties UnderLoad, with the same error handling and return rule as
        /// ResetErrorLogDatabase.
        /// </summary>
        public static bool ResetUnderLoad()
        {
            bool bRetval = true;

            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "DELETE FROM UnderLoad";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "ResetUnderload - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Empties Maintenance, with the same error handling and return rule as
        /// ResetErrorLogDatabase.
        /// </summary>
        public static bool ResetMaintenance()
        {
            bool bRetval = true;

            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "DELETE FROM Maintenance";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "ResetMaintenance - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Inserts one audit row on the shared connection and does not prune. Callers use
        /// PruneAuditTrailRecords to keep the table at its cap. It returns false, after logging to
        /// ErrorLog, when the insert throws.
        /// </summary>
        public static bool AddAuditTrailRecord(DateTime timestamp, string parameter_name, string old_value, string new_value)
        {
            bool bRetval = true;
            try
            {
                SqlCeCommand cmd = m_DatabaseConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The three text values go in as parameters. Only the timestamp is built into the
                // SQL, as "MM/dd/yyyy" followed by the long time string of the current culture.
                cmd.CommandText = "INSERT INTO AuditTrail ( ParameterID, DateAndTime, OldValue, NewValue ) VALUES ( @parameter, '" +
                        timestamp.ToString("MM/dd/yyyy") + " " + timestamp.ToLongTimeString() +
                        "',@oldvalue,@newvalue)";
                // A null argument is stored as an empty string rather than DBNull.
                cmd.Parameters.AddWithValue("@parameter", parameter_name ?? string.Empty);
                cmd.Parameters.AddWithValue("@oldvalue", old_value ?? string.Empty);
                cmd.Parameters.AddWithValue("@newvalue", new_value ?? string.Empty);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "AddAuditTrailRecord - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Keeps only the newest audit rows by deleting those at and beyond position
        /// MAX_AUDIT_TRAIL_RECORDS in newest-first order. If the table is already within the cap,
        /// the first ReadAbsolute returns false and nothing is deleted.
        /// </summary>
        public static bool PruneAuditTrailRecords()
        {
            bool bRetval = true;

            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // RecordID is an identity column, so descending RecordID means newest insert
                    // first, whatever the stored DateAndTime.
                    cmd.CommandText = "Select RecordID, ParameterID from AuditTrail ORDER BY RecordID DESC";
                     
                    using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
                    {
                        bool bEnd = false;

                        while(!bEnd)
                        {
                            // The loop moves to the same fixed position each time. After a Delete,
                            // the next older row takes that position, so the loop repeats until no
                            // row is there.
                            bool bResult = resultSet.ReadAbsolute(MAX_AUDIT_TRAIL_RECORDS);
                            if (bResult == true)
                            {
                                resultSet.Delete();
                            }
                            else
                            {
                                bEnd = true;
                            }
                        }
                        resultSet.Close();
                        resultSet.Dispose();
                    }
                    cmd.Dispose();
                } 
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "PruneAuditTrailRecords - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Empties AuditTrail and then sets m_TransactionCount to zero, with the same error
        /// handling as the other reset methods.
        /// </summary>
        public static bool ResetAuditTrail()
        {
            bool bRetval = true;

            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "DELETE FROM AuditTrail";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    // The counter is cleared only when the DELETE succeeded, since an exception
                    // skips this line.
                    m_TransactionCount = 0;
                }
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "ResetAuditTrailDatabase - " + ex.ToString());
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Caps ErrorLog at MAX_ERROR_LOG_RECORDS rows by walking the table through DTIndex, which
        /// orders rows by DateAndTime descending, and deleting those past the cap. The oldest
        /// timestamps go first, not the lowest RecordIDs.
        /// </summary>
        public static bool PruneErrorLogRecords()
        {
            bool bRetval = true;
            try
            {
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    // TableDirect opens the base table along the named index. No SQL text is
                    // parsed, and the index decides the row order that ReadAbsolute counts in.
                    cmd.CommandType = CommandType.TableDirect;
                    cmd.CommandText = "ErrorLog";
                    cmd.IndexName = "DTIndex";
                    using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
                    {
                        bool bEnd = false;

                        while (!bEnd)
                        {
                            bool bResult = resultSet.ReadAbsolute(MAX_ERROR_LOG_RECORDS);
                            if (bResult == true)
                            {
                                resultSet.Delete();
                            }
                            else
                            {
                                bEnd = true;
                            }
                        }
                        resultSet.Close();
                        resultSet.Dispose();
                    }
                    cmd.Dispose();
               }
            }
            catch (SqlCeException dbex)
            {
                ShowErrors(dbex);
            }
            catch (Exception)
            {
                // A general failure is not logged. Logging here would call AddErrorLogRecord,
                // which calls this method again.
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Writes one ErrorLog row and then prunes the table, so every logged error also enforces
        /// the cap. The return value is the prune result, or false if the insert throws. A null
        /// message throws on message.Length inside the try and yields false.
        /// </summary>
        public static bool AddErrorLogRecord(int error_code, ERROR_SEVERITY severity, string message)
        {
            bool bRetval = true;

            string module;
            // GetCallingAssembly names the assembly of the direct caller. When ShowErrors or
            // another method of this class logs, that is this class's own assembly.
            module = Assembly.GetCallingAssembly().FullName;
            module = module.Substring(0, module.IndexOf(','));

            try
            {
                // Truncation comes before the apostrophes are stripped. A 100-character message
                // keeps its first 80 characters and then loses any apostrophes among them, so it
                // can end up shorter than 80.
                if (message.Length > DATABASE_ERROR_MSG_LENGTH)
                {
                    message = message.Substring(0, DATABASE_ERROR_MSG_LENGTH);
                }
                DateTime timestamp = DateTime.Now;
                // Adds TickCount modulo 1000 as milliseconds. For example, a TickCount of 123456
                // adds 456 ms. TickCount is an int that turns negative after it wraps, and a
                // negative remainder subtracts, so the offset ranges from -999 to 999 ms.
                timestamp = timestamp.AddMilliseconds((Environment.TickCount % MAX_MAINTENANCE_RECORDS));
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The timestamp is formatted down to hundredths of a second, so the offset
                    // changes the stored time. Code and severity go in as quoted text; an ERROR
                    // severity becomes '2'.
                    cmd.CommandText = "INSERT INTO ErrorLog (DateAndTime,Code,Severity,Module,Message) VALUES ('" +
                            timestamp.ToString("M/d/yyyy H:mm:ss.ff") + "','" + error_code.ToString() +
                             "','" + (byte)severity + "','" + module +
                            "','" + message.Replace("'", "") + "')";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }

                // The prune runs after every insert, so the table never grows past the cap by more
                // than the row just added.
                bRetval = PruneErrorLogRecords();
            }
            catch (Exception)
            {
                bRetval = false;
            }

            return bRetval;
        }
        /// <summary>
        /// Inserts one Maintenance row and trims the table to MAX_MAINTENANCE_RECORDS. A null
        /// argument throws on .Length and returns false, and no failure is logged.
        /// </summary>
        public static bool AddMaintenanceRecord(string description, string info)
        {
            bool bRetval = true;
            try
            {
                // The description is cut to 20 characters and the info to 80, the column widths
                // set in CreateDB. For example, a 25-character description keeps its first 20.
                if (description.Length > DATABASE_MAINTENANCE_DESCR_LENGTH)
                {
                    description = description.Substring(0, DATABASE_MAINTENANCE_DESCR_LENGTH);
                }
                if (info.Length > DATABASE_MAINTENANCE_INFO_LENGTH)
                {
                    info = info.Substring(0, DATABASE_MAINTENANCE_INFO_LENGTH);
                }

                DateTime timestamp = DateTime.Now;
                // The same millisecond offset as AddErrorLogRecord. Pruning here orders by
                // RecordID, so the offset does not affect which rows are removed.
                timestamp = timestamp.AddMilliseconds((Environment.TickCount % MAX_MAINTENANCE_RECORDS));
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "INSERT INTO Maintenance (DateAndTime,Description,Info) VALUES ('" +
                            timestamp.ToString("M/d/yyyy H:mm:ss.ff") + "',@description,@info)";
                    cmd.Parameters.AddWithValue("@description", description);
                    cmd.Parameters.AddWithValue("@info", info);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }

                // The prune walks RecordID in descending order, newest first, and deletes rows at
                // and beyond position MAX_MAINTENANCE_RECORDS, so the oldest rows go.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT RecordID FROM Maintenance ORDER BY RecordID DESC", m_DatabaseConnection))
                {
                    cmd.CommandType = CommandType.Text;
                    using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
                    {
                        bool bEnd = false;

                        while (!bEnd)
                        {
                            bool bResult = resultSet.ReadAbsolute(MAX_MAINTENANCE_RECORDS);
                            if (bResult == true)
                            {
                                resultSet.Delete();
                            }
                            else
                            {
                                bEnd = true;
                            }
                        }
                        resultSet.Close();
                        resultSet.Dispose();
                    }
                    cmd.Dispose();
                }
            }
            catch (Exception)
            {
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Inserts one OverLoad row with the same millisecond offset as AddErrorLogRecord, then
        /// trims the table to MAX_OVERLOAD_RECORDS. It returns false without logging on any
        /// failure.
        /// </summary>
        public static bool AddOverLoadRecord(double weight, Byte code)
        {
            bool bRetval = true;
            try
            {
                DateTime timestamp = DateTime.Now;
                timestamp = timestamp.AddMilliseconds((Environment.TickCount % MAX_MAINTENANCE_RECORDS));
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "INSERT INTO OverLoad (DateAndTime, Weight, Code) VALUES ('" +
                            timestamp.ToString("M/d/yyyy H:mm:ss.ff") + "','" +
                            weight.ToString() + "','" + code.ToString() + "')";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }

                // The prune runs through DTIndex, so it keeps the rows with the latest DateAndTime
                // values and drops the rest from position MAX_OVERLOAD_RECORDS on.
                using (SqlCeCommand cmd = new SqlCeCommand("OverLoad", m_DatabaseConnection))
                {
                    cmd.CommandType = CommandType.TableDirect;
                    cmd.IndexName = "DTIndex";
                    using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
                    {
                        bool bEnd = false;

                        while (!bEnd)
                        {
                            bool bResult = resultSet.ReadAbsolute(MAX_OVERLOAD_RECORDS);
                            if (bResult == true)
                            {
                                resultSet.Delete();
                            }
                            else
                            {
                                bEnd = true;
                            }
                        }
                        resultSet.Close();
                        resultSet.Dispose();
                    }
                    cmd.Dispose();
                }
            }
            catch (Exception)
            {
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Inserts one UnderLoad row and trims the table to MAX_UNDERLOAD_RECORDS through DTIndex.
        /// It returns false without logging on any failure.
        /// </summary>
        public static bool AddUnderLoadRecord(double weight, Byte code)
        {
            bool bRetval = true;
            try
            {
                // Unlike AddOverLoadRecord, no millisecond offset is added; the stored time is the
                // current time to the hundredth of a second.
                DateTime timestamp = DateTime.Now;
                using (SqlCeCommand cmd = m_DatabaseConnection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "INSERT INTO UnderLoad (DateAndTime, Weight, Code) VALUES ('" +
                            timestamp.ToString("M/d/yyyy H:mm:ss.ff") + "','" +
                            weight.ToString() + "','" + code.ToString() + "')";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }

                using (SqlCeCommand cmd = new SqlCeCommand("UnderLoad", m_DatabaseConnection))
                {
                    cmd.CommandType = CommandType.TableDirect;
                    cmd.IndexName = "DTIndex";
                    using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable))
                    {
                        bool bEnd = false;

                        while (!bEnd)
                        {
                            bool bResult = resultSet.ReadAbsolute(MAX_UNDERLOAD_RECORDS);
                            if (bResult == true)
                            {
                                resultSet.Delete();
                            }
                            else
                            {
                                bEnd = true;
                            }
                        }
                        resultSet.Close();
                        resultSet.Dispose();
                    }
                    cmd.Dispose();
                }
            }
            catch (Exception)
            {
                bRetval = false;
            }
            return bRetval;
        }
        /// <summary>
        /// Deletes rows whose DateAndTime falls within the two bounds. It returns true only when
        /// the DELETE ran. An empty table name returns false without any query, and a failure is
        /// logged to ErrorLog.
        /// </summary>
        public static bool DeleteDbaseRecordByDate(string dbTable, DateTime dtStart, DateTime dtEnd)
        {
            bool bRetval = false;
            try
            {
                if (dbTable.Length > 0)
                {
                    // The name is bracketed with any ] doubled, so "a]b" becomes [a]]b]. BETWEEN
                    // includes both bounds. The table needs a DateAndTime column, which all seven
                    // tables from CreateDB have.
                    string strSql = "DELETE FROM [" + dbTable.ToString().Replace("]", "]]") + "] WHERE DateAndTime BETWEEN @dtstart AND @dtend";
                    SqlCeCommand myCommand = new SqlCeCommand(strSql, m_DatabaseConnection);
                    myCommand.Parameters.AddWithValue("@dtstart", dtStart);
                    myCommand.Parameters.AddWithValue("@dtend", dtEnd);
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    bRetval = true;
                }        

            }
            catch (Exception ex)
            {
                // The log text carries only the short date of each bound, and AddErrorLogRecord
                // keeps only the first 80 characters.
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "DeleteDbaseRecordByDate; table = " + dbTable + " " + dtStart.ToShortDateString() + " " + dtEnd.ToShortDateString() + " " + ex.ToString());
            }
            return bRetval;
       }
        /// <summary>
        /// Deletes every row of the named table using the same bracket quoting, with the same
        /// empty-name and error rules as DeleteDbaseRecordByDate.
        /// </summary>
        public static bool DeleteDbaseTableContents(string dbTable)
        {
            bool bRetval = false;
            try
            {
                if (dbTable.Length > 0)
                {
                    string strSql = "DELETE FROM [" + dbTable.ToString().Replace("]", "]]") + "]";
                    SqlCeCommand myCommand = new SqlCeCommand(strSql, m_DatabaseConnection);
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                    bRetval = true;
                }
            }
            catch (Exception ex)
            {
                AddErrorLogRecord(20001, ERROR_SEVERITY.ERROR, "DeleteDbaseTableContents table = " + dbTable + " " + ex);
            }
            return bRetval;
        }


        /// <summary>
        /// Closes and disposes the shared connection and swallows any exception, including one from
        /// a null connection. The field keeps the disposed object, so later calls fail until OpenDB
        /// assigns a new one.
        /// </summary>
        public static void CloseDB()
        {
            try
            {
                m_DatabaseConnection.Close();
                m_DatabaseConnection.Dispose();

            }
            catch
            {
            }
        }
    #endregion
    }
}
