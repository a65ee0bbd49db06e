using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using MySqlConnector;

namespace Tests
{
    /// <summary>
    /// A browser on the running site (start.sh): keeps its cookies, does not follow redirects, and
    /// posts a page's form back with the page's hidden fields.
    /// </summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://localhost:8080/";
        private readonly HttpClient client;
        private readonly string host;

        public Site(string host = null)
        {
            this.host = host;
            client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
            client.Timeout = TimeSpan.FromMinutes(3);
        }

        public HttpStatusCode Status { get; private set; }
        public string Location { get; private set; }
        public string Html { get; set; }

        /// <summary>The page's text without its tags, white space folded.</summary>
        public string Text
        {
            get { return Regex.Replace(HttpUtility.HtmlDecode(Regex.Replace(Html, "<[^>]*>", " ")), @"\s+", " "); }
        }

        public string Get(string page)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, Url + page));
        }

        /// <summary>Posts the last page's form with its hidden fields and these "name=value" fields.</summary>
        public string Post(string page, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html ?? "", "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                Match name = Regex.Match(input.Value, "name=\"([^\"]*)\"");
                Match value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
                if (name.Success)
                    form[name.Groups[1].Value] = value.Success ? HttpUtility.HtmlDecode(value.Groups[1].Value) : "";
            }
            foreach (string field in fields)
            {
                int equals = field.IndexOf('=');
                form[field.Substring(0, equals)] = field.Substring(equals + 1);
            }
            // Encoded here: FormUrlEncodedContent refuses a value (a grid's view state) over 65519 characters.
            string body = string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value)));
            return Send(new HttpRequestMessage(HttpMethod.Post, Url + page) { Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded") });
        }

        /// <summary>Opens the page the last response redirected to.</summary>
        public string Follow()
        {
            return Get(Location.TrimStart('/'));
        }

        /// <summary>A file of the site, as this browser gets it.</summary>
        public byte[] Download(string path)
        {
            return client.GetByteArrayAsync(Url + path).Result;
        }

        public Site SignIn(string login = "sharma", string password = "Sharma@123")
        {
            Get("Login.aspx");
            Post("Login.aspx", "txtLoginName=" + login, "txtPassword=" + password, "btnSignIn.x=1", "btnSignIn.y=1");
            return this;
        }

        private string Send(HttpRequestMessage request)
        {
            if (host != null)
                request.Headers.Host = host;
            HttpResponseMessage response = client.SendAsync(request).Result;
            Status = response.StatusCode;
            Location = response.Headers.Location == null ? null : response.Headers.Location.OriginalString;
            Html = response.Content.ReadAsStringAsync().Result;
            return Html;
        }

        /// <summary>
        /// The rows of the table (a grid or a chart) with that id, each the text of its cells;
        /// hidden cells and header rows only when asked for.
        /// </summary>
        public static List<string[]> Rows(string html, string id, bool hidden = false, bool headers = false)
        {
            string table = Regex.Match(html, "<table[^>]*id=\"" + id + "\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(table, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(tr => Regex.Matches(tr.Groups[1].Value, "<t([hd])([^>]*)>(.*?)</t[hd]>", RegexOptions.Singleline).Cast<Match>()
                    .Where(c => (headers || c.Groups[1].Value == "d") && (hidden || !c.Groups[2].Value.Contains("display:none")))
                    .Select(c => Regex.Replace(HttpUtility.HtmlDecode(Regex.Replace(c.Groups[3].Value, "<[^>]*>", "")), @"\s+", " ").Trim()).ToArray())
                .Where(cells => cells.Length > 0).ToList();
        }

        /// <summary>Runs SQL on the site's database as the site's user.</summary>
        public static DataTable Query(string sql, params object[] nameValues)
        {
            using (MySqlConnection connection = new MySqlConnection("Server=127.0.0.1;User ID=mfweb;Password=mfweb;Database=mfclient"))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < nameValues.Length; i += 2)
                    command.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
                DataTable table = new DataTable();
                using (MySqlDataReader reader = command.ExecuteReader())
                    table.Load(reader);
                return table;
            }
        }
    }
}
