/*
 * Posts a form field named json to the hosted site's GetGroupNo page and checks that the reply
 * text contains the same JSON the direct call returns. The site must be running at the address
 * used.
 */
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Xunit;

public class SiteTests : ServiceTest
{
    [Fact]
    public void The_site_answers_a_form_post_with_the_helpers_json()
    {
        Exec("INSERT INTO gp (gp_cNo, gp_cGuide) VALUES (@p0, @p1)", "T001", "D001");
        using (WebClient client = new WebClient())
        {
            byte[] reply = client.UploadValues("http://127.0.0.1:8080/Service.asmx/GetGroupNo",
                new NameValueCollection { { "json", "{\"personid\":\"D001\"}" } });
            Assert.Contains("{\"nos\":\"T001\",\"retcode\":\"1\",\"retmsg\":\"\"}", Encoding.UTF8.GetString(reply));
        }
    }
}
