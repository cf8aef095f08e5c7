/*
 * Wraps SQL Server stored procedures as request/response methods that return status codes instead
 * of throwing. Each data method builds a response with retcode "1", runs its own input checks,
 * fills a SqlParameter array in a fixed order, and runs one procedure through SQLHelper.
 * SaveBcdydm is the exception: it runs one procedure call per guest item. Any validation failure
 * or caught exception sets retcode "0" and puts the reason in retmsg. Query methods turn the first
 * result table into a string, either hand-built JSON array text or a comma-joined list, using
 * FormatStr, FormatNormal and FormatBoolean to turn DBNull and null cells into empty values. The
 * DataContract classes at the end are the request and response shapes, and Serialize/DeSerialize
 * convert them to and from UTF-8 JSON.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Web.Script.Serialization;
using System.Collections.Generic;

/// <summary>
/// Holds no fields, so every method works only from its arguments and the database, and calls do
/// not depend on each other's order.
/// </summary>
public class BcdyHelper
{
    public BcdyHelper()
    {
    }

    /// <summary>
    ///同步班次大巴info
    /// </summary>
    /// <param name="request">请求参数</param>
    public BcdyinfoResponseInfo BcdyInfo(BcdyinfoRequestInfo request)
    {
        // The response starts as success with empty strings. Each check below overrides retcode
        // and retmsg only when it fails.
        BcdyinfoResponseInfo responseInfo = new BcdyinfoResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";
        responseInfo.nos = "";

        // The early returns leave nos as the empty string set above, not "[]". A caller must check
        // retcode before parsing nos.
        if (request == null)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "请求参数为空";
            return responseInfo;
        }

        // Only rq is required, because it is parsed as a date below. person is passed to
        // @cGuide_bc without any check.
        if (string.IsNullOrEmpty(request.rq))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "日期不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "cSP_App_cx_BCGuideInfo";
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@cGuide_bc",SqlDbType.VarChar),                
                new SqlParameter("@tDate",SqlDbType.VarChar)
            };
            parms[0].Value = request.person;
            // DateTime.Parse uses the current culture's rules, and the result is re-emitted as
            // yyyy-MM-dd with a four-digit year and two-digit month and day. Unparseable text
            // throws FormatException, which the catch turns into retcode "0" with the exception
            // message.
            parms[1].Value = DateTime.Parse(request.rq).ToString("yyyy-MM-dd");
            // Only the first result table is read. Any exception from the call or from indexing
            // Tables[0] ends in the catch below.
            DataTable dt = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, spName, parms).Tables[0];
            string jsondatas = "";            
            foreach (DataRow dr in dt.Rows)
            {
                // Each row becomes one object with carno, driver and tel. FormatStr escapes
                // quotes, backslashes and control characters so the cell text stays inside its
                // JSON string, and DBNull becomes "". Every object is followed by a comma, which
                // is trimmed below.
                jsondatas += "{\"carno\":\"" + FormatStr(dr["jsap_cCarNo"]) + "\",\"driver\":\"" + FormatStr(dr["jsap_cDriver"]) + "\",\"tel\":\"" + FormatStr(dr["jsap_cTel"]) + "\"},";                
            }
            // Drops the trailing comma and adds brackets, so two rows give [{...},{...}]. No rows
            // give "[]" rather than an empty string.
            if (jsondatas != "")
            {
                jsondatas = "[" + jsondatas.Substring(0, jsondatas.Length - 1) + "]";
            }
            else
            {
                jsondatas = "[]";
            }
            responseInfo.nos = jsondatas;

            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///班次已完成
    /// </summary>
    /// <param name="cGuide_bc">导游编号</param>
    /// <param name="cCarNo">班次车号</param>
    /// <param name="tDate">班次日期</param>
    /// <param name="iEnd">班次状态,1:已完成,0:未完成</param>
    public BcdyResponseInfo UpdateBcdyend(string cGuide_bc, string cCarNo, string tDate, string iEnd)
    {
        BcdyResponseInfo responseInfo = new BcdyResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";

        // Only the car number is checked. tDate is passed through as given, not normalized to
        // yyyy-MM-dd as the query methods do.
        if (string.IsNullOrEmpty(cCarNo))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "车号不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "csp_APP_updateQR";
            SqlParameter[] parms = new SqlParameter[]
            {
                 new SqlParameter("@cGuide_bc",SqlDbType.VarChar),              
                 new SqlParameter("@cCarNo",SqlDbType.VarChar),               
                 new SqlParameter("@tDate",SqlDbType.VarChar),                
                 new SqlParameter("@iEnd",SqlDbType.Int)
            };

            parms[0].Value = cGuide_bc;
            parms[1].Value = cCarNo;
            parms[2].Value = tDate;
            // Only the exact text "0" maps to 0. Null, empty, "1" or any other text is sent as 1.
            parms[3].Value = iEnd == "0" ? 0 : 1;

            // Whatever ExecuteNonQuery returns is ignored, so retcode stays "1" whenever no
            // exception is thrown.
            SQLHelper.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///同步班次大巴节点
    /// </summary>
    public BcdyspotResponseInfo Bcdyspot(BcdyspotRequestInfo request)
    {
        BcdyspotResponseInfo responseInfo = new BcdyspotResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";
        responseInfo.jds = "";

        // Same null-request and missing-rq checks as BcdyInfo. On these returns jds stays "".
        if (request == null)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "请求参数为空";
            return responseInfo;
        }
        if (string.IsNullOrEmpty(request.rq))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "日期不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "cSP_App_cx_BCspot";
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@cGuide_bc",SqlDbType.VarChar),
                new SqlParameter("@cCarNo",SqlDbType.VarChar),
                new SqlParameter("@cBc",SqlDbType.VarChar),
                new SqlParameter("@tDate",SqlDbType.VarChar)
            };
            // guide, carno and bc fill @cGuide_bc, @cCarNo and @cBc. Only rq is checked, so the
            // others may be null or empty.
            parms[0].Value = request.guide;
            parms[1].Value = request.carno;
            parms[2].Value = request.bc;
            parms[3].Value = DateTime.Parse(request.rq).ToString("yyyy-MM-dd");
            DataTable dt = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, spName, parms).Tables[0];
            string jsondatas = "";
            foreach (DataRow dr in dt.Rows)
            {
                // Each gst_cspot value is appended as plain text, without FormatStr, followed by a
                // comma. The result is a comma-separated list, not JSON. A DBNull cell adds an
                // empty item, because DBNull's ToString is "".
                jsondatas += dr["gst_cspot"].ToString() + ",";
            }
            if (jsondatas != "")
            {
                // Removes the final comma, so rows A and B give "A,B". With no rows, jds stays ""
                // and is not turned into "[]".
                jsondatas = jsondatas.Substring(0, jsondatas.Length - 1);
            }
            responseInfo.jds = jsondatas;
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///获取/查询节点游客
    /// </summary>
    public BcdyjdpersonResponseInfo Bcdyjdperson(BcdyjdpersonRequestInfo request)
    {
        BcdyjdpersonResponseInfo responseInfo = new BcdyjdpersonResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";
        responseInfo.persons = "";

        if (request == null)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "请求参数为空";
            return responseInfo;
        }
        if (string.IsNullOrEmpty(request.rq))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "日期不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "cSP_App_cx_bcGuestName_JD";
            SqlParameter[] parms = new SqlParameter[]
            {
               new SqlParameter("@cGuide_bc",SqlDbType.VarChar),
               new SqlParameter("@cCarNo",SqlDbType.VarChar),
               new SqlParameter("@cSpot",SqlDbType.VarChar),
               new SqlParameter("@tDate",SqlDbType.VarChar)
            };
            parms[0].Value = request.guide;
            parms[1].Value = request.carno;
            // The request's jd field is what fills the @cSpot parameter.
            parms[2].Value = request.jd;
            parms[3].Value = DateTime.Parse(request.rq).ToString("yyyy-MM-dd");
            DataTable dt = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, spName, parms).Tables[0];
            string jsondatas = "";
            foreach (DataRow dr in dt.Rows)
            {
                // key uses ToString rather than FormatStr, so its text goes into the JSON
                // unchanged. The three numeric columns go through FormatNormal, and every value,
                // numbers included, is written as a quoted JSON string.
                jsondatas += "{\"key\":\"" + dr["jsap_igKey"].ToString() + "\",\"name\":\"" + FormatStr(dr["gs_cName"]) +
                    "\",\"yhfs\":\"" + FormatNormal(dr["gss_iPersons"]) + "\",\"xsfs\":\"" + FormatNormal(dr["bcjd_iPersons"]) + "\",\"sk\":\"" +
                    FormatNormal(dr["bcjd_mMoney"]) + "\",\"bz\":\"" + FormatStr(dr["bcjd_cMemo"]) + "\"},";
            }
            // Same trimming and wrapping as BcdyInfo: rows give a bracketed array, and no rows
            // give "[]".
            if (jsondatas != "")
            {
                jsondatas = "[" + jsondatas.Substring(0, jsondatas.Length - 1) + "]";
            }
            else
            {
                jsondatas = "[]";
            }
            responseInfo.persons = jsondatas;
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///保存<节点>费用
    /// </summary>
    /// <param name="cGuide_bc">导游编号</param>
    /// <param name="cCarNo">班次车号</param>
    /// <param name="tDate">班次日期</param>
    /// <param name="igKey">旅行社订单号Key</param>
    /// <param name="sk">实收</param>
    /// <param name="bz">备注</param>
    public BcdyResponseInfo SaveBcdyjd(string cGuide_bc, string cCarNo, string cSpot, string tDate,
        string igKey, string ia, string sk, string bz)
    {
        BcdyResponseInfo responseInfo = new BcdyResponseInfo();
        responseInfo.retcode = "1";
        // On success retmsg echoes the incoming igKey back to the caller instead of being empty.
        // The validation and catch paths overwrite it with an error text.
        responseInfo.retmsg = igKey;

        if (string.IsNullOrEmpty(cCarNo))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "车号不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "csp_APP_Insert_bcdyjd";
            SqlParameter[] parms = new SqlParameter[]
            {
                 new SqlParameter("@cGuide_bc",SqlDbType.VarChar),              
                 new SqlParameter("@cCarNo",SqlDbType.VarChar),
                 new SqlParameter("@cSpot",SqlDbType.VarChar),
                 new SqlParameter("@tDate",SqlDbType.VarChar),
                 new SqlParameter("@igKey",SqlDbType.Int),
                 new SqlParameter("@ia",SqlDbType.Decimal),
                 new SqlParameter("@mMoney",SqlDbType.Decimal),
                 new SqlParameter("@cMemo",SqlDbType.VarChar)
            };

            parms[0].Value = cGuide_bc;
            parms[1].Value = cCarNo;
            parms[2].Value = cSpot;
            parms[3].Value = tDate;
            // Empty igKey, ia and sk are sent as 0. Other text must parse as int or decimal under
            // the current culture. Non-numeric or out-of-range text throws before the procedure
            // runs and is reported as retcode "0".
            parms[4].Value = string.IsNullOrEmpty(igKey) ? 0 : int.Parse(igKey);
            parms[5].Value = string.IsNullOrEmpty(ia) ? 0 : decimal.Parse(ia);
            parms[6].Value = string.IsNullOrEmpty(sk) ? 0 : decimal.Parse(sk);
            parms[7].Value = bz;
            SQLHelper.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///获取班次批次
    /// </summary>
    public BcdypcResponseInfo Bcdypc(BcdypcRequestInfo request)
    {
        BcdypcResponseInfo responseInfo = new BcdypcResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";
        responseInfo.pcs = "";

        if (request == null)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "请求参数为空";
            return responseInfo;
        }
        if (string.IsNullOrEmpty(request.rq))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "日期不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "cSP_App_cx_bcigKey";
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@cGuide",SqlDbType.VarChar),
                new SqlParameter("@cCarNo",SqlDbType.VarChar),
                new SqlParameter("@cDriver",SqlDbType.VarChar),
                new SqlParameter("@tDate",SqlDbType.VarChar)
            };
            // guide fills @cGuide here, not @cGuide_bc as in the other queries. driver is passed
            // unchecked.
            parms[0].Value = request.guide;
            parms[1].Value = request.carno;
            parms[2].Value = request.driver;
            parms[3].Value = DateTime.Parse(request.rq).ToString("yyyy-MM-dd");
            DataTable dt = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, spName, parms).Tables[0];
            string jsondatas = "";
            foreach (DataRow dr in dt.Rows)
            {
                // Joins the gs_cName values with commas into pcs. The names are neither escaped
                // nor wrapped as JSON, and no rows leave pcs as "".
                jsondatas += dr["gs_cName"].ToString() + ",";
            }
            if (jsondatas != "")
            {
                jsondatas = jsondatas.Substring(0, jsondatas.Length - 1);
            }
            responseInfo.pcs = jsondatas;
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///获取散客(点名)
    /// </summary>
    public BcdydmpersonResponseInfo Bcdydmperson(BcdydmpersonRequestInfo request)
    {
        BcdydmpersonResponseInfo responseInfo = new BcdydmpersonResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";
        responseInfo.persons = "";

        // Unlike the other query methods there is no rq check. The request's key is the only input
        // used.
        if (request == null)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "请求参数为空";
            return responseInfo;
        }

        try
        {
            string spName = "cSP_App_cx_bcGuestName";
            SqlParameter[] parms = new SqlParameter[]
            {
                 new SqlParameter("@igKey",SqlDbType.Int)
            };
            // An empty key is sent as 0. Non-numeric text makes int.Parse throw, which is reported
            // as retcode "0".
            parms[0].Value = string.IsNullOrEmpty(request.key) ? 0 : int.Parse(request.key);
            DataTable dt = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, spName, parms).Tables[0];
            string jsondatas = "";
            // i counts rows from 1 and becomes the id field. Ids therefore follow the row order
            // the procedure returns, not any database key.
            int i = 0;
            foreach (DataRow dr in dt.Rows)
            {
                i++;
                string checkflag = "false";
                // check is written as a bare JSON true/false, unlike every other field here, which
                // is quoted. A bool cell qualifies because its ToString is "True", which
                // FormatBoolean accepts in any casing.
                if (FormatBoolean(dr["bcwjd_bJD"]))
                {
                    checkflag = "true";
                }
                jsondatas += "{\"id\":\"" + i.ToString() + "\",\"no\":\"" + FormatStr(dr["jsap_cticketNo"]) + "\",\"name\":\"" + FormatStr(dr["gs_cName"]) + "\",\"tel\":\"" +
                    FormatStr(dr["gs_cTel"]) + "\",\"time\":\"" + FormatStr(dr["bcwjd_cTime"]) + "\",\"bz\":\"" + FormatStr(dr["bcwjd_cMemo"]) + "\",\"check\":" + checkflag + "},";
            }
            if (jsondatas != "")
            {
                jsondatas = "[" + jsondatas.Substring(0, jsondatas.Length - 1) + "]";
            }
            else
            {
                jsondatas = "[]";
            }
            responseInfo.persons = jsondatas;
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///确认点名
    /// </summary>
    /// <param name="cGuide_bc">导游编号</param>
    /// <param name="cCarNo">班次车号</param>
    /// <param name="cDriver">司机</param>
    /// <param name="tDate">班次日期</param>
    /// <param name="igKey">旅行社订单号Key</param>
    /// <param name="flag">接机标志</param>
    /// <param name="cMemo">备注</param>
    /// <param name="mx">客人明细</param>
    public BcdyResponseInfo SaveBcdydm(string cGuide_bc, string cCarNo, string cDriver, string tDate,
        string igKey, string flag, string cMemo, string mx)
    {
        BcdyResponseInfo responseInfo = new BcdyResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";

        if (string.IsNullOrEmpty(cCarNo))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "车号不能为空";
            return responseInfo;
        }

        try
        {
            // mx must not be null, or Split throws into the catch. Each comma-separated item
            // describes one guest as four @-separated fields: per-guest flag, guest, tel and time.
            // For example, "1@A@100@0830,0@B@200@0900" produces two procedure calls.
            string[] arr = mx.Split(',');
            foreach (string val in arr)
            {
                // Empty items, such as the one after a trailing comma, are skipped. Items with
                // fewer than four fields are also skipped without any error, and fields beyond the
                // fourth are ignored.
                if (val == "")
                {
                    continue;
                }
                string[] vals = val.Split('@');
                if (vals.Length < 4)
                {
                    continue;
                }
                // Each guest gets its own procedure call with a fresh parameter array. This method
                // opens no transaction, and the loop stops at the first exception, so items after
                // a failing one are never sent.
                string spName = "csp_APP_Insert_bcdywj";
                SqlParameter[] parms = new SqlParameter[]
                {
                 new SqlParameter("@cGuide_bc",SqlDbType.VarChar),              
                 new SqlParameter("@cCarNo",SqlDbType.VarChar),
                 new SqlParameter("@cDriver",SqlDbType.VarChar),
                 new SqlParameter("@tDate",SqlDbType.VarChar),
                 new SqlParameter("@igKey",SqlDbType.Int),
                 new SqlParameter("@bJD",SqlDbType.Int),
                 new SqlParameter("@bJD_p",SqlDbType.Int),
                 new SqlParameter("@cGuest",SqlDbType.VarChar),
                 new SqlParameter("@cTel",SqlDbType.VarChar),
                 new SqlParameter("@cTime",SqlDbType.VarChar),
                 new SqlParameter("@cMemo",SqlDbType.VarChar)
                };

                parms[0].Value = cGuide_bc;
                parms[1].Value = cCarNo;
                parms[2].Value = cDriver;
                parms[3].Value = tDate;
                parms[4].Value = string.IsNullOrEmpty(igKey) ? 0 : int.Parse(igKey);
                // The per-guest flag from vals[0] goes to @bJD, while the method-wide flag goes to
                // @bJD_p. Each is sent as 0 when empty and must parse as int otherwise.
                parms[5].Value = string.IsNullOrEmpty(vals[0]) ? 0 : int.Parse(vals[0]);
                parms[6].Value = string.IsNullOrEmpty(flag) ? 0 : int.Parse(flag);
                parms[7].Value = vals[1];
                parms[8].Value = vals[2];
                parms[9].Value = vals[3];
                parms[10].Value = cMemo;
                SQLHelper.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
            }
            // Returns retcode "1" even when every item was skipped, for example when mx is empty,
            // so success does not mean anything was saved.
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///获取散客(查询名单)
    /// </summary>
    public BcdydmpersoncxResponseInfo Bcdydmpersoncx(BcdydmpersoncxRequestInfo request)
    {
        BcdydmpersoncxResponseInfo responseInfo = new BcdydmpersoncxResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";
        responseInfo.persons = "";

        if (request == null)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "请求参数为空";
            return responseInfo;
        }
        if (string.IsNullOrEmpty(request.rq))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "日期不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "csp_app_cx_bcdm_mx";
            SqlParameter[] parms = new SqlParameter[]
            {
                 new SqlParameter("@cGuide_bc",SqlDbType.VarChar),              
                 new SqlParameter("@cCarNo",SqlDbType.VarChar),
                 new SqlParameter("@tDate",SqlDbType.VarChar)
            };
            parms[0].Value = request.guide;
            parms[1].Value = request.carno;
            // Same date normalization as the other queries. guide and carno are passed without
            // checks.
            parms[2].Value = DateTime.Parse(request.rq).ToString("yyyy-MM-dd");
            DataTable dt = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, spName, parms).Tables[0];
            // Collects the distinct bcwjd_igKey texts in the order they first appear. The groups
            // built below therefore keep the procedure's row order.
            IList<string> keys = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                if (!keys.Contains(dr["bcwjd_igKey"].ToString()))
                {
                    keys.Add(dr["bcwjd_igKey"].ToString());
                }
            }
            string jsondatas = "";
            foreach (string key in keys)
            {
                string memo = "";
                string no = "";
                StringBuilder mx = new StringBuilder();
                // The filter expression is built from the key's text; key 42 gives
                // "bcwjd_igKey=42". It returns that group's rows from the already loaded table
                // without another database call.
                foreach (DataRow dr in dt.Select("bcwjd_igKey=" + key))
                {
                    // memo and no are reassigned on every row of the group, so the group title
                    // shows the values from its last row.
                    memo = FormatStr(dr["bcwjd_cMemo"]);
                    no = FormatStr(dr["jsap_cticketNo"]);
                    string checkflag = "false";
                    if (FormatBoolean(dr["bcwjd_bJD"]))
                    {
                        checkflag = "true";
                    }
                    mx.Append("{\"name\":\"" + FormatStr(dr["bcwjd_cGuest"]) + "\",\"tel\":\"" + FormatStr(dr["bcwjd_cTel"])
                        + "\",\"time\":\"" + FormatStr(dr["bcwjd_cTime"]) + "\",\"check\":" + checkflag + "},");
                }
                // Trims the trailing comma from the guest objects before they are wrapped in the
                // mx array.
                if (mx.Length > 0)
                    mx = mx.Remove(mx.Length - 1, 1);
                // Each group becomes one object. Its title joins the key, the ticket number and
                // the memo behind fixed labels, and its mx array holds the group's guests, each
                // with name, tel, time and an unquoted check.
                jsondatas += "{\"title\":\"批次号:" + key + " 航班号:" + no + " 备注:" + memo + "\",\"mx\":[" + mx.ToString() + "]},";
            }
            if (jsondatas != "")
            {
                jsondatas = "[" + jsondatas.Substring(0, jsondatas.Length - 1) + "]";
            }
            else
            {
                jsondatas = "[]";
            }
            responseInfo.persons = jsondatas;
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    /// <summary>
    ///保存<班次>费用
    /// </summary>
    /// <param name="cGuide_bc">导游编号</param>
    /// <param name="cCarNo">班次车号</param>
    /// <param name="tDate">班次日期</param>
    /// <param name="dfmoney">导费</param>
    /// <param name="tcmoney">停车费</param>
    /// <param name="cMemo">备注</param>
    public BcdyResponseInfo SaveBcdybz(string cGuide_bc, string cCarNo, string bc, string cDriver, string tDate,
        string dfmoney, string tcmoney, string cMemo)
    {
        BcdyResponseInfo responseInfo = new BcdyResponseInfo();
        responseInfo.retcode = "1";
        responseInfo.retmsg = "";

        // Only the car number is checked. bc, cDriver and tDate are passed through as given.
        if (string.IsNullOrEmpty(cCarNo))
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = "车号不能为空";
            return responseInfo;
        }

        try
        {
            string spName = "csp_APP_Insert_bcdytc";
            SqlParameter[] parms = new SqlParameter[]
            {
                 new SqlParameter("@cGuide_bc",SqlDbType.VarChar),              
                 new SqlParameter("@cCarNo",SqlDbType.VarChar),
                 new SqlParameter("@bc",SqlDbType.VarChar),
                 new SqlParameter("@cDriver",SqlDbType.VarChar),
                 new SqlParameter("@tDate",SqlDbType.VarChar),
                 new SqlParameter("@dfmoney",SqlDbType.Decimal),
                 new SqlParameter("@tcmoney",SqlDbType.Decimal),
                 new SqlParameter("@cMemo",SqlDbType.VarChar)
            };

            parms[0].Value = cGuide_bc;
            parms[1].Value = cCarNo;
            parms[2].Value = bc;
            parms[3].Value = cDriver;
            parms[4].Value = tDate;
            // Empty amounts are sent as 0. Other text must parse as decimal under the current
            // culture, or the exception is reported as retcode "0".
            parms[5].Value = string.IsNullOrEmpty(dfmoney) ? 0 : decimal.Parse(dfmoney);
            parms[6].Value = string.IsNullOrEmpty(tcmoney) ? 0 : decimal.Parse(tcmoney);
            parms[7].Value = cMemo;
            SQLHelper.ExecuteNonQuery(CommandType.StoredProcedure, spName, parms);
            return responseInfo;
        }
        catch (Exception ex)
        {
            responseInfo.retcode = "0";
            responseInfo.retmsg = ex.Message;
            return responseInfo;
        }
    }

    #region Json序列化

    /// <summary>
    /// 序列化操作:
    /// </summary>
    /// <param name="o">需要序列化的对象</param>
    public string Serialize<T>(T o)
    {
        // DataContractJsonSerializer writes the DataMember properties of the DataContract classes
        // below. The JSON text built into nos, jds and persons is a string property, so in the
        // output it appears as an escaped string inside the outer object, not as a nested array.
        // The stream bytes are decoded as UTF-8.
        var js = new DataContractJsonSerializer(typeof(T));

        using (var ms = new MemoryStream())
        {
            js.WriteObject(ms, o);
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    /// <summary>
    /// 反序列化操作
    /// </summary>
    public T DeSerialize<T>(string json)
    {
        // Reverses Serialize by reading the UTF-8 bytes of json. Members absent from the JSON keep
        // their default value, null for these string properties. Malformed JSON throws to the
        // caller, because nothing here catches it.
        var js = new DataContractJsonSerializer(typeof(T));

        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
        {
            return (T)js.ReadObject(ms);
        }
    }
    #endregion

    /// <summary>
    /// Formats a numeric cell with up to eight decimals and no trailing zeros, so 12.50 gives
    /// "12.5" and 3.00 gives "3". DBNull and null give "". The value goes through ToString and
    /// decimal.Parse under the current culture, so a non-numeric cell throws, and the calling
    /// method reports it as retcode "0".
    /// </summary>
    public string FormatNormal(object value)
    {
        if (value == DBNull.Value)
        {
            return "";
        }
        if (value == null)
        {
            return "";
        }
        return string.Format("{0:0.########}", decimal.Parse(value.ToString()));
    }

    /// <summary>
    /// Escapes the cell text for use inside a double-quoted JSON string but adds no surrounding
    /// quotes; callers write those themselves. DBNull and null give "".
    /// </summary>
    public string FormatStr(object value)
    {
        if (value == DBNull.Value)
        {
            return "";
        }
        if (value == null)
        {
            return "";
        }
        return HttpUtility.JavaScriptStringEncode(value.ToString());
    }

    /// <summary>
    /// Returns true only when the cell's text equals "true" ignoring case. DBNull, null, empty
    /// text, "1" and every other value give false.
    /// </summary>
    public bool FormatBoolean(object value)
    {
        if (value == DBNull.Value)
        {
            return false;
        }
        if (value == null)
        {
            return false;
        }
        if (value.ToString() == "")
        {
            return false;
        }
        if (value.ToString().ToLower() == "true")
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Status-only reply of the update and save methods: retcode "1" on success, or "0" with the reason
/// in retmsg. SaveBcdyjd puts the igKey it received in retmsg on success.
/// </summary>
[DataContract]
public class BcdyResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
}

[DataContract]
public class BcdyinfoRequestInfo
{
    [DataMember]
    public string person { get; set; }
    [DataMember]
    public string rq { get; set; }
}

/// <summary>
/// On success nos holds JSON array text of carno/driver/tel objects. After a failed check it is "".
/// </summary>
[DataContract]
public class BcdyinfoResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string nos { get; set; }
}

[DataContract]
public class BcdyspotRequestInfo
{
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string carno { get; set; }
    [DataMember]
    public string bc { get; set; }
    [DataMember]
    public string rq { get; set; }
}

/// <summary>
/// jds is a comma-joined list of gst_cspot values, not JSON. It is "" when there are no rows or a
/// check fails.
/// </summary>
[DataContract]
public class BcdyspotResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string jds { get; set; }
}

[DataContract]
public class BcdyjdpersonRequestInfo
{
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string carno { get; set; }
    [DataMember]
    public string rq { get; set; }
    [DataMember]
    public string jd { get; set; }
}

/// <summary>
/// persons holds JSON array text of key, name, yhfs, xsfs, sk and bz objects, all quoted strings.
/// </summary>
[DataContract]
public class BcdyjdpersonResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string persons { get; set; }
}

[DataContract]
public class BcdypcRequestInfo
{
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string carno { get; set; }
    [DataMember]
    public string driver { get; set; }
    [DataMember]
    public string rq { get; set; }
}

/// <summary>
/// pcs is a comma-joined list of gs_cName values, not JSON.
/// </summary>
[DataContract]
public class BcdypcResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string pcs { get; set; }
}

/// <summary>
/// Input of Bcdydmperson. key must be empty, which is sent as 0, or text int.Parse accepts.
/// </summary>
[DataContract]
public class BcdydmpersonRequestInfo
{
    [DataMember]
    public string key { get; set; }
}

/// <summary>
/// persons holds JSON array text with id, no, name, tel, time, bz and an unquoted boolean check.
/// </summary>
[DataContract]
public class BcdydmpersonResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string persons { get; set; }
}
