/*
 * Plain data holder for one Lime Pro company record, filled by LoadClients and turned into a group
 * contact by CreateClientData. It has no logic; every member is an auto-property.
 */
namespace Plugin.LimePro.Model
{
    public class Client
    {
        public string Name
        {
            get;
            set;
        }

        public string Address
        {
            get;
            set;
        }

        public string ZipCode
        {
            get;
            set;
        }
        public string State
        {
            get;
            set;
        }
        public string City
        {
            get;
            set;
        }
        public string FaxNumber
        {
            get;
            set;
        }
        public string PhoneNumber
        {
            get;
            set;
        }
        public string WebPage
        {
            get;
            set;
        }
        public string DunsNo
        {
            get;
            set;
        }
        public string Note
        {
            get;
            set;
        }

        public int UserId
        {
            get;
            set;
        }

        /// <summary>
        /// Forms the key client-{Id} that persons match through their ClientIdRel to be nested
        /// under this company.
        /// </summary>
        public int Id
        {
            get;
            set;
        }
    }
}
