/*
 * Holds one client's name, address, phone and fax numbers, web page and note, plus two integer
 * identifiers, as settable properties with no logic.
 */
namespace Plugin.Upsales.Model {
    public class Client {
		
		public string Name { get; set; }
		public string Address { get; set; }
		public string ZipCode { get; set; }
		public string State {get;set;}
		public string City { get; set; }
		public string FaxNumber { get; set; }
		public string PhoneNumber { get; set; }
		public string WebPage { get; set; }
		public string DunsNo { get; set; }
		public string Note { get; set; }
		/// <summary>
		/// Both integer identifiers read zero until assigned.
		/// </summary>
		public int UserId { get; set; }
        public int Id { get; set; }
    }
}
