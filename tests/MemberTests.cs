/*
 * Saves gym members through SaveMembers.svc/SaveMember and reads them back through
 * GetMemberships.svc/GetMember and the database. A request wraps XML records in a JSON body: each
 * REC carries MID, PDV_ID and field elements, and the Result lists "MID:PDV_ID," once per record,
 * in the order sent. Sync "3" returns a member whatever its delete mark, while Sync "1" leaves
 * deleted members out. A photo sent as Base64 in IMAGE is expected both as a file under /Photos
 * and as bytes in DOCUMENTS_DOC.
 */
using System;
using System.Linq;
using System.Net.Http;

namespace AlmeLia.Tests
{
    public class MemberTests
    {
        /// <summary>
        /// Seven arbitrary bytes used as the photo, compared byte for byte after the round trip.
        /// </summary>
        static readonly byte[] Photo = { 0xFF, 0xD8, 0xFF, 0xE0, 0x10, 0x20, 0x30 };

        static string Save(string strMid, string strPdv, string strFields, string strUser = "admin")
        {
            // Puts MID and PDV_ID first in a single REC, adds the caller's field elements after
            // them, and returns only the Result text.
            return (string)SaveRecords("<REC><MID>" + strMid + "</MID><PDV_ID>" + strPdv + "</PDV_ID>" + strFields + "</REC>", strUser)["Result"];
        }

        static System.Text.Json.Nodes.JsonNode SaveRecords(string strRecords, string strUser = "admin")
        {
            // The XML sits inside a JSON string, so record text cannot hold double quotes or
            // backslashes; apostrophes pass through as they are.
            var resp = Site.Post("/Employees/SaveMembers.svc/SaveMember",
                "{\"UserID\":\"" + strUser + "\",\"PassCode\":\"p\",\"Type\":\"1\",\"XML\":\"<RECORDS>" + strRecords + "</RECORDS>\"}").AsArray();
            return resp.Single();
        }

        static System.Text.Json.Nodes.JsonArray Members(string strMid, string strSync)
        {
            return Site.Post("/Employees/GetMemberships.svc/GetMember", "{\"MID\":\"" + strMid + "\",\"Sync\":\"" + strSync + "\"}").AsArray();
        }

        [Fact]
        public void SaveMemberStoresTheRecordAndPhotoThenUpdatesIt()
        {
            string strMid = Site.NewKey("M"), strPdv = Site.NewKey("P");
            string strFields = "<LNAME>Reed</LNAME><GENDER>M</GENDER><EMAIL>sam@example.org</EMAIL><NAT>N1</NAT><EMCNT>Mom</EMCNT>"
                + "<IMAGE>" + Convert.ToBase64String(Photo) + "</IMAGE>";

            Assert.Equal(strMid + ":" + strPdv + ",", Save(strMid, strPdv, "<FNAME>Sam</FNAME>" + strFields));

            var member = Members(strMid, "3").Single();
            Assert.Equal(strPdv, (string)member["EMP_NO"]);
            Assert.Equal("Sam", (string)member["FIRST_NAME"]);
            Assert.Equal("sam@example.org", (string)member["EMAIL_ADD1"]);
            Assert.Equal("Mom", (string)member["EM_CNT"]);
            Assert.Equal("1", (string)member["IS_PHOTO"]);
            // The shipped EMPPICMODE is 1: the URL of the file that SaveMember wrote.
            Assert.Equal("/Photos/" + strPdv + ".jpg", (string)member["URL"]);
            // Site.Active is the base address the relative URL is joined to; fetching the file
            // must give back exactly the bytes sent.
            Assert.Equal(Photo, new HttpClient().GetByteArrayAsync(Site.Active + (string)member["URL"]).Result);
            // The same bytes are expected in the document store, found through DMSDOCINFO, whose
            // REQNO holds the PDV_ID.
            Assert.Equal(Photo, (byte[])Site.Scalar("SELECT D.DMS_DOCDATA FROM DOCUMENTS_DOC D JOIN DMSDOCINFO I ON I.DOCID = D.DMS_DOCNO WHERE I.REQNO = @p0", strPdv));

            // Saving again with the same MID and PDV_ID updates the member rather than adding one,
            // which Single on the next read confirms.
            Save(strMid, strPdv, "<FNAME>Samuel</FNAME>" + strFields);
            Assert.Equal("Samuel", (string)Members(strMid, "3").Single()["FIRST_NAME"]);
        }

        [Fact]
        public void DeletedMemberLeavesTheSyncQueryButNotTheFullOne()
        {
            string strMid = Site.NewKey("M"), strPdv = Site.NewKey("P");
            Save(strMid, strPdv, "<FNAME>Dee</FNAME>");

            // A record that sets only IS_DEL marks the member deleted and is still answered with
            // its MID and PDV_ID.
            Assert.Equal(strMid + ":" + strPdv + ",", Save(strMid, strPdv, "<IS_DEL>1</IS_DEL>"));
            Assert.Empty(Members(strMid, "1"));
            Assert.Equal("1", (string)Members(strMid, "3").Single()["IS_DEL"]);
        }

        [Fact]
        public void QuotesInTheRecordAreStoredAsSentWithThePhotoAndTheDelete()
        {
            // The PDV_ID ends in an apostrophe and a digit, and both user names hold apostrophes,
            // so every value the save writes carries a quote.
            string strMid = Site.NewKey("M"), strPdv = Site.NewKey("P") + "'1";
            string strFields = "<FNAME>Pat</FNAME><EMCNT>Pat O'Neil</EMCNT><IMAGE>" + Convert.ToBase64String(Photo) + "</IMAGE>";

            Assert.Equal(strMid + ":" + strPdv + ",", Save(strMid, strPdv, strFields, "o'neil"));
            var member = Members(strMid, "3").Single();
            Assert.Equal(strPdv, (string)member["EMP_NO"]);
            Assert.Equal("Pat O'Neil", (string)member["EM_CNT"]);
            // The document lookup uses the quoted PDV_ID as REQNO, so the document rows must carry
            // it unchanged.
            Assert.Equal(Photo, (byte[])Site.Scalar("SELECT D.DMS_DOCDATA FROM DOCUMENTS_DOC D JOIN DMSDOCINFO I ON I.DOCID = D.DMS_DOCNO WHERE I.REQNO = @p0", strPdv));

            Assert.Equal(strMid + ":" + strPdv + ",", Save(strMid, strPdv, "<IS_DEL>1</IS_DEL>", "d'souza"));
            Assert.Equal("1", (string)Members(strMid, "3").Single()["IS_DEL"]);
            // USER_ID holds the user of the latest save, the one that deleted the member.
            Assert.Equal("d'souza", (string)Site.Scalar("SELECT USER_ID FROM GYM_MEMBERS WHERE PDV_ID = @p0", strPdv));
        }

        [Fact]
        public void EveryRecordOfTheRequestIsAnswered()
        {
            string strMid = Site.NewKey("M"), strFirst = Site.NewKey("P"), strSecond = Site.NewKey("P");

            // Two REC elements in one request, both under the same MID.
            var resp = SaveRecords("<REC><MID>" + strMid + "</MID><PDV_ID>" + strFirst + "</PDV_ID><FNAME>Al</FNAME></REC>"
                + "<REC><MID>" + strMid + "</MID><PDV_ID>" + strSecond + "</PDV_ID><FNAME>Bo</FNAME></REC>");
            Assert.Equal(strMid + ":" + strFirst + "," + strMid + ":" + strSecond + ",", (string)resp["Result"]);
            Assert.Equal(2, Members(strMid, "3").Count);
        }

        [Fact]
        public void NullBodyBadXmlAndFailedRecordAnswerTheirErrors()
        {
            // A body of null gives code 2 with error type 0.
            var resp = Site.Post("/Employees/SaveMembers.svc/SaveMember", "null").AsArray().Single();
            Assert.Equal(2, (int)resp["ErrorDetail"]["ErrorCode"]);
            Assert.Equal(0, (int)resp["ErrorDetail"]["nErrorType"]);
            Assert.Equal("Invalid input JSON", (string)resp["ErrorDetail"]["ErrorDesc"]);

            // An unclosed RECORDS element makes the XML unreadable; this is reported as code 1
            // with error type 1, and the message is only required to be non-empty.
            resp = Site.Post("/Employees/SaveMembers.svc/SaveMember", "{\"UserID\":\"admin\",\"XML\":\"<RECORDS>\"}").AsArray().Single();
            Assert.Equal(1, (int)resp["ErrorDetail"]["ErrorCode"]);
            Assert.Equal(1, (int)resp["ErrorDetail"]["nErrorType"]);
            Assert.False(string.IsNullOrEmpty((string)resp["ErrorDetail"]["ErrorDesc"]));

            // An ID longer than its column: the database refuses the record.
            resp = SaveRecords("<REC><MID>M1</MID><PDV_ID>" + Site.NewKey("P") + Site.NewKey("P") + Site.NewKey("P") + "</PDV_ID></REC>");
            // A record the database refuses also gives code 1, and its message names the PDV_ID
            // column.
            Assert.Equal(1, (int)resp["ErrorDetail"]["ErrorCode"]);
            Assert.Contains("PDV_ID", (string)resp["ErrorDetail"]["ErrorDesc"]);
        }
    }
}
