/*
 * Checks that the front tier, reached through Site.Front, answers with the same JSON as the active
 * tier for Authenticate, the Navigator operations and several Employees operations.
 * SameThroughFront posts one body to both tiers and compares the serialized answers. Further
 * asserts read fields from the front answer, showing the matches are real data and not two
 * identical errors. Data is seeded with the helpers of NavigatorTests, AuthTests and CardTests.
 */
using System;

namespace AlmeLia.Tests
{
    /// <summary>The front tier (IsServiceProxy=1) answers with what the active tier answers.</summary>
    public class ProxyTests
    {
        static void SameThroughFront(string strPath, string strBody)
        {
            // The answers are compared as ToJsonString text, so a difference in field order or
            // number formatting also counts as a mismatch.
            string strActive = Site.Post(strPath, strBody).ToJsonString();
            Assert.Equal(strActive, Site.Post(strPath, strBody, Site.Front).ToJsonString());
        }

        [Fact]
        public void AuthenticateIsForwarded()
        {
            string strLogin = AuthTests.MakeUser(Site.NewKey("E"));
            string strBody = "{\"UserID\":\"" + strLogin + "\",\"PassCode\":\"secret\",\"DeviceID\":\"d1\"}";
            SameThroughFront("/Common/AuthSvc.svc/Authenticate", strBody);
            // EmpNo from the front tier must equal the login minus its first character.
            Assert.Equal(strLogin.Substring(1), (string)Site.Post("/Common/AuthSvc.svc/Authenticate", strBody, Site.Front)["EmpNo"]);
        }

        [Fact]
        public void NavigatorOperationsAreForwarded()
        {
            string strSigner = NavigatorTests.MakePending(out _);
            string strSiteId = NavigatorTests.MakeSite();
            NavigatorTests.MakeQuote();
            // strBody is left without its closing brace so each call below can append its own
            // fields.
            string strBody = "{\"UserID\":\"u\",\"PassCode\":\"p\",\"DeviceID\":\"d\",\"EmpNo\":\"" + strSigner + "\",\"Mode\":\"P\",\"Lang\":\"\"";

            SameThroughFront("/Common/Navigator.svc/Notification", strBody + ",\"From\":1,\"To\":3}");
            SameThroughFront("/Common/Navigator.svc/NotCount", strBody + "}");
            SameThroughFront("/Common/Navigator.svc/Quotes", "{\"Lang\":\"EN\"}");
            SameThroughFront("/Common/Navigator.svc/Navigators", "{\"SiteID\":\"" + strSiteId + "\",\"LevelID\":\"L1\"}");
            // The three pending rows seeded for this signer must show through the front tier too.
            Assert.Equal(3, (int)Site.Post("/Common/Navigator.svc/NotCount", strBody + "}", Site.Front)[0]["Count"]);
        }

        [Fact]
        public void EmployeesOperationsAreForwarded()
        {
            string strNo = Site.NewKey("P");
            Site.Exec("INSERT INTO TITLES VALUES (@p0, 'Proxy Title', 'لقب')", strNo);
            Site.Exec("INSERT INTO NATIONALITY VALUES (@p0, 'Proxyland', 'بلد')", strNo);
            // One key serves as employee, title and nationality number, linking the rows; the hire
            // date lies two years back.
            Site.Exec("INSERT INTO EMPLOYEES (EMP_NO, EMP_FULL_NAME, TITLE_NO, HIRE_DATE) VALUES (@p0, 'Pia Roe', @p0, @p1)", strNo, DateTime.Today.AddYears(-2));

            SameThroughFront("/Employees/GetTitles.svc/GetMember", "{\"TitNo\":\"" + strNo + "\"}");
            // GetNationality takes the same TitNo field as GetTitles, and its answer names the
            // description TITLE_DCSR, as checked below.
            SameThroughFront("/Employees/GetNationality.svc/GetMember", "{\"TitNo\":\"" + strNo + "\"}");
            SameThroughFront("/Employees/EmployeeData.svc/EmpDetail", "{\"EmpNo\":\"" + strNo + "\",\"EmpPicMode\":\"1\"}");
            Assert.Equal("Proxyland", (string)Site.Post("/Employees/GetNationality.svc/GetMember", "{\"TitNo\":\"" + strNo + "\"}", Site.Front)[0]["TITLE_DCSR"]);
            var emp = Site.Post("/Employees/EmployeeData.svc/EmpDetail", "{\"EmpNo\":\"" + strNo + "\",\"EmpPicMode\":\"1\"}", Site.Front)[0];
            Assert.Equal("Pia Roe", (string)emp["FullName"]);
            Assert.Equal("Proxy Title", (string)emp["TitleDescEN"]);

            // IssueCard gives the holder's employee number and, through out, the card's org
            // number; the history row added next gives GetHistEmpCard something to return.
            string strCardEmp = CardTests.IssueCard(out string strOrgNo);
            Site.Exec("INSERT INTO EMP_CARDS_HISTORY (CARD_NO, EMP_NO, CARD_NO_ORG, STATUS) VALUES ('H1', @p0, @p1, '1')", strCardEmp, strOrgNo);
            SameThroughFront("/Employees/GetMemberships.svc/GetEmpCard", "{\"EmpNo\":\"" + strCardEmp + "\"}");
            SameThroughFront("/Employees/GetMemberships.svc/GetHistEmpCard", "{\"EmpNo\":\"" + strCardEmp + "\"}");
            Assert.Equal("H1", (string)Site.Post("/Employees/GetMemberships.svc/GetHistEmpCard", "{\"EmpNo\":\"" + strCardEmp + "\"}", Site.Front)[0]["CardNo"]);

            string strSaved = Site.NewKey("E");
            // SaveEmployee is sent only through the front tier, and the direct database read
            // afterwards shows the write reached the database behind it.
            var saved = Site.Post("/Employees/EmployeeData.svc/SaveEmployee", "{\"EmpNo\":\"" + strSaved + "\",\"FirstNameEn\":\"Fay\"}", Site.Front);
            Assert.Equal("Success", (string)saved[0]["Result"]);
            Assert.Equal("Fay", (string)Site.Scalar("SELECT FIRST_NAME_EN FROM EMPLOYEES WHERE EMP_NO = @p0", strSaved));
        }
    }
}
