/*
 * Serves a guide-facing app by running SQL Server stored procedures through SQLHelper. The lookup
 * methods each take a request object, run one procedure and return either one column joined with
 * commas or fields read from the first row, all as strings. The SaveGuideJS_* methods take every
 * field of a settlement-sheet line as a string, convert the numeric ones, call a save procedure
 * and read its verdict back from the @cResult output parameter. Every public call reports its
 * outcome in retcode ("1" for success, "0" for failure) with the reason in retmsg; exceptions are
 * caught and turned into that same form instead of propagating. The Format* helpers turn database
 * cells, including DBNull, into the string shapes the responses carry, and the class keeps no
 * fields, so methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;

/// <summary>
/// GuideJSHelper 的摘要说明
/// </summary>
public class GuideJSHelper
{
    #region 导游基础接口

    #region 获取该导游的所有团号
    /// <summary>
    /// 获取该导游的所有团号
    /// </summary>
    /// <param name="request">获取该导游的所有团号传入信息</param>
    /// <returns></returns>
    public GetGroupNoResponseInfo GetGroupNo(GetGroupNoRequestInfo request)
    {
        // Sets the response to success defaults before any check, so every early return already
        // carries retcode, retmsg and nos. A later failure overwrites only retcode and retmsg, and
        // nos then stays at its empty default because it is assigned only after the loop finishes.
        GetGroupNoResponseInfo response = new GetGroupNoResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.nos = "";
        // A null request is rejected before any database work, with retcode "0" and a fixed
        // message saying the request parameters are empty. The same guard, with the same message,
        // opens every lookup method in this class.
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return  response;
        }

        // Anything that throws inside this block, such as a missing gp_cNo column, a result with
        // no tables at Tables[0], or an error raised by the database, is caught below. It is
        // returned as retcode "0" with the exception text in retmsg, so callers get a response
        // object instead of an exception.
        try
        {
            // The procedure name is passed as text together with CommandType.StoredProcedure, so
            // it must match the database object exactly. The parameter names built below must also
            // match the procedure's declared parameters.
            string cmd = "cSP_App_GuideJS_getGroupNo";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@p_cID",System.Data.SqlDbType.VarChar)
                                };

            // personid goes into @p_cID unchanged. Nothing here trims or validates it, so whatever
            // the caller sent is what the procedure filters on.
            parms[0].Value = request.personid;

            // Only the first table of the returned set is read. Any further result sets the
            // procedure returns are ignored.
            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            // Appends each row's gp_cNo followed by a comma, keeping the row order the procedure
            // returned. Rows "A" and "B" build "A,B,", which the trim below turns into "A,B". A
            // DBNull cell converts to an empty string, so it adds an empty entry, as in "A,,B".
            string nos = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                nos += item["gp_cNo"].ToString()+",";
            }

            // Removes the trailing comma only when at least one row was seen. With zero rows nos
            // stays "", so Substring is never called with a length of -1.
            if (nos != "")
            {
                nos = nos.Substring(0,nos.Length-1);
            }

            // Assigned only once the whole loop has finished, so a failure partway through leaves
            // nos at "" rather than holding a partial list.
            response.nos = nos;

        }
        catch (Exception ex)
        {
            // The catch builds its own failure response, keeping whatever fields were already set
            // and replacing only the code and message with the exception text.
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }

    #endregion

    #region 获取该团的包房单列表
    /// <summary>
    /// 获取该团的包房单列表
    /// </summary>
    /// <param name="request">获取该团的包房单列表传入信息</param>
    /// <returns></returns>
    public GetBzNoResponseInfo GetBzNo(GetBzNoRequestInfo request)
    {
        // Works like GetGroupNo: success defaults, a null guard, one procedure call, then one
        // column joined with commas. Here the list comes from bz_iNo and is filtered by both group
        // and person.
        GetBzNoResponseInfo response = new GetBzNoResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.bznos = "";
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_getBzNo";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@groupno",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar)
                                };

            // The indexes follow the order of the array built just above: 0 is @groupno and 1 is
            // @personid. Reordering the array without updating these assignments would put each
            // value into the wrong parameter.
            parms[0].Value = request.groupno;
            parms[1].Value = request.personid;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            string nos = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // bz_iNo is read through ToString, so a numeric key comes back in its default text
                // form. Rows holding 7 and 12 give "7,12" after the trim.
                nos += item["bz_iNo"].ToString() + ",";
            }

            if (nos != "")
            {
                nos = nos.Substring(0, nos.Length - 1);
            }

            // Like the other list methods, bznos is set only after the loop completes, so an error
            // partway through the rows leaves it at "".
            response.bznos = nos;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团该导游在线填写可用的景点列表
    /// <summary>
    /// 获取该团该导游在线填写可用的景点列表
    /// </summary>
    /// <param name="request">获取该团该导游在线填写可用的景点列表传入信息</param>
    /// <returns></returns>
    public GetSpotResponseInfo GetSpot(GetSpotRequestInfo request)
    {
        // Returns the gst_cSpot values for one group and guide, joined with commas. A numeric self
        // flag is passed to the procedure as a third filter.
        GetSpotResponseInfo response = new GetSpotResponseInfo();

        response.retcode = "1";
        response.retmsg = "";
        response.spots = "";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_getSpot";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@groupno",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@iSelf",System.Data.SqlDbType.Int)
                                };

            parms[0].Value = request.groupno;
            parms[1].Value = request.guide;
            // A self value of exactly "0" maps straight to 0, and anything else goes through
            // int.Parse, so "1" becomes 1. A null, empty or non-numeric self makes int.Parse
            // throw. The catch then returns retcode "0" with the parse error text, and the
            // procedure is never called.
            parms[2].Value = request.self == "0"?0:int.Parse(request.self);

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            string spots = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // Uses the same join-and-trim as the other list methods. When no spot row comes
                // back, spots stays "".
                spots += item["gst_cSpot"].ToString() + ",";
            }

            if (spots != "")
            {
                spots = spots.Substring(0, spots.Length - 1);
            }

            // The joined names are stored only on success. A caller that splits this string on
            // commas gets an array holding one empty entry when the result is "".
            response.spots = spots;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }

    #endregion

    #region 获取该团该景点的标准价格
    /// <summary>
    /// 获取该团该景点的标准价格
    /// </summary>
    /// <param name="request">获取该团该景点的标准价格传入信息</param>
    /// <returns></returns>
    public GetSpotPriceResponseInfo GetSpotPrice(GetSpotPriceRequestInfo request)
    {
        // Reads the first row of csp_app_bz_spot_price into three person counts and a price. All
        // four start at "0", so a call that finds no row still returns number-like strings instead
        // of blanks.
        GetSpotPriceResponseInfo response = new GetSpotPriceResponseInfo();

        response.retcode = "1";
        response.retmsg = "";
        response.person_l = "0";
        response.person_d = "0";
        response.person_x = "0";
        response.price = "0";
        
        

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            // The procedure name here is lowercase, unlike the cSP_App_* names elsewhere. Whether
            // the lookup is case-sensitive depends on the database collation, so the name should
            // be kept exactly as it is.
            string cmd = "csp_app_bz_spot_price";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cspot",System.Data.SqlDbType.VarChar)
                                };

            // This procedure takes guide, then group, then spot, while GetSpotZB sends group
            // first. The indexes must follow the array declared just above, not the order used by
            // other methods.
            parms[0].Value = request.guide;
            parms[1].Value = request.groupno;
            parms[2].Value = request.spot;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            
            // The loop runs at most once, because of the break. Extra rows are ignored, and zero
            // rows leave the "0" defaults. FormatDecimal turns a DBNull cell into "", so a row
            // whose price is null replaces the "0" default with an empty string. GetZBData instead
            // checks each cell for DBNull before assigning it.
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // FormatDecimal drops trailing zeros, so a stored count of 30.00 comes back as
                // "30" and a price of 85.50 as "85.5". A cell whose text can't be parsed as a
                // decimal throws, and the catch reports the whole call as failed.
                response.person_l = FormatDecimal(item["gs_iPersons_L"]);
                response.person_d = FormatDecimal(item["gs_iPersons_D"]);
                response.person_x = FormatDecimal(item["gs_iPersons_X"]);
                response.price = FormatDecimal(item["gst_mPrice"]);
                break;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团该景点的标准讲解情况
    /// <summary>
    /// 获取该团该景点的标准讲解情况
    /// </summary>
    /// <param name="request">获取该团该景点的标准讲解情况传入信息</param>
    /// <returns></returns>
    public GetSpotZBResponseInfo GetSpotZB(GetSpotZBRequestInfo request)
    {
        // Lists the gpzbs_cspot values for one group and guide in spots. Empty results and
        // failures are handled the same way as in GetGroupNo.
        GetSpotZBResponseInfo response = new GetSpotZBResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.spots = "";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "csp_app_bz_spot_zbdj";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar)
                                };

            // Group goes first and guide second, matching the array above. The same two values
            // appear in the opposite order in GetZBData and GetHotelPrice, so they can't be copied
            // between methods unchanged.
            parms[0].Value = request.groupno;
            parms[1].Value = request.guide;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            // Joins the values in the order the procedure returns them. Unlike GetCar, duplicate
            // values are not removed here.
            string spots = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                spots += item["gpzbs_cspot"].ToString() + ",";
            }

            if (spots != "")
            {
                spots = spots.Substring(0, spots.Length - 1);
            }

            response.spots = spots;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团该导游的导游项目在线填写可用的讲解点
    /// <summary>
    /// 获取该团该导游的导游项目在线填写可用的讲解点
    /// </summary>
    /// <param name="request">获取该团该导游的导游项目在线填写可用的讲解点传入信息</param>
    /// <returns></returns>
    public GetZBDJResponseInfo GetZBDJ(GetZBDJRequestInfo request)
    {
        // Returns the gpzb_center values for one group and guide, joined with commas. The loop
        // reuses the local name spots, but the result is written to the djs field.
        GetZBDJResponseInfo response = new GetZBDJResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.djs = "";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            // Like the other list lookups, only the procedure name, the column read and the target
            // field differ from GetSpotZB. The null guard and error handling are the same.
            string cmd = "csp_app_bz_enter_zbdj";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Value = request.groupno;
            parms[1].Value = request.guide;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            string spots = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // Each row contributes its gpzb_center text. Values are not sorted or
                // de-duplicated here, so the order and any repeats come straight from the
                // procedure.
                spots += item["gpzb_center"].ToString() + ",";
            }

            if (spots != "")
            {
                spots = spots.Substring(0, spots.Length - 1);
            }

            // djs is set only after the loop, so an exception while reading rows leaves it at ""
            // along with retcode "0".
            response.djs = spots;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团该导游的导游项目在线填写可用的讲解情况
    /// <summary>
    /// 获取该团该导游的导游项目在线填写可用的讲解情况
    /// </summary>
    /// <param name="request">获取该团该导游的导游项目在线填写可用的讲解情况传入信息</param>
    /// <returns></returns>
    public GetZBDataResponseInfo GetZBData(GetZBDataRequestInfo request)
    {
        // Reads six money and person figures for one guide, group and point from the first row
        // returned. Each figure starts at "0".
        GetZBDataResponseInfo response = new GetZBDataResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.gpzb_mMoney_f = "0";
        response.gpzb_mMoney_c = "0";
        response.gpzb_mCar = "0";
        // These defaults are what a caller sees for any column that is DBNull or for an empty
        // result, because the loop below keeps a default whenever a cell is null.
        response.gpzb_mPrice_svr = "0"; 
        response.gpzb_mPerson = "0";
        response.gpzb_mMoney = "0";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "csp_app_bz_data_zbdj";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cEnter",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Value = request.guide;
            parms[1].Value = request.groupno;
            // request.enter chooses the single point whose figures are wanted and is sent as
            // @cEnter. It is passed through without any check.
            parms[2].Value = request.enter;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];

            // Only the first row counts, as the break at the end of the loop shows. Each cell is
            // checked against DBNull before formatting, so a null cell keeps its "0" default
            // instead of becoming "". For example, a row with gpzb_mCar null and gpzb_mMoney
            // 200.00 returns gpzb_mCar "0" and gpzb_mMoney "200".
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // A cell that isn't DBNull but whose text isn't a decimal makes FormatDecimal
                // throw. The catch then marks the call as failed, but the fields already filled
                // from earlier columns stay set in the returned response.
                if (item["gpzb_mMoney_f"]!=System.DBNull.Value)
                {
                    response.gpzb_mMoney_f = FormatDecimal(item["gpzb_mMoney_f"]);
                }
                if (item["gpzb_mMoney_c"] != System.DBNull.Value)
                {
                    response.gpzb_mMoney_c = FormatDecimal(item["gpzb_mMoney_c"]);
                }
                if (item["gpzb_mCar"] != System.DBNull.Value)
                {
                    response.gpzb_mCar = FormatDecimal(item["gpzb_mCar"]);
                }
                if (item["gpzb_mPrice_svr"] != System.DBNull.Value)
                {
                    response.gpzb_mPrice_svr = FormatDecimal(item["gpzb_mPrice_svr"]);
                }
                if (item["gpzb_mPerson"] != System.DBNull.Value)
                {
                    response.gpzb_mPerson = FormatDecimal(item["gpzb_mPerson"]);
                }
                if (item["gpzb_mMoney"] != System.DBNull.Value)
                {
                    response.gpzb_mMoney = FormatDecimal(item["gpzb_mMoney"]);
                }
                // The break runs after all six columns have been handled, so the first row alone
                // decides every field.
                break;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团包含的酒店列表
    /// <summary>
    /// 获取该团包含的酒店列表
    /// </summary>
    /// <param name="request">获取该团包含的酒店列表传入信息</param>
    /// <returns></returns>
    public GetHotelResponseInfo GetHotel(GetHotelRequestInfo request)
    {
        // Lists the gprp_chotel names for one group and guide in hotels. Empty results and
        // failures follow the same rules as the other list methods.
        GetHotelResponseInfo response = new GetHotelResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.hotels = "";
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "cSP_APP_BZ_hotel";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar)
                                };

            // Group goes first and guide second here, the reverse of GetHotelPrice, which sends
            // guide first. Each method's indexes follow its own array.
            parms[0].Value = request.groupno;
            parms[1].Value = request.guide;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            string hotels = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // Appends each hotel name with a trailing comma. A DBNull name becomes an empty
                // entry, and the final comma is removed below only when at least one row was read.
                hotels += item["gprp_chotel"].ToString() + ",";
            }

            if (hotels != "")
            {
                hotels = hotels.Substring(0, hotels.Length - 1);
            }

            response.hotels = hotels;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团该酒店的标准档位和价格
    /// <summary>
    /// 获取该团该酒店的标准档位和价格
    /// </summary>
    /// <param name="request">获取该团该酒店的标准档位和价格传入信息</param>
    /// <returns></returns>
    public GetHotelPriceResponseInfo GetHotelPrice(GetHotelPriceRequestInfo request)
    {
        // Fills a shared-room flag and four quantity/price pairs from the first row of
        // cSP_Cx_BZ_hotel. Every field starts at "0", so a call that finds no row reports the flag
        // as "0" and every count and price as "0".
        GetHotelPriceResponseInfo response = new GetHotelPriceResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.hz = "0";
        response.bzsl = "0";
        response.bzjg = "0";
        response.srsl = "0";
        response.srjg = "0";
        response.djsl = "0";
        response.djjg = "0";
        response.qpsl = "0";
        response.qpjg = "0"; 
        

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "cSP_Cx_BZ_hotel";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cHotel",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Value = request.guide;
            parms[1].Value = request.groupno;
            // request.hotel picks one hotel for this group and guide and is sent as @cHotel.
            // Nothing here checks it against the list GetHotel returns.
            parms[2].Value = request.hotel;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];

            foreach (System.Data.DataRow item in dt.Rows)
            {
                // hz becomes "1" only when FormatBoolean returns true. That happens only for a
                // value whose text is "true" in any case, so a bit column, which SqlClient reads
                // as a bool, gives "1" when set. A string "1", an empty cell or DBNull all give
                // "0".
                if (FormatBoolean(item["gprp_bZC"]))
                {
                    response.hz = "1";
                }
                else
                {
                    response.hz = "0";
                }
                // Each pair is a quantity from an _ir column followed by a price from an _mPrice
                // column, for the bz, sr, dj and qp groups. A DBNull in any of them comes back as
                // "" through FormatDecimal, replacing that field's "0" default.
                response.bzsl = FormatDecimal(item["bz_ir"]);
                response.bzjg = FormatDecimal(item["bz_mPrice"]);
                response.srsl = FormatDecimal(item["sr_ir"]);
                response.srjg = FormatDecimal(item["sr_mPrice"]);
                response.djsl = FormatDecimal(item["dj_ir"]);
                response.djjg = FormatDecimal(item["dj_mPrice"]);
                response.qpsl = FormatDecimal(item["qp_ir"]);
                response.qpjg = FormatDecimal(item["qp_mPrice"]);
                // The break stops after the first row, so when the procedure returns several rows
                // only the first one is used.
                break;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团陪同姓名
    /// <summary>
    /// 获取该团陪同姓名
    /// </summary>
    /// <param name="request">获取该团陪同姓名传入信息</param>
    /// <returns></returns>
    public GetGuestResponseInfo GetGuest(GetGuestRequestInfo request)
    {
        // Lists the gs_cName values for one group and guide in guests, joined with commas. The
        // null guard and error handling are the same as in the other list lookups.
        GetGuestResponseInfo response = new GetGuestResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.guests = "";
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "cSp_cx_bz_jd_guest";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar)
                                };

            // Group goes to @cgpNo and guide to @cGuide. The procedure receives both as VarChar
            // without any trimming here.
            parms[0].Value = request.groupno;
            parms[1].Value = request.guide;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            string guests = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // Appends each name with a trailing comma. A name that itself contains a comma
                // will split into separate entries when the caller splits this string.
                guests += item["gs_cName"].ToString() + ",";
            }

            if (guests != "")
            {
                guests = guests.Substring(0, guests.Length - 1);
            }

            response.guests = guests;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取物联网统计种类列表
    /// <summary>
    /// 获取车辆的统计项目列表
    /// </summary>
    /// <param name="request">获取车辆的统计项目列表传入信息</param>
    /// <returns></returns>
    public GetObjTypeResponseInfo GetObjType(GetObjTypeRequestInfo request)
    {
        // Returns every dic_cName row from cSp_App_objName, joined with commas. The result doesn't
        // depend on the request's contents, and only a null request is turned away.
        GetObjTypeResponseInfo response = new GetObjTypeResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.names = "";
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "cSp_App_objName";

            // null is passed in place of a parameter array, so the procedure is called without any
            // parameters.
            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, null).Tables[0];
            string names = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                names += item["dic_cName"].ToString() + ",";
            }

            if (names != "")
            {
                names = names.Substring(0, names.Length - 1);
            }

            // names ends up "" when the procedure returns no rows, and the response still reports
            // success.
            response.names = names;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取车辆的统计项目列表
    /// <summary>
    /// 获取车辆的统计项目列表
    /// </summary>
    /// <param name="request">获取车辆的统计项目列表传入信息</param>
    /// <returns></returns>
    public GetObjResponseInfo GetObj(GetObjRequestInfo request)
    {
        // Lists the lst_cName values for one type, group and guide. request.type is sent as @cKey,
        // so it selects which group of names comes back.
        GetObjResponseInfo response = new GetObjResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.names = "";
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "csp_app_bz_objName";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cKey",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar)
                                };

            // The type goes first, as @cKey, followed by group and guide, matching the array
            // above. A null or empty type is sent as is.
            parms[0].Value = request.type;
            parms[1].Value = request.groupno;
            parms[2].Value = request.guide;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            string names = "";
            foreach (System.Data.DataRow item in dt.Rows)
            {
                // Appends each name with a trailing comma. Rows keep the procedure's order, and
                // the usual trim removes only the last comma.
                names += item["lst_cName"].ToString() + ",";
            }

            if (names != "")
            {
                names = names.Substring(0, names.Length - 1);
            }

            response.names = names;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 获取该团该导游的用车情况
    /// <summary>
    /// 获取该团该导游的用车情况
    /// </summary>
    /// <param name="request">获取该团该导游的用车情况传入信息</param>
    /// <returns></returns>
    public GetCarResponseInfo GetCar(GetCarRequestInfo request)
    {
        // Lists the distinct gpc_cEnter values for one guide and group. It uses the same procedure
        // as GetCarInfo, with the third parameter left blank.
        GetCarResponseInfo response = new GetCarResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.cars = "";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "csp_cx_bz_car";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@gpc_cEnter",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Value = request.guide;
            parms[1].Value = request.groupno;
            // An empty string is sent for @gpc_cEnter here, while GetCarInfo sends a specific
            // request.car value in the same slot. The procedure's handling of the empty value
            // decides which rows appear in this list.
            parms[2].Value = "";

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            // Removes duplicates while keeping first-seen order: rows "A", "B", "A" give the list
            // A, B and the result "A,B". Contains scans the list each time, so the work grows with
            // the square of the number of rows.
            List<string> cars = new List<string>();
            foreach (System.Data.DataRow item in dt.Rows)
            {
                if (!cars.Contains(item["gpc_cEnter"].ToString()))
                {
                    cars.Add(item["gpc_cEnter"].ToString());
                }
            }

            // Builds the result from the de-duplicated list instead of the raw rows. This is the
            // only list method that joins from a List<string> rather than appending straight from
            // the DataTable.
            string result = "";
            foreach (string item in cars)
            {
                result += item + ",";
            }

            // Trims the final comma only when the list was non-empty. With no rows, cars is
            // returned as "" and retcode stays "1".
            if (result != "")
            {
                result = result.Substring(0, result.Length - 1);
            }

            response.cars = result;

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }

    #endregion

    #region 获取该团该导游的某类型的用车情况
    /// <summary>
    /// 获取该团该导游的某类型的用车情况
    /// </summary>
    /// <param name="request">获取该团该导游的某类型的用车情况传入信息</param>
    /// <returns></returns>
    public GetCarInfoResponseInfo GetCarInfo(GetCarInfoRequestInfo request)
    {
        // Reads driver, phone, plate, car type, gpcr_ir, use type, price, begin and end dates, and
        // an extra amount for one car entry from the first row. Unlike the other single-row
        // readers, every field starts as "", not "0", so an empty result returns blanks.
        GetCarInfoResponseInfo response = new GetCarInfoResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.driver = "";
        response.tel = "";
        response.carno = "";
        response.cartype = "";
        response.ia = "";
        response.usetype = "";
        response.price = "";
        response.begin = "";
        response.end = "";
        response.xfmoney = "";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            string cmd = "csp_cx_bz_car";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cguide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@gpc_cEnter",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Value = request.guide;
            parms[1].Value = request.groupno;
            // request.car goes into @gpc_cEnter to narrow the procedure to one entry. A value that
            // matches no row leaves every field at its "" default, and the call still reports
            // success.
            parms[2].Value = request.car;

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(System.Data.CommandType.StoredProcedure,
                                        cmd, parms).Tables[0];
            // Uses the first row only. Text columns go through FormatStr (DBNull becomes ""),
            // numbers through FormatDecimal, and dates through FormatDate as yyyy-MM-dd. A date
            // whose text DateTime.Parse can't read throws, and the catch reports retcode "0" with
            // the fields filled before it still set.
            foreach (System.Data.DataRow item in dt.Rows)
            {
                response.driver = FormatStr(item["gpcr_cDriver"]);
                response.tel = FormatStr(item["gpcr_cTel"]);
                response.carno = FormatStr(item["gpcr_cCarNo"]);
                response.cartype = FormatStr(item["gpcr_cCarType"]);
                response.ia = FormatDecimal(item["gpcr_ir"]);
                response.usetype = FormatStr(item["gpc_cUseType"]);
                response.price = FormatDecimal(item["gpc_mPrice"]);
                response.begin = FormatDate(item["gp_dBegin"]);
                response.end = FormatDate(item["gp_dEnd"]);
                response.xfmoney = FormatDecimal(item["gpc_mPrice_xj"]);
                break;
            }
        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }

    #endregion

    #endregion

    #region 结算单接口

    #region 保存结算单景点
    /// <summary>
    /// 保存结算单景点
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="jd">景点</param>
    /// <param name="crsl">入场数量</param>
    /// <param name="crjg">入场价格</param>
    /// <param name="etsl">儿童数量</param>
    /// <param name="etjg">儿童价格</param>
    /// <param name="lrsl">老人数量</param>
    /// <param name="lrjg">老人价格</param>
    /// <param name="zjmoney">总计金额</param>
    /// <param name="xsmoney">现收金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_J(string iBz,
                                        string groupno,
                                        string jd,
                                        string crsl,
                                        string crjg,
                                        string etsl,
                                        string etjg,
                                        string lrsl,
                                        string lrjg,
                                        string zjmoney,
                                        string xsmoney,
                                        string qdmoney,
                                        string xfmoney,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves a spot line of a settlement sheet. It checks the two required fields, converts the
        // numeric strings to int or decimal, runs cSP_App_GuideJS_J, and reads the procedure's
        // verdict from @cResult.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        // Group number and spot are the only required inputs. A null or "" in either one returns
        // retcode "0" with a fixed message before any conversion is attempted. Every other field
        // may be empty.
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }
        if (string.IsNullOrEmpty(jd))
        {
            response.retcode = "0";
            response.retmsg = "景点不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_J";
            // @cResult is declared with size 500 because ADO.NET needs a size for a
            // variable-length output parameter. Any text longer than 500 characters that the
            // procedure writes is cut off.
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@jd",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@crsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@crjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@etsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@etjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@lrsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@lrjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@zjmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xsmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            // Marks @cResult as an output parameter, so its Value holds what the procedure wrote
            // once ExecuteNonQuery returns. All other parameters keep the default Input direction.
            parms[0].Direction = System.Data.ParameterDirection.Output;
            // A null or empty iBz becomes 0; otherwise int.Parse must succeed, so "12" gives 12.
            // "12.0" or "abc" throws FormatException, which the catch returns as retcode "0"
            // before the procedure runs.
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            // personid is sent to @personid, and the display name person is sent to @cGuide. So
            // @cGuide receives the operator's name text, not an id.
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = jd;
            // Every numeric field follows the same rule: null or "" becomes 0, and anything else
            // must parse as a decimal under the current culture, so "3" becomes 3 and "45.5"
            // becomes 45.5. The conditional expression has type decimal, so the 0 branch is also
            // boxed as a decimal.
            parms[6].Value = string.IsNullOrEmpty(crsl) ? 0 : decimal.Parse(crsl);
            parms[7].Value = string.IsNullOrEmpty(crjg) ? 0 : decimal.Parse(crjg);
            parms[8].Value = string.IsNullOrEmpty(etsl) ? 0 : decimal.Parse(etsl);
            parms[9].Value = string.IsNullOrEmpty(etjg) ? 0 : decimal.Parse(etjg);
            parms[10].Value = string.IsNullOrEmpty(lrsl) ? 0 : decimal.Parse(lrsl);
            parms[11].Value = string.IsNullOrEmpty(lrjg) ? 0 : decimal.Parse(lrjg);
            parms[12].Value = string.IsNullOrEmpty(zjmoney) ? 0 : decimal.Parse(zjmoney);
            parms[13].Value = string.IsNullOrEmpty(xsmoney) ? 0 : decimal.Parse(xsmoney);
            parms[14].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            parms[15].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            // qdh, filePath and guid are sent as the raw strings received, with no check that the
            // file exists or that guid is well formed.
            parms[16].Value = qdh;
            parms[17].Value = filePath;
            parms[18].Value = guid;
            // The procedure runs once, and the count ExecuteNonQuery returns is not looked at.
            // Success is decided only by the @cResult text read afterward.
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            // An empty @cResult means success. If the procedure leaves it NULL, Value is DBNull,
            // whose ToString is "", so that also counts as success. Any other text becomes retmsg
            // with retcode "0".
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单饭店
    /// <summary>
    /// 保存结算单饭店
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="hotel">酒店</param>
    /// <param name="bzsl">标准数量</param>
    /// <param name="bzjg">标准价格</param>
    /// <param name="srsl">山入数量</param>
    /// <param name="srjg">山入价格</param>
    /// <param name="djsl">单间数量</param>
    /// <param name="djjg">单间价格</param>
    /// <param name="qpsl">欠贫数量</param>
    /// <param name="qpjg">欠贫价格</param>
    /// <param name="jcsl">加床数量</param>
    /// <param name="jcjg">加床价格</param>
    /// <param name="mfsl">免费数量</param>
    /// <param name="mfjg">免费价格</param>
    /// <param name="hz">是否合住</param>
    /// <param name="zjmoney">总计金额</param>
    /// <param name="xsmoney">现收金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_F(string iBz,
                                        string groupno,
                                        string hotel,
                                        string bzsl,
                                        string bzjg,
                                        string srsl,
                                        string srjg,
                                        string djsl,
                                        string djjg,
                                        string qpsl,
                                        string qpjg,

                                        string jcsl,
                                        string jcjg,
                                        string mfsl,
                                        string mfjg,
                                        string hz,
                                        string zjmoney,
                                        string xsmoney,
                                        string qdmoney,
                                        string xfmoney,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves a hotel line in the same way as SaveGuideJS_J. The hotel is required, and the line
        // adds extra-bed (jc), free (mf) and shared-room (hz) fields to the four quantity/price
        // pairs GetHotelPrice returns.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }
        if (string.IsNullOrEmpty(hotel))
        {
            response.retcode = "0";
            response.retmsg = "酒店不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_F";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@hotel",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@bzsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@bzjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@srsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@srjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@djsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@djjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qpsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qpjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jcsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jcjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@mfsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@mfjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@hz",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@zjmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xsmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            // The parsing rules match SaveGuideJS_J. Any conversion that fails throws before
            // ExecuteNonQuery, so a bad value in any field stops the whole line from being sent.
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = hotel;
            parms[6].Value = string.IsNullOrEmpty(bzsl) ? 0 : decimal.Parse(bzsl);
            parms[7].Value = string.IsNullOrEmpty(bzjg) ? 0 : decimal.Parse(bzjg);
            parms[8].Value = string.IsNullOrEmpty(srsl) ? 0 : decimal.Parse(srsl);
            parms[9].Value = string.IsNullOrEmpty(srjg) ? 0 : decimal.Parse(srjg);
            parms[10].Value = string.IsNullOrEmpty(djsl) ? 0 : decimal.Parse(djsl);
            parms[11].Value = string.IsNullOrEmpty(djjg) ? 0 : decimal.Parse(djjg);
            parms[12].Value = string.IsNullOrEmpty(qpsl) ? 0 : decimal.Parse(qpsl);
            parms[13].Value = string.IsNullOrEmpty(qpjg) ? 0 : decimal.Parse(qpjg);
            // The jc and mf pairs follow the four standard pairs at indexes 14 to 17 of the array.
            // They parse the same way, so an empty quantity or price becomes 0.
            parms[14].Value = string.IsNullOrEmpty(jcsl) ? 0 : decimal.Parse(jcsl);
            parms[15].Value = string.IsNullOrEmpty(jcjg) ? 0 : decimal.Parse(jcjg);
            parms[16].Value = string.IsNullOrEmpty(mfsl) ? 0 : decimal.Parse(mfsl);
            parms[17].Value = string.IsNullOrEmpty(mfjg) ? 0 : decimal.Parse(mfjg);
            // hz is a text flag: only an exact "0" maps to false, and "1", "", null or any other
            // text maps to true. The bool is placed in a parameter declared as Decimal, so the
            // value the procedure receives depends on the conversion applied when the command
            // runs.
            parms[18].Value = hz=="0"?false:true;
            parms[19].Value = string.IsNullOrEmpty(zjmoney) ? 0 : decimal.Parse(zjmoney);
            parms[20].Value = string.IsNullOrEmpty(xsmoney) ? 0 : decimal.Parse(xsmoney);
            parms[21].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            parms[22].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            parms[23].Value = qdh;
            parms[24].Value = filePath;
            parms[25].Value = guid;
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            // Same verdict rule as the other save methods: non-empty @cResult text fails the call
            // and is returned as the message.
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单餐厅
    /// <summary>
    /// 保存结算单餐厅
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="ct">餐厅</param>
    /// <param name="cttype">中餐晚餐类型</param>
    /// <param name="crsl">成人数量</param>
    /// <param name="crjg">成人价格</param>
    /// <param name="etsl">儿童数量</param>
    /// <param name="etjg">儿童价格</param>
    /// <param name="zjmoney">总计金额</param>
    /// <param name="xsmoney">现收金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_C(string iBz,
                                        string groupno,
                                        string ct,
                                        string cttype,
                                        string crsl,
                                        string crjg,
                                        string etsl,
                                        string etjg,
                                        string zjmoney,
                                        string qdmoney,
                                        string xfmoney,
                                        string xsmoney,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves a restaurant line, with group and restaurant required. The signature order is
        // zjmoney, qdmoney, xfmoney, xsmoney, which differs from SaveGuideJS_J and SaveGuideJS_F,
        // where xsmoney comes before qdmoney, so positional callers must follow this method's own
        // order.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }
        if (string.IsNullOrEmpty(ct))
        {
            response.retcode = "0";
            response.retmsg = "餐厅不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_C";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personID",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@ct",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cttype",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@crsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@crjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@etsl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@etjg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@zjmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xsmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            // The parameter name here is spelled @personID, while the other save methods use
            // @personid. The spelling is kept as written.
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = ct;
            // Maps the meal type: "早" to 0, "晚" to 1 and "中" to 2. Any other text, null or "" also
            // falls to 0, so an unknown type is saved the same as "早". The comparison is exact, so
            // text with surrounding spaces doesn't match.
            if (cttype == "早")
            {
                parms[6].Value = 0;
            }
            else if (cttype == "晚")
            {
                parms[6].Value = 1;
            }
            else if (cttype == "中")
            {
                parms[6].Value = 2;
            }
            else
            {
                parms[6].Value = 0;
            }
            // Only adult and child pairs exist for meals. They parse under the same rule as the
            // other save methods.
            parms[7].Value = string.IsNullOrEmpty(crsl) ? 0 : decimal.Parse(crsl);
            parms[8].Value = string.IsNullOrEmpty(crjg) ? 0 : decimal.Parse(crjg);
            parms[9].Value = string.IsNullOrEmpty(etsl) ? 0 : decimal.Parse(etsl);
            parms[10].Value = string.IsNullOrEmpty(etjg) ? 0 : decimal.Parse(etjg);
            parms[11].Value = string.IsNullOrEmpty(zjmoney) ? 0 : decimal.Parse(zjmoney);
            parms[12].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            parms[13].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            // xsmoney is the last money value, at index 14, matching both its place in the
            // parameter array and its place in this method's signature.
            parms[14].Value = string.IsNullOrEmpty(xsmoney) ? 0 : decimal.Parse(xsmoney);
            parms[15].Value = qdh;
            parms[16].Value = filePath;
            parms[17].Value = guid;
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单车辆
    /// <summary>
    /// 保存结算单车辆
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="cd">车队</param>
    /// <param name="sj">司机</param>
    /// <param name="lxdh">联系电话</param>
    /// <param name="cph">车牌</param>
    /// <param name="cxzs">车型座数</param>
    /// <param name="ycxs">用车天数</param>
    /// <param name="cf">车费</param>
    /// <param name="qsrq">起始日期</param>
    /// <param name="jsrq">结束日期</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_Car(string iBz,
                                        string groupno,
                                        string cd,
                                        string sj,
                                        string lxdh,
                                        string cph,
                                        string cxzs,
                                        string ycxs,
                                        string cf,
                                        string qsrq,
                                        string jsrq,
                                        string xfmoney,
                                        string personid,
                                        string person)
    {
        // Saves a vehicle line, with group and fleet (cd) required. Driver, phone, plate, seat
        // type, day count and both dates are sent as text without parsing, and only cf and xfmoney
        // are converted to decimal. This save sends no qdh, filePath or guid parameters.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }
        if (string.IsNullOrEmpty(cd))
        {
            response.retcode = "0";
            response.retmsg = "车队不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_Car";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cd",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@sj",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@lxdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cph",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cxzs",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@ycxs",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cf",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qsrq",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@jsrq",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = cd;
            // These text fields are passed through exactly as received, so an empty string reaches
            // the procedure as "". A null Value is handed over unchanged, and how it is sent
            // depends on ADO.NET.
            parms[6].Value = sj;
            parms[7].Value = lxdh;
            parms[8].Value = cph;
            parms[9].Value = cxzs;
            parms[10].Value = ycxs;
            // The fare cf is the only price here. It follows the usual rule: empty becomes 0, and
            // anything else must be a decimal.
            parms[11].Value = string.IsNullOrEmpty(cf) ? 0 : decimal.Parse(cf);
            // Both dates go to the procedure as the raw strings received. No format check happens
            // here, so whatever format the caller uses is what the procedure gets.
            parms[12].Value = qsrq;
            parms[13].Value = jsrq;
            parms[14].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单其他支出
    /// <summary>
    /// 保存结算单其他支出
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="lb">类别</param>
    /// <param name="dx">对象</param>
    /// <param name="fyzt">费用状态</param>
    /// <param name="zcsm">支出说明</param>
    /// <param name="sl">数量</param>
    /// <param name="sldw">数量单位</param>
    /// <param name="dj">单价</param>
    /// <param name="je">金额</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_qtzc(string iBz,
                                        string groupno,
                                        string lb,
                                        string dx,
                                        string fyzt,
                                        string zcsm,
                                        string sl,
                                        string sldw,
                                        string dj,
                                        string je,
                                        string xfmoney,
                                        string qdmoney,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves an other-expense line; only the group is required. Category, target, fee status,
        // description and unit are sent as text, and quantity, unit price and amount are parsed
        // separately.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_qtzc";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@lb",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@dx",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@fyzt",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@zcsm",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@sl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sldw",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@dj",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@je",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = lb;
            parms[6].Value = dx;
            parms[7].Value = fyzt;
            parms[8].Value = zcsm;
            // je is not computed from sl and dj here. sl "2", dj "50" and je "90" are sent as 2,
            // 50 and 90, so any consistency rule between them has to live in the procedure.
            parms[9].Value = string.IsNullOrEmpty(sl) ? 0 : decimal.Parse(sl);
            parms[10].Value = sldw;
            parms[11].Value = string.IsNullOrEmpty(dj) ? 0 : decimal.Parse(dj);
            parms[12].Value = string.IsNullOrEmpty(je) ? 0 : decimal.Parse(je);
            parms[13].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            parms[14].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            // qdh, filePath and guid occupy the last three slots, in the same way as in the other
            // save methods that carry a signed-receipt image.
            parms[15].Value = qdh;
            parms[16].Value = filePath;
            parms[17].Value = guid;
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单导游项目
    /// <summary>
    /// 保存结算单导游项目
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="djs">讲解点</param>
    /// <param name="money_j">景点</param>
    /// <param name="money_f">饭店</param>
    /// <param name="money_c">餐厅</param>
    /// <param name="money_car">车辆</param>
    /// <param name="money_d">导服</param>
    /// <param name="money_qt">其他支出</param>
    /// <param name="money_rtf">RTF</param>
    /// <param name="hjmoney">合计金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_zb(string iBz,
                                        string groupno,
                                        string djs,
                                        string money_j,
                                        string money_f,
                                        string money_c,
                                        string money_car,
                                        string money_d,
                                        string money_qt,
                                        string money_rtf,
                                        string hjmoney,
                                        string qdmoney,
                                        string xfmoney,
                                        string personid,
                                        string person)
    {
        // Saves the guide-project summary, with per-category totals for spots, hotels,
        // restaurants, cars, guide fees, other items and rtf. Only the group is required, and djs
        // is sent as text.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_zb";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@djs",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@money_j",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@money_f",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@money_c",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@money_car",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@money_d",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@money_qt",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@money_rtf",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@hjmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            // djs is sent as a single VarChar. A comma-joined list like the one GetZBDJ returns
            // would go through unchanged, because nothing here splits it.
            parms[5].Value = djs;
            parms[6].Value = string.IsNullOrEmpty(money_j) ? 0 : decimal.Parse(money_j);
            parms[7].Value = string.IsNullOrEmpty(money_f) ? 0 : decimal.Parse(money_f);
            parms[8].Value = string.IsNullOrEmpty(money_c) ? 0 : decimal.Parse(money_c);
            parms[9].Value = string.IsNullOrEmpty(money_car) ? 0 : decimal.Parse(money_car);
            parms[10].Value = string.IsNullOrEmpty(money_d) ? 0 : decimal.Parse(money_d);
            parms[11].Value = string.IsNullOrEmpty(money_qt) ? 0 : decimal.Parse(money_qt);
            parms[12].Value = string.IsNullOrEmpty(money_rtf) ? 0 : decimal.Parse(money_rtf);
            // hjmoney is sent as the caller gave it. It isn't summed from the category amounts
            // here, so a total that doesn't match its parts is sent as it is.
            parms[13].Value = string.IsNullOrEmpty(hjmoney) ? 0 : decimal.Parse(hjmoney);
            parms[14].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            parms[15].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单购物
    /// <summary>
    /// 保存结算单购物
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="gwd">购物店</param>
    /// <param name="sl_d">顶档数量</param>
    /// <param name="sl_x">下档数量</param>
    /// <param name="sl_l">垃圾数量</param>
    /// <param name="jg">价格</param>
    /// <param name="gwjea">A额</param>
    /// <param name="gwjeb">B额</param>
    /// <param name="gwjec">C额</param>
    /// <param name="gwjed">D额</param>
    /// <param name="gwjee">E额</param>
    /// <param name="gwjef">F额</param>
    /// <param name="gwjea_ratio">A额率</param>
    /// <param name="gwjeb_ratio">B额率</param>
    /// <param name="gwjec_ratio">C额率</param>
    /// <param name="gwjed_ratio">D额率</param>
    /// <param name="gwjee_ratio">E额率</param>
    /// <param name="gwjef_ratio">F额率</param>
    /// <param name="xtje">小团金额</param>
    /// <param name="tcje">团餐金额</param>
    /// <param name="gwje">购物金额</param>
    /// <param name="gzje">工资金额</param>
    /// <param name="aveje">人均金额</param>
    /// <param name="dytca_ratio">导佣提A率</param>
    /// <param name="dytcb_ratio">导佣提B率</param>
    /// <param name="dytcc_ratio">导佣提C率</param>
    /// <param name="dytcd_ratio">导佣提D率</param>
    /// <param name="dytce_ratio">导佣提E率</param>
    /// <param name="dytcf_ratio">导佣提F率</param>
    /// <param name="dytca">导佣提A</param>
    /// <param name="dytcb">导佣提B</param>
    /// <param name="dytcc">导佣提C</param>
    /// <param name="dytcd">导佣提D</param>
    /// <param name="dytce">导佣提E</param>
    /// <param name="dytcf">导佣提F</param>
    /// <param name="sjtc">司机提成</param>
    /// <param name="pttc">旁听提成</param>
    /// <param name="gstc">顾问提成</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_GW(string iBz,
                                        string groupno,
                                        string gwd,
                                        string sl_d,
                                        string sl_x,
                                        string sl_l,
                                        string jg,
                                        string gwjea,
                                        string gwjeb,
                                        string gwjec,
                                        string gwjed,
                                        string gwjee,
                                        string gwjef,
                                        string gwjea_ratio,
                                        string gwjeb_ratio,
                                        string gwjec_ratio,
                                        string gwjed_ratio,
                                        string gwjee_ratio,
                                        string gwjef_ratio,
                                        string xtje,
                                        string tcje,
                                        string gwje,
                                        string gzje,
                                        string aveje,
                                        string dytca_ratio,
                                        string dytcb_ratio,
                                        string dytcc_ratio,
                                        string dytcd_ratio,
                                        string dytce_ratio,
                                        string dytcf_ratio,
                                        string dytca,
                                        string dytcb,
                                        string dytcc,
                                        string dytcd,
                                        string dytce,
                                        string dytcf,
                                        string sjtc,
                                        string pttc,
                                        string gstc,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves a shopping line with 45 parameters; only the group is required. Every value
        // assignment is positional against the array, and most slots are Decimal, so a shift of
        // one index would silently move amounts into neighbouring fields rather than fail.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_GW";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@gwd",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@sl_d",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_x",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_l",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjea",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjeb",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjec",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjed",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjee",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjef",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjea_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjeb_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjec_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjed_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjee_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwjef_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xtje",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@tcje",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gwje",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gzje",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@aveje",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytca_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcb_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcc_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcd_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytce_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcf_ratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytca",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcb",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcd",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytce",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcf",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sjtc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@pttc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gstc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = gwd;
            // The three quantities and the price parse under the usual rule: empty becomes 0,
            // otherwise decimal.Parse.
            parms[6].Value = string.IsNullOrEmpty(sl_d) ? 0 : decimal.Parse(sl_d);
            parms[7].Value = string.IsNullOrEmpty(sl_x) ? 0 : decimal.Parse(sl_x);
            parms[8].Value = string.IsNullOrEmpty(sl_l) ? 0 : decimal.Parse(sl_l);
            parms[9].Value = string.IsNullOrEmpty(jg) ? 0 : decimal.Parse(jg);
            parms[10].Value = string.IsNullOrEmpty(gwjea) ? 0 : decimal.Parse(gwjea);
            parms[11].Value = string.IsNullOrEmpty(gwjeb) ? 0 : decimal.Parse(gwjeb);
            parms[12].Value = string.IsNullOrEmpty(gwjec) ? 0 : decimal.Parse(gwjec);
            parms[13].Value = string.IsNullOrEmpty(gwjed) ? 0 : decimal.Parse(gwjed);
            parms[14].Value = string.IsNullOrEmpty(gwjee) ? 0 : decimal.Parse(gwjee);
            parms[15].Value = string.IsNullOrEmpty(gwjef) ? 0 : decimal.Parse(gwjef);
            // Ratio inputs arrive as percentages and are divided by 100 before sending, so "15"
            // becomes 0.15 and "2.5" becomes 0.025. An empty ratio stays 0. The gwjea to gwjef
            // amounts above are sent as given.
            parms[16].Value = string.IsNullOrEmpty(gwjea_ratio) ? 0 : decimal.Parse(gwjea_ratio) / 100;
            parms[17].Value = string.IsNullOrEmpty(gwjeb_ratio) ? 0 : decimal.Parse(gwjeb_ratio) / 100;
            parms[18].Value = string.IsNullOrEmpty(gwjec_ratio) ? 0 : decimal.Parse(gwjec_ratio) / 100;
            parms[19].Value = string.IsNullOrEmpty(gwjed_ratio) ? 0 : decimal.Parse(gwjed_ratio) / 100;
            parms[20].Value = string.IsNullOrEmpty(gwjee_ratio) ? 0 : decimal.Parse(gwjee_ratio) / 100;
            parms[21].Value = string.IsNullOrEmpty(gwjef_ratio) ? 0 : decimal.Parse(gwjef_ratio) / 100;
            parms[22].Value = string.IsNullOrEmpty(xtje) ? 0 : decimal.Parse(xtje);
            parms[23].Value = string.IsNullOrEmpty(tcje) ? 0 : decimal.Parse(tcje);
            parms[24].Value = string.IsNullOrEmpty(gwje) ? 0 : decimal.Parse(gwje);
            parms[25].Value = string.IsNullOrEmpty(gzje) ? 0 : decimal.Parse(gzje);
            parms[26].Value = string.IsNullOrEmpty(aveje) ? 0 : decimal.Parse(aveje);
            // The six dytc ratios get the same percentage scaling, "10" becoming 0.1. The matching
            // dytca to dytcf amounts that follow are sent unscaled.
            parms[27].Value = string.IsNullOrEmpty(dytca_ratio) ? 0 : decimal.Parse(dytca_ratio) / 100;
            parms[28].Value = string.IsNullOrEmpty(dytcb_ratio) ? 0 : decimal.Parse(dytcb_ratio) / 100;
            parms[29].Value = string.IsNullOrEmpty(dytcc_ratio) ? 0 : decimal.Parse(dytcc_ratio) / 100;
            parms[30].Value = string.IsNullOrEmpty(dytcd_ratio) ? 0 : decimal.Parse(dytcd_ratio) / 100;
            parms[31].Value = string.IsNullOrEmpty(dytce_ratio) ? 0 : decimal.Parse(dytce_ratio) / 100;
            parms[32].Value = string.IsNullOrEmpty(dytcf_ratio) ? 0 : decimal.Parse(dytcf_ratio) / 100;
            parms[33].Value = string.IsNullOrEmpty(dytca) ? 0 : decimal.Parse(dytca);
            parms[34].Value = string.IsNullOrEmpty(dytcb) ? 0 : decimal.Parse(dytcb);
            parms[35].Value = string.IsNullOrEmpty(dytcc) ? 0 : decimal.Parse(dytcc);
            parms[36].Value = string.IsNullOrEmpty(dytcd) ? 0 : decimal.Parse(dytcd);
            parms[37].Value = string.IsNullOrEmpty(dytce) ? 0 : decimal.Parse(dytce);
            parms[38].Value = string.IsNullOrEmpty(dytcf) ? 0 : decimal.Parse(dytcf);
            // The three commission amounts sjtc, pttc and gstc are plain decimals. They are not
            // scaled or derived from the ratios.
            parms[39].Value = string.IsNullOrEmpty(sjtc) ? 0 : decimal.Parse(sjtc);
            parms[40].Value = string.IsNullOrEmpty(pttc) ? 0 : decimal.Parse(pttc);
            parms[41].Value = string.IsNullOrEmpty(gstc) ? 0 : decimal.Parse(gstc);
            parms[42].Value = qdh;
            parms[43].Value = filePath;
            parms[44].Value = guid;
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单小团
    /// <summary>
    /// 保存结算单小团
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="jd">小团</param>
    /// <param name="kr">客人数量</param>
    /// <param name="sl_d_s">门票顶档数量</param>
    /// <param name="jg_d_s">门票顶档价格</param>
    /// <param name="sl_x_s">门票下档数量</param>
    /// <param name="jg_x_s">门票下档价格</param>
    /// <param name="sl_l_s">门票垃圾数量</param>
    /// <param name="jg_l_s">门票垃圾价格</param>
    /// <param name="sl_d_z">顶赠数量</param>
    /// <param name="jg_d_z">顶赠价格</param>
    /// <param name="sl_x_z">下赠数量</param>
    /// <param name="jg_x_z">下赠价格</param>
    /// <param name="sl_l_z">垃赠数量</param>
    /// <param name="jg_l_z">垃赠价格</param>
    /// <param name="lr">利润金额</param>
    /// <param name="dytcratio">导佣提比</param>
    /// <param name="dytc">导佣提成</param>
    /// <param name="sjtc">司机</param>
    /// <param name="qptc">旁听</param>
    /// <param name="gstc">顾问</param>
    /// <param name="xfmoney">消防指纹金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="dyystc">导游嘉宾</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_JD(string iBz,
                                        string groupno,
                                        string jd,
                                        string kr,
                                        string sl_d_s,
                                        string jg_d_s,
                                        string sl_x_s,
                                        string jg_x_s,
                                        string sl_l_s,
                                        string jg_l_s,
                                        string sl_d_z,
                                        string jg_d_z,
                                        string sl_x_z,
                                        string jg_x_z,
                                        string sl_l_z,
                                        string jg_l_z,
                                        string lr,
                                        string dytcratio,
                                        string dytc,
                                        string sjtc,
                                        string qptc,
                                        string gstc,
                                        string xfmoney,
                                        string qdmoney,
                                        string dyystc,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves a 小团 line, with group and jd required. kr carries a numeric key and a name joined
        // by a dash; the method splits it into @igKey and @xm.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }
        if (string.IsNullOrEmpty(jd))
        {
            response.retcode = "0";
            response.retmsg = "景点不能为空";
            return response;
        }
        // igkey and name start empty, so a kr without a dash still leaves name as "". They are
        // declared outside the try, but they are only used inside it.
        string igkey = "";
        string name = "";

        try
        {
            // kr is split on '-'. "12-abc" gives igkey "12" and name "abc"; "12" alone gives name
            // ""; "12-a-b" keeps only "a" as the name. A null kr throws inside the try and is
            // returned as retcode "0". An empty kr gives igkey "", which becomes @igKey 0.
            string[] ts = kr.Split('-');
            igkey = ts[0];
            if (ts.Length >= 2)
            {
                name = ts[1];
            }

            string cmd = "cSP_App_GuideJS_JD";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@jd",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@sl_d_s",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg_d_s",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_x_s",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg_x_s",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_l_s",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg_l_s",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_d_z",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg_d_z",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_x_z",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg_x_z",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sl_l_z",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@jg_l_z",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@lr",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytcratio",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dytc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sjtc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qptc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@gstc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xfmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@dyystc",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xm",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@igKey",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = jd;
            // The ticket (_s) and gift (_z) groups each hold three quantity/price pairs. They
            // parse with the same rule, and each pair is sent separately without multiplying.
            parms[6].Value = string.IsNullOrEmpty(sl_d_s) ? 0 : decimal.Parse(sl_d_s);
            parms[7].Value = string.IsNullOrEmpty(jg_d_s) ? 0 : decimal.Parse(jg_d_s);
            parms[8].Value = string.IsNullOrEmpty(sl_x_s) ? 0 : decimal.Parse(sl_x_s);
            parms[9].Value = string.IsNullOrEmpty(jg_x_s) ? 0 : decimal.Parse(jg_x_s);
            parms[10].Value = string.IsNullOrEmpty(sl_l_s) ? 0 : decimal.Parse(sl_l_s);
            parms[11].Value = string.IsNullOrEmpty(jg_l_s) ? 0 : decimal.Parse(jg_l_s);
            parms[12].Value = string.IsNullOrEmpty(sl_d_z) ? 0 : decimal.Parse(sl_d_z);
            parms[13].Value = string.IsNullOrEmpty(jg_d_z) ? 0 : decimal.Parse(jg_d_z);
            parms[14].Value = string.IsNullOrEmpty(sl_x_z) ? 0 : decimal.Parse(sl_x_z);
            parms[15].Value = string.IsNullOrEmpty(jg_x_z) ? 0 : decimal.Parse(jg_x_z);
            parms[16].Value = string.IsNullOrEmpty(sl_l_z) ? 0 : decimal.Parse(sl_l_z);
            parms[17].Value = string.IsNullOrEmpty(jg_l_z) ? 0 : decimal.Parse(jg_l_z);
            parms[18].Value = string.IsNullOrEmpty(lr) ? 0 : decimal.Parse(lr);
            // dytcratio is a percentage divided by 100, like the shopping ratios, so "8" becomes
            // 0.08. dytc, the amount, is sent unscaled.
            parms[19].Value = string.IsNullOrEmpty(dytcratio) ? 0 : decimal.Parse(dytcratio) /100;
            parms[20].Value = string.IsNullOrEmpty(dytc) ? 0 : decimal.Parse(dytc);
            parms[21].Value = string.IsNullOrEmpty(sjtc) ? 0 : decimal.Parse(sjtc);
            parms[22].Value = string.IsNullOrEmpty(qptc) ? 0 : decimal.Parse(qptc);
            parms[23].Value = string.IsNullOrEmpty(gstc) ? 0 : decimal.Parse(gstc);
            parms[24].Value = string.IsNullOrEmpty(xfmoney) ? 0 : decimal.Parse(xfmoney);
            parms[25].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            parms[26].Value = string.IsNullOrEmpty(dyystc) ? 0 : decimal.Parse(dyystc);
            // The name split from kr goes to @xm and the key to @igKey. A non-numeric key such as
            // "x-abc" makes int.Parse throw after the earlier values are set, so the procedure is
            // never called.
            parms[27].Value = name;
            parms[28].Value = string.IsNullOrEmpty(igkey) ? 0 : int.Parse(igkey);
            parms[29].Value = qdh;
            parms[30].Value = filePath;
            parms[31].Value = guid;
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单大三等团
    /// <summary>
    /// 保存结算单大三等团
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="rq">日期</param>
    /// <param name="fs">方式</param>
    /// <param name="xm">确认项目</param>
    /// <param name="je">金额</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_dsdt(string iBz,
                                        string groupno,
                                        string rq,
                                        string fs,
                                        string xm,
                                        string je,
                                        string personid,
                                        string person)
    {
        // Saves a 大三等团 line; only the group is required. xm carries a key and an item joined by a
        // dash, in the same form as kr in SaveGuideJS_JD.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }

        try
        {
            // The split happens before any parameter is built, so a null xm throws at once and is
            // returned as retcode "0". "5-item" gives @xm "item" and @igKey 5.
            string[] ts = xm.Split('-');
            string cmd = "cSP_App_GuideJS_dsdt";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@rq",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@fs",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@xm",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@je",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@igKey",System.Data.SqlDbType.Int)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = rq;
            parms[6].Value = fs;
            // When xm has no dash, @xm is sent as "". The whole text then stays in ts[0] and must
            // parse as the integer key.
            if (ts.Length >= 2)
            {
                parms[7].Value = ts[1];
            }
            else
            {
                parms[7].Value = "";
            }
            parms[8].Value = string.IsNullOrEmpty(je) ? 0 : decimal.Parse(je);
            // Split always returns at least one element, so ts[0] exists and only its content
            // matters: "" becomes 0. For xm "item" with no dash, int.Parse("item") throws and the
            // line is not saved.
            parms[9].Value = string.IsNullOrEmpty(ts[0]) ? 0 : int.Parse(ts[0]);
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #region 保存结算单其他收入
    /// <summary>
    /// 保存结算单其他收入
    /// </summary>
    /// <param name="iBz">导游结算单主键</param>
    /// <param name="groupno">团号</param>
    /// <param name="lb">类别</param>
    /// <param name="dx">对象</param>
    /// <param name="fylb">费用类别</param>
    /// <param name="srsm">收入说明</param>
    /// <param name="sl">数量</param>
    /// <param name="sldw">数量单位</param>
    /// <param name="dj">单价</param>
    /// <param name="je">金额</param>
    /// <param name="xsmoney">现收金额</param>
    /// <param name="qdmoney">签单金额</param>
    /// <param name="ywrq">游玩日期（注:在保存导服时必须填写）</param>
    /// <param name="qdh">签单的客人合同号</param>
    /// <param name="filePath">签单图片文件路径</param>
    /// <param name="guid">处理用的guid</param>
    /// <param name="personid">当前操作人guid</param>
    /// <param name="person">当前操作人姓名</param>
    /// <returns></returns>
    public GuideJSResponseInfo SaveGuideJS_qtsr(string iBz,
                                        string groupno,
                                        string lb,
                                        string dx,
                                        string fylb,
                                        string srsm,
                                        string sl,
                                        string sldw,
                                        string dj,
                                        string je,
                                        string xsmoney,
                                        string qdmoney,
                                        string ywrq,
                                        string qdh,
                                        string filePath,
                                        string guid,
                                        string personid,
                                        string person)
    {
        // Saves an other-income line; only the group is required. ywrq is sent as raw text, and
        // the existing notes say it must be filled when saving a guide fee, but nothing here
        // enforces that.
        GuideJSResponseInfo response = new GuideJSResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        if (string.IsNullOrEmpty(groupno))
        {
            response.retcode = "0";
            response.retmsg = "团号不能为空";
            return response;
        }

        try
        {
            string cmd = "cSP_App_GuideJS_qtsr";
            System.Data.SqlClient.SqlParameter[] parms =
                       new System.Data.SqlClient.SqlParameter[]{
                            new System.Data.SqlClient.SqlParameter("@cResult",System.Data.SqlDbType.VarChar,500),
                            new System.Data.SqlClient.SqlParameter("@iBz",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@cgpNo",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@personid",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@cGuide",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@lb",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@dx",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@fylb",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@srsm",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@ywrq",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@sl",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@sldw",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@dj",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@je",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@xsmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdmoney",System.Data.SqlDbType.Decimal),
                            new System.Data.SqlClient.SqlParameter("@qdh",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@filePath",System.Data.SqlDbType.VarChar),
                            new System.Data.SqlClient.SqlParameter("@guid",System.Data.SqlDbType.VarChar)
                                };

            parms[0].Direction = System.Data.ParameterDirection.Output;
            parms[1].Value = string.IsNullOrEmpty(iBz) ? 0 : int.Parse(iBz);
            parms[2].Value = groupno;
            parms[3].Value = personid;
            parms[4].Value = person;
            parms[5].Value = lb;
            parms[6].Value = dx;
            parms[7].Value = fylb;
            parms[8].Value = srsm;
            // ywrq sits at index 9 of the array, ahead of the quantity, while in the signature it
            // comes after qdmoney. The indexes here follow the array, not the signature.
            parms[9].Value = ywrq;
            parms[10].Value = string.IsNullOrEmpty(sl) ? 0 : decimal.Parse(sl);
            parms[11].Value = sldw;
            parms[12].Value = string.IsNullOrEmpty(dj) ? 0 : decimal.Parse(dj);
            parms[13].Value = string.IsNullOrEmpty(je) ? 0 : decimal.Parse(je);
            parms[14].Value = string.IsNullOrEmpty(xsmoney) ? 0 : decimal.Parse(xsmoney);
            // xsmoney and qdmoney parse like every other amount. They are not checked against je
            // here.
            parms[15].Value = string.IsNullOrEmpty(qdmoney) ? 0 : decimal.Parse(qdmoney);
            parms[16].Value = qdh;
            parms[17].Value = filePath;
            parms[18].Value = guid;
            SQLHelper.ExecuteNonQuery(System.Data.CommandType.StoredProcedure,
                                        cmd, parms);
            string result = parms[0].Value.ToString();
            if (result != "")
            {
                response.retcode = "0";
                response.retmsg = result;
                return response;
            }

        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }

        return response;
    }
    #endregion

    #endregion

    #region 公用方法
    /// <summary>
    /// 序列化
    /// </summary>
    /// <param name="o"></param>
    /// <returns></returns>
    public string Serialize<T>(T o)
    {
        // Builds the serializer from the compile-time type T, not from o's runtime type. The JSON
        // is written to a memory stream, and its bytes are decoded as UTF-8 text.
        DataContractJsonSerializer serialize = new DataContractJsonSerializer(typeof(T));
        using (MemoryStream ms = new MemoryStream())
        {
            //序列化JSon对象到内存中  
            serialize.WriteObject(ms, o);
            //从内存中读取出该JSon字符串  
            return Encoding.UTF8.GetString(ms.ToArray()); 
        }
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public T DeSerialize<T>(string json)
    {
        // Encodes the text as UTF-8 and reads one T from it. A null json makes GetBytes throw, and
        // malformed JSON makes ReadObject throw. Neither is caught here, unlike in the service
        // methods, so callers must handle those exceptions.
        DataContractJsonSerializer serialize = new DataContractJsonSerializer(typeof(T));
        using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
        {
            //从内存中反序列化JSon对象  
            return (T)serialize.ReadObject(ms);
        }
    }

    /// <summary>
    /// 格式化为字符串
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public string FormatStr(object value)
    {
        // DBNull.Value and null both give "", so callers never get a null string. Anything else
        // returns its own ToString, so a number comes back in the current culture's format.
        if (value == System.DBNull.Value)
        {
            return "";
        }
        if (value == null)
        {
            return "";
        }
        return value.ToString();
    }

    /// <summary>
    /// 格式化为小数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public string FormatDecimal(object value)
    {
        // Parses the value's text back to a decimal, then formats it with "0.########": at least
        // one integer digit, up to eight decimals, trailing zeros dropped. So 12.5000 becomes
        // "12.5", 0.25 becomes "0.25" and 7.000 becomes "7", while more than eight decimals are
        // rounded to eight. Text that isn't numeric throws FormatException to the caller.
        if (value == System.DBNull.Value)
        {
            return "";
        }
        if (value == null)
        {
            return "";
        }
        // ToString, Parse and Format all use the current culture. The round trip therefore works
        // for a decimal cell, and the output uses that culture's decimal separator.
        return string.Format("{0:0.########}", decimal.Parse(value.ToString()));
    }

    /// <summary>
    /// 格式化为bool
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool FormatBoolean(object value)
    {
        // Returns true only for a value whose text, lowercased, is exactly "true". DBNull, null,
        // "", "1", "yes" and a numeric 1 all give false, while a bool true, whose text is "True",
        // gives true.
        if (value == System.DBNull.Value)
        {
            return false;
        }
        if (value == null)
        {
            return false;
        }
        if (value.ToString()=="")
        {
            return false;
        }
        if (value.ToString().ToLower()=="true")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 格式化为日期
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string FormatDate(object value)
    {
        // Unlike the other helpers, this one is static. It parses the value's text with
        // DateTime.Parse under the current culture and keeps only the date part as yyyy-MM-dd,
        // dropping any time of day. Text it can't parse throws FormatException to the caller.
        if (value == System.DBNull.Value)
        {
            return "";
        }
        if (value == null)
        {
            return "";
        }
        return DateTime.Parse(value.ToString()).ToString("yyyy-MM-dd");
    }

    #endregion
}
