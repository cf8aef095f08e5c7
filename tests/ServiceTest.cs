/*
 * Clears the database, runs parameterized SQL for seeding and checks, and parses Service's JSON
 * replies into dictionaries and arrays for assertions. Ok requires retcode "1", and AssertFailed
 * requires "0" with the exact retmsg.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Script.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts on empty tables and calls Service as a client would.
/// Rows are inserted with parameterized SQL through SQLHelper, which Service's settings point at
/// the SQL Server stand-in.
/// </summary>
public abstract class ServiceTest
{
    protected readonly Service service = new Service();

    protected ServiceTest()
    {
        // xUnit builds a new instance for each test, so this runs before every test; the table
        // list is read from the current schema, so a newly added table is cleared too.
        foreach (object table in Column("SELECT table_name FROM information_schema.tables WHERE table_schema = DATABASE()"))
        {
            Exec("DELETE FROM " + table);
        }
    }

    protected static void Exec(string sql, params object[] values)
    {
        SQLHelper.ExecuteNonQuery(sql, Parameters(values));
    }

    protected static object Scalar(string sql, params object[] values)
    {
        return SQLHelper.ExecuteScalar(sql, Parameters(values));
    }

    protected static List<object> Column(string sql, params object[] values)
    {
        return SQLHelper.ExecuteDataSet(sql, Parameters(values)).Tables[0].Rows.Cast<System.Data.DataRow>()
            .Select(r => r[0]).ToList();
    }

    protected static Dictionary<string, object> Json(string text)
    {
        // JavaScriptSerializer yields a Dictionary for a JSON object and an object[] for an array;
        // the casts here and in JsonArray throw if the text has the other shape.
        return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(text);
    }

    protected static object[] JsonArray(string text)
    {
        return (object[])new JavaScriptSerializer().DeserializeObject(text);
    }

    protected static Dictionary<string, object> Ok(string text)
    {
        Dictionary<string, object> reply = Json(text);
        Assert.Equal("1", reply["retcode"]);
        return reply;
    }

    protected static void AssertFailed(string text, string message)
    {
        Dictionary<string, object> reply = Json(text);
        Assert.Equal("0", reply["retcode"]);
        Assert.Equal(message, reply["retmsg"]);
    }

    static SqlParameter[] Parameters(object[] values)
    {
        // Value i binds to @p followed by i, so the SQL refers to arguments by position and may
        // reuse one several times, as it often does with @p0.
        return values.Select((v, i) => new SqlParameter("@p" + i, v)).ToArray();
    }
}
