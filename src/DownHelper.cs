/*
 * Answers two download queries against SQL Server through SQLHelper and reports the outcome in
 * retcode: "1" for success, or "0" with a message when the request is null or the query throws.
 * GetDownType joins one column of tm_BasicLoad into a comma-separated list. DownloadData runs a
 * stored procedure for the requested type and returns one name per row. Generic helpers round-trip
 * objects through UTF-8 JSON with DataContractJsonSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

public class DownHelper
{
    //获取要下载的类型
    public GetDownTypeResponseInfo GetDownType(GetDownTypeRequestInfo request)
    {
        GetDownTypeResponseInfo response = new GetDownTypeResponseInfo();
        // These defaults assume success, and the failure paths overwrite retcode and retmsg.
        response.retcode = "1";
        response.retmsg = "";
        response.types = "";
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            // Ordering by bL_iKey fixes the order of names in the joined list.
            string sql = "select * from tm_BasicLoad order by bL_iKey";
            DataTable dt = SQLHelper.ExecuteDataSet(sql, null).Tables[0];
            string types = "";
            foreach (DataRow dr in dt.Rows)
            {
                types += dr["bL_cTable_ch"].ToString() + ",";
            }
            if (types != "")
            {
                // Strips the trailing comma, so rows A and B give "A,B". With no rows the string
                // stays empty.
                types = types.Substring(0, types.Length - 1);
            }
            response.types = types;
            
        }
        catch (Exception ex)
        {
            response.retcode = "0";
            response.retmsg = ex.Message;
            return response;
        }
        return response;
    }

    //下载数据
    public DownResponseInfo DownloadData(DownRequestInfo request)
    {
        DownResponseInfo response = new DownResponseInfo();
        response.retcode = "1";
        // On success, retmsg echoes the requested type instead of a message.
        response.retmsg = request == null ? null : request.type;
        response.details = new List<DownDetailResponseInfo>();
        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }
        try
        {
            string sql = "cSP_App_download";
            SqlParameter[] parameters = new SqlParameter[]{
            new SqlParameter("@type", SqlDbType.VarChar)};
            parameters[0].Value = request.type;
            DataTable dtTemp = SQLHelper.ExecuteDataSet(CommandType.StoredProcedure, sql, parameters).Tables[0];
            foreach (DataRow dr in dtTemp.Rows)
            {
                DownDetailResponseInfo detail = new DownDetailResponseInfo();
            	// Each row's myname column becomes one detail entry, and other columns are
            	// dropped.
            	detail.name = dr["myname"].ToString();
                response.details.Add(detail);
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

    public string Serialize<T>(T o)
    {
        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream())
        {
            serializer.WriteObject(stream, o);
            // Decodes the serializer's bytes as UTF-8 to return the JSON text.
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    public T DeSerialize<T>(string json)
    {
        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
        {
            // Malformed JSON makes ReadObject throw, and nothing here catches it.
            return (T)serializer.ReadObject(stream);
        }
    }

}
