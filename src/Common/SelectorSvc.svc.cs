/*
 * Exposes selector and drop-down lookups as service operations. Each operation validates the
 * request, delegates to Selector, and turns any exception into an ErrorDetail. GetSelectorInfo
 * returns a JSON string whose shape differs between success (Selector's row array) and failure (a
 * serialized ResponseInfo.Selector). GetDDL returns a list that, on failure, carries an error
 * item.
 */
namespace AlmeLia.Common
{
    using System;
    using static AlmeLia.RequestInfo;
    using System.ServiceModel.Activation;
    using System.Collections.Generic;
    using System.Collections;
    using static AlmeLia.ResponseInfo;
    using DropDownList = AlmeLia.ResponseInfo.DropDownList;
    using Newtonsoft.Json;

    public class SelectorSvc : ISelectorSvc
    {
        /// <summary>
        /// The validation is nested, so only the first empty field among AppId, FormId and
        /// ControlId is reported. Fields are compared with "" only, so null values pass.
        /// </summary>
        public string GetSelectorInfo(RequestInfo.Selector objSelector)
        {
            ResponseInfo.Selector objResp = new ResponseInfo.Selector();
            List<Hashtable> listResp = new List<Hashtable>();

            string JSONResponse = "";

            System.Web.HttpContext.Current.Trace.Write("Inside GetSelectorInfo");

        
            if (objSelector == null)
            {
                objResp.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
            }
            else
            {
                if (objSelector.AppId == "")
                {
                    objResp.ErrorDetail = ServiceHelper.SetErrorDetails(3, 0, "Invalid App ID");
                }
                else
                {
                    if (objSelector.FormId == "")
                    {
                        objResp.ErrorDetail = ServiceHelper.SetErrorDetails(5, 0, "Invalid Form ID");
                    }
                    else
                    {                        
                        if (objSelector.ControlId == "")
                        {
                            objResp.ErrorDetail = ServiceHelper.SetErrorDetails(5, 0, "Invalid Control ID");
                        }
                    }
                }
            }


            // A validation failure returns the serialized error object at once, without touching
            // the database.
            if (objResp.ErrorDetail != null)
                return JsonConvert.SerializeObject(objResp);

            // The Success detail set here is not serialized on the success path, because the
            // method then returns the row array built by Selector.
            objResp.ErrorDetail = ServiceHelper.SetErrorDetails(0, 0, "Success");

            try
            {
                Selector objSelectorDAL = new Selector();
                  objSelectorDAL.GetSelectorInfo(objSelector,ref JSONResponse);
            }
            catch (Exception ex)
            {
                System.Web.HttpContext.Current.Trace.Write(ex.Message);
                objResp.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                // On failure the returned string becomes the serialized error object instead of
                // any row data.
                JSONResponse = JsonConvert.SerializeObject(objResp);
            }

            return JSONResponse;
        }

       

        /// <summary>
        /// Only DDLID is validated. On a null request or an empty DDLID, the returned list holds
        /// just the error item.
        /// </summary>
        public List<DropDownList> GetDDL(RequestInfo.DropDownList objddl)
        {
            List<DropDownList> objresp = new List<DropDownList>();
            DropDownList obj = new DropDownList();

            bool bError = false;

            System.Web.HttpContext.Current.Trace.Write("Inside GetActionInfo");
       
            if (objddl == null)
            {
                obj.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            else
            {
                if (objddl.DDLID == "")
                {
                    obj.ErrorDetail = ServiceHelper.SetErrorDetails(3, 0, "Invalid DDL ID");
                    bError = true;
                }

            }
            if (bError)
            {
                objresp.Add(obj);
                return objresp;
            }

            // On success the item holding this detail is not added, so the list contains only the
            // rows from Selector and may be empty.
            obj.ErrorDetail = ServiceHelper.SetErrorDetails(0, 0, "Success");

            

            try
            {
                Selector objDDLDAL = new Selector();
                objDDLDAL.GetDDL(objddl,ref objresp);
            }
            catch (Exception ex)
            {
                System.Web.HttpContext.Current.Trace.Write(ex.Message);
                obj.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                // Rows read before the exception remain in the list and the error item is appended
                // after them, so the error is always the last element.
                objresp.Add(obj);
            }

            return objresp;
        }


    }
}
