/*
 * Tests the guide save calls, each of which writes a line to its own bz_ table; the first test
 * shows that line tied to the person's sheet in bz for the group. Arguments are positional
 * strings. Blank ones are accepted, amounts are parsed into decimals, percentages are stored as
 * fractions and key-name pairs are split at the dash. Each test reads the written line back
 * through Line, and the failure tests check for retcode 0 with nothing stored.
 */
using System.Data;
using Xunit;

public class GuideSaveTests : ServiceTest
{
    public GuideSaveTests()
    {
        // Only the group row is seeded; the person's sheet in bz is created by the first save.
        Exec("INSERT INTO gp (gp_cNo, gp_cGuide) VALUES (@p0, @p1)", "T001", "D001");
    }

    static DataRow Line(string table)
    {
        // Asserting exactly one row makes a save that wrote twice, or not at all, fail here rather
        // than in the field checks.
        DataTable lines = SQLHelper.ExecuteDataSet("SELECT * FROM " + table).Tables[0];
        Assert.Equal(1, lines.Rows.Count);
        return lines.Rows[0];
    }

    static void Saved(string reply)
    {
        // The whole reply text is compared, so an extra field or a different field order also
        // fails.
        Assert.Equal("{\"retcode\":\"1\",\"retmsg\":\"\"}", reply);
    }

    [Fact]
    public void SaveGuideJS_J_stores_the_sight_on_the_persons_sheet_which_GetBzNo_then_lists()
    {
        Saved(service.SaveGuideJS_J("", "T001", "故宫", "2", "60", "1", "30", "", "", "150", "100", "50", "0",
            "HT01", "/img/1.jpg", "g-1", "P1", "张三"));
        DataRow line = Line("bz_j");
        Assert.Equal("故宫", line["jd"]);
        Assert.Equal(150m, line["zjmoney"]);
        // The 0 passed for lrsl is stored as a decimal 0 rather than left null.
        Assert.Equal(0m, line["lrsl"]);
        Assert.Equal("HT01", line["qdh"]);
        // The sheet number is generated, so it is read from bz and compared as text with both the
        // line and the GetBzNo reply.
        string sheet = Scalar("SELECT bz_iNo FROM bz WHERE gp_cNo = @p0 AND bz_cPersonID = @p1", "T001", "P1").ToString();
        Assert.Equal(sheet, line["bz_iNo"].ToString());
        Assert.Equal(sheet, Json(service.GetBzNo("{\"groupno\":\"T001\",\"personid\":\"P1\"}"))["bznos"]);
        // A second save for the same group and person, with 0 as the first argument and blank
        // amounts, succeeds and still leaves one sheet, so the sheet is reused.
        Saved(service.SaveGuideJS_J("0", "T001", "长城", "", "", "", "", "", "", "", "", "", "", "", "", "", "P1", "张三"));
        Assert.Equal(1L, System.Convert.ToInt64(Scalar("SELECT COUNT(*) FROM bz")));
    }

    [Fact]
    public void SaveGuideJS_F_stores_the_hotel_with_the_shared_flag_off_only_for_0()
    {
        Saved(service.SaveGuideJS_F("", "T001", "北京饭店", "10", "300", "2", "350.5", "1", "400", "", "", "1", "80", "", "",
            "0", "3980.5", "3980.5", "", "", "", "", "", "P1", "张三"));
        DataRow line = Line("bz_f");
        Assert.Equal("北京饭店", line["hotel"]);
        Assert.Equal(350.5m, line["srjg"]);
        // Flag 0 in the sixteenth argument stores hz as false, and 1 stores true.
        Assert.Equal(false, line["hz"]);
        Saved(service.SaveGuideJS_F("", "T001", "友谊宾馆", "", "", "", "", "", "", "", "", "", "", "", "",
            "1", "", "", "", "", "", "", "", "P1", "张三"));
        Assert.Equal(true, Scalar("SELECT hz FROM bz_f WHERE hotel = @p0", "友谊宾馆"));
    }

    [Fact]
    public void SaveGuideJS_C_stores_the_meal_with_its_type_as_a_number()
    {
        Saved(service.SaveGuideJS_C("", "T001", "全聚德", "晚", "10", "80", "2", "40", "880", "0", "0", "880", "", "", "", "P1", "张三"));
        DataRow line = Line("bz_c");
        Assert.Equal("全聚德", line["ct"]);
        // The meal type text is stored in cttype as an integer, 1 for the value passed here.
        Assert.Equal(1, line["cttype"]);
        Assert.Equal(880m, line["xsmoney"]);
    }

    [Fact]
    public void SaveGuideJS_Car_stores_the_car_and_its_dates()
    {
        Saved(service.SaveGuideJS_Car("", "T001", "首汽车队", "李师傅", "13800000000", "京A12345", "宇通45座", "3", "3600",
            "2024-05-01", "2024-05-03", "20", "P1", "张三"));
        DataRow line = Line("bz_car");
        Assert.Equal("首汽车队", line["cd"]);
        Assert.Equal(3600m, line["cf"]);
        // Date strings are parsed into DateTime columns.
        Assert.Equal(new System.DateTime(2024, 5, 3), line["jsrq"]);
    }

    [Fact]
    public void SaveGuideJS_qtzc_stores_the_other_cost()
    {
        Saved(service.SaveGuideJS_qtzc("", "T001", "杂费", "司机", "已付", "停车费", "2", "次", "15", "30", "", "", "", "", "", "P1", "张三"));
        DataRow line = Line("bz_qtzc");
        Assert.Equal("停车费", line["zcsm"]);
        // je is stored as passed; 30 is the count 2 times the unit price 15.
        Assert.Equal(30m, line["je"]);
    }

    [Fact]
    public void SaveGuideJS_zb_stores_the_guide_item()
    {
        Saved(service.SaveGuideJS_zb("", "T001", "天安门", "1", "2", "3", "4", "5", "6", "7", "28", "", "", "P1", "张三"));
        DataRow line = Line("bz_zb");
        Assert.Equal("天安门", line["djs"]);
        // 28 is stored as passed and equals the sum of the seven figures before it.
        Assert.Equal(28m, line["hjmoney"]);
    }

    [Fact]
    public void SaveGuideJS_GW_stores_the_shopping_with_rates_as_fractions()
    {
        Saved(service.SaveGuideJS_GW("", "T001", "丝绸店", "1", "2", "3", "100",
            "1000", "", "", "", "", "", "15", "", "", "", "", "",
            "", "", "1000", "", "", "2.5", "", "", "", "", "",
            "25", "", "", "", "", "", "5", "", "", "", "", "", "P1", "张三"));
        DataRow line = Line("bz_gw");
        Assert.Equal("丝绸店", line["gwd"]);
        // Rates are passed as percentages and stored as fractions, so 15 becomes 0.15 and 2.5
        // becomes 0.025. The amount 25 is stored as given and matches 1000 times 0.025.
        Assert.Equal(0.15m, line["gwjea_ratio"]);
        Assert.Equal(0.025m, line["dytca_ratio"]);
        Assert.Equal(25m, line["dytca"]);
        Assert.Equal(5m, line["sjtc"]);
    }

    [Fact]
    public void SaveGuideJS_JD_stores_the_side_trip_for_the_guest_key_and_name()
    {
        Saved(service.SaveGuideJS_JD("", "T001", "长城", "37-刘先生", "2", "100", "", "", "", "", "", "", "", "", "", "",
            "50", "12", "6", "", "", "", "", "", "", "", "", "", "P1", "张三"));
        DataRow line = Line("bz_jd");
        Assert.Equal("长城", line["jd"]);
        // The guest argument is split at the dash into the integer key 37 and the name, and the
        // rate 12 is stored as 0.12.
        Assert.Equal(37, line["igKey"]);
        Assert.Equal("刘先生", line["xm"]);
        Assert.Equal(0.12m, line["dytcratio"]);
    }

    [Fact]
    public void SaveGuideJS_dsdt_stores_the_entry_for_the_key_and_item()
    {
        Saved(service.SaveGuideJS_dsdt("", "T001", "2024-05-02", "现付", "8-门票", "120", "P1", "张三"));
        DataRow line = Line("bz_dsdt");
        // The key-item argument is split the same way, with 8 going to igKey and the rest to xm.
        Assert.Equal(8, line["igKey"]);
        Assert.Equal("门票", line["xm"]);
        Assert.Equal("现付", line["fs"]);
        Assert.Equal(120m, line["je"]);
    }

    [Fact]
    public void SaveGuideJS_qtsr_stores_the_other_income()
    {
        Saved(service.SaveGuideJS_qtsr("", "T001", "导服", "游客", "现金", "加点", "2", "人", "50", "100", "100", "",
            "2024-05-02", "", "", "", "P1", "张三"));
        DataRow line = Line("bz_qtsr");
        Assert.Equal("加点", line["srsm"]);
        Assert.Equal(new System.DateTime(2024, 5, 2), line["ywrq"]);
        Assert.Equal(100m, line["je"]);
    }

    [Fact]
    public void A_save_needs_a_group_number_and_its_line_name()
    {
        AssertFailed(service.SaveGuideJS_J("", "", "故宫", "", "", "", "", "", "", "", "", "", "", "", "", "", "P1", "张三"), "团号不能为空");
        AssertFailed(service.SaveGuideJS_F("", "T001", "", "", "", "", "", "", "", "", "", "", "", "", "", "0", "", "", "", "", "", "", "", "P1", "张三"), "酒店不能为空");
        AssertFailed(service.SaveGuideJS_Car("", "T001", "", "", "", "", "", "", "", "", "", "", "P1", "张三"), "车队不能为空");
    }

    [Fact]
    public void A_save_with_an_unparsable_amount_or_key_fails_and_stores_nothing()
    {
        // Both a non-numeric amount and a non-numeric key fail, and bz is still empty afterwards,
        // so a failed parse leaves no sheet behind.
        Assert.Equal("0", Json(service.SaveGuideJS_J("", "T001", "故宫", "两", "", "", "", "", "", "", "", "", "", "", "", "", "P1", "张三"))["retcode"]);
        Assert.Equal("0", Json(service.SaveGuideJS_dsdt("", "T001", "2024-05-02", "现付", "x-门票", "", "P1", "张三"))["retcode"]);
        Assert.Equal(0L, System.Convert.ToInt64(Scalar("SELECT COUNT(*) FROM bz")));
    }

    [Fact]
    public void A_save_reports_what_the_procedure_puts_in_cResult()
    {
        // An unknown group number fails with the message the save reports, and no bz_zb line is
        // written.
        AssertFailed(service.SaveGuideJS_zb("", "T999", "", "", "", "", "", "", "", "", "", "", "", "P1", "张三"), "团号不存在");
        Assert.Equal(0L, System.Convert.ToInt64(Scalar("SELECT COUNT(*) FROM bz_zb")));
    }
}
