/*
 * Signs in through AuthSvc's Authenticate endpoint and checks the user record it returns along
 * with its ErrorDetail code. Each test makes its own employee with MakeUser, keyed by a fresh
 * Site.NewKey value, so no two tests share rows. The expected codes are 0 on success, 6 for a
 * wrong password, 5 for an empty DeviceID and 2 for a body of null.
 */
namespace AlmeLia.Tests
{
    public class AuthTests
    {
        /// <summary>An employee with a sign-in of the application HR whose password is "secret".</summary>
        public static string MakeUser(string strEmpNo)
        {
            // For employee number K the login is "u" followed by K, and the branch, department and
            // unit keys are K with B, D or U in front, so each call gets lookup rows of its own.
            string strLogin = "u" + strEmpNo;
            Site.Exec("INSERT INTO BRANCH VALUES (@p0, CONCAT('Branch ', @p0), 'فرع')", "B" + strEmpNo);
            Site.Exec("INSERT INTO DEPARTMENT VALUES (@p0, 'Dept', 'قسم')", "D" + strEmpNo);
            Site.Exec("INSERT INTO BUSNS_UNIT VALUES (@p0, 'Unit', 'وحدة')", "U" + strEmpNo);
            Site.Exec("INSERT INTO EMPLOYEES (EMP_NO, LOGIN_NAME, EMP_INTLS, EMP_FULL_NAME, EMP_FULL_NAME_AR, BRANCH_NO, DEPT_NO, BUSNS_UNIT_NO) "
                + "VALUES (@p0, @p1, 'TU', 'Test User', 'مستخدم', @p2, @p3, @p4)", strEmpNo, strLogin, "B" + strEmpNo, "D" + strEmpNo, "U" + strEmpNo);
            // The hash is SHA2 of "secret" at 256 bits, the same form the ACL_USERS query in
            // ACLMain.Authenticate computes from the password sent, so only "secret" matches.
            Site.Exec("INSERT INTO ACL_USERS VALUES ('HR', @p0, SHA2('secret', 256))", strLogin);
            return strLogin;
        }

        [Fact]
        public void RightPasswordAnswersTheEmployeesRecord()
        {
            string strEmpNo = Site.NewKey("E");
            string strLogin = MakeUser(strEmpNo);

            var user = Site.Post("/Common/AuthSvc.svc/Authenticate", "{\"UserID\":\"" + strLogin + "\",\"PassCode\":\"secret\",\"DeviceID\":\"d1\"}");
            Assert.Equal(strEmpNo, (string)user["EmpNo"]);
            Assert.Equal("Test User", (string)user["FullName"]);
            Assert.Equal("Dept", (string)user["DeptName"]);
            Assert.Equal("Unit", (string)user["BusnsUnitName"]);
            // The branch name was built by CONCAT as "Branch " plus its key, so only its start is
            // fixed.
            Assert.StartsWith("Branch", (string)user["BranchName"]);
            Assert.Equal(0, (int)user["ErrorDetail"]["ErrorCode"]);
            Assert.Equal("Success", (string)user["ErrorDetail"]["ErrorDesc"]);
        }

        [Fact]
        public void WrongPasswordAnswersError6()
        {
            string strLogin = MakeUser(Site.NewKey("E"));

            var user = Site.Post("/Common/AuthSvc.svc/Authenticate", "{\"UserID\":\"" + strLogin + "\",\"PassCode\":\"wrong\",\"DeviceID\":\"d1\"}");
            Assert.Equal(6, (int)user["ErrorDetail"]["ErrorCode"]);
            Assert.Null((string)user["EmpNo"]);
        }

        [Fact]
        public void EmptyFieldsAndNullBodyAnswerTheirErrors()
        {
            string strLogin = MakeUser(Site.NewKey("E"));

            var user = Site.Post("/Common/AuthSvc.svc/Authenticate", "{\"UserID\":\"" + strLogin + "\",\"PassCode\":\"secret\",\"DeviceID\":\"\"}");
            Assert.Equal(5, (int)user["ErrorDetail"]["ErrorCode"]);
            Assert.Null((string)user["EmpNo"]);
            // A JSON body of null carries no fields at all and is expected to give code 2.
            Assert.Equal(2, (int)Site.Post("/Common/AuthSvc.svc/Authenticate", "null")["ErrorDetail"]["ErrorCode"]);
        }
    }
}
