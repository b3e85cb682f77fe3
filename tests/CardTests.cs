/*
 * Drives the card endpoint CardsHandler.svc/EmpDetail through its Status values and checks the
 * rows left in EMP_CARDS, EMP_CARDS_HISTORY, CONSUMERS and ACCESS_PRIVILEGE, and what the read
 * endpoints report. Every request body comes from Card, and Return reads the answer as a
 * "code:message" string where 1 marks success, 3 a refused number and 0 a failure. Most tests
 * start from IssueCard, which makes a fresh employee holding one card, so each test works on rows
 * of its own.
 */
using System;
using System.Linq;

namespace AlmeLia.Tests
{
    public class CardTests
    {
        /// <summary>
        /// DoorID and ControllerID are comma lists of equal length, and the tests expect one
        /// ACCESS_PRIVILEGE row per pair, two per card; AMOUNT and CURRENCY_NO come back as the
        /// card's Balance and currency.
        /// </summary>
        static string Card(string strEmpNo, string strStatus, string strCardNo, string strOrgNo)
        {
            return "{\"Emp_No\":\"" + strEmpNo + "\",\"Status\":\"" + strStatus + "\",\"From\":\"2026-01-01\",\"To\":\"2026-12-31\","
                + "\"CardNo\":\"" + strCardNo + "\",\"Remarks\":\"first\",\"UserID\":\"admin\",\"IP\":\"::1\",\"Card_No_Org\":\"" + strOrgNo + "\","
                + "\"Emp_Name\":\"Card Holder\",\"BUnit\":\"U1\",\"DoorID\":\"1,2\",\"ControllerID\":\"10,20\",\"AMOUNT\":\"50\",\"CURRENCY_NO\":\"QAR\"}";
        }

        static string Return(string strBody)
        {
            // The endpoint answers a JSON array; Single fails the test unless it holds exactly one
            // element.
            return (string)Site.Post("/Employees/CardsHandler.svc/EmpDetail", strBody).AsArray().Single()["Return"];
        }

        static long Count(string strTable, string strEmpNo)
        {
            return Convert.ToInt64(Site.Scalar("SELECT COUNT(*) FROM " + strTable + " WHERE EMP_NO = @p0", strEmpNo));
        }

        /// <summary>An employee holding a card issued with Status 1; returns its number.</summary>
        public static string IssueCard(out string strOrgNo)
        {
            string strEmpNo = Site.NewKey("E");
            // Both the employee number and the original card number come from fresh keys, and the
            // printed number is "C1" plus the employee number, so cards made by different tests do
            // not clash.
            strOrgNo = Site.NewKey("O");
            Site.Exec("INSERT INTO EMPLOYEES (EMP_NO, EMP_FULL_NAME) VALUES (@p0, 'Card Holder')", strEmpNo);
            // Asserting the answer here guarantees that every caller starts from a card known to
            // be stored.
            Assert.Equal("1:Card Issued Successfully", Return(Card(strEmpNo, "1", "C1" + strEmpNo, strOrgNo)));
            return strEmpNo;
        }

        [Fact]
        public void IssueStoresCardConsumerAndPrivilegesAndRefusesTheSameNumber()
        {
            string strEmpNo = IssueCard(out string strOrgNo);
            Assert.Equal(1, Count("EMP_CARDS", strEmpNo));
            Assert.Equal(1, Count("CONSUMERS", strEmpNo));
            Assert.Equal(2, Count("ACCESS_PRIVILEGE", strEmpNo));
            // Issuing is also expected to set HAS_CARD on the employee to 1.
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT HAS_CARD FROM EMPLOYEES WHERE EMP_NO = @p0", strEmpNo)));

            // A second Status 1 for the same employee and Card_No_Org, with a different CardNo, is
            // expected to be refused with code 3 and to leave the one card row alone.
            Assert.Equal("3:Card Number Already Exists", Return(Card(strEmpNo, "1", "C9" + strEmpNo, strOrgNo)));
            Assert.Equal(1, Count("EMP_CARDS", strEmpNo));

            var cards = Site.Post("/Employees/GetCardsData.svc/EmpDetail", "{\"EmpNo\":\"" + strEmpNo + "\"}").AsArray();
            Assert.Equal("C1" + strEmpNo, (string)cards.Single()["CardNo"]);
            Assert.Equal("50", (string)cards.Single()["Balance"]);
            Assert.Equal("QAR", (string)cards.Single()["currency"]);
        }

        [Fact]
        public void ReplaceMovesTheOldCardToTheHistory()
        {
            string strEmpNo = IssueCard(out string strOrgNo);

            // Status 2 replaces the card: the new CardNo becomes current and the old row is
            // expected to move to the history.
            Assert.Equal("1:Card Replaced Successfully", Return(Card(strEmpNo, "2", "C2" + strEmpNo, strOrgNo)));

            var current = Site.Post("/Employees/GetMemberships.svc/GetEmpCard", "{\"EmpNo\":\"" + strEmpNo + "\"}").AsArray();
            Assert.Equal("C2" + strEmpNo, (string)current.Single()["CardNo"]);
            // The replacement keeps the Card_No_Org sent with it, which is the one the first card
            // was issued with.
            Assert.Equal(strOrgNo, (string)current.Single()["CARD_NO_ORG"]);

            var history = Site.Post("/Employees/GetMemberships.svc/GetHistEmpCard", "{\"EmpNo\":\"" + strEmpNo + "\"}").AsArray();
            Assert.Equal("C1" + strEmpNo, (string)history.Single()["CardNo"]);
            // The history row keeps the Status the old card had when it was issued.
            Assert.Equal("1", (string)history.Single()["Status"]);
        }

        [Fact]
        public void CancelRemovesCardPrivilegesAndConsumer()
        {
            string strEmpNo = IssueCard(out string strOrgNo);

            // Status 4 is sent with an empty CardNo; the card, its consumer row and both
            // privileges are expected to go, and one history row is expected to stay.
            Assert.Equal("1:Card Cancelled Successfully", Return(Card(strEmpNo, "4", "", strOrgNo)));
            Assert.Equal(0, Count("EMP_CARDS", strEmpNo));
            Assert.Equal(0, Count("CONSUMERS", strEmpNo));
            Assert.Equal(0, Count("ACCESS_PRIVILEGE", strEmpNo));
            Assert.Equal(1, Count("EMP_CARDS_HISTORY", strEmpNo));
        }

        [Fact]
        public void ReplaceWithNewNumberUpdatesTheConsumerAndAddStoresAnotherCard()
        {
            string strEmpNo = IssueCard(out string strOrgNo);

            // Status 3 gives the held card a new number, which CONSUMERS must then show, and the
            // old card is expected in the history.
            Assert.Equal("1:Card Replaced With New Number Successfully", Return(Card(strEmpNo, "3", "C3" + strEmpNo, strOrgNo)));
            Assert.Equal("C3" + strEmpNo, (string)Site.Scalar("SELECT CARD_NO FROM CONSUMERS WHERE EMP_NO = @p0", strEmpNo));
            Assert.Equal(1, Count("EMP_CARDS_HISTORY", strEmpNo));

            // Status 5 adds a second card under a new Card_No_Org; at two privileges per card the
            // employee ends with four.
            Assert.Equal("1:Card Added Successfully", Return(Card(strEmpNo, "5", "C5" + strEmpNo, Site.NewKey("O"))));
            Assert.Equal(2, Count("EMP_CARDS", strEmpNo));
            Assert.Equal(4, Count("ACCESS_PRIVILEGE", strEmpNo));
        }

        [Fact]
        public void FailureRollsBackAndAnswers0()
        {
            // Unlike IssueCard, no EMPLOYEES row is inserted for this number.
            string strEmpNo = Site.NewKey("E");
            // Two doors but one controller: the second privilege fails after the card was inserted.
            string strBody = Card(strEmpNo, "1", "C1" + strEmpNo, Site.NewKey("O")).Replace("\"10,20\"", "\"10\"");

            // Only the code is fixed, and the text after "0:" is not checked. Since the card
            // insert had already run, the empty tables that follow show it was rolled back.
            Assert.StartsWith("0:", Return(strBody));
            Assert.Equal(0, Count("EMP_CARDS", strEmpNo));
            Assert.Equal(0, Count("ACCESS_PRIVILEGE", strEmpNo));
        }
    }
}
