/*
 * Tests the bus-duty calls of Service against one seeded run: a guide's bus with its driver, two
 * orders on it, the stops each order uses with guest counts, and two guests on the first order.
 * The lookup replies carry their lists as strings that hold JSON text of their own, so those
 * strings are parsed a second time. Saves are checked either by querying the tables or by reading
 * them back through the matching lookup, so those save tests also depend on that lookup.
 */
using System.Collections.Generic;
using Xunit;

public class BcdyTests : ServiceTest
{
    /// <summary>
    /// JSON fields naming the seeded run, without braces, so each test wraps them and appends its
    /// own fields; this date uses slashes, while the direct arguments use dashes.
    /// </summary>
    const string Run = "\"guide\":\"B01\",\"carno\":\"京B001\",\"rq\":\"2024/5/2\"";

    public BcdyTests()
    {
        System.DateTime day = new System.DateTime(2024, 5, 2);
        Exec("INSERT INTO jsap (jsap_cGuide_bc, jsap_dDate, jsap_cCarNo, jsap_cBc, jsap_cDriver, jsap_cTel) VALUES (@p0, @p1, @p2, '1', @p3, '13900000000')",
            "B01", day, "京B001", "王师傅");
        Exec("INSERT INTO jsap_gs VALUES (11, @p0, @p1, @p2, '1', @p3, 'CA123'), (12, @p0, @p1, @p2, '1', @p4, 'MU456')",
            "B01", day, "京B001", "旅行社甲", "旅行社乙");
        // Order 11 stops only at the first stop with 3 guests, and order 12 at both stops with 2
        // and 1, so the first stop has two orders and the second stop has one.
        Exec("INSERT INTO jsap_gss VALUES (11, @p0, 3), (12, @p0, 2), (12, @p1, 1)", "机场", "酒店");
        Exec("INSERT INTO jsap_guest VALUES (11, @p0, '138'), (11, @p1, '139')", "张三", "李四");
    }

    static Dictionary<string, object> Item(object[] items, int index)
    {
        // JavaScriptSerializer turns each JSON object into a Dictionary, so this cast throws if
        // the element is a string or an array.
        return (Dictionary<string, object>)items[index];
    }

    [Fact]
    public void BcdyInfo_lists_the_buses_of_the_guide_that_day()
    {
        object[] buses = JsonArray((string)Ok(service.BcdyInfo("{\"person\":\"B01\",\"rq\":\"2024-05-02\"}"))["nos"]);
        Assert.Single(buses);
        Assert.Equal("京B001", Item(buses, 0)["carno"]);
        Assert.Equal("王师傅", Item(buses, 0)["driver"]);
        Assert.Equal("13900000000", Item(buses, 0)["tel"]);
    }

    [Fact]
    public void UpdateBcdyend_marks_the_run_finished_and_back()
    {
        // The last argument 1 sets the end flag and 0 clears it; with only one seeded row, Scalar
        // can read the flag without a filter.
        Ok(service.UpdateBcdyend("B01", "京B001", "2024-05-02", "1"));
        Assert.Equal(true, Scalar("SELECT jsap_bEnd FROM jsap"));
        Ok(service.UpdateBcdyend("B01", "京B001", "2024-05-02", "0"));
        Assert.Equal(false, Scalar("SELECT jsap_bEnd FROM jsap"));
    }

    [Fact]
    public void Bcdyspot_lists_the_stops_of_the_run()
    {
        Assert.Equal("机场,酒店", Ok(service.Bcdyspot("{" + Run + ",\"bc\":\"1\"}"))["jds"]);
    }

    [Fact]
    public void Bcdyjdperson_lists_the_orders_at_a_stop()
    {
        object[] orders = JsonArray((string)Ok(service.Bcdyjdperson("{" + Run + ",\"jd\":\"机场\"}"))["persons"]);
        Assert.Equal(2, orders.Length);
        // Counts come back as strings, and the three fields after the count stay empty until
        // SaveBcdyjd writes them.
        Assert.Equal(new object[] { "11", "旅行社甲", "3", "", "", "" }, new[] { Item(orders, 0)["key"], Item(orders, 0)["name"],
            Item(orders, 0)["yhfs"], Item(orders, 0)["xsfs"], Item(orders, 0)["sk"], Item(orders, 0)["bz"] });
    }

    [Fact]
    public void SaveBcdyjd_is_read_back_at_the_stop_and_a_new_save_replaces_it()
    {
        Ok(service.SaveBcdyjd("B01", "京B001", "机场", "2024-05-02", "11", "3", "90", "已收"));
        Ok(service.SaveBcdyjd("B01", "京B001", "机场", "2024-05-02", "11", "2", "60.5", "少一人"));
        // Only the values of the second save are seen, so saving again for the same order at the
        // same stop overwrites the entry rather than adding one.
        Dictionary<string, object> order = Item(JsonArray((string)Json(service.Bcdyjdperson("{" + Run + ",\"jd\":\"机场\"}"))["persons"]), 0);
        Assert.Equal(new object[] { "2", "60.5", "少一人" }, new[] { order["xsfs"], order["sk"], order["bz"] });
    }

    [Fact]
    public void Bcdypc_lists_the_orders_on_the_bus()
    {
        Assert.Equal("11-旅行社甲,12-旅行社乙", Ok(service.Bcdypc("{" + Run + ",\"driver\":\"王师傅\"}"))["pcs"]);
    }

    [Fact]
    public void Bcdydmperson_lists_an_orders_guests_with_their_roll_call()
    {
        object[] guests = JsonArray((string)Ok(service.Bcdydmperson("{\"key\":\"11\"}"))["persons"]);
        Assert.Equal(2, guests.Length);
        Assert.Equal(new object[] { "1", "CA123", "张三", "138", "", "", false }, new[] { Item(guests, 0)["id"], Item(guests, 0)["no"],
            Item(guests, 0)["name"], Item(guests, 0)["tel"], Item(guests, 0)["time"], Item(guests, 0)["bz"], Item(guests, 0)["check"] });

        // A name with a quote and a backslash, and a phone with a quote, check that the reply
        // escapes them so the nested JSON parses back to the same text.
        Exec("INSERT INTO jsap_guest VALUES (12, @p0, @p1)", "O\"Neil\\", "1\"2");
        object[] quoted = JsonArray((string)Ok(service.Bcdydmperson("{\"key\":\"12\"}"))["persons"]);
        Assert.Equal(new object[] { "O\"Neil\\", "1\"2" }, new[] { Item(quoted, 0)["name"], Item(quoted, 0)["tel"] });
    }

    [Fact]
    public void SaveBcdydm_saves_each_guest_and_skips_entries_of_fewer_than_four_parts()
    {
        // Entries are separated by commas and their parts by @ as flag, name, phone and time. The
        // middle entry has three parts and is dropped, and the trailing comma leaves an empty
        // entry that adds nothing, so 2 rows are written.
        Ok(service.SaveBcdydm("B01", "京B001", "王师傅", "2024-05-02", "11", "1", "晚到", "1@张三@138@08:00,0@王五@137,0@李四@139@08:05,"));
        Assert.Equal(2L, System.Convert.ToInt64(Scalar("SELECT COUNT(*) FROM bcwjd")));
        object[] guests = JsonArray((string)Json(service.Bcdydmperson("{\"key\":\"11\"}"))["persons"]);
        // The order-level remark shows on the guest; flag 1 reads back as check true and flag 0 as
        // false.
        Assert.Equal(new object[] { "08:00", "晚到", true }, new[] { Item(guests, 0)["time"], Item(guests, 0)["bz"], Item(guests, 0)["check"] });
        Assert.Equal(false, Item(guests, 1)["check"]);
    }

    [Fact]
    public void Bcdydmpersoncx_groups_the_roll_calls_by_order()
    {
        Ok(service.SaveBcdydm("B01", "京B001", "王师傅", "2024-05-02", "11", "1", "甲", "1@张三@138@08:00,0@李四@139@08:05"));
        Ok(service.SaveBcdydm("B01", "京B001", "王师傅", "2024-05-02", "12", "1", "乙\"VIP\"", "1@赵六@136@09:00"));
        object[] orders = JsonArray((string)Ok(service.Bcdydmpersoncx("{" + Run + "}"))["persons"]);
        Assert.Equal(2, orders.Length);
        // The title joins the order key, the seeded flight number and the remark passed to
        // SaveBcdydm; the second order's remark keeps its quotes.
        Assert.Equal("批次号:11 航班号:CA123 备注:甲", Item(orders, 0)["title"]);
        // mx is already an array inside the parsed persons text, so it is cast rather than parsed
        // again.
        object[] first = (object[])Item(orders, 0)["mx"];
        Assert.Equal(2, first.Length);
        Assert.Equal(new object[] { "张三", "138", "08:00", true }, new[] { Item(first, 0)["name"], Item(first, 0)["tel"],
            Item(first, 0)["time"], Item(first, 0)["check"] });
        Assert.Equal("批次号:12 航班号:MU456 备注:乙\"VIP\"", Item(orders, 1)["title"]);
        Assert.Single((object[])Item(orders, 1)["mx"]);
    }

    [Fact]
    public void SaveBcdybz_stores_the_runs_fees()
    {
        Ok(service.SaveBcdybz("B01", "京B001", "1", "王师傅", "2024-05-02", "200", "35.5", "停车场"));
        Assert.Equal(35.5m, Scalar("SELECT jsap_mTc FROM jsap WHERE jsap_mDf = 200 AND jsap_cMemo = @p0", "停车场"));
    }

    [Fact]
    public void A_bus_job_needs_its_date_and_car_number()
    {
        AssertFailed(service.BcdyInfo("{\"person\":\"B01\",\"rq\":\"\"}"), "日期不能为空");
        // Leaving rq out gets the same message as sending it empty.
        AssertFailed(service.Bcdydmpersoncx("{\"guide\":\"B01\",\"carno\":\"京B001\"}"), "日期不能为空");
        AssertFailed(service.SaveBcdyjd("B01", "", "机场", "2024-05-02", "11", "", "", ""), "车号不能为空");
        AssertFailed(service.SaveBcdydm("B01", "", "王师傅", "2024-05-02", "11", "1", "", "1@张三@138@08:00"), "车号不能为空");
    }
}
