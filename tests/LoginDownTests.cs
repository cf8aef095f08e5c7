/*
 * Tests login and the download lookups against one seeded person. Login accepts the person's id,
 * name or help code with the right password and returns the id and name. The download calls list
 * the types in key order and the names under one type.
 */
using System.Collections.Generic;
using Xunit;

public class LoginDownTests : ServiceTest
{
    public LoginDownTests()
    {
        // The password is stored in the form Cryptography.EncryptString gives, and LoginValid
        // matches it against the plain text sent.
        Exec("INSERT INTO bs_person (p_cID, p_cName, p_cHelp, p_cPwd) VALUES (@p0, @p1, @p2, @p3)",
            "D001", "张三", "zs", Cryptography.EncryptString("123456"));
    }

    [Fact]
    public void LoginValid_by_id_name_or_help_code()
    {
        foreach (string user in new[] { "D001", "张三", "zs" })
        {
            Dictionary<string, object> reply = Ok(service.LoginValid("{\"username\":\"" + user + "\",\"pwd\":\"123456\"}"));
            Assert.Equal("D001", reply["dm"]);
            Assert.Equal("张三", reply["xm"]);
        }
    }

    [Fact]
    public void LoginValid_refuses_a_wrong_password()
    {
        AssertFailed(service.LoginValid("{\"username\":\"D001\",\"pwd\":\"654321\"}"), "用户名密码不正确");
    }

    [Fact]
    public void GetDownType_joins_the_types_in_key_order()
    {
        // The keys are inserted out of order, so the reply shows sorting by bL_iKey.
        Exec("INSERT INTO tm_BasicLoad (bL_iKey, bL_cTable_ch) VALUES (2, @p0), (1, @p1)", "酒店", "景点");
        Dictionary<string, object> reply = Ok(service.GetDownType("{\"personid\":\"D001\"}"));
        Assert.Equal("景点,酒店", reply["types"]);
    }

    [Fact]
    public void DownloadData_lists_the_names_of_a_type()
    {
        Exec("INSERT INTO tm_BasicLoad (bL_iKey, bL_cTable_ch) VALUES (1, @p0), (2, @p1)", "景点", "酒店");
        Exec("INSERT INTO tm_BasicData (bL_iKey, bd_cName) VALUES (1, @p0), (1, @p1), (2, @p2)", "故宫", "长城", "北京饭店");
        Dictionary<string, object> reply = Ok(service.DownloadData("{\"type\":\"景点\"}"));
        // details is an array in the reply itself, not JSON text inside a string.
        object[] details = (object[])reply["details"];
        Assert.Equal(new[] { "故宫", "长城" }, System.Array.ConvertAll(details, d => ((Dictionary<string, object>)d)["name"]));
    }

    [Fact]
    public void A_null_request_is_refused_by_each_helper()
    {
        // The body is the JSON literal null, which each call refuses with the same message.
        AssertFailed(service.LoginValid("null"), "请求参数为空");
        AssertFailed(service.GetDownType("null"), "请求参数为空");
        AssertFailed(service.DownloadData("null"), "请求参数为空");
        AssertFailed(service.GetGroupNo("null"), "请求参数为空");
        AssertFailed(service.BcdyInfo("null"), "请求参数为空");
    }
}
