/*
 * Checks the employee endpoints of EmployeeData.svc and GetMemberships.svc against rows the tests
 * write themselves. SaveEmployee is called twice for one number: the first call is expected to
 * insert and the second to update in place, with GetNewMembershipDetail reading the fields back
 * each time. EmpDetail is read in two picture modes after the test builds an employee with branch,
 * department, unit and title rows, so the joined names and the years of service can be checked.
 */
using System;
using System.Linq;

namespace AlmeLia.Tests
{
    public class EmployeeTests
    {
        /// <summary>
        /// Only the number, first name and email vary, and the full name is the first name plus "
        /// Cole"; every other field is fixed, so two calls differ in those values alone.
        /// </summary>
        static string SaveBody(string strEmpNo, string strFirstName, string strEmail)
        {
            return "{\"UserID\":\"admin\",\"EmpNo\":\"" + strEmpNo + "\",\"FirstNameEn\":\"" + strFirstName + "\",\"MiddleNameEn\":\"B\","
                + "\"LastNameEn\":\"Cole\",\"FullNameEn\":\"" + strFirstName + " Cole\",\"Nationality\":\"NT\",\"Gender\":\"F\",\"DOB\":\"01/02/1990\","
                + "\"Status\":\"A\",\"Director\":\"D\",\"POB\":\"Town\",\"Email\":\"" + strEmail + "\",\"HPhone\":\"1\",\"OPhone\":\"2\","
                + "\"Mobile\":\"3\",\"BU\":\"U\",\"Branch\":\"B\",\"Department\":\"DEP\",\"Type\":\"P\",\"Title\":\"T\"}";
        }

        [Fact]
        public void SaveEmployeeAddsThenUpdatesAndGetNewMembershipDetailReadsItBack()
        {
            string strEmpNo = Site.NewKey("E");

            var saved = Site.Post("/Employees/EmployeeData.svc/SaveEmployee", SaveBody(strEmpNo, "Ann", "ann@example.org")).AsArray();
            // SaveEmployee answers an array with one element whose Result is "Success".
            Assert.Equal("Success", (string)saved.Single()["Result"]);

            var read = Site.Post("/Employees/GetMemberships.svc/GetNewMembershipDetail", "{\"EmpNo\":\"" + strEmpNo + "\"}").AsArray().Single();
            Assert.Equal("Ann", (string)read["FirstNameEn"]);
            Assert.Equal("Cole", (string)read["LastNameEn"]);
            Assert.Equal("NT", (string)read["Nationality"]);
            Assert.Equal("ann@example.org", (string)read["Email"]);
            Assert.Equal("DEP", (string)read["Department"]);

            Site.Post("/Employees/EmployeeData.svc/SaveEmployee", SaveBody(strEmpNo, "Anna", "anna@example.org"));
            // The update must not add a row, so EMP_NO still appears once.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("SELECT COUNT(*) FROM EMPLOYEES WHERE EMP_NO = @p0", strEmpNo)));
            read = Site.Post("/Employees/GetMemberships.svc/GetNewMembershipDetail", "{\"EmpNo\":\"" + strEmpNo + "\"}").AsArray().Single();
            Assert.Equal("Anna", (string)read["FirstNameEn"]);
            Assert.Equal("anna@example.org", (string)read["Email"]);
        }

        [Fact]
        public void EmpDetailReturnsNamesAndThePictureAsUrlOrBase64()
        {
            string strEmpNo = Site.NewKey("E");
            // Five arbitrary bytes stored in PHOTO; mode 2 must hand them back unchanged.
            byte[] arrPhoto = { 0xFF, 0xD8, 0xFF, 0x01, 0x02 };
            Site.Exec("INSERT INTO BRANCH VALUES (@p0, 'North', 'شمال')", "B" + strEmpNo);
            Site.Exec("INSERT INTO DEPARTMENT VALUES (@p0, 'Finance', 'مالية')", "D" + strEmpNo);
            Site.Exec("INSERT INTO BUSNS_UNIT VALUES (@p0, 'Retail', 'تجزئة')", "U" + strEmpNo);
            Site.Exec("INSERT INTO TITLES VALUES (@p0, 'Analyst', 'محلل')", "T" + strEmpNo);
            // HIRE_DATE is four years and one day before today, so the fourth anniversary has just
            // passed and YOS is expected to be "4"; the extra day keeps the test clear of the
            // anniversary itself.
            Site.Exec("INSERT INTO EMPLOYEES (EMP_NO, EMP_INTLS, EMP_FULL_NAME, EMP_FULL_NAME_AR, BRANCH_NO, DEPT_NO, BUSNS_UNIT_NO, TITLE_NO, HIRE_DATE, PHOTO) "
                + "VALUES (@p0, 'RK', 'Rana Kay', 'رنا', @p1, @p2, @p3, @p4, @p5, @p6)",
                strEmpNo, "B" + strEmpNo, "D" + strEmpNo, "U" + strEmpNo, "T" + strEmpNo, DateTime.Today.AddYears(-4).AddDays(-1), arrPhoto);

            // EmpPicMode 1 asks for the picture as a URL under /Photos named after the employee
            // number.
            var emp = Site.Post("/Employees/EmployeeData.svc/EmpDetail", "{\"EmpNo\":\"" + strEmpNo + "\",\"EmpPicMode\":\"1\"}").AsArray().Single();
            Assert.Equal("Rana Kay", (string)emp["FullName"]);
            Assert.Equal("North", (string)emp["BranchName"]);
            Assert.Equal("Finance", (string)emp["DeptName"]);
            Assert.Equal("Retail", (string)emp["BusnsUnitName"]);
            Assert.Equal("Analyst", (string)emp["TitleDescEN"]);
            Assert.Equal("4", (string)emp["YOS"]);
            Assert.Equal("/Photos/" + strEmpNo + ".jpg", (string)emp["Pic"]);

            // EmpPicMode 2 asks for the stored bytes as Base64 text.
            emp = Site.Post("/Employees/EmployeeData.svc/EmpDetail", "{\"EmpNo\":\"" + strEmpNo + "\",\"EmpPicMode\":\"2\"}").AsArray().Single();
            Assert.Equal(Convert.ToBase64String(arrPhoto), (string)emp["Pic"]);
        }
    }
}
