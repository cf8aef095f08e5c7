/*
 * Exposes ASMX operations that each pass their input straight through. The request string or form
 * fields go to a newly built helper (LoginHelper, DownHelper, GuideJSHelper or BcdyHelper), and
 * that same helper's Serialize turns the result back into the reply string. The static constructor
 * puts the database connection string on SQLHelper before any operation runs; that static value is
 * the only state this class sets, and it keeps no fields of its own. Lookups take one json string
 * and go through the helper's generic DeSerialize first. Saves bind each request field by
 * parameter name and forward it as a string.
 */
using System.Configuration;
using System.Web.Services;

/// <summary>
/// 导游App的Web服务：每个方法调用同名的帮助类方法，查询接收json串，保存接收各字段，返回json串
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class Service : WebService
{
    /// <summary>
    /// This runs once per application domain, before the first request creates a Service, so every
    /// web method finds the connection string already set. If web.config has no connection string
    /// named Backend, the indexer returns null and the type initializer throws. Every later use of
    /// the class then fails the same way until the application restarts.
    /// </summary>
    static Service()
    {
        // 数据库连接串取自web.config，在第一次调用前设置一次
        SQLHelper.ConnectionString = ConfigurationManager.ConnectionStrings["Backend"].ConnectionString;
    }

    /// <summary>
    /// 登录验证
    /// </summary>
    [WebMethod]
    public string LoginValid(string json)
    {
        // A fresh helper serves this request, and the three helper calls below all run on that one
        // instance.
        LoginHelper helper = new LoginHelper();
        // The call runs from the inside out: the json becomes a LoginRequestInfo, LoginValid works
        // on it, and Serialize turns its result into the reply string.
        return helper.Serialize(helper.LoginValid(helper.DeSerialize<LoginRequestInfo>(json)));
    }

    /// <summary>
    /// 获取要下载的类型
    /// </summary>
    [WebMethod]
    public string GetDownType(string json)
    {
        DownHelper helper = new DownHelper();
        // The json has to fit GetDownTypeRequestInfo. Clients address the operation by this
        // method's name, so renaming the method changes the operation they call.
        return helper.Serialize(helper.GetDownType(helper.DeSerialize<GetDownTypeRequestInfo>(json)));
    }

    /// <summary>
    /// 下载数据
    /// </summary>
    [WebMethod]
    public string DownloadData(string json)
    {
        DownHelper helper = new DownHelper();
        // This uses the same helper class as GetDownType but its own instance and its own request
        // type, DownRequestInfo, so the two calls share no data here.
        return helper.Serialize(helper.DownloadData(helper.DeSerialize<DownRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该导游的所有团号
    /// </summary>
    [WebMethod]
    public string GetGroupNo(string json)
    {
        // Every GuideJSHelper operation from here on builds its own instance, so a lookup and a
        // later save for the same group share nothing through this object.
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetGroupNo(helper.DeSerialize<GetGroupNoRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团的包房单列表
    /// </summary>
    [WebMethod]
    public string GetBzNo(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetBzNo(helper.DeSerialize<GetBzNoRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该导游在线填写可用的景点列表
    /// </summary>
    [WebMethod]
    public string GetSpot(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        // GetSpot, GetSpotPrice and GetSpotZB each parse the json into a different request class,
        // so a client moving from one of these calls to the next sends a new json each time.
        return helper.Serialize(helper.GetSpot(helper.DeSerialize<GetSpotRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该景点的标准价格
    /// </summary>
    [WebMethod]
    public string GetSpotPrice(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetSpotPrice(helper.DeSerialize<GetSpotPriceRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该景点的标准讲解情况
    /// </summary>
    [WebMethod]
    public string GetSpotZB(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetSpotZB(helper.DeSerialize<GetSpotZBRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该导游的导游项目在线填写可用的讲解点
    /// </summary>
    [WebMethod]
    public string GetZBDJ(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetZBDJ(helper.DeSerialize<GetZBDJRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该导游的导游项目在线填写可用的讲解情况
    /// </summary>
    [WebMethod]
    public string GetZBData(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetZBData(helper.DeSerialize<GetZBDataRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团包含的酒店列表
    /// </summary>
    [WebMethod]
    public string GetHotel(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetHotel(helper.DeSerialize<GetHotelRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该酒店的标准档位和价格
    /// </summary>
    [WebMethod]
    public string GetHotelPrice(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetHotelPrice(helper.DeSerialize<GetHotelPriceRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团陪同姓名
    /// </summary>
    [WebMethod]
    public string GetGuest(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetGuest(helper.DeSerialize<GetGuestRequestInfo>(json)));
    }

    /// <summary>
    /// 获取物联网统计种类列表
    /// </summary>
    [WebMethod]
    public string GetObjType(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        // GetObjType and GetObj are separate calls with separate request classes, and nothing here
        // carries the list from one into the other.
        return helper.Serialize(helper.GetObjType(helper.DeSerialize<GetObjTypeRequestInfo>(json)));
    }

    /// <summary>
    /// 获取车辆的统计项目列表
    /// </summary>
    [WebMethod]
    public string GetObj(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetObj(helper.DeSerialize<GetObjRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该导游的用车情况
    /// </summary>
    [WebMethod]
    public string GetCar(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetCar(helper.DeSerialize<GetCarRequestInfo>(json)));
    }

    /// <summary>
    /// 获取该团该导游的某类型的用车情况
    /// </summary>
    [WebMethod]
    public string GetCarInfo(string json)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.GetCarInfo(helper.DeSerialize<GetCarInfoRequestInfo>(json)));
    }

    /// <summary>
    /// 保存结算单景点
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_J(string iBz, string groupno, string jd, string crsl, string crjg, string etsl,
        string etjg, string lrsl, string lrjg, string zjmoney, string xsmoney, string qdmoney, string xfmoney,
        string qdh, string filePath, string guid, string personid, string person)
    {
        // Unlike the lookups, the saves take no json. Each SOAP or form field is bound to the
        // parameter of the same name, so a renamed parameter no longer matches what existing
        // clients send.
        GuideJSHelper helper = new GuideJSHelper();
        // Every argument is a string and they are forwarded by position. The order here must
        // follow the helper's parameter list exactly, because two swapped money fields would still
        // compile.
        return helper.Serialize(helper.SaveGuideJS_J(iBz, groupno, jd, crsl, crjg, etsl, etjg, lrsl, lrjg,
            zjmoney, xsmoney, qdmoney, xfmoney, qdh, filePath, guid, personid, person));
    }

    /// <summary>
    /// 保存结算单饭店
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_F(string iBz, string groupno, string hotel, string bzsl, string bzjg,
        string srsl, string srjg, string djsl, string djjg, string qpsl, string qpjg, string jcsl,
        string jcjg, string mfsl, string mfjg, string hz, string zjmoney, string xsmoney, string qdmoney,
        string xfmoney, string qdh, string filePath, string guid, string personid, string person)
    {
        // No arithmetic happens in this method: the paired sl and jg fields, zjmoney and the other
        // money fields reach the helper exactly as sent.
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.SaveGuideJS_F(iBz, groupno, hotel, bzsl, bzjg, srsl, srjg, djsl, djjg,
            qpsl, qpjg, jcsl, jcjg, mfsl, mfjg, hz, zjmoney, xsmoney, qdmoney, xfmoney, qdh, filePath, guid,
            personid, person));
    }

    /// <summary>
    /// 保存结算单餐厅
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_C(string iBz, string groupno, string ct, string cttype, string crsl,
        string crjg, string etsl, string etjg, string zjmoney, string qdmoney, string xfmoney, string xsmoney,
        string qdh, string filePath, string guid, string personid, string person)
    {
        // Here the money fields are declared as zjmoney, qdmoney, xfmoney, xsmoney, which differs
        // from SaveGuideJS_J's zjmoney, xsmoney, qdmoney, xfmoney. The call keeps this method's
        // own order, so the helper's signature must match it and not the order of the other saves.
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.SaveGuideJS_C(iBz, groupno, ct, cttype, crsl, crjg, etsl, etjg,
            zjmoney, qdmoney, xfmoney, xsmoney, qdh, filePath, guid, personid, person));
    }

    /// <summary>
    /// 保存结算单车辆
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_Car(string iBz, string groupno, string cd, string sj, string lxdh, string cph,
        string cxzs, string ycxs, string cf, string qsrq, string jsrq, string xfmoney, string personid,
        string person)
    {
        // This save has no qdh, filePath or guid fields, unlike SaveGuideJS_J, _F and _C, so none
        // of those reach the helper for this kind of entry.
        GuideJSHelper helper = new GuideJSHelper();
        // qsrq and jsrq stay strings here; any date parsing, and whatever an empty value means,
        // happens in the helper if anywhere.
        return helper.Serialize(helper.SaveGuideJS_Car(iBz, groupno, cd, sj, lxdh, cph, cxzs, ycxs, cf, qsrq,
            jsrq, xfmoney, personid, person));
    }

    /// <summary>
    /// 保存结算单其他支出
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_qtzc(string iBz, string groupno, string lb, string dx, string fyzt, string zcsm,
        string sl, string sldw, string dj, string je, string xfmoney, string qdmoney, string qdh,
        string filePath, string guid, string personid, string person)
    {
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.SaveGuideJS_qtzc(iBz, groupno, lb, dx, fyzt, zcsm, sl, sldw, dj, je,
            xfmoney, qdmoney, qdh, filePath, guid, personid, person));
    }

    /// <summary>
    /// 保存结算单导游项目
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_zb(string iBz, string groupno, string djs, string money_j, string money_f,
        string money_c, string money_car, string money_d, string money_qt, string money_rtf, string hjmoney,
        string qdmoney, string xfmoney, string personid, string person)
    {
        GuideJSHelper helper = new GuideJSHelper();
        // hjmoney is taken as sent; this method does not add up the money_ fields to check it.
        return helper.Serialize(helper.SaveGuideJS_zb(iBz, groupno, djs, money_j, money_f, money_c, money_car,
            money_d, money_qt, money_rtf, hjmoney, qdmoney, xfmoney, personid, person));
    }

    /// <summary>
    /// 保存结算单购物
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_GW(string iBz, string groupno, string gwd, string sl_d, string sl_x,
        string sl_l, string jg, string gwjea, string gwjeb, string gwjec, string gwjed, string gwjee,
        string gwjef, string gwjea_ratio, string gwjeb_ratio, string gwjec_ratio, string gwjed_ratio,
        string gwjee_ratio, string gwjef_ratio, string xtje, string tcje, string gwje, string gzje,
        string aveje, string dytca_ratio, string dytcb_ratio, string dytcc_ratio, string dytcd_ratio,
        string dytce_ratio, string dytcf_ratio, string dytca, string dytcb, string dytcc, string dytcd,
        string dytce, string dytcf, string sjtc, string pttc, string gstc, string qdh, string filePath,
        string guid, string personid, string person)
    {
        GuideJSHelper helper = new GuideJSHelper();
        // The gwje, ratio and dytc runs each go from a to f in the same order in the declaration
        // and in the call. A mix-up such as gwjec_ratio in the place of gwjed_ratio would not be
        // caught by the compiler.
        return helper.Serialize(helper.SaveGuideJS_GW(iBz, groupno, gwd, sl_d, sl_x, sl_l, jg, gwjea, gwjeb,
            gwjec, gwjed, gwjee, gwjef, gwjea_ratio, gwjeb_ratio, gwjec_ratio, gwjed_ratio, gwjee_ratio,
            gwjef_ratio, xtje, tcje, gwje, gzje, aveje, dytca_ratio, dytcb_ratio, dytcc_ratio, dytcd_ratio,
            dytce_ratio, dytcf_ratio, dytca, dytcb, dytcc, dytcd, dytce, dytcf, sjtc, pttc, gstc, qdh,
            filePath, guid, personid, person));
    }

    /// <summary>
    /// 保存结算单小团
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_JD(string iBz, string groupno, string jd, string kr, string sl_d_s,
        string jg_d_s, string sl_x_s, string jg_x_s, string sl_l_s, string jg_l_s, string sl_d_z,
        string jg_d_z, string sl_x_z, string jg_x_z, string sl_l_z, string jg_l_z, string lr,
        string dytcratio, string dytc, string sjtc, string qptc, string gstc, string xfmoney, string qdmoney,
        string dyystc, string qdh, string filePath, string guid, string personid, string person)
    {
        GuideJSHelper helper = new GuideJSHelper();
        // The _s and _z sets go through as separate strings, each sl_ next to its jg_, in the
        // declaration's order.
        return helper.Serialize(helper.SaveGuideJS_JD(iBz, groupno, jd, kr, sl_d_s, jg_d_s, sl_x_s, jg_x_s,
            sl_l_s, jg_l_s, sl_d_z, jg_d_z, sl_x_z, jg_x_z, sl_l_z, jg_l_z, lr, dytcratio, dytc, sjtc, qptc,
            gstc, xfmoney, qdmoney, dyystc, qdh, filePath, guid, personid, person));
    }

    /// <summary>
    /// 保存结算单大三等团
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_dsdt(string iBz, string groupno, string rq, string fs, string xm, string je,
        string personid, string person)
    {
        // This is the smallest save: no qdh, file path or guid, only rq, fs, xm, je and the two
        // person fields.
        GuideJSHelper helper = new GuideJSHelper();
        return helper.Serialize(helper.SaveGuideJS_dsdt(iBz, groupno, rq, fs, xm, je, personid, person));
    }

    /// <summary>
    /// 保存结算单其他收入
    /// </summary>
    [WebMethod]
    public string SaveGuideJS_qtsr(string iBz, string groupno, string lb, string dx, string fylb, string srsm,
        string sl, string sldw, string dj, string je, string xsmoney, string qdmoney, string ywrq, string qdh,
        string filePath, string guid, string personid, string person)
    {
        GuideJSHelper helper = new GuideJSHelper();
        // It is laid out like SaveGuideJS_qtzc, with fylb and srsm in place of fyzt and zcsm,
        // xsmoney in place of xfmoney, and an extra ywrq before qdh.
        return helper.Serialize(helper.SaveGuideJS_qtsr(iBz, groupno, lb, dx, fylb, srsm, sl, sldw, dj, je,
            xsmoney, qdmoney, ywrq, qdh, filePath, guid, personid, person));
    }

    /// <summary>
    /// 同步班次大巴info
    /// </summary>
    [WebMethod]
    public string BcdyInfo(string json)
    {
        // The Bcdy operations below mix both styles: some read one json string, while
        // UpdateBcdyend and the Save ones take separate form fields.
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.BcdyInfo(helper.DeSerialize<BcdyinfoRequestInfo>(json)));
    }

    /// <summary>
    /// 班次已完成
    /// </summary>
    [WebMethod]
    public string UpdateBcdyend(string cGuide_bc, string cCarNo, string tDate, string iEnd)
    {
        // iEnd and tDate arrive as strings, so whatever happens to an empty or malformed value is
        // decided inside UpdateBcdyend and not here.
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.UpdateBcdyend(cGuide_bc, cCarNo, tDate, iEnd));
    }

    /// <summary>
    /// 同步班次大巴节点
    /// </summary>
    [WebMethod]
    public string Bcdyspot(string json)
    {
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.Bcdyspot(helper.DeSerialize<BcdyspotRequestInfo>(json)));
    }

    /// <summary>
    /// 获取/查询节点游客
    /// </summary>
    [WebMethod]
    public string Bcdyjdperson(string json)
    {
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.Bcdyjdperson(helper.DeSerialize<BcdyjdpersonRequestInfo>(json)));
    }

    /// <summary>
    /// 保存&lt;节点&gt;费用
    /// </summary>
    [WebMethod]
    public string SaveBcdyjd(string cGuide_bc, string cCarNo, string cSpot, string tDate, string igKey,
        string ia, string sk, string bz)
    {
        BcdyHelper helper = new BcdyHelper();
        // The cGuide_bc, cCarNo and tDate trio recurs across the Bcdy saves, and it is passed
        // through untouched, so the helper sees exactly what the client sent.
        return helper.Serialize(helper.SaveBcdyjd(cGuide_bc, cCarNo, cSpot, tDate, igKey, ia, sk, bz));
    }

    /// <summary>
    /// 获取班次批次
    /// </summary>
    [WebMethod]
    public string Bcdypc(string json)
    {
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.Bcdypc(helper.DeSerialize<BcdypcRequestInfo>(json)));
    }

    /// <summary>
    /// 获取散客(点名)
    /// </summary>
    [WebMethod]
    public string Bcdydmperson(string json)
    {
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.Bcdydmperson(helper.DeSerialize<BcdydmpersonRequestInfo>(json)));
    }

    /// <summary>
    /// 确认点名
    /// </summary>
    [WebMethod]
    public string SaveBcdydm(string cGuide_bc, string cCarNo, string cDriver, string tDate, string igKey,
        string flag, string cMemo, string mx)
    {
        BcdyHelper helper = new BcdyHelper();
        // mx is a single string field, and whatever the client packs into it goes on unparsed,
        // because this method does no splitting or validation.
        return helper.Serialize(helper.SaveBcdydm(cGuide_bc, cCarNo, cDriver, tDate, igKey, flag, cMemo, mx));
    }

    /// <summary>
    /// 获取散客(查询名单)
    /// </summary>
    [WebMethod]
    public string Bcdydmpersoncx(string json)
    {
        BcdyHelper helper = new BcdyHelper();
        return helper.Serialize(helper.Bcdydmpersoncx(helper.DeSerialize<BcdydmpersoncxRequestInfo>(json)));
    }

    /// <summary>
    /// 保存&lt;班次&gt;费用
    /// </summary>
    [WebMethod]
    public string SaveBcdybz(string cGuide_bc, string cCarNo, string bc, string cDriver, string tDate,
        string dfmoney, string tcmoney, string cMemo)
    {
        BcdyHelper helper = new BcdyHelper();
        // dfmoney and tcmoney are forwarded as text without being added up or checked.
        return helper.Serialize(helper.SaveBcdybz(cGuide_bc, cCarNo, bc, cDriver, tDate, dfmoney, tcmoney,
            cMemo));
    }
}
