/*
 * Declares request message classes, each nested inside RequestInfo, that service operations
 * receive as parameters and that a DataContractSerializer-style serializer fills from incoming
 * messages. Notification and NotificationCount extend Service, so their messages also carry its
 * UserID, PassCode and DeviceID fields. The other classes stand alone and declare whatever
 * identifying fields they need. The classes hold data only and share no state, so no call order
 * applies.
 */
using System;
using System.Runtime.Serialization;

namespace AlmeLia
{
    //Reference contract as parameter

    public class RequestInfo
    {
        /// <summary>
        /// Base contract for requests that carry credentials; when a derived class is serialized,
        /// these three members are written first, before the derived class's own members.
        /// </summary>
        [DataContract]
        public class Service
        {
            [DataMember]
            public string UserID { get; set; }

            [DataMember]
            public string PassCode { get; set; }

            [DataMember]
            public string DeviceID { get; set; }
        }

        /// <summary>
        /// With no Order set, members are written base first and then alphabetically within each
        /// class: DeviceID, PassCode, UserID, then EmpNo, From, Lang, Mode, To, whatever the
        /// declaration order.
        /// </summary>
        [DataContract]
        public class Notification : Service
        {
            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string Mode { get; set; }

            [DataMember]
            public string Lang { get; set; }

            /// <summary>
            /// From and To are non-nullable ints, so a message that omits them deserializes with
            /// both at 0 rather than null.
            /// </summary>
            [DataMember]
            public int From { get; set; }

            [DataMember]
            public int To { get; set; }
        }

        /// <summary>
        /// Same members as Notification minus From and To; it derives from Service, not from
        /// Notification, so the two contracts can change independently.
        /// </summary>
        [DataContract]
        public class NotificationCount : Service
        {
            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string Mode { get; set; }

            [DataMember]
            public string Lang { get; set; }
        }

        /// <summary>
        /// Quotes and Navigator do not extend Service, so their messages carry no UserID, PassCode
        /// or DeviceID.
        /// </summary>
        [DataContract]
        public class Quotes
        {
            [DataMember]
            public string Lang { get; set; }
        }

        [DataContract]
        public class Navigator
        {
            [DataMember]
            public string Lang { get; set; }

            [DataMember]
            public string SiteID { get; set; }

            [DataMember]
            public string LevelID { get; set; }

            [DataMember]
            public string ApplicationID { get; set; }
        }

        [DataContract]
        public class EmpDetail
        {
            [DataMember]
            public string Lang { get; set; }

            [DataMember]
            public string EmpNo { get; set; }

            [DataMember]
            public string EmpPicMode { get; set; }

            [DataMember]
            public string MID { get; set; }

            [DataMember]
            public string Sync { get; set; }
        }

        /// <summary>
        /// Every member is a string, DOB included, so dates and codes are passed through as text
        /// without parsing or validation here; it carries UserID but has no PassCode or DeviceID
        /// member.
        /// </summary>
        [DataContract]
        public class SaveEmployee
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
        }


        /// <summary>
        /// XML is an ordinary string member, so any markup placed in it is serialized as escaped
        /// text inside one element rather than as nested elements.
        /// </summary>
        [DataContract]
        public class SaveEmpDetail
        {
            [DataMember]
            public string UserID { get; set; }

            [DataMember]
            public string PassCode { get; set; }

            [DataMember]
            public string Type { get; set; }

            [DataMember]
            public string XML { get; set; }
        }

        /// <summary>
        /// Stands alone with no credential fields; the Filter and Subs members are all free
        /// strings.
        /// </summary>
        [DataContract]
        public class Selector
        {
            [DataMember]
            public string AppId { get; set; }

            [DataMember]
            public string FormId { get; set; }

            [DataMember]
            public string ControlId { get; set; }

            [DataMember]
            public string selID { get; set; }

            [DataMember]
            public string Search { get; set; }

            [DataMember]
            public string Filter1 { get; set; }

            [DataMember]
            public string Filter2 { get; set; }

            [DataMember]
            public string Filter3 { get; set; }

            /// <summary>
            /// PageNo is a long and PageSize an int, so omitted values arrive as 0, not null.
            /// </summary>
            [DataMember]
            public long PageNo { get; set; }

            [DataMember]
            public int PageSize { get; set; }

            [DataMember]
            public string Subs1 { get; set; }

            [DataMember]
            public string Subs2 { get; set; }

            [DataMember]
            public string Subs3 { get; set; }

            [DataMember]
            public string Subs4 { get; set; }
        }

        /// <summary>
        /// Declares its own UserID and DeviceID but no PassCode, since it does not extend Service.
        /// </summary>
        [DataContract]
        public class DropDownList
        {
            [DataMember]
            public string UserID { get; set; }

            [DataMember]
            public string DeviceID { get; set; }

            [DataMember]
            public string AppId { get; set; }

            [DataMember]
            public string ControlId { get; set; }

            [DataMember]
            public string FormId { get; set; }

            [DataMember]
            public string DDLID { get; set; }

            [DataMember]
            public string Lang { get; set; }

            [DataMember]
            public string Type { get; set; }

            [DataMember]
            public string UsedBy { get; set; }

            [DataMember]
            public string SelectedValue { get; set; }
        }

        /// <summary>
        /// Carries one string member and nothing that identifies the caller.
        /// </summary>
        [DataContract]
        public class TitleReq
        {
            [DataMember]
            public string TitNo { get; set; }
        }

        //parameterless constructor is required for serializing
        public RequestInfo() { }


        /// <summary>
        /// With no DataContract attribute on this class, DataContractSerializer treats it as a
        /// plain type and serializes all its public read-write properties; every property here is
        /// marked DataMember, so the same set is written either way.
        /// </summary>
        public class CardsInfo
        {
            [DataMember]
            public string Emp_No { get; set; }
            [DataMember]
            public string Status { get; set; }
            [DataMember]
            public string From { get; set; }
            [DataMember]
            public string To { get; set; }
            [DataMember]
            public string CardNo { get; set; }
            /// <summary>
            /// Balance and AMOUNT are strings, so any numeric format is left to the sender and
            /// receiver.
            /// </summary>
            [DataMember]
            public string Balance { get; set; }
            [DataMember]
            public string Remarks { get; set; }
            [DataMember]
            public string UserID { get; set; }
            [DataMember]
            public string IP { get; set; }
            [DataMember]
            public string Card_No_Org { get; set; }
            [DataMember]
            public string Emp_Name { get; set; }
            [DataMember]
            public string BUnit { get; set; }
            [DataMember]
            public string BADGENO { get; set; }
            [DataMember]
            public string DoorID { get; set; }
            [DataMember]
            public string ControllerID { get; set; }
            [DataMember]
            public string AMOUNT { get; set; }
            [DataMember]
            public string CURRENCY_NO { get; set; }
            /// <summary>
            /// Member names are case-sensitive, so REMARKS and Remarks above are two separate
            /// members and serialize as two separate elements.
            /// </summary>
            [DataMember]
            public string REMARKS { get; set; }
  
        }

        /// <summary>
        /// Like CardsInfo, this class has no DataContract attribute, so its one public property is
        /// serialized under the plain-type rules.
        /// </summary>
        public class GetCardsReq
        {
            [DataMember]
            public string EmpNo { get; set; }
        }
    }
}
