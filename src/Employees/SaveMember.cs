/*
 * Groups helpers used by the member-save service: an enum of numeric action codes, two string
 * scrubbers that are applied one after the other to free-text fields before they are bound as
 * query parameters, and a sequence reader that asks DBAccess for a counter and returns the next
 * value as text. The class keeps no state, so callers create a fresh instance wherever they need
 * one.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Runtime.Serialization.Json;
using System.Diagnostics;
using OA.Security;
using OA.DB;
using AlmeLia;

namespace AlmeLia.Employees
{
    public class SaveMember
    {
        /// <summary>
        /// Codes run from 900 to 916; for categories and attachments the failure code comes before
        /// the success code, unlike the other groups, so match these values by name rather than by
        /// position.
        /// </summary>
        public enum WSActionTypes
        {
            Authenticated = 900,
            NotAuthenticated = 901,
            GetLogs = 902,
            GotLogs = 903,
            FailedToGetLogs = 904,
            GetMyDocs = 905,
            GotMyDocs = 906,
            FailedToGetMyDocs = 907,
            GetOfficialDocs = 908,
            GotOfficialDocs = 909,
            FailedToGetOfficialDocs = 910,
            GetCategories = 911,
            FailedToGetCategories = 912,
            GotCategories = 913,
            GetAttachments = 914,
            FailedToGetAttachments = 915,
            GotAttachments = 916
        }



        /// <summary>
        /// METHOD USE TO REPLACE CHARACTERS
        /// USED IN SQL INJECTION ATTACKS
        /// </summary>
        /// <param name="txtvalue"></param>
        /// <returns></returns>
        public string filterTextSqlInjection(string txtvalue)
        {
            // A null input yields an empty string, so callers can pass the result straight to
            // EncodeFormFieldData. The replacements run in order and Trim applies only at the end:
            // "'abc'" becomes " abc " and then "abc", and "a--b" becomes "a_b".
            if (txtvalue != null)
            {

                txtvalue = txtvalue.Replace("--", "_");
                txtvalue = txtvalue.Replace("’", "_");
                txtvalue = txtvalue.Replace("‘", "_");
                txtvalue = txtvalue.Replace("`", "_");
                txtvalue = txtvalue.Replace("\n", "_");
                //New Line Fix
                txtvalue = txtvalue.Replace("”", "_");
                txtvalue = txtvalue.Replace("“", "_");
                txtvalue = txtvalue.Replace("'", " ").Trim();
            }
            else
            {
                txtvalue = "";
            }
            return txtvalue;
        }


        /// <summary>
        /// ENCODE STING FOR REMOVING XSS
        /// </summary>
        /// <param name="strFieldValString"></param>
        /// <returns></returns>
        public string EncodeFormFieldData(string strFieldValString)
        {
            // Because '&' is encoded before the others, the entities added below are not encoded
            // again: "a<b" becomes "a&lt;b", not "a&amp;lt;b".
            strFieldValString = strFieldValString.Replace("&", "&amp;"); // first one to be replaced
            strFieldValString = strFieldValString.Replace("<", "&lt;");
            strFieldValString = strFieldValString.Replace(">", "&gt;");
            strFieldValString = strFieldValString.Replace("\"", "&quot;");
            strFieldValString = strFieldValString.Replace("'", "&apos;");

            return strFieldValString;
        }




        /// <summary>
        /// GET SEQUENCE NO
        /// </summary>
        /// <param name="objDbAccess"></param>
        /// <param name="szWhereClause"></param>
        /// <returns></returns>
        public string fnGetId(OA.DB.DBAccess objDbAccess, string szWhereClause)
        {
            long lCounter = 0;
            bool blIsUpdated;

            System.Web.HttpContext.Current.Trace.Warn("GetnUpdateCounter " + " -- HR");
            System.Web.HttpContext.Current.Trace.Warn("SEQ_ID : " + szWhereClause + " -- HR");
            // The where clause is built from the argument text. The counter value left in lCounter
            // is increased by one before it is returned, so a stored 41 gives "42" and a counter
            // left at 0 gives "1".
            blIsUpdated = objDbAccess.GetnUpdateCounter("L_SEQ_NO", "SEQ_NO", " SEQ_ID='" + szWhereClause + "'", ref lCounter);
            System.Web.HttpContext.Current.Trace.Warn("lCounter : " + lCounter + " -- HR");
            System.Web.HttpContext.Current.Trace.Warn("End GetnUpdateCounter " + " -- HR");
            lCounter = lCounter + 1;
            return lCounter.ToString();
        }
    }
}
