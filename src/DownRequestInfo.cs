/*
 * Request contract carrying the type that DownloadData passes as @type.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

[DataContract]
public class DownRequestInfo
{
    [DataMember]
    public string type { get; set; }
}
