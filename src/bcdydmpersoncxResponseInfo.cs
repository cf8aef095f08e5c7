/*
 * Response contract with the same retcode and retmsg pair as the others, plus persons as a single
 * string.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

[DataContract]
public class BcdydmpersoncxResponseInfo
{
    //返回代码：0为失败，1为成功
    [DataMember]
    public string retcode { get; set; }
    //返回信息
    [DataMember]
    public string retmsg { get; set; }
    //人员编码
    [DataMember]
    public string persons { get; set; }
}
