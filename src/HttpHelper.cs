/*
 * Declares the data-contract types exchanged as JSON, each Get...RequestInfo holding the string
 * fields sent for one query and its matching Get...ResponseInfo holding the reply. Every response
 * type starts with retcode and retmsg and adds payload strings after them. No DataMember sets a
 * Name, so the JSON keys equal the property names exactly and are case-sensitive. Every member is
 * a string, so every value travels as a JSON string or null. Instances go to and from JSON through
 * DataContractJsonSerializer, for example with LoginHelper.Serialize and DeSerialize.
 */
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web;

/// <summary>
/// Holds only retcode and retmsg, the pair that opens every response type here, so it can read the
/// status of any of those replies; the serializer skips the JSON keys it has no member for.
/// </summary>
[DataContract]
public class GuideJSResponseInfo
{
    [DataMember]
    public string retcode {get;set;}
    [DataMember]
    public string retmsg {get;set;}
}

/// <summary>
/// An unset field is still written, as null: with only personid set to "7" this serializes as
/// {"groupno":null,"personid":"7"}.
/// </summary>
[DataContract]
public class GetBzNoRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string personid { get; set; }
}
/// <summary>
/// bznos is a single string rather than an array, so a reply with several values has to carry them
/// inside that one string.
/// </summary>
[DataContract]
public class GetBzNoResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string bznos { get; set; }
}

/// <summary>
/// personid is the only input, so the JSON body is just {"personid":...}.
/// </summary>
[DataContract]
public class GetGroupNoRequestInfo
{
    [DataMember]
    public string personid { get; set; }
}
[DataContract]
public class GetGroupNoResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string nos { get; set; }
}

/// <summary>
/// Members are written in alphabetical order, not declaration order, so this type serializes as
/// groupno, guide, self.
/// </summary>
[DataContract]
public class GetSpotRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string self { get; set; }
}
[DataContract]
public class GetSpotResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string spots { get; set; }
}

/// <summary>
/// Declared as guide, groupno, spot but serialized as groupno, guide, spot, because members without
/// an Order are sorted by name; a receiver that reads by key is unaffected.
/// </summary>
[DataContract]
public class GetSpotPriceRequestInfo
{
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string spot { get; set; }
}
/// <summary>
/// person_l, person_d, person_x and price are strings, so any arithmetic needs parsing by the
/// caller, and a key absent from the reply leaves its property null.
/// </summary>
[DataContract]
public class GetSpotPriceResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }

    [DataMember]
    public string person_l { get; set; }
    [DataMember]
    public string person_d { get; set; }
    [DataMember]
    public string person_x { get; set; }
    [DataMember]
    public string price { get; set; }
}

/// <summary>
/// Has the same two fields as GetHotelRequestInfo, GetZBDJRequestInfo, GetGuestRequestInfo and
/// GetCarRequestInfo, but each query keeps its own contract type.
/// </summary>
[DataContract]
public class GetSpotZBRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
}
[DataContract]
public class GetSpotZBResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string spots { get; set; }
}

[DataContract]
public class GetHotelRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
}
[DataContract]
public class GetHotelResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string hotels { get; set; }
}

[DataContract]
public class GetHotelPriceRequestInfo
{
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string hotel { get; set; }
}
/// <summary>
/// Nine payload strings follow retcode and retmsg; because the JSON keys are the property names,
/// renaming a property changes the wire format unless a DataMember Name keeps the old key.
/// </summary>
[DataContract]
public class GetHotelPriceResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }

    [DataMember]
    public string hz { get; set; }
    [DataMember]
    public string bzsl { get; set; }
    [DataMember]
    public string bzjg { get; set; }
    [DataMember]
    public string srsl { get; set; }
    [DataMember]
    public string srjg { get; set; }
    [DataMember]
    public string djsl { get; set; }
    [DataMember]
    public string djjg { get; set; }
    [DataMember]
    public string qpsl { get; set; }
    [DataMember]
    public string qpjg { get; set; }
}

[DataContract]
public class GetZBDJRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }  
}
[DataContract]
public class GetZBDJResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string djs { get; set; }
}
/// <summary>
/// Adds enter to the groupno and guide pair; like every other field it is a string, so its value
/// has to be sent in string form.
/// </summary>
[DataContract]
public class GetZBDataRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string enter { get; set; }
}
/// <summary>
/// Member names mix case, such as gpzb_mMoney_f; matching is case-sensitive, so a reply key spelled
/// gpzb_mmoney_f would leave the property null.
/// </summary>
[DataContract]
public class GetZBDataResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string gpzb_mMoney_f { get; set; }
    [DataMember]
    public string gpzb_mMoney_c { get; set; }
    [DataMember]
    public string gpzb_mCar { get; set; }
    [DataMember]
    public string gpzb_mPrice_svr { get; set; }
    [DataMember]
    public string gpzb_mPerson { get; set; }
    [DataMember]
    public string gpzb_mMoney { get; set; }
}

[DataContract]
public class GetGuestRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
}
[DataContract]
public class GetGuestResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string guests { get; set; }
}

/// <summary>
/// Has no members, so it serializes to {}.
/// </summary>
[DataContract]
public class GetObjTypeRequestInfo
{
}
[DataContract]
public class GetObjTypeResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string names { get; set; }
}
[DataContract]
public class GetObjRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string type { get; set; }
}
/// <summary>
/// Shares the names field with GetObjTypeResponseInfo but is a separate contract, so changing one
/// does not change the other.
/// </summary>
[DataContract]
public class GetObjResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string names { get; set; }
}

[DataContract]
public class GetCarRequestInfo
{
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string guide { get; set; }
}
[DataContract]
public class GetCarResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string cars { get; set; }
}

[DataContract]
public class GetCarInfoRequestInfo
{
    [DataMember]
    public string guide { get; set; }
    [DataMember]
    public string groupno { get; set; }
    [DataMember]
    public string car { get; set; }
}
/// <summary>
/// price, begin, end and xfmoney are strings, so deserialization does no conversion or range check
/// on them.
/// </summary>
[DataContract]
public class GetCarInfoResponseInfo
{
    [DataMember]
    public string retcode { get; set; }
    [DataMember]
    public string retmsg { get; set; }
    [DataMember]
    public string driver { get; set; }
    [DataMember]
    public string tel { get; set; }
    [DataMember]
    public string carno { get; set; }
    [DataMember]
    public string cartype { get; set; }
    [DataMember]
    public string ia { get; set; }
    [DataMember]
    public string usetype { get; set; }
    [DataMember]
    public string price { get; set; }
    [DataMember]
    public string begin { get; set; }
    [DataMember]
    public string end { get; set; }
    [DataMember]
    public string xfmoney { get; set; }
}
