/*
 * Exercises the Navigator service over HTTP against the running site. Each test seeds its own rows
 * through Site.Exec, using fresh keys or random numbers, then posts a JSON body and checks fields
 * of the parsed answer. MakePending, MakeQuote and MakeSite are public static so ProxyTests can
 * seed the same data to compare tiers. The tests share no state except the database, and the
 * seeded keys keep runs from reading each other's rows.
 */
using System;
using System.Linq;

namespace AlmeLia.Tests
{
    public class NavigatorTests
    {
        /// <summary>Three requests waiting for a new signer's signature; returns the signer's number.</summary>
        public static string MakePending(out int nFirstReq)
        {
            // The signer gets no EMPLOYEES row, only the requester does, because the assertions
            // expect FullName to be the requester's name.
            string strSigner = Site.NewKey("S");
            string strRequester = Site.NewKey("R");
            Site.Exec("INSERT INTO EMPLOYEES (EMP_NO, EMP_FULL_NAME, EMP_FULL_NAME_AR) VALUES (@p0, 'Req Person', 'طالب')", strRequester);
            // The start is drawn from [1000000, 2000000000), so adding 2 below cannot overflow and
            // clashes with earlier runs' request numbers are unlikely.
            nFirstReq = Random.Shared.Next(1000000, 2000000000);
            // Request i gets number nFirstReq+i and is dated i days after the first at the same
            // hour, so the highest number is also the newest.
            for (int i = 0; i < 3; i++)
                Site.Exec("INSERT INTO PENDING_REQUESTS VALUES (@p0, @p1, @p2, 'P', 'Leave', 'إجازة', @p3)",
                    nFirstReq + i, strRequester, strSigner, new DateTime(2026, 11, 1 + i, 9, 0, 0));
            return strSigner;
        }

        /// <summary>
        /// strExtra is appended raw before the closing brace, so it must be empty or start with a
        /// comma.
        /// </summary>
        static string Body(string strEmpNo, string strExtra)
        {
            return "{\"UserID\":\"u\",\"PassCode\":\"p\",\"DeviceID\":\"d\",\"EmpNo\":\"" + strEmpNo + "\",\"Mode\":\"P\"" + strExtra + "}";
        }

        [Fact]
        public void NotificationReturnsThePendingRowsWithinFromTo()
        {
            string strSigner = MakePending(out int nFirst);

            var rows = Site.Post("/Common/Navigator.svc/Notification", Body(strSigner, ",\"Lang\":\"\",\"From\":2,\"To\":3")).AsArray();
            // Newest first, so rows 2..3 are the second and the first request.
            Assert.Equal(new[] { nFirst + 1, nFirst }, rows.Select(r => (int)r["RequestNo"]).ToArray());
            Assert.Equal("Req Person", (string)rows[0]["FullName"]);
            Assert.Equal("Leave", (string)rows[0]["AppName"]);
            // RequestDate is compared as month/day/year text, so any change in the service's date
            // format fails here.
            Assert.Equal("11/02/2026", (string)rows[0]["RequestDate"]);

            // Lang AR switches FullName to the Arabic column, and From 1 To 1 narrows the answer
            // to one row, which Single() enforces.
            var rowsAr = Site.Post("/Common/Navigator.svc/Notification", Body(strSigner, ",\"Lang\":\"AR\",\"From\":1,\"To\":1")).AsArray();
            Assert.Equal("طالب", (string)rowsAr.Single()["FullName"]);
        }

        [Fact]
        public void NotCountCountsThePendingRows()
        {
            string strSigner = MakePending(out _);
            // An empty extra part sends only the credentials; the answer is a one-element array
            // whose Count is this signer's rows, three from MakePending.
            var count = Site.Post("/Common/Navigator.svc/NotCount", Body(strSigner, "")).AsArray();
            Assert.Equal(3, (int)count.Single()["Count"]);
        }

        [Fact]
        public void NotificationWithoutPassCodeAnswersError4()
        {
            // An empty PassCode still gets an HTTP success, because Site.Post asserts that, with
            // the error carried in a one-element array's ErrorDetail.
            var rows = Site.Post("/Common/Navigator.svc/Notification", "{\"UserID\":\"u\",\"PassCode\":\"\",\"DeviceID\":\"d\",\"EmpNo\":\"1\"}").AsArray();
            Assert.Equal(4, (int)rows.Single()["ErrorDetail"]["ErrorCode"]);
            Assert.Equal("Invalid Pass Code", (string)rows.Single()["ErrorDetail"]["ErrorDesc"]);
        }

        public static int MakeQuote()
        {
            int nQid = Random.Shared.Next(1000000, 2000000000);
            Site.Exec("INSERT INTO QUOTES VALUES (@p0, 'Know thyself', 'اعرف نفسك', 'Socrates', 'سقراط')", nQid);
            return nQid;
        }

        [Fact]
        public void QuotesReturnTheQuotes()
        {
            int nQid = MakeQuote();
            var quotes = Site.Post("/Common/Navigator.svc/Quotes", "{\"Lang\":\"EN\"}").AsArray();
            // Quotes returns every stored quote, including those from earlier runs, so this quote
            // is found by QID rather than by position; Arabic fields come back even with Lang EN.
            var quote = quotes.Single(q => (int)q["QID"] == nQid);
            Assert.Equal("Know thyself", (string)quote["QDesEN"]);
            Assert.Equal("سقراط", (string)quote["AuthNMAR"]);
        }

        public static string MakeSite()
        {
            string strSite = Site.NewKey("W");
            // AppIDs 11 and 12 repeat across runs, so only the fresh site key keeps these two rows
            // apart from earlier ones.
            Site.Exec("INSERT INTO NAVIGATOR VALUES (11, @p0, 'L1', 'Home', 'الرئيسية', '/h', '/ha', 'i', 'ia', 'o', 'oa', 's', 'sa', 'R1', 1)", strSite);
            Site.Exec("INSERT INTO NAVIGATOR VALUES (12, @p0, 'L2', 'Leave', 'إجازة', '/l', '/la', 'i', 'ia', 'o', 'oa', 's', 'sa', 'R2', 2)", strSite);
            return strSite;
        }

        [Fact]
        public void NavigatorsReturnTheSitesItemsNarrowedByLevel()
        {
            string strSite = MakeSite();

            var all = Site.Post("/Common/Navigator.svc/Navigators", "{\"SiteID\":\"" + strSite + "\"}").AsArray();
            // Without LevelID every item of the site comes back, here in AppID order.
            Assert.Equal(new[] { 11, 12 }, all.Select(n => (int)n["AppID"]).ToArray());

            // LevelID L2 leaves only the second item.
            var level = Site.Post("/Common/Navigator.svc/Navigators", "{\"SiteID\":\"" + strSite + "\",\"LevelID\":\"L2\"}").AsArray();
            Assert.Equal("Leave", (string)level.Single()["NAMEEN"]);
            Assert.Equal("R2", (string)level.Single()["ACLRESOURCE"]);
            Assert.Equal("L2", (string)level.Single()["LevelID"]);
        }
    }
}
