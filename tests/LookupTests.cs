/*
 * Checks the lookup endpoints GetTitles and GetNationality, which both take a TitNo and answer
 * rows with TITLE_DCSR and TITLE_DCSR_AR. An empty TitNo lists every row, a given TitNo narrows
 * the answer to that row, and a null body gives one element whose ErrorDetail reports code 2.
 */
using Xunit;

namespace AlmeLia.Tests
{
    public class LookupTests
    {
        [Fact]
        public void TitlesReturnTheInsertedRows()
        {
            string strNo = Site.NewKey("T");
            Site.Exec("INSERT INTO TITLES VALUES (@p0, 'Chief Tester', 'مختبر')", strNo);

            // Other rows may exist, so the test looks only for the one it inserted.
            var all = Site.Post("/Employees/GetTitles.svc/GetMember", "{\"TitNo\":\"\"}").AsArray();
            Assert.Contains(all, t => (string)t["TITLE_NO"] == strNo && (string)t["TITLE_DCSR"] == "Chief Tester");

            var one = Site.Post("/Employees/GetTitles.svc/GetMember", "{\"TitNo\":\"" + strNo + "\"}").AsArray();
            Assert.Single(one);
            Assert.Equal("مختبر", (string)one[0]["TITLE_DCSR_AR"]);
        }

        [Fact]
        public void NationalitiesReturnTheInsertedRows()
        {
            string strNo = Site.NewKey("N");
            Site.Exec("INSERT INTO NATIONALITY VALUES (@p0, 'Testland', 'تست')", strNo);

            var one = Site.Post("/Employees/GetNationality.svc/GetMember", "{\"TitNo\":\"" + strNo + "\"}").AsArray();
            Assert.Single(one);
            Assert.Equal("Testland", (string)one[0]["TITLE_DCSR"]);
            // On success ErrorDetail is expected to be absent or null.
            Assert.Null(one[0]["ErrorDetail"]);
        }

        /// <summary>
        /// Runs once for each path, since both endpoints are expected to answer a null body the
        /// same way.
        /// </summary>
        [Theory]
        [InlineData("/Employees/GetTitles.svc/GetMember")]
        [InlineData("/Employees/GetNationality.svc/GetMember")]
        public void NullBodyAnswersInvalidInput(string path)
        {
            var items = Site.Post(path, "null").AsArray();
            Assert.Single(items);
            Assert.Equal(2, (int)items[0]["ErrorDetail"]["ErrorCode"]);
            Assert.Equal("Invalid input JSON", (string)items[0]["ErrorDetail"]["ErrorDesc"]);
        }
    }
}
