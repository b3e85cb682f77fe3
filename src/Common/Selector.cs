/*
 * Turns selector and drop-down requests into SQL and reads the results through DBReader. It
 * fetches a query template stored under a key built from the request's IDs and substitutes
 * placeholders with request values. GetSelectorInfo returns one page of rows as a JSON array of
 * column-name-to-value maps, while GetDDL appends ID/description pairs to a caller-supplied list.
 * Both return "SUCCESS", report failures only by throwing, and close their reader in finally.
 */
using static AlmeLia.RequestInfo;
using Newtonsoft.Json;
using OA.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Xml;
using static AlmeLia.ResponseInfo;
using DropDownList = AlmeLia.ResponseInfo.DropDownList;


namespace AlmeLia.Common
{
    public class Selector
    {


        /// <summary>
        /// Read once per Selector instance and substituted as is for %HRDB% in both methods'
        /// templates.
        /// </summary>
        string strHRDatabase = ServiceHelper.GetHrDbAppNamePrefix();


        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null value stays null, and passing null to String.Replace removes the
        /// placeholder from the template.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public string GetSelectorInfo(RequestInfo.Selector objSelector, ref string Json)
        {
            string strResult = "SUCCESS";
            string strSQL = "";
            string Key = "";
            ServiceHelper objService;
            int dbEngine;
            string connection;

            // The template key joins the IDs with underscores, e.g. AppId "HR", FormId "F1" and
            // selID "3" give "SEL_HR_F1_3".
            Key = "SEL_" + objSelector.AppId + "_" + objSelector.FormId + "_" + objSelector.selID;
            
            objService = new ServiceHelper();


            dbEngine = ServiceHelper.GetDBEngine();
            connection = ServiceHelper.GetHRConnectionString();
            DBReader objReader = null;

            try
            {
                strSQL = objService.GetSelectorFromXML(Key);
                strSQL = strSQL.Replace("%HRDB%", strHRDatabase);
                // Subs1 to Subs4 fill %S1 to %S4 in that order, each quote-doubled first.
                strSQL = strSQL.Replace("%S1", SqlText(objSelector.Subs1));
                strSQL = strSQL.Replace("%S2", SqlText(objSelector.Subs2));
                strSQL = strSQL.Replace("%S3", SqlText(objSelector.Subs3));
                strSQL = strSQL.Replace("%S4", SqlText(objSelector.Subs4));
                // This constructor receives PageNo and PageSize, and its Pages value is what the
                // first array element reports below.
                objReader = new DBReader(dbEngine, connection, strSQL, 0, true, objSelector.PageNo, objSelector.PageSize);

                int pagesCount = objReader.Pages;
                int iCols = objReader.FieldCount;
                int iCol = 0;
                List<Hashtable> obj = new List<Hashtable>();

                // The first array element carries only the page count, as a string, and data rows
                // follow it. For example, two rows with columns ID and NAME give
                // [{"PagesCount":"5"},{"ID":...,"NAME":...},{"ID":...,"NAME":...}].
                Hashtable HashData = new Hashtable();
                HashData.Add("PagesCount", pagesCount.ToString());
                obj.Add(HashData);
                while (objReader.Read())
                {
                    Hashtable HashData1 = new Hashtable();
                    iCol = 0;
                    while (iCol < iCols)
                    {
                        // Hashtable.Add throws on a repeated key, so a query returning two columns
                        // with the same name fails the whole call.
                        HashData1.Add(objReader.GetName(iCol), objReader.GetString(iCol));
                        iCol = iCol + 1;
                    }
                    obj.Add(HashData1);
                }

                Json = JsonConvert.SerializeObject(obj, new JsonSerializerSettings { Formatting = Newtonsoft.Json.Formatting.None });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (objReader != null)
                    objReader.Close();
            }

            return strResult;
        }

        public string GetDDL(RequestInfo.DropDownList objReq, ref List<ResponseInfo.DropDownList> objResp)
        {
            string strResult = "SUCCESS";
            string strSQL = "";
            string Key = "";
            ServiceHelper objService;
            DropDownList objddlResp = null;
            int dbEngine;
            string connection;

            // The key joins the IDs with underscores, e.g. FormId "F1", ControlId "C2" and DDLID
            // "7" give "DDL_F1_C2_7".
            Key = "DDL_" + objReq.FormId + "_" + objReq.ControlId + "_" + objReq.DDLID;
           


            objService = new ServiceHelper();


            dbEngine = ServiceHelper.GetDBEngine();
            connection = ServiceHelper.GetHRConnectionString();
            DBReader objReader = null;

            try
            {
                strSQL = objService.GetSelectorFromXML(Key);
                // Lang, UsedBy and Type are quote-doubled before substitution, while the HR
                // database prefix is inserted as is.
                strSQL = strSQL.Replace("%LANG", SqlText(objReq.Lang));
                strSQL = strSQL.Replace("%USEDBY%", SqlText(objReq.UsedBy));
                strSQL = strSQL.Replace("%TYPE%", SqlText(objReq.Type));
                strSQL = strSQL.Replace("%HRDB%", strHRDatabase);
                objReader = new DBReader(dbEngine, connection, false, strSQL, 0, null);

                while (objReader.Read())
                {
                    objddlResp = new DropDownList();
                    // Column 0 becomes the value and column 1 the display text, and the same
                    // column 0 is compared with SelectedValue.
                    objddlResp.ID = objReader.GetString(0);
                    objddlResp.Dscr = objReader.GetString(1);
                    // Selected is set only when SelectedValue is neither null nor empty; otherwise
                    // it keeps its default. Rows are appended to objResp without clearing it, so
                    // items already in the caller's list stay ahead of them.
                    if (objReq.SelectedValue != "" && objReq.SelectedValue != null)
                    {
                        if (objReq.SelectedValue == objReader.GetString(0))
                        {
                            objddlResp.Selected = true;
                        }
                        else
                            objddlResp.Selected = false;
                    }

                    objResp.Add(objddlResp);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (objReader != null)
                    objReader.Close();
            }

            return strResult;
        }
    }
}
