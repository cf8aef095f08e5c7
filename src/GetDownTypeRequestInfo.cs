/*
 * Request contract for GetDownType, where a null request fails with retcode "0".
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

[DataContract]
public class GetDownTypeRequestInfo
{
    //人员ID
    [DataMember]
    public string personid { get; set; }
}
