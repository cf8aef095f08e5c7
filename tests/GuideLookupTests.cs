/*
 * Tests the guide lookup calls, which take a JSON request and return comma-joined lists or single
 * figures as strings. The constructor seeds two groups for two guides. Each test adds rows for
 * both groups, or for other persons, types or flags, so the reply shows that the filter on group,
 * guide, person or type is applied. A missing row or a null column comes back as "0" rather than
 * as a failure.
 */
using System.Collections.Generic;
using Xunit;

public class GuideLookupTests : ServiceTest
{
    /// <summary>
    /// Open JSON prefix holding the group and guide; tests append more fields and the closing
    /// brace.
    /// </summary>
    const string Group = "{\"groupno\":\"T001\",\"guide\":\"D001\"";

    public GuideLookupTests()
    {
        // The second group has another guide and no dates; only the first group's dates feed
        // GetCarInfo.
        Exec("INSERT INTO gp (gp_cNo, gp_cGuide, gp_dBegin, gp_dEnd) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, NULL, NULL)",
            "T001", "D001", new System.DateTime(2024, 5, 1), new System.DateTime(2024, 5, 6), "T002", "D002");
    }

    [Fact]
    public void GetGroupNo_lists_the_guides_groups()
    {
        Exec("INSERT INTO gp (gp_cNo, gp_cGuide) VALUES (@p0, @p1)", "T003", "D001");
        // T002 belongs to the other guide and is left out.
        Assert.Equal("T001,T003", Ok(service.GetGroupNo("{\"personid\":\"D001\"}"))["nos"]);
    }

    [Fact]
    public void GetBzNo_lists_the_persons_sheets_of_the_group()
    {
        Exec("INSERT INTO bz (bz_iNo, gp_cNo, bz_cPersonID) VALUES (105, @p0, @p1), (106, @p0, @p2), (107, @p0, @p1)",
            "T001", "P1", "P2");
        // Sheet 106 belongs to another person, so only 105 and 107 are listed.
        Assert.Equal("105,107", Ok(service.GetBzNo("{\"groupno\":\"T001\",\"personid\":\"P1\"}"))["bznos"]);
    }

    [Fact]
    public void GetSpot_lists_self_paid_or_other_sights()
    {
        Exec("INSERT INTO gst (gp_cNo, gst_cSpot, gst_bSelf) VALUES (@p0, @p1, 0), (@p0, @p2, 1), (@p0, @p3, 0)",
            "T001", "故宫", "颐和园", "长城");
        // The self flag selects rows by gst_bSelf: 0 gives the two non-self sights and 1 gives the
        // one self-paid sight.
        Assert.Equal("故宫,长城", Ok(service.GetSpot(Group + ",\"self\":\"0\"}"))["spots"]);
        Assert.Equal("颐和园", Ok(service.GetSpot(Group + ",\"self\":\"1\"}"))["spots"]);
    }

    [Fact]
    public void GetSpotPrice_gives_guest_counts_and_price()
    {
        Exec("INSERT INTO gst (gp_cNo, gst_cSpot, gst_mPrice) VALUES (@p0, @p1, 60)", "T001", "故宫");
        Exec("INSERT INTO gs (gs_iKey, gp_cNo, gs_cName, gs_iPersons_L, gs_iPersons_D, gs_iPersons_X) VALUES (1, @p0, @p1, 1, 4, 2)",
            "T001", "刘先生");
        Dictionary<string, object> reply = Ok(service.GetSpotPrice(Group + ",\"spot\":\"故宫\"}"));
        // The person counts and the price come back as strings, and the price 60 is given as "60".
        Assert.Equal(new object[] { "1", "4", "2", "60" },
            new[] { reply["person_l"], reply["person_d"], reply["person_x"], reply["price"] });
    }

    [Fact]
    public void GetSpotPrice_and_GetZBData_keep_their_defaults_when_no_row_matches()
    {
        Dictionary<string, object> price = Ok(service.GetSpotPrice(Group + ",\"spot\":\"故宫\"}"));
        Assert.Equal(new object[] { "0", "0", "0", "0" },
            new[] { price["person_l"], price["person_d"], price["person_x"], price["price"] });
        // Only gpzb_mMoney is set here, so the other figure columns are null and read back as "0";
        // a point with no row at all also returns "0".
        Exec("INSERT INTO gpzb (gp_cNo, gpzb_center, gpzb_mMoney) VALUES (@p0, @p1, 30)", "T001", "天安门");
        Dictionary<string, object> data = Ok(service.GetZBData(Group + ",\"enter\":\"天安门\"}"));
        Assert.Equal("0", data["gpzb_mMoney_f"]);
        Assert.Equal("30", data["gpzb_mMoney"]);
        Assert.Equal("0", Ok(service.GetZBData(Group + ",\"enter\":\"前门\"}"))["gpzb_mMoney"]);
    }

    [Fact]
    public void GetSpotZB_lists_sights_with_a_commentary_setup()
    {
        Exec("INSERT INTO gpzbs (gp_cNo, gpzbs_cspot) VALUES (@p0, @p1), (@p2, @p3)", "T001", "故宫", "T002", "长城");
        Assert.Equal("故宫", Ok(service.GetSpotZB(Group + "}"))["spots"]);
    }

    [Fact]
    public void GetZBDJ_lists_the_commentary_points()
    {
        Exec("INSERT INTO gpzb (gp_cNo, gpzb_center) VALUES (@p0, @p1), (@p0, @p2)", "T001", "天安门", "前门");
        // The rows are inserted in the other order, so the order of the reply comes from the
        // service, not from insertion.
        Assert.Equal("前门,天安门", Ok(service.GetZBDJ(Group + "}"))["djs"]);
    }

    [Fact]
    public void GetZBData_gives_the_points_figures()
    {
        Exec("INSERT INTO gpzb VALUES (@p0, @p1, 1.5, 2, 3, 4.25, 5, 6)", "T001", "天安门");
        Dictionary<string, object> reply = Ok(service.GetZBData(Group + ",\"enter\":\"天安门\"}"));
        // The figures come back in column order as short number text, such as "2" and "4.25".
        Assert.Equal(new object[] { "1.5", "2", "3", "4.25", "5", "6" }, new[] { reply["gpzb_mMoney_f"], reply["gpzb_mMoney_c"],
            reply["gpzb_mCar"], reply["gpzb_mPrice_svr"], reply["gpzb_mPerson"], reply["gpzb_mMoney"] });
    }

    [Fact]
    public void GetHotel_lists_the_groups_hotels()
    {
        Exec("INSERT INTO gprp (gp_cNo, gprp_chotel) VALUES (@p0, @p1), (@p2, @p3)", "T001", "北京饭店", "T002", "友谊宾馆");
        Assert.Equal("北京饭店", Ok(service.GetHotel(Group + "}"))["hotels"]);
    }

    [Fact]
    public void GetHotelPrice_gives_the_shared_flag_rooms_and_prices()
    {
        Exec("INSERT INTO gprp VALUES (@p0, @p1, TRUE, 10, 300, 2, 350.5, 1, 400, 0, 0)", "T001", "北京饭店");
        Dictionary<string, object> reply = Ok(service.GetHotelPrice(Group + ",\"hotel\":\"北京饭店\"}"));
        // The TRUE shared flag comes back as "1", and the other values follow the column order of
        // the insert.
        Assert.Equal(new object[] { "1", "10", "300", "2", "350.5", "1", "400", "0", "0" }, new[] { reply["hz"],
            reply["bzsl"], reply["bzjg"], reply["srsl"], reply["srjg"], reply["djsl"], reply["djjg"], reply["qpsl"], reply["qpjg"] });
    }

    [Fact]
    public void GetGuest_lists_the_groups_guests()
    {
        Exec("INSERT INTO gs (gs_iKey, gp_cNo, gs_cName) VALUES (37, @p0, @p1), (38, @p2, @p3)", "T001", "刘先生", "T002", "王女士");
        // Each guest is given as key and name joined by a dash; the other group's guest is absent.
        Assert.Equal("37-刘先生", Ok(service.GetGuest(Group + "}"))["guests"]);
    }

    [Fact]
    public void GetObjType_lists_the_item_types()
    {
        Exec("INSERT INTO dic (dic_cName) VALUES (@p0), (@p1)", "门票", "餐饮");
        // Item types are not tied to a group, so the request is empty and both dic rows are
        // listed.
        Assert.Equal("门票,餐饮", Ok(service.GetObjType("{}"))["names"]);
    }

    [Fact]
    public void GetObj_lists_the_groups_items_of_a_type()
    {
        Exec("INSERT INTO lst (gp_cNo, dic_cName, lst_cName) VALUES (@p0, @p1, @p2), (@p0, @p3, @p4)",
            "T001", "门票", "故宫门票", "餐饮", "烤鸭");
        // Only the item of the requested type in this group is listed.
        Assert.Equal("故宫门票", Ok(service.GetObj(Group + ",\"type\":\"门票\"}"))["names"]);
    }

    [Fact]
    public void GetCar_keeps_each_car_once()
    {
        Exec("INSERT INTO gpc (gp_cNo, gpc_cEnter, gpcr_cCarNo) VALUES (@p0, @p1, 'A1'), (@p0, @p1, 'A2'), (@p0, @p2, 'B1')",
            "T001", "大巴", "中巴");
        // Two rows share one car name, yet it appears once, and the expected order is not the
        // insert order.
        Assert.Equal("中巴,大巴", Ok(service.GetCar(Group + "}"))["cars"]);
    }

    [Fact]
    public void GetCarInfo_gives_the_car_its_driver_and_the_group_dates()
    {
        Exec("INSERT INTO gpc VALUES (@p0, @p1, @p2, @p3, '13800000000', @p4, 45, @p5, 1200.5, 80)",
            "T001", "大巴", "京A12345", "李师傅", "宇通", "包车");
        Dictionary<string, object> reply = Ok(service.GetCarInfo("{\"guide\":\"D001\",\"groupno\":\"T001\",\"car\":\"大巴\"}"));
        // The car row is combined with its group's begin and end dates, given as year-month-day
        // with dashes, and the money values come back as short number text.
        Assert.Equal(new object[] { "李师傅", "13800000000", "京A12345", "宇通", "45", "包车", "1200.5", "2024-05-01", "2024-05-06", "80" },
            new[] { reply["driver"], reply["tel"], reply["carno"], reply["cartype"], reply["ia"], reply["usetype"],
                reply["price"], reply["begin"], reply["end"], reply["xfmoney"] });
    }
}
