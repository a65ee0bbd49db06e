/*
 * Drives the sign-in and re-login pages through Site, a client that keeps its cookies and does not
 * follow redirects, so each test reads the status and Location of the sign-in response itself.
 * Site.Query reads and changes the site's database directly. The tests run one at a time because
 * they share that database, and one test changes a group setting in it for the length of a single
 * post.
 */
using System;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LoginTests
    {
        [Fact]
        public void SignInFindsTheDistributorByHostAndRecordsTheSession()
        {
            Site site = new Site();
            // The page is fetched first because Post sends the hidden fields of the last page it
            // got, and the sign-in form needs them.
            site.Get("Login.aspx");
            Assert.Contains("Sunshine Investments", site.Text);
            Assert.Contains("Contact: 12 MG Road, Bengaluru 560001", site.Text);
            Assert.Contains("Phone:080-25550101", site.Text);
            // A Site built with a host name sends it as the Host header, so the same page shows a
            // different distributor's name: the distributor is chosen by host.
            Assert.Contains("Demo Distributor", new Site("demo").Get("Login.aspx"));

            site.Post("Login.aspx", "txtLoginName=sharma", "txtPassword=wrong", "btnSignIn.x=1", "btnSignIn.y=1");
            Assert.Equal(HttpStatusCode.OK, site.Status);
            Assert.Contains("Incorrect Login Name/Password", site.Text);

            // The highest session id before sign-in lets the later query find only the rows this
            // sign-in adds; COALESCE gives 0 when the table is empty.
            int lastSession = Convert.ToInt32(Site.Query("SELECT COALESCE(MAX(SessID), 0) FROM mfwe.LoginSess").Rows[0][0]);
            // With DefaView set on group 1, the sign-in lands on the folio ledger page rather than
            // the valuation page; the finally block puts it back even if the post throws, so later
            // sign-ins land where the other tests expect.
            Site.Query("UPDATE GrouMast SET DefaView = 3 WHERE GrouID = 1");
            try
            {
                site.Post("Login.aspx", "txtLoginName=sharma", "txtPassword=Sharma@123", "btnSignIn.x=1", "btnSignIn.y=1");
            }
            finally
            {
                Site.Query("UPDATE GrouMast SET DefaView = 0 WHERE GrouID = 1");
            }
            Assert.Equal(HttpStatusCode.Found, site.Status);
            Assert.Equal("/FolioLedgerReport.aspx", site.Location);
            // The join needs a data-access row for the new session, so exactly one row proves that
            // both the session and its group were recorded.
            var session = Site.Query("SELECT s.SessID, s.AppID, s.SQLSessID, a.GrouID FROM mfwe.LoginSess s JOIN mfwe.LoginDataAcce a ON a.SessID = s.SessID WHERE s.SessID > @Last", "@Last", lastSession);
            Assert.Equal(1, session.Rows.Count);
            Assert.Equal(4, Convert.ToInt32(session.Rows[0]["AppID"]));
            Assert.Equal(1, Convert.ToInt32(session.Rows[0]["GrouID"]));
            Assert.NotEqual(DBNull.Value, session.Rows[0]["SQLSessID"]);

            // The form posted once its session has ended finds the distributor again.
            Site later = new Site { Html = new Site().Get("Login.aspx") };
            // This client has no cookies of its own, only the form fields of a page fetched by
            // another client, and the sign-in still succeeds; with DefaView back to 0 it lands on
            // the valuation page.
            later.Post("Login.aspx", "txtLoginName=sharma", "txtPassword=Sharma@123", "btnSignIn.x=1", "btnSignIn.y=1");
            Assert.Equal("/PortfolioValuationReport.aspx", later.Location);
        }

        [Fact]
        public void SignInRefusesABacktickAndEmptyFields()
        {
            Site site = new Site();
            site.Get("Login.aspx");
            // A backtick in the login name is refused with a message, and no redirect follows.
            site.Post("Login.aspx", "txtLoginName=sha`rma", "txtPassword=Sharma@123", "btnSignIn.x=1", "btnSignIn.y=1");
            Assert.Contains("Please enter valid login name / password", site.Text);
            Assert.Null(site.Location);

            // Empty fields are stopped by the two required-field validators, which the page then
            // renders in red.
            site.Post("Login.aspx", "txtLoginName=", "txtPassword=", "btnSignIn.x=1", "btnSignIn.y=1");
            Assert.Matches("id=\"reqValidator1\"[^>]*style=\"color:Red;\">Please enter the login name", site.Html);
            Assert.Matches("id=\"reqValidator2\"[^>]*style=\"color:Red;\">Please enter the password", site.Html);
        }

        [Fact]
        public void FormPostSignsInOnAKnownHostOnly()
        {
            Site site = new Site();
            // No page was fetched first, so Html is null and only these two fields are posted; a
            // known host still signs in.
            site.Post("Login.aspx", "UserName=sharma", "Password=Sharma@123");
            Assert.Equal(HttpStatusCode.Found, site.Status);
            Assert.Equal("/PortfolioValuationReport.aspx", site.Location);

            // A host with no distributor gets a redirect to the error page, and that page shows
            // the error text.
            Site stranger = new Site("unknown.example");
            stranger.Post("Login.aspx", "UserName=sharma", "Password=Sharma@123");
            Assert.Equal("/ErrorPage.aspx", stranger.Location);
            Assert.Contains("Sorry, an error has occurred.", stranger.Follow());
        }

        /// <summary>
        /// Each Mode value gets its own message; mode 0 also puts the mail value into its text.
        /// </summary>
        [Theory]
        [InlineData(0, "The password has been sent successfully on a@b.example")]
        [InlineData(1, "Login Name changed successfully")]
        [InlineData(2, "Password changed successfully, please click here to Re-Login")]
        [InlineData(3, "Session expired")]
        [InlineData(4, "Password changed successfully")]
        public void ReLoginShowsTheMessageOfItsMode(int mode, string message)
        {
            Site site = new Site();
            site.Get("ReLogin.aspx?Mode=" + mode + "&mail=a@b.example");
            Assert.Contains(message, site.Text);
        }
    }
}
