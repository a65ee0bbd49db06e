/*
 * Drives the web site through the Site helper, mostly signed in as group 2, and checks the session
 * gate's redirects, the per-day error log files, and the change-password, forgot-password and
 * change-login forms. Each form is fetched once before it is posted, so the post carries the
 * page's form state. Image buttons are posted as name.x/name.y pairs, as browsers post image
 * inputs. Changes to GrouMast are written back in finally blocks, so a failing assertion does not
 * leave group 2 with a changed name or password for later tests. Mail is checked by reading only
 * what the mail log gained after a recorded length.
 */
using System;
using System.IO;
using System.Net;
using Bralerio.Shared.Web.VMGold;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The session gate, the error log and the password and login-name jobs. Changes are made on
    /// group 2 (mehta) and undone at once.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// This is the Password column value group 2 holds before the tests. The finally blocks
        /// write it back so that later tests can still sign in with the original password.
        /// </summary>
        private const string MehtaPassword = "FVGavhJxCVZEuLcQh+aQLQ==";

        [Fact]
        public void SessionGateSendsStrangersToLoginAndEndedSessionsToReLogin()
        {
            Site stranger = new Site();
            stranger.Get("ChangePassword.aspx");
            Assert.Equal("/Login.aspx", stranger.Location);
            // These pages are reachable without a session; each one gets a fresh Site, so no
            // cookie from an earlier request can make a page pass.
            foreach (string page in new[] { "Login.aspx", "ForgotPassword.aspx", "ReLogin.aspx?Mode=3", "ErrorPage.aspx" })
            {
                Site free = new Site();
                free.Get(page);
                Assert.Equal(HttpStatusCode.OK, free.Status);
            }

            Site site = new Site().SignIn("mehta", "Mehta@123");
            site.Get("ChangeLogin.aspx");
            Assert.Equal(HttpStatusCode.OK, site.Status);
            // The test expects that visiting ReLogin with Mode=2 ends the session. The gate then
            // sends the next protected page to ReLogin with mode=3 instead of to Login. The
            // lower-case key in the expected Location is compared exactly.
            site.Get("ReLogin.aspx?Mode=2");
            site.Get("ChangePassword.aspx");
            Assert.Equal("/ReLogin.aspx?mode=3", site.Location);
        }

        [Fact]
        public void UnhandledErrorIsLoggedInTheDaysFileAndShowsTheErrorPage()
        {
            string day = "_Log_" + DateTime.Now.ToString("ddMMyyyy") + ".txt";
            // A fresh 32-digit hex value makes this run's log entry unique, so Contains cannot
            // match an entry left by an earlier run in the same day's file.
            string marker = Guid.NewGuid().ToString("N");
            Site site = new Site();
            // Mode=x is not a number, so the page fails while reading it. The error message
            // expected below is the one a failed integer parse gives.
            site.Get("ReLogin.aspx?Mode=x&mail=" + marker);
            Assert.Equal("/ErrorPage.aspx", site.Location);
            Assert.Contains("Sorry, an error has occurred.", site.Follow());
            string log = File.ReadAllText(Path.Combine(Root(), "src/App_Data/ErrorLog", day));
            Assert.Contains("Error in: " + Site.Url + "ReLogin.aspx?Mode=x&mail=" + marker + Environment.NewLine + "Error Message: Input string was not in a correct format.", log);

            // The same failure while signed in goes to a separate file whose name starts with
            // "localhost" before the date part. The anonymous entry above is in the file with no
            // prefix.
            site.SignIn("mehta", "Mehta@123").Get("ReLogin.aspx?Mode=x&mail=signed" + marker);
            Assert.Equal("/ErrorPage.aspx", site.Location);
            Assert.Contains("signed" + marker, File.ReadAllText(Path.Combine(Root(), "src/App_Data/ErrorLog", "localhost" + day)));
        }

        [Fact]
        public void ChangePasswordStoresTheNewPasswordEncrypted()
        {
            Site site = new Site().SignIn("mehta", "Mehta@123");
            site.Get("ChangePassword.aspx");
            try
            {
                site.Post("ChangePassword.aspx", "txtOldPwd=Mehta@123", "txtNewPwd=Mehta@456", "txtCfmPwd=Mehta@456", "btnSubmit.x=1", "btnSubmit.y=1");
                Assert.Equal("/ReLogin.aspx?Mode=2", site.Location);
                // This holds only if EncryptPassword gives the same output for the same input each
                // time, since the stored value is compared by equality.
                Assert.Equal(new WebLibrary().EncryptPassword("Mehta@456"), Password());
                Assert.Contains("Password changed successfully", site.Follow());
                // A successful sign-in answers with a 302 redirect, while a refused one shows the
                // login page again with the error text.
                Assert.Equal(HttpStatusCode.Found, new Site().SignIn("mehta", "Mehta@456").Status);
                Assert.Contains("Incorrect Login Name/Password", new Site().SignIn("mehta", "Mehta@123").Text);
            }
            finally
            {
                Site.Query("UPDATE GrouMast SET Password = @P WHERE GrouID = 2", "@P", MehtaPassword);
            }
        }

        [Fact]
        public void ChangePasswordRefusesAWrongOldPasswordAndTheDemoSiteAndCancelsHome()
        {
            Site site = new Site().SignIn("mehta", "Mehta@123");
            // This is the redirect target right after sign-in; cancelling a form is expected to
            // lead back to it.
            string home = site.Location;
            Site demo = new Site("demo").SignIn("mehta", "Mehta@123");
            try
            {
                site.Get("ChangePassword.aspx");
                site.Post("ChangePassword.aspx", "txtOldPwd=Wrong@123", "txtNewPwd=Mehta@456", "txtCfmPwd=Mehta@456", "btnSubmit.x=1", "btnSubmit.y=1");
                Assert.Contains("Please enter the valid password", site.Text);
                // The form is checked on the server too: a confirmation that differs changes nothing.
                site.Post("ChangePassword.aspx", "txtOldPwd=Mehta@123", "txtNewPwd=Mehta@456", "txtCfmPwd=Mehta@789", "btnSubmit.x=1", "btnSubmit.y=1");
                // ASP.NET writes visibility:hidden into a validator's style when it passes, so
                // matching the style that ends right after color:Red shows the mismatch message is
                // actually displayed.
                Assert.Matches("id=\"CompareNewCfmPwd\"[^>]*style=\"color:Red;\">The new and confirm passwords do not match", site.Html);

                demo.Get("ChangePassword.aspx");
                demo.Post("ChangePassword.aspx", "txtOldPwd=Mehta@123", "txtNewPwd=Mehta@456", "txtCfmPwd=Mehta@456", "btnSubmit.x=1", "btnSubmit.y=1");
                Assert.Contains("Sorry, this feature is not available for Demo site", demo.Text);
                // Neither the wrong old password, the mismatched confirmation nor the demo site
                // changed the stored value.
                Assert.Equal(MehtaPassword, Password());
            }
            finally
            {
                Site.Query("UPDATE GrouMast SET Password = @P WHERE GrouID = 2", "@P", MehtaPassword);
            }
            // Cancel is posted after the cleanup, and it changes no data either way.
            site.Post("ChangePassword.aspx", "btnCancel.x=1", "btnCancel.y=1");
            Assert.Equal(home, site.Location);
        }

        [Fact]
        public void ForgotPasswordMailsTheLoginDetailsToTheMember()
        {
            Site site = new Site();
            site.Get("Login.aspx");
            site.Get("ForgotPassword.aspx");
            // This is the mail log's length before the post; NewMail returns only what was
            // appended after it.
            long sent = new FileInfo(MailLog()).Length;
            site.Post("ForgotPassword.aspx", "txtLogin=mehta", "btnSubmit.x=1", "btnSubmit.y=1");
            // The member's address is not shown to whoever asked.
            Assert.Equal("/ReLogin.aspx?Mode=0", site.Location);
            site.Follow();
            Assert.Contains("The password has been sent successfully, please click here to Re-Login", site.Text);
            Assert.DoesNotContain("vikram@mehta.example", site.Html);

            string mail = NewMail(sent);
            Assert.Contains("From: <noreply@mfportfolio.example>", mail);
            Assert.Contains("To: <vikram@mehta.example>", mail);
            Assert.Contains("Subject: Password Request for localhost", mail);
            // These are verbatim strings, so \t is a backslash and a t, not a tab. The log must
            // hold those two characters and the quote after each value.
            Assert.Contains(@"Login Name\t: mehta'", mail);
            // The mail carries the password as typed at sign-in, not the value stored in GrouMast.
            Assert.Contains(@"Password  \t: Mehta@123'", mail);
        }

        [Fact]
        public void ForgotPasswordRefusesAnUnknownLoginAndCancelsToLogin()
        {
            Site site = new Site();
            site.Get("Login.aspx");
            site.Get("ForgotPassword.aspx");
            long sent = new FileInfo(MailLog()).Length;
            site.Post("ForgotPassword.aspx", "txtLogin=nobody", "btnSubmit.x=1", "btnSubmit.y=1");
            Assert.Contains("Invalid Login name or Email ID", site.Text);
            // An empty string means nothing was appended to the mail log, so no mail was sent for
            // an unknown login.
            Assert.Equal("", NewMail(sent));

            site.Post("ForgotPassword.aspx", "btnCancel.x=1", "btnCancel.y=1");
            Assert.Equal("/Login.aspx", site.Location);
        }

        [Fact]
        public void ChangeLoginStoresTheNewNameForTheGroup()
        {
            Site site = new Site().SignIn("mehta", "Mehta@123");
            site.Get("ChangeLogin.aspx");
            try
            {
                site.Post("ChangeLogin.aspx", "txtLoginName=mehta.new", "btnSubmit.x=1", "btnSubmit.y=1");
                Assert.Equal("/ReLogin.aspx?Mode=1", site.Location);
                // The new name is read back from the database, not just from the page's message.
                Assert.Equal("mehta.new", Site.Query("SELECT LoginName FROM GrouMast WHERE GrouID = 2").Rows[0][0]);
                Assert.Contains("Login Name changed successfully", site.Follow());
                Assert.Equal(HttpStatusCode.Found, new Site().SignIn("mehta.new", "Mehta@123").Status);
            }
            finally
            {
                Site.Query("UPDATE GrouMast SET LoginName = 'mehta' WHERE GrouID = 2");
            }
        }

        [Fact]
        public void ChangeLoginRequiresANameAndCancelsHome()
        {
            Site site = new Site().SignIn("mehta", "Mehta@123");
            string home = site.Location;
            site.Get("ChangeLogin.aspx");
            try
            {
                // An empty name must show the required-name validator as visible, and the stored
                // name must stay as it was.
                site.Post("ChangeLogin.aspx", "txtLoginName=", "btnSubmit.x=1", "btnSubmit.y=1");
                Assert.Matches("id=\"LoginNameValidator\"[^>]*style=\"color:Red;\">Please enter the new login name", site.Html);
                Assert.Equal("mehta", Site.Query("SELECT LoginName FROM GrouMast WHERE GrouID = 2").Rows[0][0]);
            }
            finally
            {
                Site.Query("UPDATE GrouMast SET LoginName = 'mehta' WHERE GrouID = 2");
            }
            site.Post("ChangeLogin.aspx", "btnCancel.x=1", "btnCancel.y=1");
            Assert.Equal(home, site.Location);
        }

        private static string Password()
        {
            return (string)Site.Query("SELECT Password FROM GrouMast WHERE GrouID = 2").Rows[0][0];
        }

        /// <summary>The project folder: the one holding start.sh, above the tests' output.</summary>
        private static string Root()
        {
            // This walks up from the test output folder one level at a time. TrimEnd is needed
            // because GetDirectoryName of a path ending in '/' returns the same folder, which
            // would loop forever. If no folder up to the root holds start.sh, the path calls end
            // in an exception.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "start.sh")))
                folder = Path.GetDirectoryName(folder.TrimEnd('/'));
            return folder;
        }

        private static string MailLog()
        {
            return Path.Combine(Root(), "run/mail.log");
        }

        /// <summary>What the mail stand-in wrote after the given length of its log.</summary>
        private static string NewMail(long from)
        {
            // FileShare.ReadWrite lets the file open while the mail writer may still hold it open
            // for writing.
            using (FileStream log = new FileStream(MailLog(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Seeking to the old length skips earlier mail, so ReadToEnd gives only this
                // test's output, which is empty when nothing was sent.
                log.Seek(from, SeekOrigin.Begin);
                return new StreamReader(log).ReadToEnd();
            }
        }
    }
}
