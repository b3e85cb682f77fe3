/*
 * Defines the response shapes a service returns, as data-contract classes nested inside
 * ResponseInfo, each a bag of auto-properties with no logic. Every nested type except ErrorDetails
 * has an ErrorDetail member, so a caller gets data fields and an error description in the same
 * object and must look at that member. Most members are strings, including dates, counts and
 * yes/no values, so nothing here parses or checks them and values pass through as the producer
 * wrote them. Wire names are the property names, except where a DataMember sets Name.
 */
using System;
using System.Runtime.Serialization;

namespace AlmeLia
{
    /// <summary>
    /// Holds no state of its own; it only groups the response types, which callers reach as
    /// ResponseInfo.UserInfo, ResponseInfo.Notification and so on.
    /// </summary>
    public class ResponseInfo
    {
        /// <summary>
        /// Has no DataContract attribute, so DataContractSerializer treats it as a plain type and
        /// writes all of its public read/write properties. Adding a public property here therefore
        /// adds it to every response that embeds an ErrorDetails.
        /// </summary>
        public class ErrorDetails
        {
            /// <summary>
            /// An int, so an ErrorDetails whose code was never set still reports 0. This field
            /// alone cannot tell an unset code from a real code of 0.
            /// </summary>
            public int ErrorCode { get; set; }

            public int nErrorType { get; set; }

            public string ErrorDesc { get; set; }
        }

        /// <summary>
        /// Its first fourteen members match EmpDetail's, but the two types are unrelated, so a
        /// field added to one does not appear in the other. No member sets Order, so
        /// DataContractSerializer writes members in alphabetical order, not source order, and
        /// reordering these properties leaves the XML unchanged.
        /// </summary>
        [DataContract]
        public class UserInfo
        {
            [DataMember]
            public string EmpIntls { get; set; }

            [DataMember]
            public string FullNameAR { get; set; }

            [DataMember]
            public string FullName { get; set; }

            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string DeptNo { get; set; }

            [DataMember]
            public string DeptNameAR { get; set; }

            [DataMember]
            public string DeptName { get; set; }

            [DataMember]
            public string MgrNo { get; set; }

            [DataMember]
            public string BranchNo { get; set; }

            [DataMember]
            public string BranchNameAR { get; set; }

            [DataMember]
            public string BranchName { get; set; }

            [DataMember]
            public string BusnsUnitNo { get; set; }

            [DataMember]
            public string BusnsUnitNameAR { get; set; }

            [DataMember]
            public string BusnsUnitName { get; set; }

            /// <summary>
            /// The three flags are plain bools. Each is false when not set, and a missing element
            /// on input also leaves it false. Nothing here makes them exclusive of one another.
            /// </summary>
            [DataMember]
            public bool IsManager { get; set; }

            [DataMember]
            public bool IsAlternate { get; set; }

            /// <summary>
            /// The property name is the wire name, so its spelling is part of the contract.
            /// Renaming it changes the element that clients read.
            /// </summary>
            [DataMember]
            public bool IsSeceratry { get; set; }

            [DataMember]
            public string Lang { get; set; }

            /// <summary>
            /// Nothing in the type ties this to the other members, so a response can carry data
            /// fields and an error at the same time.
            /// </summary>
            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        [DataContract]
        public class Notification
        {
            [DataMember]
            public int RequestNo { get; set; }

            [DataMember]
            public string AppName { get; set; }

            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string FullName { get; set; }

            /// <summary>
            /// Kept as a string, so no date parsing or culture conversion happens here. A caller
            /// that needs a date must parse this text itself.
            /// </summary>
            [DataMember]
            public string RequestDate { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        [DataContract]
        public class NotificationCount
        {
            /// <summary>
            /// Defaults to 0, so an unset count and a real zero look the same. Only ErrorDetail can
            /// mark a failed lookup.
            /// </summary>
            [DataMember]
            public int Count { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Quote text and author each come as separate EN and AR members. Choosing the language is
        /// left to whoever reads the response.
        /// </summary>
        [DataContract]
        public class Quotes
        {
            [DataMember]
            public int QID { get; set; }

            [DataMember]
            public string QDesEN { get; set; }

            [DataMember]
            public string QDesAR { get; set; }

            [DataMember]
            public string AuthNMEN { get; set; }

            [DataMember]
            public string AuthNMAR { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Name, URL and three image members each come as separate EN and AR values, so a
        /// language-specific change must touch both members of a pair.
        /// </summary>
        [DataContract]
        public class Navigator
        {
            [DataMember]
            public int AppID { get; set; }

            [DataMember]
            public string LevelID { get; set; }

            [DataMember]
            public string NAMEEN { get; set; }

            [DataMember]
            public string NAMEAR { get; set; }

            [DataMember]
            public string URLEN { get; set; }

            [DataMember]
            public string URLAR { get; set; }

            [DataMember]
            public string IMGNAMEEN { get; set; }

            [DataMember]
            public string IMGNAMEAR { get; set; }

            [DataMember]
            public string IMGOVREN { get; set; }

            [DataMember]
            public string IMGOVRAR { get; set; }

            [DataMember]
            public string IMGSELEN { get; set; }

            [DataMember]
            public string IMGSELAR { get; set; }

            [DataMember]
            public string ACLRESOURCE { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        [DataContract]
        public class EmpDetail
        {
            [DataMember]
            public string EmpIntls { get; set; }

            [DataMember]
            public string FullNameAR { get; set; }

            [DataMember]
            public string FullName { get; set; }

            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string DeptNo { get; set; }

            [DataMember]
            public string DeptNameAR { get; set; }

            [DataMember]
            public string DeptName { get; set; }

            [DataMember]
            public string MgrNo { get; set; }

            [DataMember]
            public string BranchNo { get; set; }

            [DataMember]
            public string BranchNameAR { get; set; }

            [DataMember]
            public string BranchName { get; set; }

            [DataMember]
            public string BusnsUnitNo { get; set; }

            [DataMember]
            public string BusnsUnitNameAR { get; set; }

            [DataMember]
            public string BusnsUnitName { get; set; }

            /// <summary>
            /// HireDate and YOS are text like the other members, so any date or number arithmetic
            /// on them needs parsing first.
            /// </summary>
            [DataMember]
            public string HireDate { get; set; }

            [DataMember]
            public string TitleNo { get; set; }

            [DataMember]
            public string TitleDescEN { get; set; }

            [DataMember]
            public string TitleDescAR { get; set; }

            [DataMember]
            public string YOS { get; set; }

            [DataMember]
            public string Pic { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// These upper-case names are what clients see on the wire. IS_DEL and IS_PHOTO are
        /// strings, not bools, so their values are not limited to true and false.
        /// </summary>
        [DataContract]
        public class EmpDetailAdv
        {
            [DataMember]
            public string EMP_NO { get; set; }

            [DataMember]
            public string FIRST_NAME { get; set; }

            [DataMember]
            public string FIRST_NAME_AR { get; set; }

            [DataMember]
            public string LAST_NAME { get; set; }

            [DataMember]
            public string LAST_NAME_AR { get; set; }

            [DataMember]
            public string DOB { get; set; }

            [DataMember]
            public string DEPT_DSCR { get; set; }

            [DataMember]
            public string DEPT_DSCR_AR { get; set; }

            [DataMember]
            public string NATIONALITY_NO { get; set; }

            [DataMember]
            public string SEX_NO { get; set; }

            [DataMember]
            public string HOME_ADDRS1 { get; set; }

            [DataMember]
            public string TEL_NO { get; set; }

            [DataMember]
            public string MOBILE_NO { get; set; }

            [DataMember]
            public string EMAIL_ADD1 { get; set; }

            [DataMember]
            public string USER_ID { get; set; }

            [DataMember]
            public string QUESTION { get; set; }

            [DataMember]
            public string CHOICE { get; set; }

            [DataMember]
            public string IS_DEL { get; set; }

            [DataMember]
            public string IS_PHOTO { get; set; }

            [DataMember]
            public string Pic { get; set; }

            [DataMember]
            public string URL { get; set; }

            [DataMember]
            public string EM_CNT { get; set; }

            [DataMember]
            public string EM_PHONE { get; set; }

            [DataMember]
            public string EM_REASON { get; set; }

            [DataMember]
            public string EM_OTHER { get; set; }

            [DataMember]
            public string LIST_MED { get; set; }

            [DataMember]
            public string PREVENT { get; set; }

            [DataMember]
            public string SUFFER { get; set; }

            [DataMember]
            public string BACK_PROB { get; set; }

            [DataMember]
            public string NATIONALITY { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Has the same three members as SaveEmployee. Its data contract name comes from its own
        /// class name, so XML written as one type is not read back as the other.
        /// </summary>
        [DataContract]
        public class SaveMembersResp
        {
            [DataMember]
            public string EMP_NO { get; set; }

            [DataMember]
            public string Result { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Same members as SaveMembersResp, kept as a separate contract under its own name.
        /// </summary>
        [DataContract]
        public class SaveEmployee
        {
            [DataMember]
            public string EMP_NO { get; set; }

            [DataMember]
            public string Result { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        [DataContract]
        public class Selector
        {
            /// <summary>
            /// On the wire this member is named "ArrayList", not "Rows". Clients bind to that
            /// name, so renaming the property is safe, but changing Name breaks them. Array is
            /// untyped, so every element type placed in it must be one the serializer already
            /// knows, or serialization fails at runtime.
            /// </summary>
            [DataMember(Name = "ArrayList")]
            public Array Rows { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Each item carries its own ErrorDetail, so a list of these can report an error per item.
        /// Selected defaults to false when not set.
        /// </summary>
        [DataContract]
        public class DropDownList
        {
            [DataMember]
            public string ID { get; set; }

            [DataMember]
            public string Dscr { get; set; }

            [DataMember]
            public bool Selected { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// The members spell DCSR as written, and those spellings are the wire names.
        /// </summary>
        [DataContract]
        public class TitleResp
        {
            [DataMember]
            public string TITLE_NO { get; set; }

            [DataMember]
            public string TITLE_DCSR { get; set; }

            [DataMember]
            public string TITLE_DCSR_AR { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Unlike most types here, it has no DataContract attribute. DataContractSerializer
        /// therefore handles it as a plain type and writes all of its public properties, whatever
        /// DataMember says.
        /// </summary>
        public class CardsInfoResp
        {
            [DataMember]
            public string Return { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Also has no DataContract attribute, so it is serialized like CardsInfoResp: every public
        /// property goes out. Balance, From and To are strings, so no numeric or date conversion
        /// happens in this type.
        /// </summary>
        public class GetCardsInfoResp
        {
            [DataMember]
            public string Status { get; set; }

            [DataMember]
            public string From { get; set; }

            [DataMember]
            public string To { get; set; }

            [DataMember]
            public string CardNo { get; set; }

            [DataMember]
            public string Balance { get; set; }

            [DataMember]
            public string Remarks { get; set; }

            /// <summary>
            /// The lowercase name is the wire name, and XML element names are case-sensitive.
            /// Renaming it to Currency would change the element that clients must match.
            /// </summary>
            [DataMember]
            public string currency { get; set; }

            [DataMember]
            public string CARD_NO_ORG { get; set; }

            /// <summary>
            /// Same name and type as CardsInfoResp.Return, but the two classes are separate, so a
            /// change to one does not reach the other.
            /// </summary>
            [DataMember]
            public string Return { get; set; }

            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }

        /// <summary>
        /// Names come as En and Ar pairs for first, middle and last name, plus separate FullNameEn
        /// and FullNameAr members. Nothing here keeps the full names in step with their parts.
        /// </summary>
        [DataContract]
        public class FetchEmployeeRes
        {
            [DataMember]
            public string UserID { get; set; }

            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string FirstNameEn { get; set; }

            [DataMember]
            public string FirstNameAr { get; set; }

            [DataMember]
            public string MiddleNameEn { get; set; }

            [DataMember]
            public string MiddleNameAr { get; set; }

            [DataMember]
            public string LastNameEn { get; set; }

            [DataMember]
            public string LastNameAr { get; set; }

            [DataMember]
            public string FullNameEn { get; set; }

            [DataMember]
            public string FullNameAr { get; set; }

            [DataMember]
            public string Nationality { get; set; }

            [DataMember]
            public string Gender { get; set; }

            [DataMember]
            public string DOB { get; set; }

            [DataMember]
            public string Status { get; set; }

            [DataMember]
            public string Director { get; set; }

            [DataMember]
            public string POB { get; set; }

            [DataMember]
            public string Email { get; set; }

            [DataMember]
            public string HPhone { get; set; }

            [DataMember]
            public string OPhone { get; set; }

            [DataMember]
            public string Mobile { get; set; }

            [DataMember]
            public string BU { get; set; }

            [DataMember]
            public string Branch { get; set; }

            [DataMember]
            public string Department { get; set; }

            [DataMember]
            public string Type { get; set; }

            [DataMember]
            public string Title { get; set; }

            [DataMember]
            public string Remarks { get; set; }

            /// <summary>
            /// As in every response type here, a caller should check this before relying on the
            /// other members, since the type does not stop both from being set.
            /// </summary>
            [DataMember]
            public ErrorDetails ErrorDetail { get; set; }
        }
    }
}
