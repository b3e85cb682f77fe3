/*
 * Saves gym member records that arrive as an XML string inside a request object, and returns a
 * list whose single element's Result collects the saved or deleted identifiers. A null request
 * yields an invalid-input error. When the site is configured as a proxy, the request is forwarded
 * to another site's service and that site's reply is deserialized instead. Otherwise each REC
 * element is read, four text fields are scrubbed with the SaveMember helpers, and the record is
 * either saved through the GYM_TRANSACTION query or deleted through DELETE_GYM. A saved record
 * that has an IMAGE is written to disk as a JPEG and also stored as document rows in a transaction
 * numbered by SaveMember.fnGetId, and any exception turns the result into an error response.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Xml;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.IO;
using OA.Security;
using OA.DB;
using AlmeLia;

namespace AlmeLia.Employees
{
    public class SaveMembers : ISaveMembers
    {
        /// <summary>
        /// Every path returns a list. It holds one error element for null input, the remote list in
        /// proxy mode, nothing when the XML has no REC elements, and otherwise the single objresp
        /// whose Result lists each record's outcome followed by a comma.
        /// </summary>
        public List<ResponseInfo.SaveMembersResp> SaveMember(RequestInfo.SaveEmpDetail objEmpDetail)
        {
            System.Web.HttpContext.Current.Trace.Write("Notification : Begin");
            string szSiteURL = "";
            List<ResponseInfo.SaveMembersResp> objresplist = new List<ResponseInfo.SaveMembersResp>();
            // The same objresp instance is reused across records and in the error path. Result
            // therefore keeps earlier values, and an error response can carry both a partial
            // Result and an ErrorDetail.
            ResponseInfo.SaveMembersResp objresp = new ResponseInfo.SaveMembersResp();
            bool bError = false;
            System.Web.HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            // Only a null request is rejected here; an empty or malformed XML string fails later
            // at LoadXml and is reported through the exception handler.
            if (objEmpDetail == null)
            {
                objresp = new ResponseInfo.SaveMembersResp();
                // The error codes are ServiceHelper enum values cast to int. Setting bError skips
                // all database work, and this lone element is returned at the end.
                objresp.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            System.Web.HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError);
            if (!bError)
            {
                //Check Is Site Proxy
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref szSiteURL))
                {
                    //Call Site Service
                    SecurityHelper objSec = new SecurityHelper();
                    // IsSiteProxy fills szSiteURL through ref. The same request object is posted
                    // to that site's SaveMember endpoint and its reply string is converted back
                    // into the response list, so no local database work happens in this mode.
                    string szNewData = objSec.GetData(szSiteURL + "/SaveMembers.svc/SaveMember", objEmpDetail);
                    objresplist = (List<ResponseInfo.SaveMembersResp>)objSec.GetObject(szNewData, typeof(List<ResponseInfo.SaveMembersResp>));
                }
                else
                {
                    try
                    {
                        string strMemberID = "", strFirstName = "", strLastName = "", strGender = "", strAddress = "", strPosition = "", strEmail = "", strPhone = "",
                            strMobile = "", strBirthDate = "", strNationality = "", strRpIsdel = "", strContactPersonName = "", strContactPersonTpNo = "", reason = "", other = "",
                            med = "", prevent = "", suffer = "", back = "";
                        string strADRESSID;
                        string strEmpRef;






                        int iNoOfLogs = 0;
                        XmlDocument objMDoc = new XmlDocument();
                        string strQry;
                        // LoadXml throws on null or malformed text; the exception reaches the
                        // outer catch and becomes an ErrorDetail with the NoInfoFound code and the
                        // exception message.
                        objMDoc.LoadXml(objEmpDetail.XML);
                        XmlNode objMasterNode = objMDoc.DocumentElement;
                        bool bIsUpdated = false;
                        string szDocID = "";
                        string szResults = "";
                        // Records are the REC children of a RECORDS root. With none, the loop
                        // never runs and the initial empty list is returned with no error.
                        XmlNodeList objMemberdetail = objMasterNode.SelectNodes("/RECORDS/REC");
                        iNoOfLogs = objMemberdetail.Count;
                        if (iNoOfLogs > 0)
                        {
                            try
                            {
                                // Records are processed one after another. szResults keeps growing
                                // across iterations, while every field variable is reassigned for
                                // each record.
                                foreach (XmlNode objNode in objMemberdetail)
                                {
                                    // Each child element is optional; when it is absent the field
                                    // becomes an empty string instead of keeping the previous
                                    // record's value. InnerXml returns the element's content as
                                    // markup, so characters escaped in the request arrive still
                                    // escaped.
                                    if (objNode.SelectNodes("MID").Count > 0)
                                        strMemberID = objNode.SelectSingleNode("MID").InnerXml;
                                    else
                                        strMemberID = "";

                                    if (objNode.SelectNodes("FNAME").Count > 0)
                                        strFirstName = objNode.SelectSingleNode("FNAME").InnerXml;
                                    else
                                        strFirstName = "";

                                    if (objNode.SelectNodes("LNAME").Count > 0)
                                        strLastName = objNode.SelectSingleNode("LNAME").InnerXml;
                                    else
                                        strLastName = "";
                                    if (objNode.SelectNodes("GENDER").Count > 0)
                                        strGender = objNode.SelectSingleNode("GENDER").InnerXml;
                                    else
                                        strGender = "";

                                    if (objNode.SelectNodes("ADR").Count > 0)
                                        strAddress = objNode.SelectSingleNode("ADR").InnerXml;
                                    else
                                        strAddress = "";
                                    if (objNode.SelectNodes("POS").Count > 0)
                                        strPosition = objNode.SelectSingleNode("POS").InnerXml;
                                    else
                                        strPosition = "";
                                    if (objNode.SelectNodes("EMAIL").Count > 0)
                                        strEmail = objNode.SelectSingleNode("EMAIL").InnerXml;
                                    else
                                        strEmail = "";
                                    if (objNode.SelectNodes("PHONE").Count > 0)
                                        strPhone = objNode.SelectSingleNode("PHONE").InnerXml;
                                    else
                                        strPhone = "";

                                    if (objNode.SelectNodes("MOBILE").Count > 0)
                                        strMobile = objNode.SelectSingleNode("MOBILE").InnerXml;
                                    else
                                        strMobile = "";

                                    if (objNode.SelectNodes("BDATE").Count > 0)
                                        strBirthDate = objNode.SelectSingleNode("BDATE").InnerXml;
                                    else
                                        strBirthDate = "";
                                    if (objNode.SelectNodes("NAT").Count > 0)
                                        strNationality = objNode.SelectSingleNode("NAT").InnerXml;
                                    else
                                        strNationality = "";
                                    if (objNode.SelectNodes("IS_DEL").Count > 0)
                                        strRpIsdel = objNode.SelectSingleNode("IS_DEL").InnerXml;
                                    else
                                        strRpIsdel = "";
                                    // PDV_ID is bound to the save query, names the document
                                    // request in the image steps, and selects the row to remove in
                                    // the delete branch.
                                    if (objNode.SelectNodes("PDV_ID").Count > 0)
                                        strADRESSID = objNode.SelectSingleNode("PDV_ID").InnerXml;
                                    else
                                        strADRESSID = "";
                                    // IMAGE holds base64 picture data. Its presence sets the
                                    // @ISPHOTO flag and triggers the file and document steps after
                                    // the save.
                                    if (objNode.SelectNodes("IMAGE").Count > 0)
                                        strEmpRef = objNode.SelectSingleNode("IMAGE").InnerXml;
                                    else
                                        strEmpRef = "";

                                    if (objNode.SelectNodes("EMCNT").Count > 0)
                                        strContactPersonName = objNode.SelectSingleNode("EMCNT").InnerXml;
                                    else
                                        strContactPersonName = "";

                                    if (objNode.SelectNodes("EMPHONE").Count > 0)
                                        strContactPersonTpNo = objNode.SelectSingleNode("EMPHONE").InnerXml;
                                    else
                                        strContactPersonTpNo = "";

                                    if (objNode.SelectNodes("REASON").Count > 0)
                                        reason = objNode.SelectSingleNode("REASON").InnerXml;
                                    else
                                        reason = "";
                                    if (objNode.SelectNodes("OTHER").Count > 0)
                                        other = objNode.SelectSingleNode("OTHER").InnerXml;
                                    else
                                        other = "";

                                    if (objNode.SelectNodes("MED").Count > 0)
                                        med = objNode.SelectSingleNode("MED").InnerXml;
                                    else
                                        med = "";

                                    if (objNode.SelectNodes("PREVENT").Count > 0)
                                        prevent = objNode.SelectSingleNode("PREVENT").InnerXml;
                                    else
                                        prevent = "";

                                    if (objNode.SelectNodes("SUFFER").Count > 0)
                                        suffer = objNode.SelectSingleNode("SUFFER").InnerXml;
                                    else
                                        suffer = "";

                                    if (objNode.SelectNodes("BACK").Count > 0)
                                        back = objNode.SelectSingleNode("BACK").InnerXml;
                                    else
                                        back = "";


                                    //Assign values to variables

                                    SaveMember objForms = new SaveMember();
                                    // Only first name, last name, address and position are
                                    // scrubbed and entity-encoded; the other fields go to the
                                    // query as read. filterTextSqlInjection turns null into an
                                    // empty string first, so the encoder always receives a string;
                                    // for example, "Tom's <b>" becomes "Tom s &lt;b&gt;".
                                    strFirstName = objForms.filterTextSqlInjection(strFirstName);
                                    strFirstName = objForms.EncodeFormFieldData(strFirstName);


                                    strLastName = objForms.filterTextSqlInjection(strLastName);
                                    strLastName = objForms.EncodeFormFieldData(strLastName);

                                    strAddress = objForms.filterTextSqlInjection(strAddress);
                                    strAddress = objForms.EncodeFormFieldData(strAddress);

                                    strPosition = objForms.filterTextSqlInjection(strPosition);
                                    strPosition = objForms.EncodeFormFieldData(strPosition);


                                    ServiceHelper objServiceHelper = new ServiceHelper();
                                    // The statement text comes from a named entry resolved by
                                    // ServiceHelper, so the placeholders it contains decide how
                                    // many parameters below it consumes.
                                    strQry = objServiceHelper.GetSQLFromXML("GYM_TRANSACTION");
                                    // A missing IS_DEL counts as a save. Only the exact string "1"
                                    // takes the delete branch further down, so values such as
                                    // "true" are saved as well.
                                    if (strRpIsdel == "")
                                        strRpIsdel = "0";



                                    // OleDb binds parameters by position, not by name, so the
                                    // order of these Add calls must match the placeholder order in
                                    // the GYM_TRANSACTION text. @PDVID is added first and last so
                                    // the same value fills both positions, and @IP is always sent
                                    // empty.
                                    OleDbCommand objComand = new OleDbCommand(strQry);
                                    objComand.Parameters.Add("@PDVID", OleDbType.VarChar).Value = strADRESSID;
                                    objComand.Parameters.Add("@M_ID", OleDbType.VarChar).Value = strMemberID;
                                    objComand.Parameters.Add("@FNAME", OleDbType.VarChar).Value = strFirstName;
                                    objComand.Parameters.Add("@LNAME", OleDbType.VarChar).Value = strLastName;
                                    objComand.Parameters.Add("@POS", OleDbType.VarChar).Value = strPosition;
                                    objComand.Parameters.Add("@ADR", OleDbType.VarChar).Value = strAddress;
                                    objComand.Parameters.Add("@GENDER", OleDbType.VarChar).Value = strGender;
                                    objComand.Parameters.Add("@PHONE", OleDbType.VarChar).Value = strPhone;
                                    objComand.Parameters.Add("@MOBILE", OleDbType.VarChar).Value = strMobile;
                                    objComand.Parameters.Add("@EMAIL", OleDbType.VarChar).Value = strEmail;
                                    objComand.Parameters.Add("@BDATE", OleDbType.VarChar).Value = strBirthDate;
                                    objComand.Parameters.Add("@IP", OleDbType.VarChar).Value = "";
                                    objComand.Parameters.Add("@NAT", OleDbType.VarChar).Value = strNationality;
                                    objComand.Parameters.Add("@UserID", OleDbType.VarChar).Value = objEmpDetail.UserID;
                                    objComand.Parameters.Add("@ISDEL", OleDbType.VarChar).Value = strRpIsdel;
                                    // @ISPHOTO is "1" for any non-empty IMAGE. This is decided
                                    // before the base64 data is decoded, so the saved row carries
                                    // the flag even if decoding later throws.
                                    if ((strEmpRef != null) && (strEmpRef != ""))
                                        objComand.Parameters.Add("@ISPHOTO", OleDbType.VarChar).Value = "1";
                                    else
                                        objComand.Parameters.Add("@ISPHOTO", OleDbType.VarChar).Value = "0";
                                    objComand.Parameters.Add("@EMCONTACT", OleDbType.VarChar).Value = strContactPersonName;
                                    objComand.Parameters.Add("@EMPHONE", OleDbType.VarChar).Value = strContactPersonTpNo;
                                    objComand.Parameters.Add("@REASON", OleDbType.VarChar).Value = reason;
                                    objComand.Parameters.Add("@OTHER", OleDbType.VarChar).Value = other;
                                    objComand.Parameters.Add("@MED", OleDbType.VarChar).Value = med;
                                    objComand.Parameters.Add("@SUFFER", OleDbType.VarChar).Value = suffer;
                                    objComand.Parameters.Add("@PREVENT", OleDbType.VarChar).Value = prevent;
                                    objComand.Parameters.Add("@BACK", OleDbType.VarChar).Value = back;
                                    objComand.Parameters.Add("@PDVID", OleDbType.VarChar).Value = strADRESSID;

                                    int iDbEngine, iCacheDuration;
                                    string szConnect, szPDVPicPhysical, szPDVPicMode, szPDVPicExt;
                                    iDbEngine = ServiceHelper.GetDBEngine();
                                    iCacheDuration = ServiceHelper.GetCacheDurationLow();
                                    szConnect = "";
                                    // The physical picture folder is joined to the file name by
                                    // plain concatenation, so the configured path must end with a
                                    // path separator.
                                    szPDVPicPhysical = ServiceHelper.GetEmpPicPhysical();
                                    szPDVPicMode = ServiceHelper.GetEmpPicMode();
                                    szPDVPicExt = ServiceHelper.GetEmpPicExt();

                                    OleDbConnection conOleDb = null;
                                    // One connection is opened per record and closed in the
                                    // finally below. No transaction spans records, so a failure in
                                    // a later record does not undo earlier ones.
                                    szConnect = ServiceHelper.GetHRConnectionString();
                                    conOleDb = new OleDbConnection(szConnect);
                                    conOleDb.Open();
                                    objComand.Connection = conOleDb;
                                    try
                                    {

                                        if (strRpIsdel != "1")
                                        {
                                            // The first column of the first row returned is taken
                                            // as the saved identifier and appended with a trailing
                                            // comma. With two records returning "A:11" and "B:12",
                                            // Result ends as "A:11,B:12,".
                                            string strSavedID = objComand.ExecuteScalar().ToString();
                                            szResults = szResults + strSavedID + ",";
                                            // The list is rebuilt on every record but always holds
                                            // the one shared objresp, so the final response has a
                                            // single element.
                                            objresplist = new List<ResponseInfo.SaveMembersResp>();
                                            objresp.Result = szResults;
                                            objresplist.Add(objresp);

                                            if ((strEmpRef != null) && (strEmpRef != ""))
                                            {
                                                // The saved identifier must contain a colon, and the
                                                // part after the first colon names the picture file,
                                                // so "A:11" gives 11.jpg. An identifier with no
                                                // colon makes index 1 throw, and the outer catch
                                                // returns an error.
                                                string[] usercodesplit = strSavedID.Split(':');
                                                //Call FileUpload
                                                string szPhyPath = szPDVPicPhysical;
                                                string szresult = "";
                                                string szFileName = "";
                                                byte[] bytes = null;
                                                // FromBase64String throws on text that is not valid
                                                // base64. By then the member row is already saved,
                                                // and the exception still becomes an error response.
                                                bytes = Convert.FromBase64String(strEmpRef);
                                                szresult = usercodesplit[1];

                                                szFileName = szPhyPath;
                                                // Both branches write the same file, but the else
                                                // branch creates the folder first. FileMode.Create
                                                // overwrites any earlier picture with the same name.
                                                if (Directory.Exists(szFileName))
                                                {
                                                    FileStream fs = new FileStream(szFileName + szresult + ".jpg", FileMode.Create);
                                                    fs.Write(bytes, 0, bytes.Length);
                                                    fs.Close();
                                                }
                                                else
                                                {
                                                    Directory.CreateDirectory(szFileName);
                                                    FileStream fs = new FileStream(szFileName + szresult + ".jpg", FileMode.Create);
                                                    fs.Write(bytes, 0, bytes.Length);
                                                    fs.Close();
                                                }


                                                //Insert binary Image into DB 

                                                bIsUpdated = false;
                                                // commandList and valueList are parallel: entry i of
                                                // valueList holds the positional parameters for
                                                // command i, so both must be appended together and
                                                // in the same order.
                                                ArrayList commandList = new ArrayList();
                                                ArrayList valueList = new ArrayList();
                                                string szCommand = "";
                                                string szApplID = "10";
                                                string szNewRefNo = strADRESSID;
                                                string ustrPath = "100";
                                                string ustrDocId = "1";
                                                string sDocType = "image/jpeg";
                                                szDocID = "";


                                                // szApplID is set to "10" just above, so both
                                                // deletes always run and clear document rows for
                                                // this PDV_ID before the new one is inserted.
                                                // DOCUMENTS_DOC is cleared first because its
                                                // subquery finds the documents through the
                                                // DMSDOCINFO rows that the second delete removes.
                                                if (szApplID == "10")
                                                {
                                                    szCommand = "DELETE FROM DOCUMENTS_DOC WHERE DMS_DOCNO IN (SELECT DOCID FROM DMSDOCINFO WHERE REQNO = ? AND APPID = '%9%')";
                                                    valueList.Add(new object[] { szNewRefNo });
                                                    szCommand = szCommand.Replace("%9%", szApplID);
                                                    commandList.Add(szCommand);

                                                    szCommand = "DELETE FROM DMSDOCINFO WHERE REQNO = ? AND APPID = '%9%'";
                                                    valueList.Add(new object[] { szNewRefNo });
                                                    szCommand = szCommand.Replace("%9%", szApplID);
                                                    commandList.Add(szCommand);
                                                }

                                                // The %4% to %9% markers in the INSERT_DOC_INFO text
                                                // are filled here. %1% is left for the document
                                                // number, which is only fetched inside the
                                                // transaction, and both values in this command's
                                                // parameter array bind the PDV_ID.
                                                szCommand = objServiceHelper.GetSQLFromXML("INSERT_DOC_INFO");
                                                valueList.Add(new object[] { szNewRefNo, szNewRefNo });
                                                szCommand = szCommand.Replace("%4%", ustrPath);
                                                szCommand = szCommand.Replace("%5%", ustrDocId);
                                                szCommand = szCommand.Replace("%6%", "");
                                                szCommand = szCommand.Replace("%7%", "");
                                                szCommand = szCommand.Replace("%8%", sDocType);
                                                szCommand = szCommand.Replace("%9%", szApplID);
                                                commandList.Add(szCommand);
                                                OA.DB.DBAccess objDbAccess = null;


                                                try
                                                {
                                                    objDbAccess = new OA.DB.DBAccess(iDbEngine, szConnect);
                                                    objDbAccess.BeignTransaction();
                                                    // The document number is fetched once, at the first
                                                    // command, by calling fnGetId with "001" on the same
                                                    // DBAccess object after BeignTransaction. Every
                                                    // command then has %1% replaced by that number, and
                                                    // commands without the marker are unchanged.
                                                    for (int i = 0; i < commandList.Count; i++)
                                                    {
                                                        if (i == 0)
                                                        {
                                                            szDocID = objForms.fnGetId(objDbAccess, "001");
                                                            System.Web.HttpContext.Current.Trace.Warn("Doc ID : " + szDocID + " -- iAttendance FileUpload");
                                                        }
                                                        szCommand = commandList[i].ToString().Replace("%1%", szDocID);
                                                        // Each command runs with the object array paired
                                                        // with it, so the two deletes and the insert all
                                                        // receive the PDV_ID as their positional values.
                                                        objDbAccess.ExecCommand(szCommand, (object[])valueList[i]);
                                                    }
                                                    objDbAccess.CommitTranaction();
                                                    bIsUpdated = true;
                                                }
                                                catch (Exception e)
                                                {
                                                    // On failure the transaction is rolled back and the
                                                    // exception rethrown. bIsUpdated stays false, so no
                                                    // binary row is written, and the error reaches the
                                                    // outer handler.
                                                    if (objDbAccess != null)
                                                        objDbAccess.RollBackTransaction();
                                                    System.Web.HttpContext.Current.Trace.Warn("Exception : " + e.ToString() + " -- iAttendance FileUpload");
                                                    throw e;
                                                }
                                                finally
                                                {
                                                    // The binary insert sits in finally but runs only
                                                    // after a successful commit. It uses its own
                                                    // connection outside the transaction, so if it fails
                                                    // the document info rows stay committed.
                                                    if (objDbAccess != null)
                                                        objDbAccess.Dispose();
                                                    //Insert into Prod Connection HR, once the document row is committed
                                                    if (bIsUpdated)
                                                    {
                                                        szCommand = "INSERT INTO DOCUMENTS_DOC(DMS_DOCNO, DMS_DOCDATA,THUMB_DMS_DOCDATA) VALUES(?,?,?)";
                                                        System.Web.HttpContext.Current.Trace.Warn("Insert Image Binary : " + szCommand + " -- HR FileUpload");
                                                        System.Web.HttpContext.Current.Trace.Warn("DocID : " + szDocID + " -- HR FileUpload");
                                                        OleDbConnection conOleDb1 = new OleDbConnection(szConnect);
                                                        OleDbCommand cmdOleDb = new OleDbCommand(szCommand, conOleDb1);
                                                        // The document number text from fnGetId is converted
                                                        // to Int32 and bound as Decimal. The same bytes fill
                                                        // both the full and the thumbnail columns, and each
                                                        // parameter's size is set to the byte count.
                                                        cmdOleDb.Parameters.Add("@DMS_DOCNO", OleDbType.Decimal).Value = Convert.ToInt32(szDocID);
                                                        cmdOleDb.Parameters.Add("@DMS_DOCDATA", OleDbType.Binary, bytes.Length).Value = bytes;
                                                        cmdOleDb.Parameters.Add("@THUMB_DMS_DOCDATA", OleDbType.Binary, bytes.Length).Value = bytes;

                                                        // conOleDb1 is closed in its own finally whether or
                                                        // not the insert succeeds. An exception here
                                                        // propagates out of the transaction block's finally
                                                        // to the outer catch.
                                                        conOleDb1.Open();
                                                        try
                                                        {
                                                            cmdOleDb.ExecuteNonQuery();
                                                        }
                                                        finally
                                                        {
                                                            conOleDb1.Close();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Delete requests with an empty PDV_ID are skipped and
                                            // add nothing to Result. Otherwise DELETE_GYM is bound
                                            // by position with the user ID first, and Result gets
                                            // "MID:PDV_ID,", for example "A:11,".
                                            if (strADRESSID != "")
                                            {
                                                strQry = objServiceHelper.GetSQLFromXML("DELETE_GYM");
                                                objComand = new OleDbCommand(strQry);
                                                objComand.Parameters.Add("@USERID", OleDbType.VarChar).Value = objEmpDetail.UserID;
                                                objComand.Parameters.Add("@1", OleDbType.VarChar).Value = strADRESSID;
                                                objComand.Connection = conOleDb;
                                                // The delete runs on the connection already opened
                                                // for this record, which the finally below closes
                                                // after either branch.
                                                objComand.ExecuteNonQuery();

                                                szResults = szResults + strMemberID + ":" + strADRESSID + ",";
                                                objresplist = new List<ResponseInfo.SaveMembersResp>();
                                                objresp.Result = szResults;
                                                objresplist.Add(objresp);

                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        throw;
                                    }
                                    finally
                                    {
                                        // Closing here covers the save, image and delete paths,
                                        // and it runs before a rethrown exception reaches the
                                        // outer catch blocks.
                                        conOleDb.Close();
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including one in a later record after earlier records were
                        // saved, replaces the list with the shared objresp carrying an
                        // ErrorDetail. Its Result may still hold identifiers from records already
                        // processed.
                        objresplist = new List<ResponseInfo.SaveMembersResp>();
                        objresp.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        objresplist.Add(objresp);
                    }

                }

            }
            else
            {
                // Reached only for a null request; the element holds just the invalid-input
                // ErrorDetail.
                objresplist.Add(objresp);
            }
            return objresplist;


        }
    }
}
