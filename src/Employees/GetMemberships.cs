/*
 * Exposes four service operations: employee detail, cards, card history and new-employee detail,
 * each returning a list. Each operation first checks for a null request. It then either forwards
 * the request to the proxy site reported by SecurityHelper.IsSiteProxy and deserializes the reply,
 * or runs the matching GetMembership method locally on a fresh instance. A local exception becomes
 * a one-item list whose item holds the error in ErrorDetail. A null request also yields a one-item
 * list, with an InvalidInput error in all but GetNewMembershipDetail. The four methods differ only
 * in their request and response types, the proxy operation name and the local method called.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ServiceModel.Web;
using OA.AuditTrail;
using static AlmeLia.ResponseInfo;
using static AlmeLia.RequestInfo;
using EmpDetail = AlmeLia.RequestInfo.EmpDetail;

namespace AlmeLia.Employees
{
    /// <summary>
    /// Has no fields; every call builds its own list and error item, so calls share no state.
    /// </summary>
    public class GetMemberships : IGetMemberships
    {
        /// <summary>
        /// Employee Detail
        /// </summary>
        /// <param name="objEmpDetail">Employee request</param>
        /// <returns>List of employee records</returns>
        public List<EmpDetailAdv> GetMember(EmpDetail objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");
            string strServiceSite = "";
            // Created up front so the local path always returns a list, even when the query
            // matches nothing.
            List<EmpDetailAdv> objEmpDetailResp = new List<EmpDetailAdv>();
            // Created before validation and reused as the error item: the null check replaces it
            // with a fresh one, and the catch block sets the exception's error on it.
            EmpDetailAdv EmpDtlAdv = new EmpDetailAdv();
            GetMembership _GetMember;
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");

            #region "Validations"


            // Only a null request is rejected; a request whose MID is null or empty passes and
            // reaches the query as an empty value.
            if (objEmpDetail == null)
            {
                EmpDtlAdv = new EmpDetailAdv();
                // Others/InvalidInput marks a rejected request, unlike the Exception/NoInfoFound
                // pair used when the query fails.
                EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            #endregion "Validations"


            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            if (!bError)
            {
                // When a proxy site is configured, the request goes to strServiceSite +
                // "/GetMemberships.svc/GetMember" and the response text is deserialized into the list. This branch
                // has no catch here, so its exceptions leave the method.
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strServiceSite))
                {
                    SecurityHelper _objSecurityHelper = new SecurityHelper();
                    // GetData receives the target address, which is the site plus
                    // /GetMemberships.svc/GetMember, and the request object; the appended
                    // operation name must match this method's.
                    String responseString = _objSecurityHelper.GetData(strServiceSite+"/GetMemberships.svc/GetMember", objEmpDetail);
                    objEmpDetailResp = (List<EmpDetailAdv>)_objSecurityHelper.GetObject(responseString, typeof(List<EmpDetailAdv>));
                }
                else
                {
                    try
                    {
                        _GetMember = new GetMembership();
                        // The list goes by ref, so GetEmpDetail adds its rows straight into the
                        // list this method returns.
                        _GetMember.GetEmpDetail(ref objEmpDetail, ref objEmpDetailResp);

                    }
                    catch (System.Exception Ex)
                    {
                        // Starting a new list drops rows added before the failure; the caller gets
                        // only the error item carrying Ex.Message.
                        objEmpDetailResp = new List<EmpDetailAdv>();
                        EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, Ex.Message);
                        objEmpDetailResp.Add(EmpDtlAdv);
                    }
                }
            }
            else
            {
                // Reached only for a null request; the list holds the single InvalidInput item.
                objEmpDetailResp.Add(EmpDtlAdv);
            }

            return objEmpDetailResp;
        }

        /// <summary>
        /// Employee Cards
        /// </summary>
        /// <param name="objEmpDetail">Cards request</param>
        /// <returns>List of card records</returns>
        public List<GetCardsInfoResp> GetEmpCard(GetCardsReq objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");
            string strServiceSite = "";
            List<GetCardsInfoResp> objEmpDetailResp = new List<GetCardsInfoResp>();
            GetCardsInfoResp EmpDtlAdv = new GetCardsInfoResp();
            GetMembership _GetMember;
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");

            #region "Validations"


            // Same checks and flow as GetMember: only a null request is rejected, so a null EmpNo
            // goes on to the query.
            if (objEmpDetail == null)
            {
                EmpDtlAdv = new GetCardsInfoResp();
                EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            #endregion "Validations"


            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strServiceSite))
                {
                    SecurityHelper _objSecurityHelper = new SecurityHelper();
                    // Forwarded to the GetEmpCard operation at the proxy site.
                    String responseString = _objSecurityHelper.GetData(strServiceSite + "/GetMemberships.svc/GetEmpCard", objEmpDetail);
                    objEmpDetailResp = (List<GetCardsInfoResp>)_objSecurityHelper.GetObject(responseString, typeof(List<GetCardsInfoResp>));
                }
                else
                {
                    try
                    {
                        _GetMember = new GetMembership();
                        // GetMembership.GetEmpCard adds one item per card row into this list.
                        _GetMember.GetEmpCard(ref objEmpDetail, ref objEmpDetailResp);

                    }
                    catch (System.Exception Ex)
                    {
                        // As in GetMember, partial rows are discarded and one error item is
                        // returned.
                        objEmpDetailResp = new List<GetCardsInfoResp>();
                        EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, Ex.Message);
                        objEmpDetailResp.Add(EmpDtlAdv);
                    }
                }
            }
            else
            {
                objEmpDetailResp.Add(EmpDtlAdv);
            }

            return objEmpDetailResp;
        }

        /// <summary>
        /// Employee Card History
        /// </summary>
        /// <param name="objEmpDetail">Cards request</param>
        /// <returns>List of card history records</returns>
        public List<GetCardsInfoResp> GetHistEmpCard(GetCardsReq objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");
            string strServiceSite = "";
            List<GetCardsInfoResp> objEmpDetailResp = new List<GetCardsInfoResp>();
            GetCardsInfoResp EmpDtlAdv = new GetCardsInfoResp();
            GetMembership _GetMember;
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");

            #region "Validations"


            if (objEmpDetail == null)
            {
                EmpDtlAdv = new GetCardsInfoResp();
                EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            #endregion "Validations"


            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strServiceSite))
                {
                    SecurityHelper _objSecurityHelper = new SecurityHelper();
                    // Forwarded to the GetHistEmpCard operation at the proxy site.
                    String responseString = _objSecurityHelper.GetData(strServiceSite + "/GetMemberships.svc/GetHistEmpCard", objEmpDetail);
                    objEmpDetailResp = (List<GetCardsInfoResp>)_objSecurityHelper.GetObject(responseString, typeof(List<GetCardsInfoResp>));
                }
                else
                {
                    try
                    {
                        _GetMember = new GetMembership();
                        // Items from this local call carry Status but leave Balance, currency and
                        // Remarks unset, so readers of this list must not rely on those fields.
                        _GetMember.GetHistEmpCard(ref objEmpDetail, ref objEmpDetailResp);

                    }
                    catch (System.Exception Ex)
                    {
                        // Partial rows are discarded in favour of the single error item.
                        objEmpDetailResp = new List<GetCardsInfoResp>();
                        EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, Ex.Message);
                        objEmpDetailResp.Add(EmpDtlAdv);
                    }
                }
            }
            else
            {
                objEmpDetailResp.Add(EmpDtlAdv);
            }

            return objEmpDetailResp;
        }

        /// <summary>
        /// New Employee Detail
        /// </summary>
        /// <param name="objEmpDetail">Employee request</param>
        /// <returns>List holding the new employee record</returns>
        public List<FetchEmployeeRes> GetNewMembershipDetail(EmpDetail objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");
            string strServiceSite = "";
            List<FetchEmployeeRes> objEmpDetailResp = new List<FetchEmployeeRes>();
            FetchEmployeeRes EmpDtlAdv = new FetchEmployeeRes();
            GetMembership _GetMember;
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");

            #region "Validations"


            // No ErrorDetail is set here: a null request returns one item with default field
            // values. A failure returns one such item with ErrorDetail 1/1 and the message.
            if (objEmpDetail == null)
            {
                EmpDtlAdv = new FetchEmployeeRes();
                bError = true;
            }
            #endregion "Validations"


            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            if (!bError)
            {
                // Forwarded requests post to this operation on the active tier.
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strServiceSite))
                {
                    SecurityHelper _objSecurityHelper = new SecurityHelper();
                    String responseString = _objSecurityHelper.GetData(strServiceSite + "/GetMemberships.svc/GetNewMembershipDetail", objEmpDetail);
                    objEmpDetailResp = (List<FetchEmployeeRes>)_objSecurityHelper.GetObject(responseString, typeof(List<FetchEmployeeRes>));
                }
                else
                {
                    try
                    {
                        _GetMember = new GetMembership();
                        // The local query adds at most one item, so a successful result has zero
                        // or one elements.
                        _GetMember.GetNewMembershipDetail(ref objEmpDetail, ref objEmpDetailResp);

                    }
                    catch (System.Exception Ex)
                    {
                        // Any partial list is replaced by the one default item carrying the error.
                        objEmpDetailResp = new List<FetchEmployeeRes>();
                        EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, Ex.Message);
                        objEmpDetailResp.Add(EmpDtlAdv);
                    }
                }
            }
            else
            {
                // A null request therefore gives one item, while an EmpNo that matches nothing
                // gives an empty list.
                objEmpDetailResp.Add(EmpDtlAdv);
            }

            return objEmpDetailResp;
        }
    }
}
