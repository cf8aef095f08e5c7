/*
 * Wraps ADO.NET calls to SQL Server behind static methods that share one connection string, one
 * command timeout and one optional prefix string. Each Execute overload either opens its own
 * connection from ConnectionString or uses the connection of a transaction the caller passes in.
 * It then sends the command through PrepareCommand. When PreStringLink is not empty,
 * PrepareCommand prefixes stored procedure names, and GetRealSQL rewrites plain text commands into
 * an EXEC ... sp_executesql statement that carries the parameter declarations and values inline. A
 * synchronized Hashtable lets callers store parameter arrays by key and get back cloned copies.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Globalization;
/// <summary>
/// SQL Server 数据访问帮助类
/// </summary>
public abstract class SQLHelper
{
    /// <summary>
    /// Every non-transaction overload builds a new SqlConnection from this value, so it must be set
    /// before any of them is called; opening a connection while it is still empty throws
    /// InvalidOperationException.
    /// </summary>
    private static string m_connectionString = "";
    /// <summary>
    /// Text prepended to stored procedure names and to sp_executesql when not empty; when empty,
    /// PrepareCommand sends command text unchanged.
    /// </summary>
    private static string m_preStringLink = "";
    /// <summary>
    /// Starts at DefaultCommandTimeout (120 seconds) and is copied onto every command in
    /// PrepareCommand, so a change affects only commands prepared after it.
    /// </summary>
    private static int m_commandTimeout = SQLHelper.DefaultCommandTimeout;
    /// <summary>
    /// Maps a caller-chosen key to a SqlParameter array; the Synchronized wrapper makes concurrent
    /// CacheParameters writes thread-safe for this shared static table.
    /// </summary>
    private static Hashtable parmCache = Hashtable.Synchronized(new Hashtable());



    #region 公共属性
    /// <summary>
    /// 获取或设置执行SQL命令相应超时之前的等待时间
    /// </summary>
    public static int CommandTimeout
    {
        get { return SQLHelper.m_commandTimeout; }
        // Stored without a range check; SqlCommand.CommandTimeout accepts 0 as "wait indefinitely"
        // but throws ArgumentException for a negative value, so a bad setting surfaces only when
        // PrepareCommand runs.
        set { SQLHelper.m_commandTimeout = value; }
    }

    /// <summary>
    /// 默认执行SQL命令相应超时之前的等待时间
    /// </summary>
    public static int DefaultCommandTimeout
    {
        get
        {
            // Recomputed on every read, so it is always 120 no matter what CommandTimeout has been
            // set to.
            int temTime = 120; //默认120秒
            return temTime;
        }
    }

    /// <summary>
    /// 获取或设置SQL连接字符串
    /// </summary>
    public static string ConnectionString
    {
        get { return SQLHelper.m_connectionString; }
        set { SQLHelper.m_connectionString = value; }
    }
    /// <summary>
    /// 获取或设置SQL连接前缀字符串
    /// </summary>
    public static string PreStringLink
    {
        get { return SQLHelper.m_preStringLink; }
        set { SQLHelper.m_preStringLink = value; }
    }
    #endregion

    #region Utility methods

    /// <summary>
    /// 构建一个SqlCommand对象
    /// </summary>
    public static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
    {
        // Connections owned by a transaction are already open and must not be reopened, because
        // calling Open on an open connection throws; fresh connections from the Execute overloads
        // are opened here.
        if (conn.State != ConnectionState.Open)
            conn.Open();

        cmd.Connection = conn;
        // With a prefix set, the command text is not sent as written: procedure names get the
        // prefix, and any other command type is rewritten by GetRealSQL.
        if (PreStringLink != "")
        {
            if (cmdType == CommandType.StoredProcedure)
            {
                // Example: with prefix "P." and cmdText "GetUser", the command text becomes
                // "P.GetUser"; the parameters are still attached below and bound as usual.
                cmd.CommandText = PreStringLink + cmdText;
            }
            else
            {
                // The rewritten text is a single EXEC statement, yet cmdType is still applied
                // below, so the caller's CommandType.Text is what makes it run as a batch.
                cmd.CommandText = GetRealSQL(cmdText, cmdParms);
            }
        }
        else
        {
            cmd.CommandText = cmdText;
        }
        // Set after the text, so with CommandType.StoredProcedure the prefixed name is what
        // SqlClient calls.
        cmd.CommandType = cmdType;
        // Reads the backing field directly, which holds the same value as the CommandTimeout
        // property.
        cmd.CommandTimeout = SQLHelper.m_commandTimeout;

        // A null transaction leaves cmd.Transaction unset, which is right for the connections the
        // non-transaction overloads open themselves.
        if (trans != null)
            cmd.Transaction = trans;

        // Parameters are attached even when GetRealSQL has inlined their values, because binary,
        // variant, timestamp and xml values are written as "@name=@name" and read from these bound
        // parameters.
        if (cmdParms != null)
        {
            foreach (SqlParameter parm in cmdParms)
                cmd.Parameters.Add(parm);
        }
    }


    /// <summary>
    /// get local Sql
    /// </summary>
    private static string GetRealSQL(string cmdText, SqlParameter[] sz)
    {
        // Collects the declaration list (e.g. "@id Int,@name NVarChar(50)") that becomes the
        // second sp_executesql argument.
        string temSqlParam = "";
        // Collects the assignment list (e.g. "@id=5,@name=N'Ann'") appended after the
        // declarations.
        string temSqlParamValue = "";
        string sp_executesql = "";

        if (sz != null)
        {
            // Both are reset for every parameter so that a size or scale from a previous parameter
            // never carries over.
            int decimalSize = 0, decimalScale = 0;
            foreach (SqlParameter param in sz)
            {
                decimalSize = 0;
                decimalScale = 0;
                // The enum name from param.SqlDbType is written straight into the declaration;
                // types with no case here (and no case in the value switch below) add nothing to
                // either list.
                switch (param.SqlDbType)
                {
                    case SqlDbType.BigInt: 
                        temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Bit: 
                        temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Binary: decimalSize = param.Size;
                        // A Size of 0 means none was given, so Binary is declared as Binary(50).
                        if (decimalSize == 0) decimalSize = 50;
                        temSqlParam += string.Format("{0} {1}({2})", param.ParameterName, param.SqlDbType, decimalSize) + ",";
                        break;
                    case SqlDbType.Char:
                        decimalSize = param.Size;
                        // Char with no Size is declared as Char(10).
                        if (decimalSize == 0) decimalSize = 10;
                        temSqlParam += string.Format("{0} {1}({2})", param.ParameterName, param.SqlDbType, decimalSize) + ",";
                        break;
                    case SqlDbType.DateTime:
                    case SqlDbType.Date:
                    case SqlDbType.Time:
                    case SqlDbType.DateTime2:
                    case SqlDbType.DateTimeOffset:
                        temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Decimal:
                        decimalSize = param.Precision;
                        // Precision 0 becomes 18 while Scale is taken as given; for example,
                        // Precision 0 and Scale 2 give "Decimal(18,2)", and Precision 0 and Scale
                        // 0 give "Decimal(18,0)".
                        if (decimalSize == 0) decimalSize = 18;
                        decimalScale = param.Scale;
                        temSqlParam += string.Format("{0} {1}({2},{3})", param.ParameterName, param.SqlDbType, decimalSize, decimalScale) + ",";
                        break;
                    case SqlDbType.Float: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Image: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Int: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Money: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.NChar: decimalSize = param.Size;
                        // NChar with no Size is declared as NChar(10).
                        if(decimalSize ==0) decimalSize = 10;
                        temSqlParam += string.Format("{0} {1}({2})", param.ParameterName, param.SqlDbType, decimalSize) + ",";
                        break;
                    case SqlDbType.NText: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.NVarChar: decimalSize = param.Size;
                        // NVarChar with no Size is declared as NVarChar(2), so the declared length
                        // follows the parameter's Size and not the length of its value.
                        if(decimalSize ==0) decimalSize = 2;
                        temSqlParam += string.Format("{0} {1}({2})", param.ParameterName, param.SqlDbType, decimalSize) + ",";
                        break;
                    case SqlDbType.Real: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.SmallDateTime: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.SmallInt: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.SmallMoney: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    // The enum name "Variant" is not a T-SQL type name, so this case writes
                    // "sql_variant" instead.
                    case SqlDbType.Variant: temSqlParam += string.Format("{0} {1}", param.ParameterName, "sql_variant") + ",";
                        break;
                    case SqlDbType.Text: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.Timestamp: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.TinyInt: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.UniqueIdentifier: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                    case SqlDbType.VarBinary: decimalSize = param.Size;
                        // VarBinary with no Size is declared as VarBinary(8000).
                        if(decimalSize ==0) decimalSize = 8000;
                        temSqlParam += string.Format("{0} {1}({2})", param.ParameterName, param.SqlDbType, decimalSize) + ",";
                        break;
                    case SqlDbType.VarChar: decimalSize = param.Size;
                        // VarChar with no Size is declared as VarChar(2), as with NVarChar.
                        if (decimalSize == 0) decimalSize = 2;
                        temSqlParam += string.Format("{0} {1}({2})", param.ParameterName, param.SqlDbType, decimalSize) + ","; 
                        break; 
                    case SqlDbType.Xml: temSqlParam += string.Format("{0} {1}", param.ParameterName, param.SqlDbType) + ",";
                        break;
                }

                // 二进制、sql_variant、xml的值写不成字面量，直接引用命令中同名的参数
                switch (param.SqlDbType)
                {
                    case SqlDbType.BigInt:
                        // Only DBNull.Value is written as NULL; any other value goes through the
                        // formatting below.
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.Bit:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.Binary:
                        // Binary, Image, Variant, Timestamp, VarBinary and Xml write
                        // "@name=@name", so the value comes from the parameter bound by
                        // PrepareCommand under the same name.
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={0}", param.ParameterName) + ",";
                        break;
                    case SqlDbType.Char:
                        // Character and date values are wrapped in single quotes after
                        // EscapeSqlValue doubles any embedded quote.
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}='{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.DateTime:
                    case SqlDbType.Date:
                    case SqlDbType.Time:
                    case SqlDbType.DateTime2:
                    case SqlDbType.DateTimeOffset:
                        // Date values are turned into text with Convert.ToString, so the literal
                        // takes the current culture's date format.
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}='{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    // Decimal, Float, Money, Real and SmallMoney are formatted with
                    // InvariantCulture, so the decimal separator is always "." (12.5 is written as
                    // 12.5, never 12,5).
                    case SqlDbType.Decimal:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format(CultureInfo.InvariantCulture, "{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.Float:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format(CultureInfo.InvariantCulture, "{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.Image:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={0}", param.ParameterName) + ",";
                        break;
                    // Integer types are written bare, e.g. Value 25 gives "@a9=25".
                    case SqlDbType.Int:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.Money:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format(CultureInfo.InvariantCulture, "{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.NChar:
                        // Unicode types use the N'' prefix so that characters outside the server
                        // code page are kept; for example, "O'Hara" becomes N'O''Hara'.
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}=N'{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.NText:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}=N'{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.NVarChar:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}=N'{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.Real:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format(CultureInfo.InvariantCulture, "{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.SmallDateTime:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}='{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.SmallInt:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.SmallMoney:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format(CultureInfo.InvariantCulture, "{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.Variant:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={0}", param.ParameterName) + ",";
                        break;
                    case SqlDbType.Text:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}='{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.Timestamp:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={0}", param.ParameterName) + ",";
                        break;
                    case SqlDbType.TinyInt:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, param.Value) + ",";
                        break;
                    // The GUID text is quoted without escaping, since Convert of a Guid to string
                    // yields only hex digits and hyphens.
                    case SqlDbType.UniqueIdentifier:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}='{1}'", param.ParameterName, param.Value) + ",";
                        break;
                    case SqlDbType.VarBinary:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={0}", param.ParameterName) + ",";
                        break;
                    case SqlDbType.VarChar:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}='{1}'", param.ParameterName, EscapeSqlValue(param.Value)) + ",";
                        break;
                    case SqlDbType.Xml:
                        if (param.Value == DBNull.Value)
                            temSqlParamValue += string.Format("{0}={1}", param.ParameterName, "NULL") + ",";
                        else
                            temSqlParamValue += string.Format("{0}={0}", param.ParameterName) + ",";
                        break;
                    // Types not listed contribute no value, matching the first switch, which also
                    // contributes no declaration for them.
                    default: break;
                }
            }

            // Each entry is appended with a trailing comma, so only the last one is cut; an empty
            // list stays empty.
            if (temSqlParam.Length > 0)
                temSqlParam = temSqlParam.Substring(0, temSqlParam.Length - 1);
            if (temSqlParamValue.Length > 0)
                temSqlParamValue = temSqlParamValue.Substring(0, temSqlParamValue.Length - 1);
        }

        // The command text is embedded inside N'...', so each single quote in it must be doubled;
        // "where a='x'" becomes "where a=''x''".
        cmdText = cmdText.Replace("'", "''");
        // Example: prefix "P.", text "select * from t where id=@id", one Int @id = 5 gives "EXEC
        // P.sp_executesql N'select * from t where id=@id',N'@id Int',@id=5"; with no parameters
        // the declaration is N'' and no value list follows.
        sp_executesql = "EXEC " + PreStringLink + "sp_executesql N'" + cmdText + "',N'" + temSqlParam + "'" + (temSqlParamValue == "" ? "" : ("," + temSqlParamValue));

        return sp_executesql;
    }

    /// <summary>
    /// 转义参数值中的单引号
    /// </summary>
    private static string EscapeSqlValue(object value)
    {
        // Convert.ToString applies the current culture to formatted types; the result is meant to
        // sit between single quotes in the generated statement.
        return Convert.ToString(value).Replace("'", "''");
    }

    private static void TEST()
    {
        if (String.IsNullOrEmpty(m_connectionString))
        {
            return;
        }
        SqlCommand cmd = new SqlCommand();
        try
        {
            using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                cmd.Connection = conn;
                string strSql="insert into a\r\n(a1,a2,a3,a4,a5,\r\na6,a7,a8,a9,a10,\r\na11,a12,a13,a14,a15,\r\na16,a17,a18,a19,a20,\r\na21,a23,a24,a25,\r\na26,a27,a28,a29) \r\nvalues(@a1,@a2,@a3,@a4,@a5,\r\n@a6,@a7,@a8,@a9,@a10,\r\n@a11,@a12,@a13,@a14,@a15,\r\n@a16,@a17,@a18,@a19,@a20,\r\n@a21,@a23,@a24,@a25,\r\n@a26,@a27,@a28,@a29)";

                cmd.CommandText = strSql;
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = SQLHelper.m_commandTimeout;

                SqlParameter[] cmdParms =
                    {
                        new SqlParameter("@a1", SqlDbType.BigInt),
                        new SqlParameter("@a2", SqlDbType.Binary,50),             
                        new SqlParameter("@a3", SqlDbType.Bit),
                        new SqlParameter("@a4", SqlDbType.Char,10),
                        new SqlParameter("@a5", SqlDbType.DateTime),
                        new SqlParameter("@a6", SqlDbType.Decimal,18),
                        new SqlParameter("@a7", SqlDbType.Float),
                        new SqlParameter("@a8", SqlDbType.Image),
                        new SqlParameter("@a9", SqlDbType.Int),
                        new SqlParameter("@a10", SqlDbType.Money),
                        new SqlParameter("@a11", SqlDbType.NChar,10), 
                        new SqlParameter("@a12", SqlDbType.NText),
                        new SqlParameter("@a13", SqlDbType.Decimal,18),
                        new SqlParameter("@a14", SqlDbType.NVarChar,50),
                        new SqlParameter("@a15", SqlDbType.NVarChar),
                        new SqlParameter("@a16", SqlDbType.Real),              
                        new SqlParameter("@a17", SqlDbType.SmallDateTime),
                        new SqlParameter("@a18", SqlDbType.SmallInt),
                        new SqlParameter("@a19", SqlDbType.SmallMoney),
                        new SqlParameter("@a20", SqlDbType.Variant),


                        new SqlParameter("@a21", SqlDbType.Text),
                        new SqlParameter("@a22", SqlDbType.Timestamp),
                        new SqlParameter("@a23", SqlDbType.TinyInt),              
                        new SqlParameter("@a24", SqlDbType.UniqueIdentifier),
                        new SqlParameter("@a25", SqlDbType.VarBinary,50),
                        new SqlParameter("@a26", SqlDbType.VarBinary),              
                        new SqlParameter("@a27", SqlDbType.VarChar,50),
                        new SqlParameter("@a28", SqlDbType.VarChar),
                        new SqlParameter("@a29", SqlDbType.Xml)
                    };


                cmdParms[0].Value = 100;
                cmdParms[1].Value = DBNull.Value;
                cmdParms[2].Value = 1;
                cmdParms[3].Value = "cc";
                cmdParms[4].Value = "2011-5-5";
                cmdParms[5].Value = 12.25;
                cmdParms[6].Value = 25.50;
                cmdParms[7].Value = DBNull.Value;
                cmdParms[8].Value = 25;
                cmdParms[9].Value = 25.62;
                cmdParms[10].Value = "cc";
                cmdParms[11].Value = "cc";
                cmdParms[12].Value = 12.50;
                cmdParms[13].Value = "cc";
                cmdParms[14].Value = "cc";
                cmdParms[15].Value = 12;
                cmdParms[16].Value = "2011-5-5";
                cmdParms[17].Value = 1;
                cmdParms[18].Value = 12.50;
                cmdParms[19].Value = DBNull.Value;
                cmdParms[20].Value = "cc";
                cmdParms[21].Value = DBNull.Value;
                cmdParms[22].Value = 5;
                cmdParms[23].Value = DBNull.Value;
                cmdParms[24].Value = DBNull.Value;
                cmdParms[25].Value = DBNull.Value;
                cmdParms[26].Value = "cc";
                cmdParms[27].Value = "cc";
                cmdParms[28].Value = DBNull.Value;

                if (cmdParms != null)
                {
                    foreach (SqlParameter parm in cmdParms)
                        cmd.Parameters.Add(parm);
                }

                string sqlaaa = SQLHelper.GetRealSQL(strSql, cmdParms);
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
            }
        }
        catch
        {
            throw;
        }

    }
    #endregion

    #region 执行简单SQL命令


    /// <summary>
    /// 执行SqlCommand
    /// </summary>
    /// <param name="cmdType">命令类型、Text或者保存过程</param>
    /// <param name="cmdText">Sql命令语句</param>
    /// <param name="cmdParms">参数</param>
    /// <returns>影响的记录数</returns>
    public static int ExecuteNonQuery(CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        // The non-transaction overloads each own a fresh connection, and the using block closes it
        // whether execution returns or throws.
        SqlCommand cmd = new SqlCommand();
        try
        {
            using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
            {
                // A null transaction is passed, so the command runs outside any transaction on
                // this new connection.
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                // Returns the affected row count; SqlClient returns -1 for statements that do not
                // report one, such as some procedure calls with NOCOUNT on.
                int val = cmd.ExecuteNonQuery();
                // Detaching the parameters lets the caller add the same SqlParameter objects to
                // another command, since a parameter already held by one collection cannot be
                // added to another; if execution throws, this line is skipped and they stay
                // attached.
                cmd.Parameters.Clear();
                return val;
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// 执行SqlCommand
    /// </summary>
    /// <param name="cmdText">SQl命令语句</param>
    /// <param name="cmdParms">参数</param>
    /// <returns>影响的记录数</returns>  
    public static int ExecuteNonQuery(string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
            {
                // Same as the overload above with CommandType.Text fixed.
                PrepareCommand(cmd, conn, null, CommandType.Text, cmdText, cmdParms);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// 在事务里执行SqlCommand
    /// </summary>
    /// <param name="trans">事务</param>
    /// <param name="cmdType">命令类型、Text或者保存过程</param>
    /// <param name="cmdText">Sql命令语句</param>
    /// <param name="cmdParms">参数</param>
    /// <returns>影响的记录数</returns>
    public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            // Uses the transaction's own connection and leaves it open afterwards, since the
            // caller owns the transaction and its connection; a null trans throws
            // NullReferenceException here.
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }
        catch
        {
            throw;
        }
    }


    /// <summary>
    /// 在事务里执行SqlCommand
    /// </summary>
    /// <param name="trans">事务</param>
    /// <param name="cmdText">Sql命令语句</param>
    /// <param name="cmdParms">参数</param>
    /// <returns>影响的记录数</returns>
    public static int ExecuteNonQuery(SqlTransaction trans, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            // Text-command form of the transaction overload above; the connection stays open for
            // later commands in the same transaction.
            PrepareCommand(cmd, trans.Connection, trans, CommandType.Text, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }
        catch
        {
            throw;
        }
    }
    #endregion

    #region ExecuteReader数据集
    /// <summary>
    /// Returns an open reader whose connection is closed only when the reader is closed, so the
    /// caller must close or dispose it; the connection cannot sit in a using block because it has
    /// to outlive this method.
    /// </summary>
    public static SqlDataReader ExecuteReader(CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString);
        try
        {
            PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
            // CloseConnection ties the connection's lifetime to the reader's Close or Dispose.
            SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            // Parameters can be cleared once ExecuteReader has returned; output parameter values
            // are not available until the reader is closed.
            cmd.Parameters.Clear();
            return rdr;
        }
        catch
        {
            // On failure no reader exists to close the connection, so it is closed here before the
            // exception is rethrown.
            conn.Close();
            throw;
        }
    }
    /// <summary>
    /// Text-command form of the reader overload above, with the same rule that the caller must
    /// close the reader.
    /// </summary>
    public static SqlDataReader ExecuteReader(string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString);
        try
        {
            PrepareCommand(cmd, conn, null, CommandType.Text, cmdText, cmdParms);
            SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            cmd.Parameters.Clear();
            return rdr;
        }
        catch
        {
            conn.Close();
            throw;
        }
    }
    /// <summary>
    /// Reader inside a transaction; the connection belongs to the transaction, so closing the
    /// reader does not close it.
    /// </summary>
    public static SqlDataReader ExecuteReader(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, cmdParms);
            // Default behavior is used because the transaction's connection must stay open for
            // further commands; while this reader is open, other commands on that connection fail
            // unless MARS is enabled.
            SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.Default);
            cmd.Parameters.Clear();
            return rdr;
        }
        catch
        {
            throw;
        }
    }
    public static SqlDataReader ExecuteReader(SqlTransaction trans, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            PrepareCommand(cmd, trans.Connection, trans, CommandType.Text, cmdText, cmdParms);
            SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.Default);
            cmd.Parameters.Clear();
            return rdr;
        }
        catch
        {
            throw;
        }
    }
    #endregion

    #region ExecuteDataSet数据集,DataSet
    /// <summary>
    /// Loads every result set of the command into a new DataSet, one DataTable per result set, so
    /// the data stays usable after the connection is closed.
    /// </summary>
    public static DataSet ExecuteDataSet(CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
        {
            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                DataSet ds = new DataSet();
                using (SqlDataAdapter sda = new SqlDataAdapter())
                {
                    sda.SelectCommand = cmd;
                    // The connection is already open from PrepareCommand, so Fill leaves it open;
                    // a data adapter closes only connections it opened itself.
                    sda.Fill(ds);
                }
                // Closed explicitly here, although leaving the using block would close it as well.
                conn.Close();
                cmd.Parameters.Clear();

                return ds;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }
    }
    /// <summary>
    /// Text-command form of the DataSet overload above.
    /// </summary>
    public static DataSet ExecuteDataSet(string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
        {
            try
            {
                PrepareCommand(cmd, conn, null, CommandType.Text, cmdText, cmdParms);
                DataSet ds = new DataSet();
                using (SqlDataAdapter sda = new SqlDataAdapter())
                {
                    sda.SelectCommand = cmd;
                    sda.Fill(ds);
                }
                conn.Close();
                cmd.Parameters.Clear();
                return ds;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }
    }
    /// <summary>
    /// DataSet inside a transaction; the transaction's connection is left open afterwards.
    /// </summary>
    public static DataSet ExecuteDataSet(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, cmdParms);
            DataSet ds = new DataSet();
            using (SqlDataAdapter sda = new SqlDataAdapter())
            {
                sda.SelectCommand = cmd;
                sda.Fill(ds);
            }
            // Cleared only after Fill succeeds; on failure the exception propagates with the
            // parameters still attached to this command.
            cmd.Parameters.Clear();
            return ds;
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Text-command form of the transaction DataSet overload.
    /// </summary>
    public static DataSet ExecuteDataSet(SqlTransaction trans, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            PrepareCommand(cmd, trans.Connection, trans, CommandType.Text, cmdText, cmdParms);
            DataSet ds = new DataSet();
            using (SqlDataAdapter sda = new SqlDataAdapter())
            {
                sda.SelectCommand = cmd;
                sda.Fill(ds);
            }
            cmd.Parameters.Clear();
            return ds;
        }
        catch
        {
            throw;
        }
    }
    #endregion

    #region ExecuteScalar一个结果
    /// <summary>
    /// Returns the first column of the first row, null when no row comes back, and DBNull.Value
    /// when that cell is NULL, so callers must check for both before casting.
    /// </summary>
    public static object ExecuteScalar(CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
        {
            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
            catch
            {
                // The using block would also close the connection; this extra Close runs first
                // when the command fails.
                conn.Close();
                throw;
            }
        }
    }
    /// <summary>
    /// Text-command form of the scalar overload above.
    /// </summary>
    public static object ExecuteScalar(string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        using (SqlConnection conn = new SqlConnection(SQLHelper.m_connectionString))
        {
            try
            {
                PrepareCommand(cmd, conn, null, CommandType.Text, cmdText, cmdParms);
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }
    }
    /// <summary>
    /// 在事务中用一条命令返回结果集的第一行的第一列或空引用（如果结果集为空）
    /// </summary>
    public static object ExecuteScalar(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
    {
        // The transaction's connection is not closed, so later commands in the same transaction
        // can still use it.
        SqlCommand cmd = new SqlCommand();
        try
        {
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, cmdParms);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }
        catch
        {
            throw;
        }
    }
    /// <summary>
    /// Text-command form of the transaction scalar overload.
    /// </summary>
    public static object ExecuteScalar(SqlTransaction trans, string cmdText, params SqlParameter[] cmdParms)
    {
        SqlCommand cmd = new SqlCommand();
        try
        {
            PrepareCommand(cmd, trans.Connection, trans, CommandType.Text, cmdText, cmdParms);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }
        catch
        {
            throw;
        }
    }
    #endregion

    #region 缓存参数 pramCache
    /// <summary>
    /// 把参数对象保存到缓存
    /// </summary>
    public static void CacheParameters(string cacheKey, params SqlParameter[] commandParameters)
    {
        // Stores the array reference itself and silently replaces any earlier entry under the same
        // key; a null key makes Hashtable throw ArgumentNullException.
        parmCache[cacheKey] = commandParameters;
    }

    /// <summary>
    /// 从缓存中取参数
    /// </summary>
    public static SqlParameter[] GetCachedParameters(string cacheKey)
    {
        // A missing key returns null from the Hashtable, and the cast of null succeeds, so the
        // null check below handles unknown keys.
        SqlParameter[] cachedParms = (SqlParameter[])parmCache[cacheKey];

        if (cachedParms == null)
            return null;

        // Callers get copies so they can set values and add the parameters to a command without
        // altering, or attaching, the cached instances.
        SqlParameter[] clonedParms = new SqlParameter[cachedParms.Length];

        // Each SqlParameter is cloned through ICloneable; a cached empty array gives back a new
        // empty array.
        for (int i = 0, j = cachedParms.Length; i < j; i++)
            clonedParms[i] = (SqlParameter)((ICloneable)cachedParms[i]).Clone();

        return clonedParms;
    }
    #endregion

    /// <summary>
    /// 根据执行的SQL语句以及DataReader查询结果中相应的列序号，
    /// 判断该语句是否成功执行
    /// </summary>
    /// <param name="sql">需要执行的一句SQL</param>
    /// <param name="index">DataReader查询结果中相应的列序号，如果sql执行成功，
    /// 其对应的值应为0</param>
    /// <returns>如果sql执行成功返回true，否则返回false</returns>
    public static bool GetExecuteFlag(string sql,int index,params SqlParameter[] cmdParms)
    {
        // Uses the text-command reader overload, so a prefix setting rewrites this SQL too, and
        // disposing the reader also closes its connection.
        using (SqlDataReader reader = SQLHelper.ExecuteReader(sql, cmdParms))
        {
            // False when there is no row or the value at index is non-zero; GetInt32 throws
            // instead of returning false when that column is NULL or not an int, and a bad index
            // throws IndexOutOfRangeException.
            if (!reader.Read() || reader.GetInt32(index) != 0)
            {
                return false;
            }
        }
        // Only the first row is checked; any further rows or result sets are ignored.
        return true;
    }   
}
