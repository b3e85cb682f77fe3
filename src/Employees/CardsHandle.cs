/*
 * Applies a card request for one employee inside a single database transaction, choosing a
 * sequence of stored SQL templates by the request's Status. Status "1" and "5" run the card
 * insert, consumer insert, per-door privilege and Update_Employees_A templates, but "1" first
 * requires the Check_Emp_Cards lookup to return "0". Status "2" and "3" run history, delete and
 * card-insert templates plus a consumer update. Status "4" runs history, delete and
 * Update_Employees_D templates. The outcome is one CardsInfoResp appended to the caller's list,
 * with Return formatted as "code:message".
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using OA.DB;
using static AlmeLia.RequestInfo;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using static AlmeLia.ResponseInfo;


namespace AlmeLia.Employees
{
    public class CardsHandle
    {

        /// <summary>
        /// Doubles single quotes so request values fit inside quoted SQL literals. A null value
        /// stays null, and String.Replace with a null replacement deletes the placeholder.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Every path that does not throw appends exactly one CardsInfoResp to objEmpDtlList. Its
        /// Return is "0:" plus an exception message, "1:" plus a configured message, or "3:Card
        /// Number Already Exists".
        /// </summary>
        public void GetEmpDetail(ref RequestInfo.CardsInfo objEmpDtl, ref List<ResponseInfo.CardsInfoResp> objEmpDtlList)
        {

            ResponseInfo.CardsInfoResp objResp = new ResponseInfo.CardsInfoResp();

            ServiceHelper objService = new ServiceHelper();
          
            
            int dbEngine = ServiceHelper.GetDBEngine();
            int cacheDurationL = ServiceHelper.GetCacheDurationLow();

            String strNewUserSQL = "";
            String strEmpUpdateSQL = "";
            string strPriv = "";
            string Msg = "";



            string connection = ServiceHelper.GetHRConnectionString();
            DBAccess dbaccess = null;

            bool flag = false;

            string strSQL = "";
            string[] lDoorIds = { };
            // Holds the first column of the last row returned by Check_Emp_Cards, and stays ""
            // when no row comes back.
            string CardNo_Org = "";
            string[] lControllerIds = { };


            try
            {
                // This lookup runs before any transaction is opened. If it throws, the method
                // replies "0:" with the message and returns before DBAccess is created.
                strSQL = objService.GetSQLFromXML("Check_Emp_Cards");
                strSQL = strSQL.Replace("%1", SqlText(objEmpDtl.Card_No_Org));
                OA.DB.DBReader objReader = new OA.DB.DBReader(dbEngine, connection, false, strSQL, cacheDurationL, null);
                int vCount = objReader.RecordsCount;
                // When several rows come back, only the last row's value survives the loop.
                if (vCount > 0)
                {
                    while (objReader.Read())
                    {
                        CardNo_Org = objReader.GetString(0);
                    }
                }

            }
            catch (Exception e)
            {
                objResp.Return = "0:" + e.Message;
                objEmpDtlList.Add(objResp);
                return;
            }
            


            try
            {
                try
                {

                    // From here on every statement goes through dbaccess inside one transaction. A
                    // failure in any status branch therefore reaches the catch below, which rolls
                    // back all statements run before it.
                    dbaccess = new DBAccess(dbEngine, connection);
                    dbaccess.BeignTransaction();

               

                    if (objEmpDtl.Status == "1")
                    {
                        // Only the exact string "0" lets status "1" proceed. Any other value,
                        // including "" when the lookup found no rows, sets flag and produces the
                        // "already exists" reply without running any statement.
                        if (CardNo_Org == "0")
                        {
                            // INSERT_EMP_CARD placeholders are %V for the card number, %A for the
                            // employee number, and %1 to %9 for user, IP, original card number,
                            // from date, to date, amount, currency, remarks and status. The same
                            // block is repeated for status 2, 3 and 5, so any change to these
                            // substitutions has to be made in all four places.
                            strNewUserSQL = objService.GetSQLFromXML("INSERT_EMP_CARD");
                            strNewUserSQL = strNewUserSQL.Replace("%V", SqlText(objEmpDtl.CardNo));
                            strNewUserSQL = strNewUserSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                            strNewUserSQL = strNewUserSQL.Replace("%1", SqlText(objEmpDtl.UserID));
                            strNewUserSQL = strNewUserSQL.Replace("%2", SqlText(objEmpDtl.IP));
                            strNewUserSQL = strNewUserSQL.Replace("%3", SqlText(objEmpDtl.Card_No_Org));
                            strNewUserSQL = strNewUserSQL.Replace("%4", SqlText(objEmpDtl.From));
                            strNewUserSQL = strNewUserSQL.Replace("%5", SqlText(objEmpDtl.To));
                            strNewUserSQL = strNewUserSQL.Replace("%6", SqlText(objEmpDtl.AMOUNT));
                            strNewUserSQL = strNewUserSQL.Replace("%7", SqlText(objEmpDtl.CURRENCY_NO));
                            strNewUserSQL = strNewUserSQL.Replace("%8", SqlText(objEmpDtl.Remarks));
                            strNewUserSQL = strNewUserSQL.Replace("%9", SqlText(objEmpDtl.Status));

                            dbaccess.ExecCommand(strNewUserSQL);

                            String strSql = objService.GetSQLFromXML("INSERT_Consumer");
                            strSql = strSql.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                            strSql = strSql.Replace("%EMPNAME%", SqlText(objEmpDtl.Emp_Name));
                            strSql = strSql.Replace("%CARDNO%", SqlText(objEmpDtl.CardNo));
                            strSql = strSql.Replace("%CNTRCT_START_DATE%", SqlText(objEmpDtl.From));
                            strSql = strSql.Replace("%CNTRCT_END_DATE%", SqlText(objEmpDtl.To));
                            // %PIN% is always blanked, and %DEPT% takes the request's BUnit.
                            strSql = strSql.Replace("%PIN%", "");
                            strSql = strSql.Replace("%DEPT%", SqlText(objEmpDtl.BUnit));

                            dbaccess.ExecCommand(strSql);

                            // DoorID and ControllerID are comma lists paired by position. For
                            // example, DoorID "5,7" with ControllerID "2,3" inserts two
                            // privileges: controller 2 with door 5, and controller 3 with door 7.
                            // A ControllerID with fewer entries, or a null one, throws, and the
                            // catch below rolls back everything.
                            if (objEmpDtl.DoorID != null && objEmpDtl.DoorID != "")
                            {


                                lDoorIds = objEmpDtl.DoorID.Split(',');
                                lControllerIds = objEmpDtl.ControllerID.Split(',');

                                if (lDoorIds.Length > 0)
                                {

                                    for (int iii = 0; iii < lDoorIds.Length; iii++)
                                    {

                                        strPriv = objService.GetSQLFromXML("INSERT_PRIVILEGE_NEW");
                                        strPriv = strPriv.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                                        // The door ID and control segment placeholders are always
                                        // blanked; only the controller and door number come from
                                        // the request.
                                        strPriv = strPriv.Replace("%f_DoorID%", "");
                                        strPriv = strPriv.Replace("%f_ControlSegID%", "");
                                        strPriv = strPriv.Replace("%f_ControllerID%", SqlText(lControllerIds[iii]));
                                        strPriv = strPriv.Replace("%f_DoorNO%", SqlText(lDoorIds[iii]));

                                        dbaccess.ExecCommand(strPriv);


                                    }
                                }


                            }

                            // Employee Table Update
                            strEmpUpdateSQL = objService.GetSQLFromXML("Update_Employees_A");
                            // Update_Employees_A uses %A% with a closing percent sign, unlike the
                            // %A of INSERT_EMP_CARD.
                            strEmpUpdateSQL = strEmpUpdateSQL.Replace("%A%", SqlText(objEmpDtl.Emp_No));
                            dbaccess.ExecCommand(strEmpUpdateSQL);

                            // A missing Msg1 setting yields null, and "1:" + null is just "1:".
                            Msg = System.Configuration.ConfigurationManager.AppSettings["Msg1"];



                            // flag false marks that the insert path ran; flag is read only
                            // together with Status "1" below.
                            flag = false;
                        }
                        else
                            flag = true;

                    }
                    else if (objEmpDtl.Status == "2")
                    {
                        //Insert into Emp_Card_History
                        strSQL = objService.GetSQLFromXML("Insert_Emp_History");
                        // In status 2, 3 and 4, Insert_Emp_History runs before DELETE_EMP_CARD,
                        // and both are keyed by the employee number alone.
                        strSQL = strSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);


                        //Delete from Emp_Cards

                        strSQL = objService.GetSQLFromXML("DELETE_EMP_CARD");
                        strSQL = strSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);

                        strEmpUpdateSQL = objService.GetSQLFromXML("INSERT_EMP_CARD");
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%V", SqlText(objEmpDtl.CardNo));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%1", SqlText(objEmpDtl.UserID));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%2", SqlText(objEmpDtl.IP));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%3", SqlText(objEmpDtl.Card_No_Org));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%4", SqlText(objEmpDtl.From));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%5", SqlText(objEmpDtl.To));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%6", SqlText(objEmpDtl.AMOUNT));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%7", SqlText(objEmpDtl.CURRENCY_NO));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%8", SqlText(objEmpDtl.Remarks));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%9", SqlText(objEmpDtl.Status));

                        dbaccess.ExecCommand(strEmpUpdateSQL);


                        // Update Consumer

                        strSQL = objService.GetSQLFromXML("Update_Consumer");
                        // Status 2 passes only the employee number and the two dates to the
                        // consumer update.
                        strSQL = strSQL.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                        strSQL = strSQL.Replace("%CNTRCT_START_DATE%", SqlText(objEmpDtl.From));
                        strSQL = strSQL.Replace("%CNTRCT_END_DATE%", SqlText(objEmpDtl.To));
                        dbaccess.ExecCommand(strSQL);

                        Msg = System.Configuration.ConfigurationManager.AppSettings["Msg2"];
                    }
                    else if (objEmpDtl.Status == "3")
                    {
                        //Insert into Emp_Card_History
                        strSQL = objService.GetSQLFromXML("Insert_Emp_History");
                        strSQL = strSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);


                        //Delete from Emp_Cards

                        strSQL = objService.GetSQLFromXML("DELETE_EMP_CARD");
                        strSQL = strSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);

                        strEmpUpdateSQL = objService.GetSQLFromXML("INSERT_EMP_CARD");
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%V", SqlText(objEmpDtl.CardNo));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%1", SqlText(objEmpDtl.UserID));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%2", SqlText(objEmpDtl.IP));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%3", SqlText(objEmpDtl.Card_No_Org));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%4", SqlText(objEmpDtl.From));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%5", SqlText(objEmpDtl.To));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%6", SqlText(objEmpDtl.AMOUNT));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%7", SqlText(objEmpDtl.CURRENCY_NO));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%8", SqlText(objEmpDtl.Remarks));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%9", SqlText(objEmpDtl.Status));

                        dbaccess.ExecCommand(strEmpUpdateSQL);


                        // Update Consumer

                        strSQL = objService.GetSQLFromXML("Update_Consumer_Adv");
                        // This branch differs from status 2 only by using the Update_Consumer_Adv
                        // template, which also receives the card number.
                        strSQL = strSQL.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                        strSQL = strSQL.Replace("%CARDNO%", SqlText(objEmpDtl.CardNo));
                        strSQL = strSQL.Replace("%CNTRCT_START_DATE%", SqlText(objEmpDtl.From));
                        strSQL = strSQL.Replace("%CNTRCT_END_DATE%", SqlText(objEmpDtl.To));
                        dbaccess.ExecCommand(strSQL);

                        Msg = System.Configuration.ConfigurationManager.AppSettings["Msg3"];
                    }
                    else if (objEmpDtl.Status == "4")
                    {
                        //Insert into Emp_Card_History
                        strSQL = objService.GetSQLFromXML("Insert_Emp_History");
                        strSQL = strSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);

                        //Delete from Emp_Cards

                        strSQL = objService.GetSQLFromXML("DELETE_EMP_CARD");
                        strSQL = strSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);

                        //Delete from Privilege

                        strSQL = objService.GetSQLFromXML("Delete_PRIVILEGE");
                        // Status 4 runs four templates keyed by the employee number and then
                        // Update_Employees_D. Nothing is reinserted, so CardNo, the dates and
                        // DoorID are not read in this branch.
                        strSQL = strSQL.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strSQL);



                        strEmpUpdateSQL = objService.GetSQLFromXML("Delete_Consumer");
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strEmpUpdateSQL);

                        strEmpUpdateSQL = objService.GetSQLFromXML("Update_Employees_D");
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%A%", SqlText(objEmpDtl.Emp_No));
                 
                        dbaccess.ExecCommand(strEmpUpdateSQL);

                        Msg = System.Configuration.ConfigurationManager.AppSettings["Msg4"];
                    }
                    else if (objEmpDtl.Status == "5")
                    {

                        // Status 5 runs the same statements as status 1 but ignores the
                        // Check_Emp_Cards result, so it never returns the "already exists" reply.
                        strEmpUpdateSQL = objService.GetSQLFromXML("INSERT_EMP_CARD");
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%V", SqlText(objEmpDtl.CardNo));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%A", SqlText(objEmpDtl.Emp_No));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%1", SqlText(objEmpDtl.UserID));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%2", SqlText(objEmpDtl.IP));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%3", SqlText(objEmpDtl.Card_No_Org));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%4", SqlText(objEmpDtl.From));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%5", SqlText(objEmpDtl.To));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%6", SqlText(objEmpDtl.AMOUNT));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%7", SqlText(objEmpDtl.CURRENCY_NO));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%8", SqlText(objEmpDtl.Remarks));
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%9", SqlText(objEmpDtl.Status));

                        dbaccess.ExecCommand(strEmpUpdateSQL);

                        strSQL = objService.GetSQLFromXML("INSERT_Consumer");
                        strSQL = strSQL.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                        strSQL = strSQL.Replace("%EMPNAME%", SqlText(objEmpDtl.Emp_Name));
                        strSQL = strSQL.Replace("%CARDNO%", SqlText(objEmpDtl.CardNo));
                        strSQL = strSQL.Replace("%CNTRCT_START_DATE%", SqlText(objEmpDtl.From));
                        strSQL = strSQL.Replace("%CNTRCT_END_DATE%", SqlText(objEmpDtl.To));
                        strSQL = strSQL.Replace("%PIN%", "");
                        strSQL = strSQL.Replace("%DEPT%", SqlText(objEmpDtl.BUnit));
                        dbaccess.ExecCommand(strSQL);

                        //Add Privileges
                        if (objEmpDtl.DoorID != null && objEmpDtl.DoorID != "")
                        {

                            lDoorIds = objEmpDtl.DoorID.Split(',');
                            lControllerIds = objEmpDtl.ControllerID.Split(',');

                            if (lDoorIds.Length > 0)
                            {


                                for (int iii = 0; iii < lDoorIds.Length; iii++)
                                {

                                    strPriv = objService.GetSQLFromXML("INSERT_PRIVILEGE_NEW");
                                    strPriv = strPriv.Replace("%EMPNO%", SqlText(objEmpDtl.Emp_No));
                                    strPriv = strPriv.Replace("%f_DoorID%", "");
                                    strPriv = strPriv.Replace("%f_ControlSegID%", "");
                                    strPriv = strPriv.Replace("%f_ControllerID%", SqlText(lControllerIds[iii]));
                                    strPriv = strPriv.Replace("%f_DoorNO%", SqlText(lDoorIds[iii]));

                                    dbaccess.ExecCommand(strPriv);


                                }
                            }


                        }


                  

                        // Employee Table Update
                        strEmpUpdateSQL = objService.GetSQLFromXML("Update_Employees_A");
                        strEmpUpdateSQL = strEmpUpdateSQL.Replace("%A%", SqlText(objEmpDtl.Emp_No));
                        dbaccess.ExecCommand(strEmpUpdateSQL);

                        Msg = System.Configuration.ConfigurationManager.AppSettings["Msg5"];
                    }

                    // An unmatched Status, including null, runs no statement, still commits, and
                    // replies "1:" with an empty message. In the status 1 duplicate case no commit
                    // is issued, and the finally block then disposes the connection.
                    if ((objEmpDtl.Status == "1") && flag == true)
                    {
                        objResp.Return = "3:Card Number Already Exists";
                        objEmpDtlList.Add(objResp);
                    }
                    else
                    {
                        // Return is assigned only after CommitTranaction succeeds. A failed commit
                        // therefore ends in the catch with a rollback and a "0:" reply, and the
                        // list still gets one item.
                        dbaccess.CommitTranaction();
                        objResp.Return = "1:" + Msg;
                        objEmpDtlList.Add(objResp);

                    }

                }
                catch (Exception e)
                {

                    // dbaccess is null when the DBAccess constructor itself failed, so no rollback
                    // is attempted in that case. An exception thrown by RollBackTransaction
                    // escapes the method with no reply added.
                    if (dbaccess != null)
                        dbaccess.RollBackTransaction();
                    objResp.Return = "0:" + e.Message;
                    objEmpDtlList.Add(objResp);
                }
            }
            finally
            {
                // Dispose and then CleanUp run on every exit once dbaccess exists, including the
                // duplicate-card reply and the rollback path.
                if (dbaccess != null)
                {
                    dbaccess.Dispose();
                    dbaccess.CleanUp();
                }
            }

        }        
    }
}
