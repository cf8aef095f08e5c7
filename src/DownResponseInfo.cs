/*
 * Response contracts for DownloadData, holding a status code, a message and a detail list with one
 * name per row.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

[DataContract]
public class DownResponseInfo
{
    //返回代码：0为失败，1为成功
    [DataMember]
    public string retcode { get; set; }
    //返回信息
    [DataMember]
    public string retmsg { get; set; }
    /// <summary>
    /// DownloadData sets this to an empty list before any failure check.
    /// </summary>
    [DataMember]
    public List<DownDetailResponseInfo> details { get; set; }
}

[DataContract]
public class DownDetailResponseInfo
{
    [DataMember]
    public string name { get; set; }
}
