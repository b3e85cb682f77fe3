/*
 * Tests the selector service's paged lookups, its drop-down lists and their error answers.
 * GetSelectorInfo returns its JSON as a string, so each answer is parsed a second time. In that
 * result the first array element carries the page count and the rest are the rows of the asked
 * page. GetDDL returns an array directly, and reports errors as a single element holding
 * ErrorDetail.
 */
using System.Linq;
using System.Text.Json.Nodes;

namespace AlmeLia.Tests
{
    public class SelectorTests
    {
        [Fact]
        public void SelectorReturnsThePageCountAndOnlyTheAskedPage()
        {
            string strDept = Site.NewKey("D");
            // Five employees in a fresh department, numbered -1 to -5, so the Subs1 filter sees
            // exactly these.
            for (int i = 1; i <= 5; i++)
                Site.Exec("INSERT INTO EMPLOYEES (EMP_NO, EMP_FULL_NAME, DEPT_NO) VALUES (@p0, @p1, @p2)", strDept + "-" + i, "Person " + i, strDept);

            // PageNo 2 with PageSize 2 over five rows gives ceil(5/2)=3 pages, and page 2 holds
            // rows 3 and 4 in EMP_NO order.
            var answer = Site.Post("/Common/SelectorSvc.svc/GetSelectorInfo",
                "{\"AppId\":\"HR\",\"FormId\":\"EMP\",\"ControlId\":\"c1\",\"selID\":\"1\",\"PageNo\":2,\"PageSize\":2,\"Subs1\":\"" + strDept + "\"}");
            var items = JsonNode.Parse((string)answer).AsArray();
            Assert.Equal("3", (string)items[0]["PagesCount"]);
            Assert.Equal(new[] { strDept + "-3", strDept + "-4" }, items.Skip(1).Select(r => (string)r["EMP_NO"]).ToArray());
            Assert.Equal("Person 3", (string)items[1]["EMP_FULL_NAME"]);
        }

        /// <summary>
        /// For error cases the decoded string is an object rather than an array, and this returns
        /// its ErrorDetail.
        /// </summary>
        static JsonNode SelectorError(string strBody)
        {
            return JsonNode.Parse((string)Site.Post("/Common/SelectorSvc.svc/GetSelectorInfo", strBody))["ErrorDetail"];
        }

        [Fact]
        public void SelectorAnswersInvalidInputAndAnUnknownKeyWithTheirErrors()
        {
            // A JSON null body gives code 2, and an empty AppId gives code 3.
            Assert.Equal(2, (int)SelectorError("null")["ErrorCode"]);
            var error = SelectorError("{\"AppId\":\"\",\"FormId\":\"EMP\",\"ControlId\":\"c1\",\"selID\":\"1\",\"PageNo\":1,\"PageSize\":2}");
            Assert.Equal(3, (int)error["ErrorCode"]);
            Assert.Equal("Invalid App ID", (string)error["ErrorDesc"]);

            // A FormId with no configured selector gives code 1 with nErrorType 1.
            error = SelectorError("{\"AppId\":\"HR\",\"FormId\":\"NONE\",\"ControlId\":\"c1\",\"selID\":\"1\",\"PageNo\":1,\"PageSize\":2}");
            Assert.Equal(1, (int)error["ErrorCode"]);
            Assert.Equal(1, (int)error["nErrorType"]);
        }

        [Fact]
        public void DropDownAnswersInvalidInputWithItsError()
        {
            var item = Site.Post("/Common/SelectorSvc.svc/GetDDL", "{\"FormId\":\"EMP\",\"ControlId\":\"NAT\",\"DDLID\":\"\",\"Lang\":\"EN\"}").AsArray().Single();
            Assert.Equal(3, (int)item["ErrorDetail"]["ErrorCode"]);
            Assert.Equal("Invalid DDL ID", (string)item["ErrorDetail"]["ErrorDesc"]);
            // A null body gives error code 2 here too, as with GetSelectorInfo.
            Assert.Equal(2, (int)Site.Post("/Common/SelectorSvc.svc/GetDDL", "null").AsArray().Single()["ErrorDetail"]["ErrorCode"]);
        }

        [Fact]
        public void DropDownMarksTheSelectedValue()
        {
            // Two fresh keys ensure both nationalities are present among all the rows GetDDL
            // returns.
            string strFirst = Site.NewKey("N"), strSecond = Site.NewKey("N");
            Site.Exec("INSERT INTO NATIONALITY VALUES (@p0, 'First', 'أول')", strFirst);
            Site.Exec("INSERT INTO NATIONALITY VALUES (@p0, 'Second', 'ثاني')", strSecond);

            var items = Site.Post("/Common/SelectorSvc.svc/GetDDL",
                "{\"FormId\":\"EMP\",\"ControlId\":\"NAT\",\"DDLID\":\"1\",\"Lang\":\"EN\",\"SelectedValue\":\"" + strSecond + "\"}").AsArray();
            var second = items.Single(i => (string)i["ID"] == strSecond);
            Assert.Equal("Second", (string)second["Dscr"]);
            // Selected is true only for the item whose ID equals SelectedValue, and the other
            // seeded item must read false.
            Assert.True((bool)second["Selected"]);
            Assert.False((bool)items.Single(i => (string)i["ID"] == strFirst)["Selected"]);
        }
    }
}
