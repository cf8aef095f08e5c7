/*
 * Data contract with three string fields, serialized as JSON members under their property names.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

[DataContract]
public class BcdydmpersoncxRequestInfo
{
    //驾驶证号
    [DataMember]
    public string guide { get; set; }
    //证件号
    [DataMember]
    public string carno { get; set; }
    //年份（2014年）
    [DataMember]
    public string rq { get; set; }
}
