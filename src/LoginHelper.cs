/*
 * Checks a login against the bs_person table and reports the outcome in a LoginResponseInfo, and
 * offers generic JSON conversion through DataContractJsonSerializer. LoginValid starts from a
 * reply with retcode "1" and switches it to "0" with a message on a null request, when no row
 * matches, or on any exception.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;

public class LoginHelper
{
    public LoginResponseInfo LoginValid(LoginRequestInfo request)
    {
        LoginResponseInfo response = new LoginResponseInfo();
        response.retcode = "1";
        response.retmsg = "";
        response.dm = "";
        response.xm = "";

        if (request == null)
        {
            response.retcode = "0";
            response.retmsg = "请求参数为空";
            return response;
        }

        try
        {
            // The one @p_cID value is compared with p_cID, p_cName and p_cHelp, so a login
            // succeeds with any of the three; the password is compared only after
            // Cryptography.EncryptString, so p_cPwd must hold that form.
            string sql = "select * from bs_person where (p_cID=@p_cID or p_cName=@p_cID or p_cHelp=@p_cID) and p_cPwd=@p_cPwd";
            System.Data.SqlClient.SqlParameter[] paras = new System.Data.SqlClient.SqlParameter[]{
                    new System.Data.SqlClient.SqlParameter("@p_cID",SqlDbType.VarChar,50),
                    new System.Data.SqlClient.SqlParameter("@p_cPwd",SqlDbType.VarChar,50)};
            paras[0].Value = request.username;
            paras[1].Value = Cryptography.EncryptString(request.pwd);

            System.Data.DataTable dt = SQLHelper.ExecuteDataSet(sql, paras).Tables[0];
            if (dt.Rows.Count == 0)
            {
                response.retcode = "0";
                response.retmsg = "用户名密码不正确";
                return response;
            }
            else if (dt.Rows.Count == 1)
            {
                response.dm = dt.Rows[0]["p_cID"].ToString();
                response.xm = dt.Rows[0]["p_cName"].ToString();
            }
            else
            {
                // When several rows match, for example two people sharing a p_cName, retcode stays
                // "1" while dm and xm stay empty.
                response.dm = "";
                response.xm = "";
            }
        }
        catch (Exception e)
        {
            // Any failure in the query or in EncryptString becomes retcode "0" with the exception
            // message, so no exception leaves LoginValid.
            response.retcode = "0";
            response.retmsg = e.Message;
            return response;
        }

        return response;
    }
      
    /// <summary>
    /// Writes the JSON of o into a memory buffer and decodes the bytes as UTF-8; T, not the runtime
    /// type of o, selects the contract.
    /// </summary>
    public string Serialize<T>(T o)
    {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
        using (MemoryStream ms = new MemoryStream())
        {
            ser.WriteObject(ms, o);
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
    /// <summary>
    /// Reverses Serialize: the string is encoded as UTF-8 and read as T, and JSON that is malformed
    /// or does not fit T makes ReadObject throw.
    /// </summary>
    public T DeSerialize<T>(string json)
    {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
        using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
        {
            return (T)ser.ReadObject(ms);
        }
    }
}   
   
[DataContract]
public class LoginRequestInfo
{
    [DataMember]
    public string username { get; set; }
    [DataMember]
    public string pwd { get; set; }
}

[DataContract]
public class LoginResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string dm { get; set; }
    [DataMember]
    public string xm { get; set; }
}
