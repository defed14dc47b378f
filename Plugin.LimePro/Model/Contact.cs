/*
 * Plain data holder for one Lime Pro person record, filled by LoadContacts and turned into a
 * person contact by CreateContactData. It has no logic of its own.
 */
namespace Plugin.LimePro.Model
{
    public class Contact
    {
        public string Name
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }  

        public string Title
        {
            get;
            set;
        }

        public string Notes
        {
            get;
            set;
        }   
        public string PhoneNumber
        {
            get;
            set;
        }

        public string CellPhoneNumber
        {
            get;
            set;
        }

        public string Company
        {
            get;
            set;
        }

        public int MedbaseId
        {
            get;
            set;
        }

        public int ParId
        {
            get;
            set;
        }

        /// <summary>
        /// The person's company id, parsed from the company field's value. It stays 0 when that
        /// field is empty and is matched against client-{Id} keys.
        /// </summary>
        public int ClientIdRel
        {
            get;
            set;
        }

        public int RegisteredByIdRel
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }
    }
}
