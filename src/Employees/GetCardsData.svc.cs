/*
 * Service entry for reading an employee's cards. A null request yields a single invalid-input
 * item. On a proxy site the request is forwarded to another server's GetCardsData.svc/EmpDetail
 * and the deserialized list is returned. Otherwise GetCards reads the rows locally.
 */
using System.ServiceModel.Activation;
using static AlmeLia.RequestInfo;
using static AlmeLia.ResponseInfo;

namespace AlmeLia.Employees
{
    using System;
    using System.Collections.Generic;

    public class GetCardsData : IGetCardsData
    {
        public List<GetCardsInfoResp> EmpDetail(RequestInfo.GetCardsReq objEmpDetail)
        {
            System.Web.HttpContext.Current.Trace.Write("GetCardsData : Begin");
            string pURL = "";
            List<GetCardsInfoResp> objResp = new List<GetCardsInfoResp>();
            GetCardsInfoResp objResp1 = new GetCardsInfoResp();
            bool bError = false;

            System.Web.HttpContext.Current.Trace.Write("GetCardsData : Before Validating Input Data");
            if (objEmpDetail == null)
            {
                objResp1 = new GetCardsInfoResp();
                objResp1.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }

            System.Web.HttpContext.Current.Trace.Write("GetCardsData : Validating Input Data result: bError =" + bError.ToString());
            if (!bError)
            {
                // The proxy call is not wrapped in the try, so its failures propagate to the
                // caller.
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref pURL))
                {
                    SecurityHelper objSecHelp = new SecurityHelper();
                    string strResponse = objSecHelp.GetData(pURL + "/GetCardsData.svc/EmpDetail", objEmpDetail);
                    objResp = (List<GetCardsInfoResp>)objSecHelp.GetObject(strResponse, typeof(List<GetCardsInfoResp>));
                }
                else
                {
                    try
                    {
                        GetCards objGetCards = new GetCards();
                        // An employee with no card rows gets an empty list, with no success or
                        // error item.
                        objGetCards.GetEmpDetail(ref objEmpDetail, ref objResp);
                    }
                    catch (Exception ex)
                    {
                        // A new list is created here, so any rows GetCards appended before failing
                        // are dropped and only the error item is returned.
                        objResp = new List<GetCardsInfoResp>();
                        objResp1.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        objResp.Add(objResp1);
                    }
                }
            }
            else
            {
                objResp.Add(objResp1);
            }

            return objResp;
        }
    }
}
