/*
 * Wraps SQL Server access behind string and bool results. Connection settings live in five fields,
 * and each call builds its own SqlConnection, opens it, runs one statement and closes it in a
 * finally block, so no connection or transaction outlives a call. Setup methods connect with no
 * initial catalog and put "use" in front of their statements to check, create, drop or truncate
 * databases and tables by name. Record methods connect straight to the stored database. One fixed
 * MCU table and numbered FP and M8 tables each get create, truncate, exists, add, delete, modify
 * and query calls keyed on address plus date_time.
 */
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValroRo {
    /// <summary>
    /// An instance holds only settings, never an open connection, reader or command, so one object
    /// can serve many calls in a row. Every public record method checks that its table exists
    /// before building SQL, and returns a fixed "Not ..." message when it doesn't.
    /// setDatabaseConnectionInformation has to run before anything else, and a table's create call
    /// has to succeed before its add, delete, modify or query calls can find it.
    /// </summary>
    public class DatabaseOperationClass { //資料庫

        /// <summary>
        /// Becomes the Data Source of every connection string built in this class, the catalog-less
        /// ones and getSQL_Connection alike. Nothing is cached between calls, so changing it
        /// through setDatabaseConnectionInformation redirects the very next call to the new server.
        /// </summary>
        private string ServerName = "";
        /// <summary>
        /// Read only when Authentication is not 0, where it becomes the user id of a SQL Server
        /// login. In the integrated branch the current Windows account is used instead, and both
        /// Login and Password are ignored.
        /// </summary>
        private string Login = "";
        /// <summary>
        /// Paired with Login in the non-integrated branch as pwd. Both are read again on each call,
        /// so a changed password takes effect on the next method without creating a new object.
        /// </summary>
        private string Password = "";

        /// <summary>
        /// The database that holds the record tables. getSQL_Connection uses it as Initial Catalog,
        /// and the create, truncate and exists methods for the MCU, FP and M8 tables pass it to
        /// isDatabaseExist and isTableExist. createDataBase and dropTable take their database name
        /// as an argument and never read this field.
        /// </summary>
        private string DatabaseName = "";

        /// <summary>
        /// 0 selects the Integrated Security branch of every connection builder. Any other value,
        /// negative ones included, selects the user id and password branch. As an int field it
        /// starts at 0, so an object that was never configured tries Windows authentication.
        /// </summary>
        private int Authentication;


        // Set Database Connection Information
        public string setDatabaseConnectionInformation(string server_name, int authentication, string login, string password, string database_name) { //設定資料庫連接相關資訊

            // Only copies the five arguments into fields. No connection is opened, so a wrong
            // server name or password shows up later, when the first method tries to connect. res
            // is never reassigned, so every call returns "success". A second call replaces all
            // five values, and the next method uses them, because connections are rebuilt on each
            // call.
            string res = "success";

            ServerName = server_name;

            // Stored as given; only the test for 0 in the builders gives it meaning, so no range
            // is enforced here.
            Authentication = authentication;

            Login = login;
            Password = password;

            // This database needn't exist yet. createDataBase can be called afterwards with the
            // same name, and the record-table methods will then find it through getSQL_Connection
            // and the existence checks.
            DatabaseName = database_name;

            // Constant result: callers can't learn from it whether the settings work; the first
            // call that connects is the real test.
            return res;

        }

        // Is Database Exist?
        public bool isDatabaseExist(string database_name) {

            // Reports whether a database of the given name is listed on the server. res turns true
            // only when the query returns a row, so every caught SqlException, such as a server
            // that can't be reached, a refused login or a denied query, also gives false, the same
            // answer as a missing database. createDataBase reads false as "go ahead and create";
            // dropTable and the table creators read it as "stop here".
            bool res = false;

            // The name is bound as @Name instead of being spliced into the text, so any characters
            // in it are compared as data. Qualifying the view with master.dbo lets the query run
            // whichever database the session starts in.
            string query_sql = " select * from master.dbo.sysdatabases where name = @Name";

            DataSet data_set = new DataSet();

            // Starts null so the finally block can tell whether a connection object was ever
            // built; the SqlConnection constructor can throw on a malformed connection string
            // before anything is assigned.
            SqlConnection sql_connection = null;

            try {
                // Initial Catalog is left empty here and in the other setup builders, so the
                // session starts in the login's default database. The stored DatabaseName isn't
                // used, which lets this check work before that database has been created.
                if(Authentication == 0) {   //windows
                    sql_connection = new SqlConnection("Data Source=" + ServerName + ";Initial Catalog=;Integrated Security=SSPI;");
                } else {                    //server
                    sql_connection = new SqlConnection("data source=" + ServerName + ";initial catalog=;user id=" + Login + ";pwd=" + Password);
                }

                // Opened before the adapter is built; an adapter leaves an already open connection
                // open, so closing stays with the finally block below.
                sql_connection.Open();

                SqlDataAdapter data_adapter = new SqlDataAdapter(query_sql, sql_connection);
                // NVarChar of 128 matches the width of a database name. A null argument is turned
                // into an empty string, which names no database, so the answer is false.
                data_adapter.SelectCommand.Parameters.Add("@Name", SqlDbType.NVarChar, 128).Value = database_name ?? "";
                // Fill adds one DataTable holding the sysdatabases rows that matched the name.
                data_adapter.Fill(data_set);

                // Database names are unique on a server, so at most one row can match; any count
                // above zero means found.
                if(data_set.Tables[0].Rows.Count != 0) {
                    res = true;
                }
            } catch(SqlException) {

            } finally {
                // Runs whether Open, Fill or nothing failed. An exception other than SqlException,
                // which the catch above doesn't take, still leaves the method after this cleanup.
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            // false covers both a missing database and a swallowed connection or query failure.
            return res;

        }

        // Create Data Base
        public string createDataBase(string database_name, string database_path) { //創建資料庫

            // Creates the database only when it isn't already listed. Both outcomes, created now
            // or already there, return "success"; only a SqlException changes the result, to that
            // exception's text.
            string res = "success";

            // If the server can't be reached, isDatabaseExist answers false, so the method carries
            // on; the Open below then throws, and the catch turns that into the returned text.
            if(isDatabaseExist(database_name)) {
                return res;
            }

            SqlConnection sql_connection = null;

            try {
                if(Authentication == 0) {   //windows
                    sql_connection = new SqlConnection("Data Source=" + ServerName + ";Initial Catalog=;Integrated Security=SSPI;");
                } else {                    //server
                    sql_connection = new SqlConnection("data source=" + ServerName + ";initial catalog=;user id=" + Login + ";pwd=" + Password);
                }

                // A connection built on the line above is always Closed, so Open runs here every
                // time.
                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                // Trace with name plant and path C:\Data\: the primary file is 'C:\Data\plant.mdf'
                // with logical name [plant], the log is 'C:\Data\plant_log.ldf' with logical name
                // [plant_log]. The path is joined to the name with no separator added, so it must
                // end in a backslash; C:\Data would give C:\Dataplant.mdf. The folder is resolved
                // on the server's own disks, not the caller's.
                string create_database_sql =
                    "if not exists(select * From master.dbo.sysdatabases where name='" + quoteLiteral(database_name) + "')" +
                    "CREATE DATABASE " + quoteIdentifier(database_name) + " ON " +
                    "PRIMARY(name=" + quoteIdentifier(database_name) + ",filename = '" + quoteLiteral(database_path + database_name) + ".mdf', " +
                    "size=5mb,maxsize=100mb,filegrowth=10%)" +
                    "log on(name=" + quoteIdentifier(database_name + "_log") + ",filename='" + quoteLiteral(database_path + database_name) + "_log.ldf'," +
                    "size=2mb,maxsize=20MB,filegrowth=1mb)";

                // The data file starts at 5 MB, grows by 10% and stops at 100 MB; the log starts
                // at 2 MB, grows 1 MB at a time and stops at 20 MB, so a database that fills these
                // limits stops accepting new rows. The if not exists guard inside the statement
                // repeats the earlier check on the server side, so a database created by someone
                // else in between is skipped.
                SqlCommand sql_command = new SqlCommand(create_database_sql, sql_connection);

                // The whole batch runs as one command and its count is ignored; success is judged
                // only by the absence of a SqlException. A name with a quote or closing bracket
                // still parses: a'b is written 'a''b' in the sysdatabases check and [a'b] after
                // CREATE DATABASE.
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                // ToString gives the exception type, message and stack trace, so the result is for
                // showing or logging; any value other than "success" means the database may not
                // exist.
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    // Open may have thrown before the connection opened, so Close runs only when
                    // it is actually open; Dispose runs in every case.
                    if(sql_connection.State == ConnectionState.Open) {
                        sql_connection.Close();
                    }
                    sql_connection.Dispose();
                }
            }

            // "success" here means either created now or already present.
            return res;

        }

        // Get System Databases
        public DataSet getSystemDatabases() { //取得資料庫集合

            // Lists the databases the login can see, sorted by name, as a single table with one
            // Name column. A SqlException is swallowed and data_set comes back with no tables at
            // all, so callers must check Tables.Count before reading Tables[0].
            DataSet data_set = new DataSet();

            // Qualifying the view with the master database lets the query run from the empty
            // initial catalog used below.
            string query_sql = "SELECT Name FROM Master..SysDatabases ORDER BY Name";

            SqlConnection sql_connection = null;

            try {
                if(Authentication == 0) {   //windows
                    sql_connection = new SqlConnection("Data Source=" + ServerName + ";Initial Catalog=;Integrated Security=SSPI;");
                } else {                    //server
                    sql_connection = new SqlConnection("data source=" + ServerName + ";initial catalog=;user id=" + Login + ";pwd=" + Password);
                }

                sql_connection.Open();

                // Fill creates the one result table; because the connection is already open, the
                // adapter leaves it open and the finally block closes it.
                new SqlDataAdapter(query_sql, sql_connection).Fill(data_set);
            } catch(SqlException) {

            } finally {
                if(sql_connection != null) {
                    if(sql_connection.State == ConnectionState.Open) {
                        sql_connection.Close();
                    }
                    sql_connection.Dispose();
                }
            }

            // Either a one-table DataSet or, after a caught SqlException, an empty one.
            return data_set;

        }


        // Get Data Set
        private DataSet getDataSet(string sql_server_commmand) {

            // Runs arbitrary SQL text and returns everything it selects. There is no catch: a
            // SqlException leaves through the finally block and reaches the caller, which is how
            // isTableExist's failures reach the public methods. The text runs exactly as given, so
            // any names spliced into it must already be quoted.
            DataSet data_set = new DataSet();

            SqlConnection sql_connection = null;

            try {
                if(Authentication == 0) {   //windows
                    sql_connection = new SqlConnection("Data Source=" + ServerName + ";Initial Catalog=;Integrated Security=SSPI;");
                } else {                    //server
                    sql_connection = new SqlConnection("data source=" + ServerName + ";initial catalog=;user id=" + Login + ";pwd=" + Password);
                }

                sql_connection.Open();

                // Each result set becomes one DataTable. A use statement produces no rows, so a
                // use-then-select batch such as isTableExist's yields exactly one table.
                new SqlDataAdapter(sql_server_commmand, sql_connection).Fill(data_set);
            } finally {
                if(sql_connection != null) {
                    if(sql_connection.State == ConnectionState.Open) {
                        sql_connection.Close();
                    }
                    sql_connection.Dispose();
                }
            }

            // Reached only when nothing threw; failures never produce a partial or empty DataSet
            // here.
            return data_set;

        }

        // Get Data Table
        private DataTable getDataTable(string sql_server_commmand) { //取得資料表

            // Returns the first result set only. For text that selects nothing, the DataSet has no
            // tables and this indexer throws IndexOutOfRangeException rather than returning an
            // empty table.
            return getDataSet(sql_server_commmand).Tables[0];

        }


        // Execute NonSQL
        private int excuteNonSQL(string sql_server_commmand) { //執行操作

            // Runs a statement that returns no rows and passes back ExecuteNonQuery's count. For
            // create, drop and truncate that count is -1, not a row count, and no caller in this
            // class reads it; they only care whether a SqlException escapes, which it does,
            // because nothing here catches it.
            int excu_rows = 0;

            SqlConnection sql_connection = null;

            try {
                if(Authentication == 0) {   //windows
                    sql_connection = new SqlConnection("Data Source=" + ServerName + ";Initial Catalog=;Integrated Security=SSPI;");
                } else {                    //server
                    sql_connection = new SqlConnection("data source=" + ServerName + ";initial catalog=;user id=" + Login + ";pwd=" + Password);
                }

                // A new connection is always Closed, so Open runs every time.
                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql_server_commmand, sql_connection);

                // A null command text skips execution and returns 0, after the connection has
                // still been opened; the finally block closes it as usual.
                if(sql_server_commmand != null) {
                    excu_rows = sql_command.ExecuteNonQuery();
                }
            } finally {
                // Close and Dispose run even when Open or the statement threw; the exception then
                // continues to the caller's catch.
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            // Return value is passed through but every caller in this class ignores it.
            return excu_rows;

        }

        // Is Table Exist?
        private bool isTableExist(string database_name, string table_name) {

            // Looks for a user table by name inside the named database. The connection has no
            // catalog, so the batch first switches to that database with use; otherwise object_id
            // would search the login's default database. type = 'U' keeps views and other objects
            // of the same name from counting. A database that doesn't exist makes the use fail,
            // and that SqlException passes straight out, since getDataSet doesn't catch.
            bool res = false;


            // Trace for database plant and table fp3_manage_table: use [plant] select * from
            // sysobjects where id = object_id('fp3_manage_table') and type ='U'. A missing table
            // makes object_id return NULL, no id compares equal to NULL, Rows.Count is 0, and the
            // result is false.
            if(getDataTable("use " + quoteIdentifier(database_name) + " select * from sysobjects where id = object_id('" + quoteLiteral(table_name) + "') and type ='U'").Rows.Count != 0) {
                res = true;
            }

            // true only when at least one user table with that name was found in the named
            // database.
            return res;

        }

        // Drop Table
        public string dropTable(string database_name, string table_name) { //刪除表格 

            // Drops the table when both it and its database are found; otherwise returns "success"
            // with nothing done, so repeating the call changes nothing. The database is checked
            // first because isTableExist's use statement would throw for an unknown database, and
            // neither check sits inside the try block.
            string res = "success";

            if(!isDatabaseExist(database_name)) {
                // Missing database counts as success, unlike createDataTable, which reports it as
                // an error.
                return res;
            }

            if(!isTableExist(database_name, table_name)) {
                // Missing table also counts as success: the goal state, no such table, already
                // holds.
                return res;
            }

            try {
                // Both names are bracket-quoted, so names with spaces, reserved words or closing
                // brackets come through intact.
                String sql = "use " + quoteIdentifier(database_name) + " drop table " + quoteIdentifier(table_name);

                // The -1 count from the drop is ignored; reaching the next line means the table is
                // gone.
                excuteNonSQL(sql);
            } catch(SqlException e) {
                // Catches failures of the drop itself, for example a table that another table
                // still references through a foreign key.
                res = e.ToString();
            }

            return res;

        }

        // Create Data Table
        private string createDataTable(string database_name, string table_name, Dictionary<string, string> attributes_dictionary) { //創建資料表

            // Builds a table whose first column is an auto-numbered key, followed by
            // caller-supplied columns. A missing database returns "Database does not exist!", and
            // an existing table returns "success" untouched, even if its columns differ from the
            // dictionary.
            string res = "success";

            if(!isDatabaseExist(database_name)) {
                return ("Database does not exist!");
            }

            if(isTableExist(database_name, table_name)) {
                return res;
            }

            try {
                // serial starts at 1, steps by 1 and is the primary key, so rows inserted into
                // such a table don't supply it themselves.
                String serial_string = "serial int identity(1,1) primary key";


                // Keys are copied in the dictionary's enumeration order, which becomes the column
                // order of the new table.
                List<String> keys_list = new List<String>(attributes_dictionary.Keys);

                int key_num = attributes_dictionary.Count();

                for(int i = 0; i < key_num; i++) {
                    // Each entry adds a comma, the key and its value with nothing in between, so a
                    // value must begin with a space and a type. Trace {name: " varchar(32)", qty:
                    // " int"} gives serial int identity(1,1) primary key,name varchar(32),qty int.
                    // Keys aren't bracketed, so each must already be a valid column name. An empty
                    // dictionary makes a table holding only serial.
                    serial_string += "," + keys_list[i] + attributes_dictionary[keys_list[i]];
                }

                // Only the database and table names are quoted; the column text goes in exactly as
                // built above.
                String str_sql = "use " + quoteIdentifier(database_name) + " create table " + quoteIdentifier(table_name) + "(" + serial_string + ")";

                excuteNonSQL(str_sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            // Only a SqlException from the create changes the result; a null dictionary raises
            // NullReferenceException at the Keys access, outside that catch.
            return res;

        }


        // Get SQLConnection
        private void getSQL_Connection(ref SqlConnection sql_connection) { //建立sqlconnection

            // Builds, without opening, a connection whose Initial Catalog is DatabaseName, so
            // record statements can name their tables with no use prefix. The ref argument
            // replaces the caller's variable, which is null going in; callers open it themselves
            // and close it in their own finally blocks. An empty DatabaseName leaves the login's
            // default database in effect.
            if(Authentication == 0) {   //windows
                sql_connection = new SqlConnection("Data Source=" + ServerName + ";Initial Catalog=" + DatabaseName + ";Integrated Security=SSPI;");
            } else {                    //server
                sql_connection = new SqlConnection("data source=" + ServerName + ";initial catalog=" + DatabaseName + ";user id=" + Login + ";pwd=" + Password);
            }

        }

        // Quote an identifier for SQL Server
        private static string quoteIdentifier(string name) {
            // Wraps a name in square brackets and doubles each closing bracket, so a]b becomes
            // [a]]b] and is read back by the server as the single name a]b. Null is treated as
            // empty and yields [], which the server rejects as an empty name.
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        // Escape a value for use inside a SQL string literal
        private static string quoteLiteral(string value) {
            // Doubles each single quote, so O'Neil becomes O''Neil. No surrounding quotes are
            // added, so callers put the result between their own single quotes. Null becomes an
            // empty string.
            return (value ?? "").Replace("'", "''");
        }

        // mcu_manage_table

        // Create mcu_manage_table
        public string createMCU_ManageTable() {

            // Creates the fixed MCU table in DatabaseName. A missing database returns "Database
            // does not exist!"; an existing table returns "success" without its columns being
            // checked, so column changes in the text below don't reach a database that already has
            // the table.
            string res = "success";

            if(!isDatabaseExist(DatabaseName)) {
                // Checked first so that isTableExist's use statement isn't run against a database
                // that doesn't exist.
                return "Database does not exist!";
            }

            if(isTableExist(DatabaseName, "mcu_manage_table")) {
                // Table already present: nothing is created and nothing is compared.
                return res;
            }

            try {
                // 22 columns, all text except date_time. The primary key on (address, date_time)
                // makes both columns non-null and the pair unique, which is what lets the delete,
                // modify and single-row query methods pick out one row. The table name is fixed
                // and left unbracketed.
                String sql = "use " + quoteIdentifier(DatabaseName) + " create table mcu_manage_table (address varchar(64), guid varchar(128), date_time datetime, date_time_string varchar(64), status varchar(128), version varchar(24), enclosure_temperature varchar(24), external_temperature varchar(24), current_sense1 varchar(24), current_sense2 varchar(24), adc1_reading varchar(24), adc2_reading varchar(24), external_event varchar(24), control1 varchar(24), control2 varchar(24), system_version varchar(24), current_sense3 varchar(24), current_sense4 varchar(24), group_name varchar(24), device_detect_cnt varchar(128), next_service_due varchar(64), site_id varchar(64), primary key (address, date_time))";

                // excuteNonSQL connects with no catalog, so the use prefix in this text is what
                // places the table in DatabaseName rather than in the login's default database.
                excuteNonSQL(sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            // "success" covers created now and already present; otherwise the SqlException text.
            return res;

        }

        // TRUNCATE TABLE mcu_manage_table
        public string truncateMCU_ManageTable() {

            // Empties the MCU table while keeping its definition. A missing database or table
            // returns "success". Truncate removes all rows in one operation and needs ALTER
            // permission on the table, where a delete would need DELETE permission.
            string res = "success";

            if(!isDatabaseExist(DatabaseName)) {
                // Missing database counts as success here, unlike createMCU_ManageTable, which
                // reports it.
                return res;
            }

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return res;
            }

            try {
                // Only the database name needs quoting; the table name is fixed.
                String sql = "use " + quoteIdentifier(DatabaseName) + " truncate table mcu_manage_table";

                excuteNonSQL(sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            // SqlException text on failure, such as a permission error; otherwise "success".
            return res;

        }

        // Is mcu_manage_table?
        public bool isMCU_ManageTable() {
            // Throws SqlException instead of returning false when DatabaseName names no database,
            // because isTableExist's use statement then fails and nothing here catches it.
            return isTableExist(DatabaseName, "mcu_manage_table");
        }

        // Add Mcu_manage
        public string addMCU_Manage(MCU_ManageClass mcu_manage_class) {

            // Inserts one row built from the object's 22 properties into the table in
            // DatabaseName. A missing table gives "Not mcu_manage_table!"; an existing row with
            // the same address and date_time breaks the primary key and comes back as the
            // exception text.
            string res = "success";

            // This check runs before the try, so a SqlException raised inside it, such as a
            // missing database, escapes the method instead of becoming the result string.
            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Columns and placeholders pair by position, while placeholders pair with the
                // parameters below by name. A new column needs an entry in both lists here, a
                // Parameters.Add below, and a column in createMCU_ManageTable.
                string sql = "insert into mcu_manage_table(address, guid, date_time, date_time_string, status, version, enclosure_temperature, external_temperature, current_sense1, current_sense2, adc1_reading, adc2_reading, external_event, control1, control2, system_version, current_sense3, current_sense4, group_name, device_detect_cnt, next_service_due, site_id) values(@Address,@GUID,@DateTime,@DateTimeString,@Status,@Version,@EnclosureTemperature,@ExternalTemperature,@CurrentSense1,@CurrentSense2,@ADC1Reading,@ADC2Reading,@ExternalEvent,@Control1,@Control2,@SystemVersion,@CurrentSense3,@CurrentSense4,@GroupName,@DeviceDetectCnt,@NextServiceDue,@SiteID)";

                // Catalog is DatabaseName, so the unqualified table name in the insert resolves
                // there.
                getSQL_Connection(ref sql_connection);

                // A freshly built connection is Closed, so Open always runs.
                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Parameter sizes mirror the column widths from createMCU_ManageTable: address,
                // date_time_string, next_service_due and site_id 64; guid, status and
                // device_detect_cnt 128; the rest 24.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = mcu_manage_class.Address;
                sql_command.Parameters.Add("@GUID", SqlDbType.VarChar, 128).Value = mcu_manage_class.GUID;
                // Sent as a typed datetime, not text, so no date format or server language setting
                // is involved in how the value is read.
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = mcu_manage_class.DateTime;
                sql_command.Parameters.Add("@DateTimeString", SqlDbType.VarChar, 64).Value = mcu_manage_class.DateTimeString;
                sql_command.Parameters.Add("@Status", SqlDbType.VarChar, 128).Value = mcu_manage_class.Status;
                sql_command.Parameters.Add("@Version", SqlDbType.VarChar, 24).Value = mcu_manage_class.Version;
                sql_command.Parameters.Add("@EnclosureTemperature", SqlDbType.VarChar, 24).Value = mcu_manage_class.EnclosureTemperature;
                sql_command.Parameters.Add("@ExternalTemperature", SqlDbType.VarChar, 24).Value = mcu_manage_class.ExternalTemperature;
                sql_command.Parameters.Add("@CurrentSense1", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense1;
                sql_command.Parameters.Add("@CurrentSense2", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense2;
                sql_command.Parameters.Add("@ADC1Reading", SqlDbType.VarChar, 24).Value = mcu_manage_class.ADC1Reading;
                sql_command.Parameters.Add("@ADC2Reading", SqlDbType.VarChar, 24).Value = mcu_manage_class.ADC2Reading;
                sql_command.Parameters.Add("@ExternalEvent", SqlDbType.VarChar, 24).Value = mcu_manage_class.ExternalEvent;
                sql_command.Parameters.Add("@Control1", SqlDbType.VarChar, 24).Value = mcu_manage_class.Control1;
                sql_command.Parameters.Add("@Control2", SqlDbType.VarChar, 24).Value = mcu_manage_class.Control2;
                sql_command.Parameters.Add("@SystemVersion", SqlDbType.VarChar, 24).Value = mcu_manage_class.SystemVersion;
                sql_command.Parameters.Add("@CurrentSense3", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense3;
                sql_command.Parameters.Add("@CurrentSense4", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense4;
                sql_command.Parameters.Add("@GroupName", SqlDbType.VarChar, 24).Value = mcu_manage_class.GroupName;
                sql_command.Parameters.Add("@DeviceDetectCnt", SqlDbType.VarChar, 128).Value = mcu_manage_class.DeviceDetectCnt;
                sql_command.Parameters.Add("@NextServiceDue", SqlDbType.VarChar, 64).Value = mcu_manage_class.NextServiceDue;
                sql_command.Parameters.Add("@SiteID", SqlDbType.VarChar, 64).Value = mcu_manage_class.SiteID;

                // The affected-row count is ignored; a normal return means the row was inserted,
                // since any failure raises SqlException.
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                // A duplicate key, an oversize value or a missing column in an older table all
                // arrive here as text.
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            // "success" only when the insert ran without a SqlException.
            return res;

        }

        // Delete mcu_manage
        public string deleteMCU_Manage(string address) { //刪除檢查紀錄

            // Deletes every row recorded for the address, whatever its time. The count isn't read,
            // so "success" also comes back when no row matched.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                // Same fixed message as the other MCU record methods when the table isn't there.
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "delete from mcu_manage_table where address = @Address";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // The address is a typed parameter, so it is compared as given, with no quoting
                // needed.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address;

                // Every matching row goes in one statement; there is no limit on how many.
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Delete mcu_manage
        public string deleteMCU_Manage(string address, DateTime date_time) { //刪除檢查紀錄

            // Deletes at most one row, since address and date_time together are the primary key.
            // The time has to equal the stored value, so a DateTime taken from a query on this
            // table is the dependable way to name a row.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "delete from mcu_manage_table where address = @Address and date_time = @DateTime";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address;
                // Typed DateTime, so the comparison is between datetime values with no text
                // conversion.
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = date_time;

                // Zero rows affected still counts as "success".
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Modify mcu_manage
        public string modifyMCU_Manage(string address, DateTime date_time, MCU_ManageClass mcu_manage_class) { //更改檢查紀錄
            // Rewrites every column of the row found by address and date_time with the object's
            // values, key columns included, so one call can move a row to a new address or time.
            // No match changes nothing and still returns "success"; a new key already held by
            // another row raises a primary-key SqlException.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Two parameter sets: @Address and @DateTime carry the new values, @Address1 and
                // @DateTime1 locate the current row. Without the second set the key columns
                // couldn't be changed in the same statement that finds the row.
                string sql = "update mcu_manage_table set address = @Address, guid = @GUID, date_time = @DateTime, date_time_string = @DateTimeString, status = @Status, version = @Version, enclosure_temperature = @EnclosureTemperature, external_temperature = @ExternalTemperature, current_sense1 = @CurrentSense1, current_sense2 = @CurrentSense2, adc1_reading = @ADC1Reading, adc2_reading = @ADC2Reading, external_event = @ExternalEvent, control1 = @Control1, control2 = @Control2, system_version = @SystemVersion, current_sense3 = @CurrentSense3, current_sense4 = @CurrentSense4, group_name = @GroupName, device_detect_cnt = @DeviceDetectCnt, next_service_due = @NextServiceDue, site_id = @SiteID where  address = @Address1 and date_time = @DateTime1";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // The object's values fill the set clause with the same sizes as the insert, so a
                // property that fits on insert also fits here.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = mcu_manage_class.Address;
                sql_command.Parameters.Add("@GUID", SqlDbType.VarChar, 128).Value = mcu_manage_class.GUID;
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = mcu_manage_class.DateTime;
                sql_command.Parameters.Add("@DateTimeString", SqlDbType.VarChar, 64).Value = mcu_manage_class.DateTimeString;
                sql_command.Parameters.Add("@Status", SqlDbType.VarChar, 128).Value = mcu_manage_class.Status;
                sql_command.Parameters.Add("@Version", SqlDbType.VarChar, 24).Value = mcu_manage_class.Version;
                sql_command.Parameters.Add("@EnclosureTemperature", SqlDbType.VarChar, 24).Value = mcu_manage_class.EnclosureTemperature;
                sql_command.Parameters.Add("@ExternalTemperature", SqlDbType.VarChar, 24).Value = mcu_manage_class.ExternalTemperature;
                sql_command.Parameters.Add("@CurrentSense1", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense1;
                sql_command.Parameters.Add("@CurrentSense2", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense2;
                sql_command.Parameters.Add("@ADC1Reading", SqlDbType.VarChar, 24).Value = mcu_manage_class.ADC1Reading;
                sql_command.Parameters.Add("@ADC2Reading", SqlDbType.VarChar, 24).Value = mcu_manage_class.ADC2Reading;
                sql_command.Parameters.Add("@ExternalEvent", SqlDbType.VarChar, 24).Value = mcu_manage_class.ExternalEvent;
                sql_command.Parameters.Add("@Control1", SqlDbType.VarChar, 24).Value = mcu_manage_class.Control1;
                sql_command.Parameters.Add("@Control2", SqlDbType.VarChar, 24).Value = mcu_manage_class.Control2;
                sql_command.Parameters.Add("@SystemVersion", SqlDbType.VarChar, 24).Value = mcu_manage_class.SystemVersion;
                sql_command.Parameters.Add("@CurrentSense3", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense3;
                sql_command.Parameters.Add("@CurrentSense4", SqlDbType.VarChar, 24).Value = mcu_manage_class.CurrentSense4;
                sql_command.Parameters.Add("@GroupName", SqlDbType.VarChar, 24).Value = mcu_manage_class.GroupName;
                sql_command.Parameters.Add("@DeviceDetectCnt", SqlDbType.VarChar, 128).Value = mcu_manage_class.DeviceDetectCnt;
                sql_command.Parameters.Add("@NextServiceDue", SqlDbType.VarChar, 64).Value = mcu_manage_class.NextServiceDue;
                sql_command.Parameters.Add("@SiteID", SqlDbType.VarChar, 64).Value = mcu_manage_class.SiteID;
                // Old-key parameters come from the method arguments, not from the object; pass the
                // row's current key here even when the object already holds a new one.
                sql_command.Parameters.Add("@Address1", SqlDbType.VarChar, 64).Value = address;
                sql_command.Parameters.Add("@DateTime1", SqlDbType.DateTime).Value = date_time;

                // The row count isn't read, so a miss is invisible to the caller.
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }


        // Query mcu_manage
        public string queryMCU_Manage(string address, DateTime date_time, ref MCU_ManageClass mcu_manage_class) { //查詢檢查紀錄
            // Fills the caller's existing object from the row with that address and time. The
            // object is written through the ref, never created here, so it must be non-null. A
            // miss leaves the loop unrun, the object keeps its earlier values, and "success" is
            // still returned, so the result doesn't tell found from not found.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                // Returned before any property is touched, so the object is unchanged.
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // The time is sent as a DateTime parameter, rounded the same way as on insert, so
                // a DateTime read back from a query matches its row.
                string sql = "select address, guid, date_time, date_time_string, status, version, enclosure_temperature, external_temperature, current_sense1, current_sense2, adc1_reading, adc2_reading, external_event, control1, control2, system_version, current_sense3, current_sense4, group_name, device_detect_cnt, next_service_due, site_id from mcu_manage_table where address = @Address and  date_time = @DateTime";

                // Catalog is DatabaseName, so the select names the table without a database
                // prefix.
                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // A null address becomes an empty string, which matches only rows stored with an
                // empty address.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = date_time;

                // The reader isn't closed on its own; closing the connection in the finally block
                // closes it too.
                SqlDataReader data_reader = sql_command.ExecuteReader();

                // Runs at most once, because the primary key allows only one row per address and
                // time.
                while(data_reader.Read()) {

                    // Ordinals follow the select list: 0 address, 1 guid, 2 date_time, 3
                    // date_time_string, 4 status, 5 version, and so on to 21 site_id. Reordering
                    // the select text means renumbering every read below.
                    if(!data_reader.IsDBNull(0)) {
                        mcu_manage_class.Address = data_reader.GetString(0);
                    }

                    // Each NULL column is skipped, so that property keeps whatever the object held
                    // before the call rather than becoming empty.
                    if(!data_reader.IsDBNull(1)) {
                        mcu_manage_class.GUID = data_reader.GetString(1);
                    }

                    // No null check: date_time belongs to the primary key, so the server never
                    // stores NULL in it.
                    mcu_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        mcu_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        mcu_manage_class.Status = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        mcu_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        mcu_manage_class.EnclosureTemperature = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        mcu_manage_class.ExternalTemperature = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        mcu_manage_class.CurrentSense1 = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        mcu_manage_class.CurrentSense2 = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        mcu_manage_class.ADC1Reading = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        mcu_manage_class.ADC2Reading = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        mcu_manage_class.ExternalEvent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        mcu_manage_class.Control1 = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        mcu_manage_class.Control2 = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        mcu_manage_class.SystemVersion = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        mcu_manage_class.CurrentSense3 = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        mcu_manage_class.CurrentSense4 = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        mcu_manage_class.GroupName = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        mcu_manage_class.DeviceDetectCnt = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        mcu_manage_class.NextServiceDue = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        // site_id at 21 is the last selected column; a new field needs the select
                        // extended and another read after this one.
                        mcu_manage_class.SiteID = data_reader.GetString(21);
                    }
                }

            } catch(SqlException e) {
                // A failure partway leaves the properties read so far already overwritten.
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query mcu_manage
        public string queryMCU_Manage(ref List<MCU_ManageClass> datas_list) { //查詢檢查紀錄
            // Appends one new object per row of the whole table. The list is added to, not
            // cleared, so passing the same list twice doubles its contents. With no ORDER BY, row
            // order is whatever the server returns. If a SqlException stops the read partway, rows
            // already read stay in the list and the error text is returned.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                // The list is left untouched when the table is missing.
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, status, version, enclosure_temperature, external_temperature, current_sense1, current_sense2, adc1_reading, adc2_reading, external_event, control1, control2, system_version, current_sense3, current_sense4, group_name, device_detect_cnt, next_service_due, site_id from mcu_manage_table";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);

                // Rows are read one at a time over the open connection; the whole table is never
                // loaded into a DataSet.
                SqlDataReader data_reader = sql_command.ExecuteReader();

                MCU_ManageClass mcu_manage_class = null;

                while(data_reader.Read()) {

                    // A fresh object per row keeps list entries from sharing fields; reusing one
                    // object would leave every entry showing the last row.
                    mcu_manage_class = new MCU_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        mcu_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        mcu_manage_class.GUID = data_reader.GetString(1);
                    }

                    // No IsDBNull check is needed, as date_time is part of the primary key.
                    mcu_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        mcu_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        mcu_manage_class.Status = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        mcu_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        mcu_manage_class.EnclosureTemperature = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        mcu_manage_class.ExternalTemperature = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        mcu_manage_class.CurrentSense1 = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        mcu_manage_class.CurrentSense2 = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        mcu_manage_class.ADC1Reading = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        mcu_manage_class.ADC2Reading = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        mcu_manage_class.ExternalEvent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        mcu_manage_class.Control1 = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        mcu_manage_class.Control2 = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        mcu_manage_class.SystemVersion = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        mcu_manage_class.CurrentSense3 = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        mcu_manage_class.CurrentSense4 = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        mcu_manage_class.GroupName = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        mcu_manage_class.DeviceDetectCnt = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        mcu_manage_class.NextServiceDue = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        mcu_manage_class.SiteID = data_reader.GetString(21);
                    }

                    // Added only after all 22 columns are read, so the list never holds a
                    // half-filled entry.
                    datas_list.Add(mcu_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            // The count of rows added has to be taken from the list itself; the result string
            // carries none.
            return res;
        }

        // Query mcu_manage
        public string queryMCU_Manage(string address, ref List<MCU_ManageClass> datas_list) { //查詢檢查紀錄
            // Same reading as the whole-table overload, restricted by an address parameter, which
            // yields every time recorded for one address. The list is appended to and the order is
            // left to the server.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, status, version, enclosure_temperature, external_temperature, current_sense1, current_sense2, adc1_reading, adc2_reading, external_event, control1, control2, system_version, current_sense3, current_sense4, group_name, device_detect_cnt, next_service_due, site_id from mcu_manage_table where address = @Address";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Null is sent as an empty string and matches only stored empty addresses.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";

                SqlDataReader data_reader = sql_command.ExecuteReader();

                MCU_ManageClass mcu_manage_class = null;

                while(data_reader.Read()) {

                    // Same column-to-property mapping as the single-row query, ordinals 0 to 21.
                    mcu_manage_class = new MCU_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        mcu_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        mcu_manage_class.GUID = data_reader.GetString(1);
                    }

                    mcu_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        mcu_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        mcu_manage_class.Status = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        mcu_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        mcu_manage_class.EnclosureTemperature = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        mcu_manage_class.ExternalTemperature = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        mcu_manage_class.CurrentSense1 = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        mcu_manage_class.CurrentSense2 = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        mcu_manage_class.ADC1Reading = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        mcu_manage_class.ADC2Reading = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        mcu_manage_class.ExternalEvent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        mcu_manage_class.Control1 = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        mcu_manage_class.Control2 = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        mcu_manage_class.SystemVersion = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        mcu_manage_class.CurrentSense3 = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        mcu_manage_class.CurrentSense4 = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        mcu_manage_class.GroupName = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        mcu_manage_class.DeviceDetectCnt = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        mcu_manage_class.NextServiceDue = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        mcu_manage_class.SiteID = data_reader.GetString(21);
                    }

                    // Each match goes to the end of the caller's list, after anything it already
                    // held.
                    datas_list.Add(mcu_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query mcu_manage
        public string queryMCU_Manage(DateTime start_time, DateTime end_time, ref List<MCU_ManageClass> datas_list) { //查詢檢查紀錄
            // Returns rows whose date_time lies between start_time and end_time, both ends
            // included, sorted oldest first. A start_time later than end_time gives no rows and
            // still "success". The bounds are written into the SQL text instead of being bound as
            // parameters, at whole-second precision.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Formatting with yyyy-MM-dd HH:mm:ss drops milliseconds: an end bound 700 ms past
                // a second is sent as that whole second, so rows stored later within that same
                // second are left out. HH is the 24-hour clock, so afternoon times keep their
                // order.
                string sql = "select address, guid, date_time, date_time_string, status, version, enclosure_temperature, external_temperature, current_sense1, current_sense2, adc1_reading, adc2_reading, external_event, control1, control2, system_version, current_sense3, current_sense4, group_name, device_detect_cnt, next_service_due, site_id from mcu_manage_table where date_time >= '" + start_time.ToString("yyyy-MM-dd HH:mm:ss") + "' and date_time <= '" + end_time.ToString("yyyy-MM-dd HH:mm:ss") + "' order by date_time ASC";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                // No parameters are added; the statement is complete as text.
                SqlCommand sql_command = new SqlCommand(sql, sql_connection);

                SqlDataReader data_reader = sql_command.ExecuteReader();

                MCU_ManageClass mcu_manage_class = null;

                while(data_reader.Read()) {

                    // Same 22-column mapping as the other MCU queries; ordinal 2 again needs no
                    // null check.
                    mcu_manage_class = new MCU_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        mcu_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        mcu_manage_class.GUID = data_reader.GetString(1);
                    }

                    mcu_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        mcu_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        mcu_manage_class.Status = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        mcu_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        mcu_manage_class.EnclosureTemperature = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        mcu_manage_class.ExternalTemperature = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        mcu_manage_class.CurrentSense1 = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        mcu_manage_class.CurrentSense2 = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        mcu_manage_class.ADC1Reading = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        mcu_manage_class.ADC2Reading = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        mcu_manage_class.ExternalEvent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        mcu_manage_class.Control1 = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        mcu_manage_class.Control2 = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        mcu_manage_class.SystemVersion = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        mcu_manage_class.CurrentSense3 = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        mcu_manage_class.CurrentSense4 = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        mcu_manage_class.GroupName = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        mcu_manage_class.DeviceDetectCnt = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        mcu_manage_class.NextServiceDue = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        mcu_manage_class.SiteID = data_reader.GetString(21);
                    }

                    // Rows arrive in ascending date_time order, so the list grows in time order
                    // after any earlier contents.
                    datas_list.Add(mcu_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query mcu_manage
        public string queryMCU_Manage(string address, DateTime start_time, DateTime end_time, ref List<MCU_ManageClass> datas_list) { //查詢檢查紀錄
            // Narrows the time-range query to one address. The address is bound as a parameter
            // while the two bounds are second-precision literals in the same statement, and
            // results come sorted oldest first.
            string res = "success";

            if(!isTableExist(DatabaseName, "mcu_manage_table")) {
                return "Not mcu_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, status, version, enclosure_temperature, external_temperature, current_sense1, current_sense2, adc1_reading, adc2_reading, external_event, control1, control2, system_version, current_sense3, current_sense4, group_name, device_detect_cnt, next_service_due, site_id from mcu_manage_table where address = @Address and date_time >= '" + start_time.ToString("yyyy-MM-dd HH:mm:ss") + "' and date_time <= '" + end_time.ToString("yyyy-MM-dd HH:mm:ss") + "' order by date_time ASC";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Only @Address is a parameter here; the range bounds were already formatted into
                // the text above.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";

                SqlDataReader data_reader = sql_command.ExecuteReader();

                MCU_ManageClass mcu_manage_class = null;

                while(data_reader.Read()) {

                    // A new object per matching row, filled through the same 22 ordinals.
                    mcu_manage_class = new MCU_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        mcu_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        mcu_manage_class.GUID = data_reader.GetString(1);
                    }

                    mcu_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        mcu_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        mcu_manage_class.Status = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        mcu_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        mcu_manage_class.EnclosureTemperature = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        mcu_manage_class.ExternalTemperature = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        mcu_manage_class.CurrentSense1 = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        mcu_manage_class.CurrentSense2 = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        mcu_manage_class.ADC1Reading = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        mcu_manage_class.ADC2Reading = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        mcu_manage_class.ExternalEvent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        mcu_manage_class.Control1 = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        mcu_manage_class.Control2 = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        mcu_manage_class.SystemVersion = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        mcu_manage_class.CurrentSense3 = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        mcu_manage_class.CurrentSense4 = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        mcu_manage_class.GroupName = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        mcu_manage_class.DeviceDetectCnt = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        mcu_manage_class.NextServiceDue = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        mcu_manage_class.SiteID = data_reader.GetString(21);
                    }

                    // Appended in ascending time order after anything already in the list.
                    datas_list.Add(mcu_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // FPx_manage_table

        // Create FPx_manage_table
        public string createFPxManageTable(int table_num) {

            // Creates the numbered FP table in DatabaseName; table_num goes into the name as text,
            // so 3 gives fp3_manage_table. A negative number gives a name with a hyphen, such as
            // fp-1_manage_table, which the unbracketed create statement can't parse, so its error
            // text is returned. An existing table returns "success" untouched.
            string res = "success";

            if(!isDatabaseExist(DatabaseName)) {
                return "Database does not exist!";
            }

            // Each number names a separate table, so checking fp3 says nothing about fp4.
            if(isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return res;
            }

            try {
                // 37 columns, all text except date_time, with the same (address, date_time)
                // primary key as the MCU table. system_fault_description is 128 wide; the
                // last-test date and time and the schedule field are stored as text, not as
                // datetime.
                String sql = "use " + quoteIdentifier(DatabaseName) + " create table fp" + table_num.ToString() + "_manage_table (address varchar(64), guid varchar(128), date_time datetime, date_time_string varchar(64), model_number varchar(24), version varchar(24), system_fault_status varchar(24), system_fault_description varchar(128), ac_fault_status varchar(24), fai_status varchar(24), output_latching_on_fai varchar(24), output_voltage varchar(24), output_current varchar(24), input_ac_voltage varchar(24), battery_voltage varchar(24), battery_charge_current varchar(24), battery_fault_detect varchar(24), total_power_up_time varchar(24), battery_installed_time varchar(24), number_of_ac_fault_detected varchar(24), number_of_system_fault_detected varchar(24), rated_battery_life varchar(24), rated_battery_capacity varchar(24), battery_state_of_charge varchar(24), battery_status varchar(24), battery_test_status varchar(24), battery_last_test_date varchar(64), battery_last_test_time varchar(64), battery_runtime_test_total varchar(24), repeat_test_interval varchar(24), battery_tests_performed varchar(24), battery_tests_failed varchar(24), required_battery_runtime varchar(24), required_actual_standby varchar(24), reset_status varchar(24), battery_schedule_test_date_time varchar(24), output_reset_delay varchar(24), primary key (address, date_time))";

                // The use prefix places the table in DatabaseName, since excuteNonSQL connects
                // with no catalog.
                excuteNonSQL(sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            return res;

        }

        // TRUNCATE TABLE fpx_manage_table
        public string truncateFPxManageTable(int table_num) {

            // Empties fp<table_num>_manage_table while keeping its definition; a missing database
            // or table returns "success". Other numbered FP tables are untouched.
            string res = "success";

            if(!isDatabaseExist(DatabaseName)) {
                return res;
            }

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return res;
            }

            try {
                // Table name built the same way as in the create call, so the same number reaches
                // the same table.
                String sql = "use " + quoteIdentifier(DatabaseName) + " truncate table fp" + table_num.ToString() + "_manage_table";

                excuteNonSQL(sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            return res;

        }

        // Is FPx_manage_table?
        public bool isFPxManageTable(int table_num) {
            // Checks only the table for table_num; like isMCU_ManageTable it throws rather than
            // returning false when DatabaseName names no database.
            return isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table");
        }

        // Add FPx_manage
        public string addFPxManage(int table_num, FP_ManageClass fp_manage_class) {

            // Inserts one row from the object's 37 properties into the table for table_num. The
            // missing-table message builds the name the same way, so table 2 reports Not
            // fp2_manage_table!. A duplicate address and time comes back as the primary-key error
            // text.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Table number is spliced into the text, all values are parameters. Column list
                // and placeholder list are both 37 long and pair by position; keep them aligned
                // when adding a field.
                string sql = "insert into fp" + table_num.ToString() + "_manage_table(address, guid, date_time, date_time_string, model_number, version, system_fault_status, system_fault_description, ac_fault_status, fai_status, output_latching_on_fai, output_voltage, output_current, input_ac_voltage, battery_voltage, battery_charge_current, battery_fault_detect, total_power_up_time, battery_installed_time, number_of_ac_fault_detected, number_of_system_fault_detected, rated_battery_life, rated_battery_capacity, battery_state_of_charge, battery_status, battery_test_status, battery_last_test_date, battery_last_test_time, battery_runtime_test_total, repeat_test_interval, battery_tests_performed, battery_tests_failed, required_battery_runtime, required_actual_standby, reset_status, battery_schedule_test_date_time, output_reset_delay) values(@Address,@GUID,@DateTime,@DateTimeString,@ModelNumber,@Version,@SystemFaultStatus,@SystemFaultDescription,@AC_FaultStatus,@FAI_Status,@OutputLatchingOnFAI,@OutputVoltage,@OutputCurrent,@InputAC_Voltage,@BatteryVoltage,@BatteryChargeCurrent,@BatteryFaultDetect,@TotalPowerUpTime,@BatteryInstalledTime,@NumberOfAC_FaultDetected,@NumberOfSystemFaultDetected,@RatedBatteryLife,@RatedBatteryCapacity,@BatteryStateOfCharge,@BatteryStatus,@BatteryTestStatus,@BatteryLastTestDate,@BatteryLastTestTime,@BatteryRuntimeTestTotal,@RepeatTestInterval,@BatteryTestsPerformed,@BatteryTestsFailed,@RequiredBatteryRuntime,@RequiredActualStandby,@ResetStatus,@BatteryScheduleTestDateTime,@OutputResetDelay)";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Widths match createFPxManageTable: address, date_time_string and the two
                // last-test fields 64; guid and system_fault_description 128; everything else 24.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = fp_manage_class.Address;
                sql_command.Parameters.Add("@GUID", SqlDbType.VarChar, 128).Value = fp_manage_class.GUID;
                // Typed datetime parameter, handled the same way as in the MCU insert.
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = fp_manage_class.DateTime;
                sql_command.Parameters.Add("@DateTimeString", SqlDbType.VarChar, 64).Value = fp_manage_class.DateTimeString;
                sql_command.Parameters.Add("@ModelNumber", SqlDbType.VarChar, 24).Value = fp_manage_class.ModelNumber;
                sql_command.Parameters.Add("@Version", SqlDbType.VarChar, 24).Value = fp_manage_class.Version;
                sql_command.Parameters.Add("@SystemFaultStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.SystemFaultStatus;
                sql_command.Parameters.Add("@SystemFaultDescription", SqlDbType.VarChar, 128).Value = fp_manage_class.SystemFaultDescription;
                sql_command.Parameters.Add("@AC_FaultStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.AC_FaultStatus;
                sql_command.Parameters.Add("@FAI_Status", SqlDbType.VarChar, 24).Value = fp_manage_class.FAI_Status;
                sql_command.Parameters.Add("@OutputLatchingOnFAI", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputLatchingOnFAI;
                sql_command.Parameters.Add("@OutputVoltage", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputVoltage;
                sql_command.Parameters.Add("@OutputCurrent", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputCurrent;
                sql_command.Parameters.Add("@InputAC_Voltage", SqlDbType.VarChar, 24).Value = fp_manage_class.InputAC_Voltage;
                sql_command.Parameters.Add("@BatteryVoltage", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryVoltage;
                sql_command.Parameters.Add("@BatteryChargeCurrent", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryChargeCurrent;
                sql_command.Parameters.Add("@BatteryFaultDetect", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryFaultDetect;
                sql_command.Parameters.Add("@TotalPowerUpTime", SqlDbType.VarChar, 24).Value = fp_manage_class.TotalPowerUpTime;
                sql_command.Parameters.Add("@BatteryInstalledTime", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryInstalledTime;
                sql_command.Parameters.Add("@NumberOfAC_FaultDetected", SqlDbType.VarChar, 24).Value = fp_manage_class.NumberOfAC_FaultDetected;
                sql_command.Parameters.Add("@NumberOfSystemFaultDetected", SqlDbType.VarChar, 24).Value = fp_manage_class.NumberOfSystemFaultDetected;
                sql_command.Parameters.Add("@RatedBatteryLife", SqlDbType.VarChar, 24).Value = fp_manage_class.RatedBatteryLife;
                sql_command.Parameters.Add("@RatedBatteryCapacity", SqlDbType.VarChar, 24).Value = fp_manage_class.RatedBatteryCapacity;
                sql_command.Parameters.Add("@BatteryStateOfCharge", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryStateOfCharge;
                sql_command.Parameters.Add("@BatteryStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryStatus;
                sql_command.Parameters.Add("@BatteryTestStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryTestStatus;
                sql_command.Parameters.Add("@BatteryLastTestDate", SqlDbType.VarChar, 64).Value = fp_manage_class.BatteryLastTestDate;
                sql_command.Parameters.Add("@BatteryLastTestTime", SqlDbType.VarChar, 64).Value = fp_manage_class.BatteryLastTestTime;
                sql_command.Parameters.Add("@BatteryRuntimeTestTotal", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryRuntimeTestTotal;
                sql_command.Parameters.Add("@RepeatTestInterval", SqlDbType.VarChar, 24).Value = fp_manage_class.RepeatTestInterval;
                sql_command.Parameters.Add("@BatteryTestsPerformed", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryTestsPerformed;
                sql_command.Parameters.Add("@BatteryTestsFailed", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryTestsFailed;
                sql_command.Parameters.Add("@RequiredBatteryRuntime", SqlDbType.VarChar, 24).Value = fp_manage_class.RequiredBatteryRuntime;
                sql_command.Parameters.Add("@RequiredActualStandby", SqlDbType.VarChar, 24).Value = fp_manage_class.RequiredActualStandby;
                sql_command.Parameters.Add("@ResetStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.ResetStatus;
                sql_command.Parameters.Add("@BatteryScheduleTestDateTime", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryScheduleTestDateTime;
                sql_command.Parameters.Add("@OutputResetDelay", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputResetDelay;

                // A normal return means one row was inserted; the count itself is ignored.
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Delete FPx_manage
        public string deleteFPxManage(int table_num, string address) { //刪除檢查紀錄

            // Deletes every row for the address from the chosen FP table, across all times, and
            // reports "success" whether or not any matched.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "delete from fp" + table_num.ToString() + "_manage_table where address = @Address";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Bound as a parameter; only the table number is part of the text.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address;

                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Delete FPx_manage
        public string deleteFPxManage(int table_num, string address, DateTime date_time) { //刪除檢查紀錄

            // Deletes the single row keyed by address and time from table table_num; a time that
            // doesn't equal the stored value matches nothing and still returns "success".
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "delete from fp" + table_num.ToString() + "_manage_table where address = @Address and date_time = @DateTime";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address;
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = date_time;

                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Modify FPx_manage
        public string modifyFPxManage(int table_num, string address, DateTime date_time, FP_ManageClass fp_manage_class) { //更改檢查紀錄
            // Rewrites all 37 columns of the row located by the address and date_time arguments,
            // key columns included. A miss changes nothing and returns "success", and a new key
            // that collides with another row raises the primary-key error.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // The set clause takes the object's values; the where clause uses @Address1 and
                // @DateTime1 from the arguments, so the row is found under its old key while being
                // given a new one.
                string sql = "update fp" + table_num.ToString() + "_manage_table set address = @Address, guid = @GUID, date_time = @DateTime, date_time_string = @DateTimeString, model_number = @ModelNumber, version = @Version, system_fault_status = @SystemFaultStatus, system_fault_description = @SystemFaultDescription, ac_fault_status = @AC_FaultStatus, fai_status = @FAI_Status, output_latching_on_fai = @OutputLatchingOnFAI, output_voltage = @OutputVoltage, output_current = @OutputCurrent, input_ac_voltage = @InputAC_Voltage, battery_voltage = @BatteryVoltage, battery_charge_current = @BatteryChargeCurrent, battery_fault_detect = @BatteryFaultDetect, total_power_up_time = @TotalPowerUpTime, battery_installed_time = @BatteryInstalledTime, number_of_ac_fault_detected = @NumberOfAC_FaultDetected, number_of_system_fault_detected = @NumberOfSystemFaultDetected, rated_battery_life = @RatedBatteryLife, rated_battery_capacity = @RatedBatteryCapacity, battery_state_of_charge = @BatteryStateOfCharge, battery_status = @BatteryStatus, battery_test_status = @BatteryTestStatus, battery_last_test_date = @BatteryLastTestDate, battery_last_test_time = @BatteryLastTestTime, battery_runtime_test_total = @BatteryRuntimeTestTotal, repeat_test_interval = @RepeatTestInterval, battery_tests_performed = @BatteryTestsPerformed, battery_tests_failed = @BatteryTestsFailed, required_battery_runtime = @RequiredBatteryRuntime, required_actual_standby = @RequiredActualStandby, reset_status = @ResetStatus, battery_schedule_test_date_time = @BatteryScheduleTestDateTime, output_reset_delay = @OutputResetDelay where  address = @Address1 and date_time = @DateTime1";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Same widths as the insert, so any object the insert accepts fits here too.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = fp_manage_class.Address;
                sql_command.Parameters.Add("@GUID", SqlDbType.VarChar, 128).Value = fp_manage_class.GUID;
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = fp_manage_class.DateTime;
                sql_command.Parameters.Add("@DateTimeString", SqlDbType.VarChar, 64).Value = fp_manage_class.DateTimeString;
                sql_command.Parameters.Add("@ModelNumber", SqlDbType.VarChar, 24).Value = fp_manage_class.ModelNumber;
                sql_command.Parameters.Add("@Version", SqlDbType.VarChar, 24).Value = fp_manage_class.Version;
                sql_command.Parameters.Add("@SystemFaultStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.SystemFaultStatus;
                sql_command.Parameters.Add("@SystemFaultDescription", SqlDbType.VarChar, 128).Value = fp_manage_class.SystemFaultDescription;
                sql_command.Parameters.Add("@AC_FaultStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.AC_FaultStatus;
                sql_command.Parameters.Add("@FAI_Status", SqlDbType.VarChar, 24).Value = fp_manage_class.FAI_Status;
                sql_command.Parameters.Add("@OutputLatchingOnFAI", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputLatchingOnFAI;
                sql_command.Parameters.Add("@OutputVoltage", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputVoltage;
                sql_command.Parameters.Add("@OutputCurrent", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputCurrent;
                sql_command.Parameters.Add("@InputAC_Voltage", SqlDbType.VarChar, 24).Value = fp_manage_class.InputAC_Voltage;
                sql_command.Parameters.Add("@BatteryVoltage", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryVoltage;
                sql_command.Parameters.Add("@BatteryChargeCurrent", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryChargeCurrent;
                sql_command.Parameters.Add("@BatteryFaultDetect", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryFaultDetect;
                sql_command.Parameters.Add("@TotalPowerUpTime", SqlDbType.VarChar, 24).Value = fp_manage_class.TotalPowerUpTime;
                sql_command.Parameters.Add("@BatteryInstalledTime", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryInstalledTime;
                sql_command.Parameters.Add("@NumberOfAC_FaultDetected", SqlDbType.VarChar, 24).Value = fp_manage_class.NumberOfAC_FaultDetected;
                sql_command.Parameters.Add("@NumberOfSystemFaultDetected", SqlDbType.VarChar, 24).Value = fp_manage_class.NumberOfSystemFaultDetected;
                sql_command.Parameters.Add("@RatedBatteryLife", SqlDbType.VarChar, 24).Value = fp_manage_class.RatedBatteryLife;
                sql_command.Parameters.Add("@RatedBatteryCapacity", SqlDbType.VarChar, 24).Value = fp_manage_class.RatedBatteryCapacity;
                sql_command.Parameters.Add("@BatteryStateOfCharge", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryStateOfCharge;
                sql_command.Parameters.Add("@BatteryStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryStatus;
                sql_command.Parameters.Add("@BatteryTestStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryTestStatus;
                sql_command.Parameters.Add("@BatteryLastTestDate", SqlDbType.VarChar, 64).Value = fp_manage_class.BatteryLastTestDate;
                sql_command.Parameters.Add("@BatteryLastTestTime", SqlDbType.VarChar, 64).Value = fp_manage_class.BatteryLastTestTime;
                sql_command.Parameters.Add("@BatteryRuntimeTestTotal", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryRuntimeTestTotal;
                sql_command.Parameters.Add("@RepeatTestInterval", SqlDbType.VarChar, 24).Value = fp_manage_class.RepeatTestInterval;
                sql_command.Parameters.Add("@BatteryTestsPerformed", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryTestsPerformed;
                sql_command.Parameters.Add("@BatteryTestsFailed", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryTestsFailed;
                sql_command.Parameters.Add("@RequiredBatteryRuntime", SqlDbType.VarChar, 24).Value = fp_manage_class.RequiredBatteryRuntime;
                sql_command.Parameters.Add("@RequiredActualStandby", SqlDbType.VarChar, 24).Value = fp_manage_class.RequiredActualStandby;
                sql_command.Parameters.Add("@ResetStatus", SqlDbType.VarChar, 24).Value = fp_manage_class.ResetStatus;
                sql_command.Parameters.Add("@BatteryScheduleTestDateTime", SqlDbType.VarChar, 24).Value = fp_manage_class.BatteryScheduleTestDateTime;
                sql_command.Parameters.Add("@OutputResetDelay", SqlDbType.VarChar, 24).Value = fp_manage_class.OutputResetDelay;
                // These two must hold the row's current key, whatever the object now says.
                sql_command.Parameters.Add("@Address1", SqlDbType.VarChar, 64).Value = address;
                sql_command.Parameters.Add("@DateTime1", SqlDbType.DateTime).Value = date_time;

                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Query FPx_manage
        public string queryFPxManage(int table_num, string address, DateTime date_time, ref FP_ManageClass fp_manage_class) { //查詢檢查紀錄
            // Fills the caller's FP object from the one row with that address and time,
            // overwriting only properties whose columns are non-null. The object must already
            // exist. No match leaves it as it was and still returns "success".
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // The time is sent as a DateTime parameter, rounded like the stored value, so a
                // DateTime read back from a query matches its row.
                string sql = "select address, guid, date_time, date_time_string, model_number, version, system_fault_status, system_fault_description, ac_fault_status, fai_status, output_latching_on_fai, output_voltage, output_current, input_ac_voltage, battery_voltage, battery_charge_current, battery_fault_detect, total_power_up_time, battery_installed_time, number_of_ac_fault_detected, number_of_system_fault_detected, rated_battery_life, rated_battery_capacity, battery_state_of_charge, battery_status, battery_test_status, battery_last_test_date, battery_last_test_time, battery_runtime_test_total, repeat_test_interval, battery_tests_performed, battery_tests_failed, required_battery_runtime, required_actual_standby, reset_status, battery_schedule_test_date_time, output_reset_delay from fp" + table_num.ToString() + "_manage_table where address = @Address and  date_time = @DateTime";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // A null address becomes empty, matching only rows stored with an empty address.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = date_time;

                SqlDataReader data_reader = sql_command.ExecuteReader();

                // At most one pass, since the key is unique.
                while(data_reader.Read()) {

                    // Ordinals follow the 37-name select list: 0 address, 1 guid, 2 date_time, 3
                    // date_time_string, 4 model_number, 5 version, 6 system_fault_status, 7
                    // system_fault_description, and so on to 36 output_reset_delay.
                    if(!data_reader.IsDBNull(0)) {
                        fp_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        fp_manage_class.GUID = data_reader.GetString(1);
                    }

                    // date_time is part of the key, so GetDateTime needs no null check.
                    fp_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        fp_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        fp_manage_class.ModelNumber = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        fp_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        fp_manage_class.SystemFaultStatus = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        fp_manage_class.SystemFaultDescription = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        fp_manage_class.AC_FaultStatus = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        fp_manage_class.FAI_Status = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        fp_manage_class.OutputLatchingOnFAI = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        fp_manage_class.OutputVoltage = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        fp_manage_class.OutputCurrent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        fp_manage_class.InputAC_Voltage = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        fp_manage_class.BatteryVoltage = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        fp_manage_class.BatteryChargeCurrent = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        fp_manage_class.BatteryFaultDetect = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        fp_manage_class.TotalPowerUpTime = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        fp_manage_class.BatteryInstalledTime = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        fp_manage_class.NumberOfAC_FaultDetected = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        fp_manage_class.NumberOfSystemFaultDetected = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        fp_manage_class.RatedBatteryLife = data_reader.GetString(21);
                    }

                    if(!data_reader.IsDBNull(22)) {
                        fp_manage_class.RatedBatteryCapacity = data_reader.GetString(22);
                    }

                    if(!data_reader.IsDBNull(23)) {
                        fp_manage_class.BatteryStateOfCharge = data_reader.GetString(23);
                    }

                    if(!data_reader.IsDBNull(24)) {
                        fp_manage_class.BatteryStatus = data_reader.GetString(24);
                    }

                    if(!data_reader.IsDBNull(25)) {
                        fp_manage_class.BatteryTestStatus = data_reader.GetString(25);
                    }

                    if(!data_reader.IsDBNull(26)) {
                        // Ordinal 26 is battery_last_test_date, read as text just like the columns
                        // around it.
                        fp_manage_class.BatteryLastTestDate = data_reader.GetString(26);
                    }

                    if(!data_reader.IsDBNull(27)) {
                        fp_manage_class.BatteryLastTestTime = data_reader.GetString(27);
                    }

                    if(!data_reader.IsDBNull(28)) {
                        fp_manage_class.BatteryRuntimeTestTotal = data_reader.GetString(28);
                    }

                    if(!data_reader.IsDBNull(29)) {
                        fp_manage_class.RepeatTestInterval = data_reader.GetString(29);
                    }

                    if(!data_reader.IsDBNull(30)) {
                        fp_manage_class.BatteryTestsPerformed = data_reader.GetString(30);
                    }

                    if(!data_reader.IsDBNull(31)) {
                        fp_manage_class.BatteryTestsFailed = data_reader.GetString(31);
                    }

                    if(!data_reader.IsDBNull(32)) {
                        fp_manage_class.RequiredBatteryRuntime = data_reader.GetString(32);
                    }

                    if(!data_reader.IsDBNull(33)) {
                        fp_manage_class.RequiredActualStandby = data_reader.GetString(33);
                    }

                    if(!data_reader.IsDBNull(34)) {
                        fp_manage_class.ResetStatus = data_reader.GetString(34);
                    }

                    if(!data_reader.IsDBNull(35)) {
                        fp_manage_class.BatteryScheduleTestDateTime = data_reader.GetString(35);
                    }

                    if(!data_reader.IsDBNull(36)) {
                        // Ordinal 36 is the last selected column; a new field needs a column in
                        // the create, insert, update and select texts and a read here.
                        fp_manage_class.OutputResetDelay = data_reader.GetString(36);
                    }
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query FPx_manage
        public string queryFPxManage(int table_num, ref List<FP_ManageClass> datas_list) { //查詢檢查紀錄
            // Appends every row of fp<table_num>_manage_table to the list, one new object per row,
            // in server order. The list isn't cleared first, and rows read before a failure stay
            // in it.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, model_number, version, system_fault_status, system_fault_description, ac_fault_status, fai_status, output_latching_on_fai, output_voltage, output_current, input_ac_voltage, battery_voltage, battery_charge_current, battery_fault_detect, total_power_up_time, battery_installed_time, number_of_ac_fault_detected, number_of_system_fault_detected, rated_battery_life, rated_battery_capacity, battery_state_of_charge, battery_status, battery_test_status, battery_last_test_date, battery_last_test_time, battery_runtime_test_total, repeat_test_interval, battery_tests_performed, battery_tests_failed, required_battery_runtime, required_actual_standby, reset_status, battery_schedule_test_date_time, output_reset_delay from fp" + table_num.ToString() + "_manage_table";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);

                SqlDataReader data_reader = sql_command.ExecuteReader();

                FP_ManageClass fp_manage_class = null;

                while(data_reader.Read()) {

                    // A new object per row; reusing one would make every list entry the same row.
                    fp_manage_class = new FP_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        fp_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        fp_manage_class.GUID = data_reader.GetString(1);
                    }

                    // Key column, never NULL, so no check.
                    fp_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        fp_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        fp_manage_class.ModelNumber = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        fp_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        fp_manage_class.SystemFaultStatus = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        fp_manage_class.SystemFaultDescription = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        fp_manage_class.AC_FaultStatus = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        fp_manage_class.FAI_Status = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        fp_manage_class.OutputLatchingOnFAI = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        fp_manage_class.OutputVoltage = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        fp_manage_class.OutputCurrent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        fp_manage_class.InputAC_Voltage = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        fp_manage_class.BatteryVoltage = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        fp_manage_class.BatteryChargeCurrent = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        fp_manage_class.BatteryFaultDetect = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        fp_manage_class.TotalPowerUpTime = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        fp_manage_class.BatteryInstalledTime = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        fp_manage_class.NumberOfAC_FaultDetected = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        fp_manage_class.NumberOfSystemFaultDetected = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        fp_manage_class.RatedBatteryLife = data_reader.GetString(21);
                    }

                    if(!data_reader.IsDBNull(22)) {
                        fp_manage_class.RatedBatteryCapacity = data_reader.GetString(22);
                    }

                    if(!data_reader.IsDBNull(23)) {
                        fp_manage_class.BatteryStateOfCharge = data_reader.GetString(23);
                    }

                    if(!data_reader.IsDBNull(24)) {
                        fp_manage_class.BatteryStatus = data_reader.GetString(24);
                    }

                    if(!data_reader.IsDBNull(25)) {
                        fp_manage_class.BatteryTestStatus = data_reader.GetString(25);
                    }

                    if(!data_reader.IsDBNull(26)) {
                        fp_manage_class.BatteryLastTestDate = data_reader.GetString(26);
                    }

                    if(!data_reader.IsDBNull(27)) {
                        fp_manage_class.BatteryLastTestTime = data_reader.GetString(27);
                    }

                    if(!data_reader.IsDBNull(28)) {
                        fp_manage_class.BatteryRuntimeTestTotal = data_reader.GetString(28);
                    }

                    if(!data_reader.IsDBNull(29)) {
                        fp_manage_class.RepeatTestInterval = data_reader.GetString(29);
                    }

                    if(!data_reader.IsDBNull(30)) {
                        fp_manage_class.BatteryTestsPerformed = data_reader.GetString(30);
                    }

                    if(!data_reader.IsDBNull(31)) {
                        fp_manage_class.BatteryTestsFailed = data_reader.GetString(31);
                    }

                    if(!data_reader.IsDBNull(32)) {
                        fp_manage_class.RequiredBatteryRuntime = data_reader.GetString(32);
                    }

                    if(!data_reader.IsDBNull(33)) {
                        fp_manage_class.RequiredActualStandby = data_reader.GetString(33);
                    }

                    if(!data_reader.IsDBNull(34)) {
                        fp_manage_class.ResetStatus = data_reader.GetString(34);
                    }

                    if(!data_reader.IsDBNull(35)) {
                        fp_manage_class.BatteryScheduleTestDateTime = data_reader.GetString(35);
                    }

                    if(!data_reader.IsDBNull(36)) {
                        fp_manage_class.OutputResetDelay = data_reader.GetString(36);
                    }

                    // The entry is added only after all 37 reads, so a failure mid-row leaves it
                    // out.
                    datas_list.Add(fp_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query FPx_manage
        public string queryFPxManage(int table_num, string address, ref List<FP_ManageClass> datas_list) { //查詢檢查紀錄
            // Every row for one address in the chosen FP table, appended in server order to
            // whatever the list holds.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, model_number, version, system_fault_status, system_fault_description, ac_fault_status, fai_status, output_latching_on_fai, output_voltage, output_current, input_ac_voltage, battery_voltage, battery_charge_current, battery_fault_detect, total_power_up_time, battery_installed_time, number_of_ac_fault_detected, number_of_system_fault_detected, rated_battery_life, rated_battery_capacity, battery_state_of_charge, battery_status, battery_test_status, battery_last_test_date, battery_last_test_time, battery_runtime_test_total, repeat_test_interval, battery_tests_performed, battery_tests_failed, required_battery_runtime, required_actual_standby, reset_status, battery_schedule_test_date_time, output_reset_delay from fp" + table_num.ToString() + "_manage_table where address = @Address";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // A null address is sent as an empty string.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";

                SqlDataReader data_reader = sql_command.ExecuteReader();

                FP_ManageClass fp_manage_class = null;

                while(data_reader.Read()) {

                    // Same 37-ordinal mapping as the single-row FP query.
                    fp_manage_class = new FP_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        fp_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        fp_manage_class.GUID = data_reader.GetString(1);
                    }

                    fp_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        fp_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        fp_manage_class.ModelNumber = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        fp_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        fp_manage_class.SystemFaultStatus = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        fp_manage_class.SystemFaultDescription = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        fp_manage_class.AC_FaultStatus = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        fp_manage_class.FAI_Status = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        fp_manage_class.OutputLatchingOnFAI = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        fp_manage_class.OutputVoltage = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        fp_manage_class.OutputCurrent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        fp_manage_class.InputAC_Voltage = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        fp_manage_class.BatteryVoltage = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        fp_manage_class.BatteryChargeCurrent = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        fp_manage_class.BatteryFaultDetect = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        fp_manage_class.TotalPowerUpTime = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        fp_manage_class.BatteryInstalledTime = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        fp_manage_class.NumberOfAC_FaultDetected = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        fp_manage_class.NumberOfSystemFaultDetected = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        fp_manage_class.RatedBatteryLife = data_reader.GetString(21);
                    }

                    if(!data_reader.IsDBNull(22)) {
                        fp_manage_class.RatedBatteryCapacity = data_reader.GetString(22);
                    }

                    if(!data_reader.IsDBNull(23)) {
                        fp_manage_class.BatteryStateOfCharge = data_reader.GetString(23);
                    }

                    if(!data_reader.IsDBNull(24)) {
                        fp_manage_class.BatteryStatus = data_reader.GetString(24);
                    }

                    if(!data_reader.IsDBNull(25)) {
                        fp_manage_class.BatteryTestStatus = data_reader.GetString(25);
                    }

                    if(!data_reader.IsDBNull(26)) {
                        fp_manage_class.BatteryLastTestDate = data_reader.GetString(26);
                    }

                    if(!data_reader.IsDBNull(27)) {
                        fp_manage_class.BatteryLastTestTime = data_reader.GetString(27);
                    }

                    if(!data_reader.IsDBNull(28)) {
                        fp_manage_class.BatteryRuntimeTestTotal = data_reader.GetString(28);
                    }

                    if(!data_reader.IsDBNull(29)) {
                        fp_manage_class.RepeatTestInterval = data_reader.GetString(29);
                    }

                    if(!data_reader.IsDBNull(30)) {
                        fp_manage_class.BatteryTestsPerformed = data_reader.GetString(30);
                    }

                    if(!data_reader.IsDBNull(31)) {
                        fp_manage_class.BatteryTestsFailed = data_reader.GetString(31);
                    }

                    if(!data_reader.IsDBNull(32)) {
                        fp_manage_class.RequiredBatteryRuntime = data_reader.GetString(32);
                    }

                    if(!data_reader.IsDBNull(33)) {
                        fp_manage_class.RequiredActualStandby = data_reader.GetString(33);
                    }

                    if(!data_reader.IsDBNull(34)) {
                        fp_manage_class.ResetStatus = data_reader.GetString(34);
                    }

                    if(!data_reader.IsDBNull(35)) {
                        fp_manage_class.BatteryScheduleTestDateTime = data_reader.GetString(35);
                    }

                    if(!data_reader.IsDBNull(36)) {
                        fp_manage_class.OutputResetDelay = data_reader.GetString(36);
                    }

                    datas_list.Add(fp_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query FPx_manage
        public string queryFPxManage(int table_num, DateTime start_time, DateTime end_time, ref List<FP_ManageClass> datas_list) { //查詢檢查紀錄
            // Rows of the chosen FP table with date_time from start_time to end_time inclusive,
            // oldest first; both bounds are cut to whole seconds as in the MCU range query.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Both bounds are formatted into the text and the table number too, so the command
                // below runs without any parameters.
                string sql = "select address, guid, date_time, date_time_string, model_number, version, system_fault_status, system_fault_description, ac_fault_status, fai_status, output_latching_on_fai, output_voltage, output_current, input_ac_voltage, battery_voltage, battery_charge_current, battery_fault_detect, total_power_up_time, battery_installed_time, number_of_ac_fault_detected, number_of_system_fault_detected, rated_battery_life, rated_battery_capacity, battery_state_of_charge, battery_status, battery_test_status, battery_last_test_date, battery_last_test_time, battery_runtime_test_total, repeat_test_interval, battery_tests_performed, battery_tests_failed, required_battery_runtime, required_actual_standby, reset_status, battery_schedule_test_date_time, output_reset_delay from fp" + table_num.ToString() + "_manage_table where date_time >= '" + start_time.ToString("yyyy-MM-dd HH:mm:ss") + "' and date_time <= '" + end_time.ToString("yyyy-MM-dd HH:mm:ss") + "' order by date_time ASC";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);

                SqlDataReader data_reader = sql_command.ExecuteReader();

                FP_ManageClass fp_manage_class = null;

                while(data_reader.Read()) {

                    // One object per row in ascending time order.
                    fp_manage_class = new FP_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        fp_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        fp_manage_class.GUID = data_reader.GetString(1);
                    }

                    fp_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        fp_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        fp_manage_class.ModelNumber = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        fp_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        fp_manage_class.SystemFaultStatus = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        fp_manage_class.SystemFaultDescription = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        fp_manage_class.AC_FaultStatus = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        fp_manage_class.FAI_Status = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        fp_manage_class.OutputLatchingOnFAI = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        fp_manage_class.OutputVoltage = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        fp_manage_class.OutputCurrent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        fp_manage_class.InputAC_Voltage = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        fp_manage_class.BatteryVoltage = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        fp_manage_class.BatteryChargeCurrent = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        fp_manage_class.BatteryFaultDetect = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        fp_manage_class.TotalPowerUpTime = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        fp_manage_class.BatteryInstalledTime = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        fp_manage_class.NumberOfAC_FaultDetected = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        fp_manage_class.NumberOfSystemFaultDetected = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        fp_manage_class.RatedBatteryLife = data_reader.GetString(21);
                    }

                    if(!data_reader.IsDBNull(22)) {
                        fp_manage_class.RatedBatteryCapacity = data_reader.GetString(22);
                    }

                    if(!data_reader.IsDBNull(23)) {
                        fp_manage_class.BatteryStateOfCharge = data_reader.GetString(23);
                    }

                    if(!data_reader.IsDBNull(24)) {
                        fp_manage_class.BatteryStatus = data_reader.GetString(24);
                    }

                    if(!data_reader.IsDBNull(25)) {
                        fp_manage_class.BatteryTestStatus = data_reader.GetString(25);
                    }

                    if(!data_reader.IsDBNull(26)) {
                        fp_manage_class.BatteryLastTestDate = data_reader.GetString(26);
                    }

                    if(!data_reader.IsDBNull(27)) {
                        fp_manage_class.BatteryLastTestTime = data_reader.GetString(27);
                    }

                    if(!data_reader.IsDBNull(28)) {
                        fp_manage_class.BatteryRuntimeTestTotal = data_reader.GetString(28);
                    }

                    if(!data_reader.IsDBNull(29)) {
                        fp_manage_class.RepeatTestInterval = data_reader.GetString(29);
                    }

                    if(!data_reader.IsDBNull(30)) {
                        fp_manage_class.BatteryTestsPerformed = data_reader.GetString(30);
                    }

                    if(!data_reader.IsDBNull(31)) {
                        fp_manage_class.BatteryTestsFailed = data_reader.GetString(31);
                    }

                    if(!data_reader.IsDBNull(32)) {
                        fp_manage_class.RequiredBatteryRuntime = data_reader.GetString(32);
                    }

                    if(!data_reader.IsDBNull(33)) {
                        fp_manage_class.RequiredActualStandby = data_reader.GetString(33);
                    }

                    if(!data_reader.IsDBNull(34)) {
                        fp_manage_class.ResetStatus = data_reader.GetString(34);
                    }

                    if(!data_reader.IsDBNull(35)) {
                        fp_manage_class.BatteryScheduleTestDateTime = data_reader.GetString(35);
                    }

                    if(!data_reader.IsDBNull(36)) {
                        fp_manage_class.OutputResetDelay = data_reader.GetString(36);
                    }

                    datas_list.Add(fp_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query FPx_manage
        public string queryFPxManage(int table_num, string address, DateTime start_time, DateTime end_time, ref List<FP_ManageClass> datas_list) { //查詢檢查紀錄
            // Address filter plus inclusive, second-precision range for the chosen FP table,
            // sorted oldest first.
            string res = "success";

            if(!isTableExist(DatabaseName, "fp" + table_num.ToString() + "_manage_table")) {
                return "Not fp" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, model_number, version, system_fault_status, system_fault_description, ac_fault_status, fai_status, output_latching_on_fai, output_voltage, output_current, input_ac_voltage, battery_voltage, battery_charge_current, battery_fault_detect, total_power_up_time, battery_installed_time, number_of_ac_fault_detected, number_of_system_fault_detected, rated_battery_life, rated_battery_capacity, battery_state_of_charge, battery_status, battery_test_status, battery_last_test_date, battery_last_test_time, battery_runtime_test_total, repeat_test_interval, battery_tests_performed, battery_tests_failed, required_battery_runtime, required_actual_standby, reset_status, battery_schedule_test_date_time, output_reset_delay from fp" + table_num.ToString() + "_manage_table where address = @Address and date_time >= '" + start_time.ToString("yyyy-MM-dd HH:mm:ss") + "' and date_time <= '" + end_time.ToString("yyyy-MM-dd HH:mm:ss") + "' order by date_time ASC";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Only the address is a parameter; the range bounds are literals built above.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";

                SqlDataReader data_reader = sql_command.ExecuteReader();

                FP_ManageClass fp_manage_class = null;

                while(data_reader.Read()) {

                    fp_manage_class = new FP_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        fp_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        fp_manage_class.GUID = data_reader.GetString(1);
                    }

                    fp_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        fp_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        fp_manage_class.ModelNumber = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        fp_manage_class.Version = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        fp_manage_class.SystemFaultStatus = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        fp_manage_class.SystemFaultDescription = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        fp_manage_class.AC_FaultStatus = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        fp_manage_class.FAI_Status = data_reader.GetString(9);
                    }

                    if(!data_reader.IsDBNull(10)) {
                        fp_manage_class.OutputLatchingOnFAI = data_reader.GetString(10);
                    }

                    if(!data_reader.IsDBNull(11)) {
                        fp_manage_class.OutputVoltage = data_reader.GetString(11);
                    }

                    if(!data_reader.IsDBNull(12)) {
                        fp_manage_class.OutputCurrent = data_reader.GetString(12);
                    }

                    if(!data_reader.IsDBNull(13)) {
                        fp_manage_class.InputAC_Voltage = data_reader.GetString(13);
                    }

                    if(!data_reader.IsDBNull(14)) {
                        fp_manage_class.BatteryVoltage = data_reader.GetString(14);
                    }

                    if(!data_reader.IsDBNull(15)) {
                        fp_manage_class.BatteryChargeCurrent = data_reader.GetString(15);
                    }

                    if(!data_reader.IsDBNull(16)) {
                        fp_manage_class.BatteryFaultDetect = data_reader.GetString(16);
                    }

                    if(!data_reader.IsDBNull(17)) {
                        fp_manage_class.TotalPowerUpTime = data_reader.GetString(17);
                    }

                    if(!data_reader.IsDBNull(18)) {
                        fp_manage_class.BatteryInstalledTime = data_reader.GetString(18);
                    }

                    if(!data_reader.IsDBNull(19)) {
                        fp_manage_class.NumberOfAC_FaultDetected = data_reader.GetString(19);
                    }

                    if(!data_reader.IsDBNull(20)) {
                        fp_manage_class.NumberOfSystemFaultDetected = data_reader.GetString(20);
                    }

                    if(!data_reader.IsDBNull(21)) {
                        fp_manage_class.RatedBatteryLife = data_reader.GetString(21);
                    }

                    if(!data_reader.IsDBNull(22)) {
                        fp_manage_class.RatedBatteryCapacity = data_reader.GetString(22);
                    }

                    if(!data_reader.IsDBNull(23)) {
                        fp_manage_class.BatteryStateOfCharge = data_reader.GetString(23);
                    }

                    if(!data_reader.IsDBNull(24)) {
                        fp_manage_class.BatteryStatus = data_reader.GetString(24);
                    }

                    if(!data_reader.IsDBNull(25)) {
                        fp_manage_class.BatteryTestStatus = data_reader.GetString(25);
                    }

                    if(!data_reader.IsDBNull(26)) {
                        fp_manage_class.BatteryLastTestDate = data_reader.GetString(26);
                    }

                    if(!data_reader.IsDBNull(27)) {
                        fp_manage_class.BatteryLastTestTime = data_reader.GetString(27);
                    }

                    if(!data_reader.IsDBNull(28)) {
                        fp_manage_class.BatteryRuntimeTestTotal = data_reader.GetString(28);
                    }

                    if(!data_reader.IsDBNull(29)) {
                        fp_manage_class.RepeatTestInterval = data_reader.GetString(29);
                    }

                    if(!data_reader.IsDBNull(30)) {
                        fp_manage_class.BatteryTestsPerformed = data_reader.GetString(30);
                    }

                    if(!data_reader.IsDBNull(31)) {
                        fp_manage_class.BatteryTestsFailed = data_reader.GetString(31);
                    }

                    if(!data_reader.IsDBNull(32)) {
                        fp_manage_class.RequiredBatteryRuntime = data_reader.GetString(32);
                    }

                    if(!data_reader.IsDBNull(33)) {
                        fp_manage_class.RequiredActualStandby = data_reader.GetString(33);
                    }

                    if(!data_reader.IsDBNull(34)) {
                        fp_manage_class.ResetStatus = data_reader.GetString(34);
                    }

                    if(!data_reader.IsDBNull(35)) {
                        fp_manage_class.BatteryScheduleTestDateTime = data_reader.GetString(35);
                    }

                    if(!data_reader.IsDBNull(36)) {
                        fp_manage_class.OutputResetDelay = data_reader.GetString(36);
                    }

                    // Appended in time order after the list's earlier contents.
                    datas_list.Add(fp_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // M8_x_manage_table

        // Create M8_x_manage_table
        public string createM8_xManageTable(int table_num) {

            // Creates the numbered M8 table: ten single columns followed by nineteen groups of
            // eight numbered columns, one per index 0 to 7. table_num goes into the name
            // unbracketed, so 2 gives m8_2_manage_table; an existing table returns "success"
            // untouched.
            string res = "success";

            if(!isDatabaseExist(DatabaseName)) {
                return "Database does not exist!";
            }

            if(isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return res;
            }

            try {
                // The first ten columns, address through measurement. The open parenthesis isn't
                // closed until the primary key is appended after the loops.
                String sql = "use " + quoteIdentifier(DatabaseName) + " create table m8_" + table_num.ToString() + "_manage_table (address varchar(64), guid varchar(128), date_time datetime, date_time_string varchar(64), version varchar(24), voltage_lower_limit_percent varchar(24), voltage_upper_limit_percent varchar(24), current_lower_limit_percent varchar(24), current_upper_limit_percent varchar(24), measurement varchar(24)";

                // Each loop adds eight columns named by suffixing 0 to 7, here zone_description0
                // through zone_description7, the only group that is 32 wide.
                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i + " varchar(32)";
                }

                // Nineteen groups of eight make 152 numbered columns, 162 in all. Loop order fixes
                // column order, which the query methods rely on through hard-coded ordinals.
                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i + " varchar(24)";
                }

                // volatge_lower_limit and volatge_upper_limit are the names every statement in
                // this class uses; create, insert, update and select must all use them exactly as
                // written.
                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i + " varchar(24)";
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i + " varchar(24)";
                }

                // reset_statue is the nineteenth and last group, so its columns take ordinals 154
                // to 161 in the selects.
                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i + " varchar(24)";
                }

                // Closes the column list with the same (address, date_time) key as the other
                // tables, making both columns non-null.
                sql += ", primary key (address, date_time))";

                // Runs the assembled create through the catalog-less connection; the use prefix
                // places it in DatabaseName.
                excuteNonSQL(sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            return res;

        }

        // TRUNCATE TABLE m8_x_manage_table
        public string truncateM8_xManageTable(int table_num) {

            // Empties m8_<table_num>_manage_table, keeping its definition; a missing database or
            // table returns "success".
            string res = "success";

            if(!isDatabaseExist(DatabaseName)) {
                return res;
            }

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return res;
            }

            try {
                String sql = "use " + quoteIdentifier(DatabaseName) + " truncate table m8_" + table_num.ToString() + "_manage_table";

                excuteNonSQL(sql);
            } catch(SqlException e) {
                res = e.ToString();
            }

            return res;

        }

        // Is M8_x_manage_table?
        public bool isM8_xManageTable(int table_num) {
            // Checks only the table for table_num; throws rather than returning false if
            // DatabaseName names no database.
            return isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table");
        }

        // Add M8_xManage
        public string addM8_xManage(int table_num, M8_ManageClass m8_manage_class) {

            // Inserts one row from the object: ten scalar properties plus eight entries from each
            // of nineteen arrays. Every array must hold at least eight elements; otherwise
            // IndexOutOfRangeException leaves the method past the SqlException catch, after the
            // finally block has closed the connection.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Fixed column names first; the loops below append the numbered names in the same
                // group order as the create statement.
                string sql = "insert into m8_" + table_num.ToString() + "_manage_table(address, guid, date_time, date_time_string, version, voltage_lower_limit_percent, voltage_upper_limit_percent, current_lower_limit_percent, current_upper_limit_percent, measurement";

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i;
                }

                // Closes the column list, 162 names long.
                sql += ")";

                // Placeholders pair with the columns above by position, so the loops below must
                // keep the same group order; they pair with the parameters by name.
                sql += " values(@Address, @GUID, @DateTime, @DateTimeString, @Version, @VoltageLowerLimitPercent, @VoltageUpperLimitPercent, @CurrentLowerLimitPercent, @CurrentUpperLimitPercent, @Measurement";


                // Produces @ZoneDescription0 to @ZoneDescription7, each matched by name to a
                // parameter added further down.
                for(int i = 0; i < 8; i++) {
                    sql += ", @ZoneDescription" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @Voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @Current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @Power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @PowerReady" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @ControlInput" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @FAI_State" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @ZoneStatus" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @ControlInputType" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @ControlOutputType" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @UnlockOnFAI_Active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @UnlockOnAC_Loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @EmailAlertOnFault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @VolatgeLowerLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @VolatgeUpperLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @CurrentLowerLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @CurrentUpperLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @Enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", @ResetStatue" + i;
                }

                // Closes the values list; 162 placeholders match the 162 columns.
                sql += ")";

                // Connection catalog is DatabaseName, so the unqualified table name resolves
                // there.
                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = m8_manage_class.Address;
                sql_command.Parameters.Add("@GUID", SqlDbType.VarChar, 128).Value = m8_manage_class.GUID;
                // Typed datetime, the same as in the other inserts.
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = m8_manage_class.DateTime;
                sql_command.Parameters.Add("@DateTimeString", SqlDbType.VarChar, 64).Value = m8_manage_class.DateTimeString;
                sql_command.Parameters.Add("@Version", SqlDbType.VarChar, 24).Value = m8_manage_class.Version;
                sql_command.Parameters.Add("@VoltageLowerLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.VoltageLowerLimitPercent;
                sql_command.Parameters.Add("@VoltageUpperLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.VoltageUpperLimitPercent;
                sql_command.Parameters.Add("@CurrentLowerLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentLowerLimitPercent;
                sql_command.Parameters.Add("@CurrentUpperLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentUpperLimitPercent;
                sql_command.Parameters.Add("@Measurement", SqlDbType.VarChar, 24).Value = m8_manage_class.Measurement;

                // Array element i feeds the parameter with suffix i, so ZoneDescription[3] lands
                // in zone_description3; these parameters are 32 wide to match that group.
                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ZoneDescription" + i, SqlDbType.VarChar, 32).Value = m8_manage_class.ZoneDescription[i];
                }

                // The remaining groups are 24 wide; each loop reads indexes 0 to 7 of its own
                // array.
                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Voltage" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Voltage[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Current" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Current[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Power" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Power[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@PowerReady" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.PowerReady[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ControlInput" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ControlInput[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@FAI_State" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.FAI_State[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ZoneStatus" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ZoneStatus[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ControlInputType" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ControlInputType[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ControlOutputType" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ControlOutputType[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@UnlockOnFAI_Active" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.UnlockOnFAI_Active[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@UnlockOnAC_Loss" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.UnlockOnAC_Loss[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@EmailAlertOnFault" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.EmailAlertOnFault[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@VolatgeLowerLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.VolatgeLowerLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@VolatgeUpperLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.VolatgeUpperLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@CurrentLowerLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentLowerLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@CurrentUpperLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentUpperLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Enable" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Enable[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ResetStatue" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ResetStatue[i];
                }

                // One insert with 162 parameters; a normal return means the row is stored.
                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Delete M8_x_manage
        public string deleteM8_xManage(int table_num, string address) { //刪除檢查紀錄

            // Deletes every row for the address from the chosen M8 table, at any time; "success"
            // also when nothing matched.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "delete from m8_" + table_num.ToString() + "_manage_table where address = @Address";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address;

                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Delete M8_x_manage
        public string deleteM8_xManage(int table_num, string address, DateTime date_time) { //刪除檢查紀錄

            // Deletes the one row with that key; the time must equal the stored value exactly.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "delete from m8_" + table_num.ToString() + "_manage_table where address = @Address and date_time = @DateTime";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address;
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = date_time;

                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }

        // Modify M8_x_manage
        public string modifyM8_xManage(int table_num, string address, DateTime date_time, M8_ManageClass m8_manage_class) { //更改檢查紀錄
            // Rewrites all 162 columns of the row found by the address and date_time arguments,
            // including its key. A miss changes nothing and returns "success"; a new key that
            // collides with another row raises the primary-key error.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Set clause for the ten single columns; the loops then add pairs such as
                // zone_description0 = @ZoneDescription0.
                string sql = "update m8_" + table_num.ToString() + "_manage_table set address = @Address, guid = @GUID, date_time = @DateTime, date_time_string = @DateTimeString, version = @Version, voltage_lower_limit_percent = @VoltageLowerLimitPercent, voltage_upper_limit_percent = @VoltageUpperLimitPercent, current_lower_limit_percent = @CurrentLowerLimitPercent, current_upper_limit_percent = @CurrentUpperLimitPercent, measurement = @Measurement";


                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i + " = @ZoneDescription" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i + " = @Voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i + " = @Current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i + " = @Power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i + " = @PowerReady" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i + " = @ControlInput" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i + " = @FAI_State" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i + " = @ZoneStatus" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i + " = @ControlInputType" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i + " = @ControlOutputType" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i + " = @UnlockOnFAI_Active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i + " = @UnlockOnAC_Loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i + " = @EmailAlertOnFault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i + " = @VolatgeLowerLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i + " = @VolatgeUpperLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i + " = @CurrentLowerLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i + " = @CurrentUpperLimit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i + " = @Enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i + " = @ResetStatue" + i;
                }

                // The old-key placeholders locate the row, separate from @Address and @DateTime,
                // which carry the new key.
                sql += " where  address = @Address1 and date_time = @DateTime1";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // Parameters are matched by name, so their order here doesn't have to follow the
                // set clause.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = m8_manage_class.Address;
                sql_command.Parameters.Add("@GUID", SqlDbType.VarChar, 128).Value = m8_manage_class.GUID;
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = m8_manage_class.DateTime;
                sql_command.Parameters.Add("@DateTimeString", SqlDbType.VarChar, 64).Value = m8_manage_class.DateTimeString;
                sql_command.Parameters.Add("@Version", SqlDbType.VarChar, 24).Value = m8_manage_class.Version;
                sql_command.Parameters.Add("@VoltageLowerLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.VoltageLowerLimitPercent;
                sql_command.Parameters.Add("@VoltageUpperLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.VoltageUpperLimitPercent;
                sql_command.Parameters.Add("@CurrentLowerLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentLowerLimitPercent;
                sql_command.Parameters.Add("@CurrentUpperLimitPercent", SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentUpperLimitPercent;
                sql_command.Parameters.Add("@Measurement", SqlDbType.VarChar, 24).Value = m8_manage_class.Measurement;

                // Each array again needs eight elements; a shorter one throws
                // IndexOutOfRangeException, which the SqlException catch doesn't handle.
                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ZoneDescription" + i, SqlDbType.VarChar, 32).Value = m8_manage_class.ZoneDescription[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Voltage" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Voltage[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Current" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Current[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Power" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Power[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@PowerReady" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.PowerReady[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ControlInput" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ControlInput[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@FAI_State" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.FAI_State[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ZoneStatus" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ZoneStatus[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ControlInputType" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ControlInputType[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ControlOutputType" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ControlOutputType[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@UnlockOnFAI_Active" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.UnlockOnFAI_Active[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@UnlockOnAC_Loss" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.UnlockOnAC_Loss[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@EmailAlertOnFault" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.EmailAlertOnFault[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@VolatgeLowerLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.VolatgeLowerLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@VolatgeUpperLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.VolatgeUpperLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@CurrentLowerLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentLowerLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@CurrentUpperLimit" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.CurrentUpperLimit[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@Enable" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.Enable[i];
                }

                for(int i = 0; i < 8; i++) {
                    sql_command.Parameters.Add("@ResetStatue" + i, SqlDbType.VarChar, 24).Value = m8_manage_class.ResetStatue[i];
                }

                // The current key comes from the arguments, not from the object.
                sql_command.Parameters.Add("@Address1", SqlDbType.VarChar, 64).Value = address;
                sql_command.Parameters.Add("@DateTime1", SqlDbType.DateTime).Value = date_time;

                sql_command.ExecuteNonQuery();
            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;

        }


        // Query M8_x_manage
        public string queryM8_xManage(int table_num, string address, DateTime date_time, ref M8_ManageClass m8_manage_class) { //查詢檢查紀錄
            // Fills the caller's M8 object, arrays included, from the row with that address and
            // time. Arrays are written element by element, so each must already exist with at
            // least eight slots. No match leaves the object unchanged and returns "success".
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                // Ten fixed names, then 152 numbered ones in the create statement's group order;
                // the fixed col_index values below depend on that order.
                string sql = "select address, guid, date_time, date_time_string, version, voltage_lower_limit_percent, voltage_upper_limit_percent, current_lower_limit_percent, current_upper_limit_percent, measurement";

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i;
                }

                // The time is sent as a DateTime parameter, rounded like the stored value, so a
                // DateTime read back from a query matches its row.
                sql += " from m8_" + table_num.ToString() + "_manage_table where address = @Address and  date_time = @DateTime";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // A null address becomes an empty string.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";
                sql_command.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = date_time;

                SqlDataReader data_reader = sql_command.ExecuteReader();

                // At most one pass, given the unique key.
                while(data_reader.Read()) {

                    // Ordinals 0 to 9 are the fixed columns, address through measurement.
                    if(!data_reader.IsDBNull(0)) {
                        m8_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        m8_manage_class.GUID = data_reader.GetString(1);
                    }

                    // date_time is part of the key and can't be NULL.
                    m8_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        m8_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        m8_manage_class.Version = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        m8_manage_class.VoltageLowerLimitPercent = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        m8_manage_class.VoltageUpperLimitPercent = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        m8_manage_class.CurrentLowerLimitPercent = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        m8_manage_class.CurrentUpperLimitPercent = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        m8_manage_class.Measurement = data_reader.GetString(9);
                    }

                    // Group g starts at ordinal 10 + 8 × g: zone_description at 10 to 17, voltage
                    // at 18, current at 26, and reset_statue, group 18, at 154 to 161.
                    int col_index = 10;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneDescription[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Voltage group: ordinal 18 + i feeds Voltage[i], so voltage7 is ordinal 25.
                    col_index = 18;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Voltage[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 26;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Current[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 34;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Power[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 42;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.PowerReady[i] = data_reader.GetString(col_index + i);
                        }
                    }
                    // control_input is group 5: 10 + 8 × 5 = 50, covering ordinals 50 to 57.
                    col_index = 50;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInput[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 58;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.FAI_State[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 66;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneStatus[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 74;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 82;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlOutputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // unlock_on_fai_active is group 10: 10 + 8 × 10 = 90, covering ordinals 90 to
                    // 97.
                    col_index = 90;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnFAI_Active[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 98;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnAC_Loss[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 106;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.EmailAlertOnFault[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 114;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 122;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 130;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 138;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 146;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Enable[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Last group, ordinals 154 to 161; ordinal 161 is the final column of the
                    // select.
                    col_index = 154;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ResetStatue[i] = data_reader.GetString(col_index + i);
                        }
                    }
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query M8_x_manage
        public string queryM8_xManage(int table_num, ref List<M8_ManageClass> datas_list) { //查詢檢查紀錄
            // Appends one M8 object per row of the chosen table, in server order, without clearing
            // the list first.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, version, voltage_lower_limit_percent, voltage_upper_limit_percent, current_lower_limit_percent, current_upper_limit_percent, measurement";

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i;
                }

                // The column list ends here; unlike the single-row query there is no where clause.
                sql += " from m8_" + table_num.ToString() + "_manage_table";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);

                SqlDataReader data_reader = sql_command.ExecuteReader();

                M8_ManageClass m8_manage_class = null;

                while(data_reader.Read()) {

                    // A new object per row, so each entry's arrays are its own.
                    m8_manage_class = new M8_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        m8_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        m8_manage_class.GUID = data_reader.GetString(1);
                    }

                    m8_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        m8_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        m8_manage_class.Version = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        m8_manage_class.VoltageLowerLimitPercent = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        m8_manage_class.VoltageUpperLimitPercent = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        m8_manage_class.CurrentLowerLimitPercent = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        m8_manage_class.CurrentUpperLimitPercent = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        m8_manage_class.Measurement = data_reader.GetString(9);
                    }

                    // Same ordinal layout as the single-row query: 10 + 8 × group index.
                    int col_index = 10;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneDescription[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 18;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Voltage[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 26;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Current[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 34;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Power[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 42;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.PowerReady[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Group 5, control_input, ordinals 50 to 57.
                    col_index = 50;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInput[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 58;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.FAI_State[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 66;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneStatus[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 74;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 82;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlOutputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 90;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnFAI_Active[i] = data_reader.GetString(col_index + i);
                        }

                    }

                    col_index = 98;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnAC_Loss[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 106;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.EmailAlertOnFault[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 114;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 122;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 130;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 138;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 146;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Enable[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Final group, reset_statue, at 154 to 161.
                    col_index = 154;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ResetStatue[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Appended after all 162 reads, so a failure mid-row leaves it out.
                    datas_list.Add(m8_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query M8_x_manage
        public string queryM8_xManage(int table_num, string address, ref List<M8_ManageClass> datas_list) { //查詢檢查紀錄
            // Rows of the chosen M8 table for one address, appended in server order.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, version, voltage_lower_limit_percent, voltage_upper_limit_percent, current_lower_limit_percent, current_upper_limit_percent, measurement";

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i;
                }

                // The address is the only filter, bound below as @Address.
                sql += " from m8_" + table_num.ToString() + "_manage_table where address = @Address";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // A null address is sent as an empty string.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";

                SqlDataReader data_reader = sql_command.ExecuteReader();

                M8_ManageClass m8_manage_class = null;

                while(data_reader.Read()) {

                    m8_manage_class = new M8_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        m8_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        m8_manage_class.GUID = data_reader.GetString(1);
                    }

                    m8_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        m8_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        m8_manage_class.Version = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        m8_manage_class.VoltageLowerLimitPercent = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        m8_manage_class.VoltageUpperLimitPercent = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        m8_manage_class.CurrentLowerLimitPercent = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        m8_manage_class.CurrentUpperLimitPercent = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        m8_manage_class.Measurement = data_reader.GetString(9);
                    }

                    // Groups start at 10 + 8 × group index, as in the other M8 reads.
                    int col_index = 10;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneDescription[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 18;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Voltage[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 26;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Current[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 34;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Power[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 42;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.PowerReady[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 50;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInput[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 58;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.FAI_State[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 66;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneStatus[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 74;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 82;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlOutputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Group 10, unlock_on_fai_active, at 90 to 97.
                    col_index = 90;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnFAI_Active[i] = data_reader.GetString(col_index + i);
                        }

                    }

                    col_index = 98;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnAC_Loss[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 106;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.EmailAlertOnFault[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 114;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 122;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 130;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 138;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 146;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Enable[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 154;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ResetStatue[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    datas_list.Add(m8_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query M8_x_manage
        public string queryM8_xManage(int table_num, DateTime start_time, DateTime end_time, ref List<M8_ManageClass> datas_list) { //查詢檢查紀錄
            // Rows of the chosen M8 table with date_time between the bounds inclusive, oldest
            // first; both bounds are cut to whole seconds.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, version, voltage_lower_limit_percent, voltage_upper_limit_percent, current_lower_limit_percent, current_upper_limit_percent, measurement";

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i;
                }

                // Bounds go in as second-precision literals; an end time with fractional seconds
                // leaves out rows later within that last second.
                sql += " from m8_" + table_num.ToString() + "_manage_table where date_time >= '" + start_time.ToString("yyyy-MM-dd HH:mm:ss") + "' and date_time <= '" + end_time.ToString("yyyy-MM-dd HH:mm:ss") + "' order by date_time ASC";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);

                SqlDataReader data_reader = sql_command.ExecuteReader();

                M8_ManageClass m8_manage_class = null;

                while(data_reader.Read()) {

                    m8_manage_class = new M8_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        m8_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        m8_manage_class.GUID = data_reader.GetString(1);
                    }

                    m8_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        m8_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        m8_manage_class.Version = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        m8_manage_class.VoltageLowerLimitPercent = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        m8_manage_class.VoltageUpperLimitPercent = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        m8_manage_class.CurrentLowerLimitPercent = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        m8_manage_class.CurrentUpperLimitPercent = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        m8_manage_class.Measurement = data_reader.GetString(9);
                    }

                    // Same 10 + 8 × group layout for every row.
                    int col_index = 10;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneDescription[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 18;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Voltage[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 26;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Current[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 34;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Power[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 42;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.PowerReady[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 50;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInput[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 58;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.FAI_State[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 66;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneStatus[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 74;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 82;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlOutputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 90;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnFAI_Active[i] = data_reader.GetString(col_index + i);
                        }

                    }

                    col_index = 98;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnAC_Loss[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 106;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.EmailAlertOnFault[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 114;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 122;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 130;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 138;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 146;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Enable[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 154;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ResetStatue[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Appended in ascending time order after the list's earlier contents.
                    datas_list.Add(m8_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

        // Query M8_x_manage
        public string queryM8_xManage(int table_num, string address, DateTime start_time, DateTime end_time, ref List<M8_ManageClass> datas_list) { //查詢檢查紀錄
            // Address filter plus an inclusive, second-precision range for the chosen M8 table,
            // sorted oldest first.
            string res = "success";

            if(!isTableExist(DatabaseName, "m8_" + table_num.ToString() + "_manage_table")) {
                return "Not m8_" + table_num.ToString() + "_manage_table!";
            }

            SqlConnection sql_connection = null;

            try {
                string sql = "select address, guid, date_time, date_time_string, version, voltage_lower_limit_percent, voltage_upper_limit_percent, current_lower_limit_percent, current_upper_limit_percent, measurement";

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_description" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", voltage" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", power_ready" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", fai_state" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", zone_status" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_input_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", control_output_type" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_fai_active" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", unlock_on_ac_loss" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", email_alert_on_fault" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", volatge_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_lower_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", current_upper_limit" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", enable" + i;
                }

                for(int i = 0; i < 8; i++) {
                    sql += ", reset_statue" + i;
                }

                // Only @Address is bound; the range is literal text.
                sql += " from m8_" + table_num.ToString() + "_manage_table where address = @Address and date_time >= '" + start_time.ToString("yyyy-MM-dd HH:mm:ss") + "' and date_time <= '" + end_time.ToString("yyyy-MM-dd HH:mm:ss") + "' order by date_time ASC";

                getSQL_Connection(ref sql_connection);

                if(sql_connection.State != ConnectionState.Open) {
                    sql_connection.Open();
                }

                SqlCommand sql_command = new SqlCommand(sql, sql_connection);
                // A null address becomes an empty string.
                sql_command.Parameters.Add("@Address", SqlDbType.VarChar, 64).Value = address ?? "";

                SqlDataReader data_reader = sql_command.ExecuteReader();

                M8_ManageClass m8_manage_class = null;

                while(data_reader.Read()) {

                    m8_manage_class = new M8_ManageClass();

                    if(!data_reader.IsDBNull(0)) {
                        m8_manage_class.Address = data_reader.GetString(0);
                    }

                    if(!data_reader.IsDBNull(1)) {
                        m8_manage_class.GUID = data_reader.GetString(1);
                    }

                    m8_manage_class.DateTime = data_reader.GetDateTime(2);

                    if(!data_reader.IsDBNull(3)) {
                        m8_manage_class.DateTimeString = data_reader.GetString(3);
                    }

                    if(!data_reader.IsDBNull(4)) {
                        m8_manage_class.Version = data_reader.GetString(4);
                    }

                    if(!data_reader.IsDBNull(5)) {
                        m8_manage_class.VoltageLowerLimitPercent = data_reader.GetString(5);
                    }

                    if(!data_reader.IsDBNull(6)) {
                        m8_manage_class.VoltageUpperLimitPercent = data_reader.GetString(6);
                    }

                    if(!data_reader.IsDBNull(7)) {
                        m8_manage_class.CurrentLowerLimitPercent = data_reader.GetString(7);
                    }

                    if(!data_reader.IsDBNull(8)) {
                        m8_manage_class.CurrentUpperLimitPercent = data_reader.GetString(8);
                    }

                    if(!data_reader.IsDBNull(9)) {
                        m8_manage_class.Measurement = data_reader.GetString(9);
                    }

                    // Numbered groups start at ordinal 10, eight columns each.
                    int col_index = 10;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneDescription[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 18;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Voltage[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 26;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Current[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 34;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Power[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 42;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.PowerReady[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 50;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInput[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 58;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.FAI_State[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 66;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ZoneStatus[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 74;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlInputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 82;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ControlOutputType[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 90;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnFAI_Active[i] = data_reader.GetString(col_index + i);
                        }

                    }

                    col_index = 98;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.UnlockOnAC_Loss[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 106;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.EmailAlertOnFault[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 114;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 122;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.VolatgeUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 130;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentLowerLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 138;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.CurrentUpperLimit[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 146;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.Enable[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    col_index = 154;

                    for(int i = 0; i < 8; i++) {
                        if(!data_reader.IsDBNull(col_index + i)) {
                            m8_manage_class.ResetStatue[i] = data_reader.GetString(col_index + i);
                        }
                    }

                    // Each row lands at the end of the list in ascending time order.
                    datas_list.Add(m8_manage_class);
                }

            } catch(SqlException e) {
                res = e.ToString();
            } finally {
                if(sql_connection != null) {
                    sql_connection.Close();
                    sql_connection.Dispose();
                }
            }

            return res;
        }

    }
}
