/*
 * Service entry for card requests. A null request gets a single invalid-input item. On a proxy
 * site the request is forwarded to another server's CardsHandler.svc/EmpDetail and the
 * deserialized list is returned. Otherwise CardsHandle does the work locally and appends its reply
 * to the list.
 */
namespace AlmeLia.Employees
{
    using System;
    using static AlmeLia.RequestInfo;
    using System.ServiceModel.Activation;
    using System.Collections.Generic;
    using static AlmeLia.ResponseInfo;

    public class CardsHandler : ICardsHandler
    {

        public List<CardsInfoResp> EmpDetail(RequestInfo.CardsInfo objEmpDetail)
        {

            
                System.Web.HttpContext.Current.Trace.Write("Notification : Begin");
            string pURL = "";
            List<CardsInfoResp> objResp = new List<CardsInfoResp>();
            CardsInfoResp objResp1 = new CardsInfoResp();
            bool bError = false;

            System.Web.HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            if (objEmpDetail == null)
            {
                objResp1 = new CardsInfoResp();
                objResp1.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }

            System.Web.HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());
            if (!bError)
            {
                // The proxy call sits outside the try, so its failures reach the caller rather
                // than becoming an error item.
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref pURL))
                {
                    SecurityHelper objSecHelp = new SecurityHelper();
                    string strResponse = objSecHelp.GetData(pURL + "/CardsHandler.svc/EmpDetail", objEmpDetail);
                    objResp = (List<CardsInfoResp>)objSecHelp.GetObject(strResponse, typeof(List<CardsInfoResp>));
                }
                else
                {

                    try
                    {


                        // CardsHandle reports most failures itself as "0:" replies. This catch
                        // only sees exceptions that escape it, such as a failing rollback, and
                        // then replaces the list with one item carrying only ErrorDetail.
                        CardsHandle objEmpHand = new CardsHandle();
                        objEmpHand.GetEmpDetail(ref objEmpDetail, ref objResp);
                    }
                    catch (Exception ex)
                    {
                        objResp = new List<CardsInfoResp>();
                        objResp1.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        objResp.Add(objResp1);
                    }
                }
            }
            else
            {
                // Here objResp1 holds the invalid-input detail set above, and it is the only item
                // returned.
                objResp.Add(objResp1);
            }

            return objResp;
        }
    }
}
