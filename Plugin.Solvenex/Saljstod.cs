/*
 * Reads organisations and their contact persons from an Access database file under a configured
 * server path and turns them into company contacts with person sub-contacts. It also offers menu
 * commands that send a contact's customer or supplier number over a push connection. Initialize
 * must run first: it checks the license, sets the first-run flag and creates the push connection.
 * LoadCachedContacts then loads every row on the first load that reaches the database, and
 * afterwards only rows whose change date is today. A refused license makes each later load return
 * null, and _push is shared by the menu commands and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriroTro.DataLayer;
using BriroTro.Push;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using RalneRo.API.Util.Factories;

namespace Plugin.Solvenex
{
[ PluginAttributes("solvenex_saljstod", "Solvenex Säljstöd", "0.9") ]
public class Saljstod : DataSourcePlugin {
	/// <summary>
	/// Created anew by each load, because the load closes and disposes it in its finally block.
	/// </summary>
	private IDataLayer _dl;
	/// <summary>
	/// Stays null when the license was refused, and is set back to null by Dispose.
	/// </summary>
	private Push _push;
	/// <summary>
	/// While true, both queries run without the date filter, so the whole database is read.
	/// </summary>
	private bool _firstRun;
	/// <summary>
	/// Set by Initialize from the license check; when true, LoadCachedContacts returns null instead
	/// of a set.
	/// </summary>
	private bool _refused;

	/// <summary>
	/// When CallUpgrade is set, the settings are upgraded from earlier stored values, and the flag
	/// is then cleared and saved so this happens only once.
	/// </summary>
	public Saljstod() : base() {
		if (Properties.Settings.Default.CallUpgrade) {
			Properties.Settings.Default.Upgrade();
			Properties.Settings.Default.CallUpgrade = false;
			Properties.Settings.Default.Save();
		}
	}
	public override ISet<IContact> LoadCachedContacts() {
		if (_refused) return null;
		HashSet<IContact> contacts = new HashSet<IContact>();
		_dl = new MSAccess(Properties.Settings.Default.ServerPath + "\\Saljstod.mdb", "WB", true);

		// Maps OrganisationsID text to the company contact of this load, so the second query can
		// attach persons. A duplicate OrganisationsID makes Add throw, which ends the load through
		// the finally block and leaves _firstRun set.
		Dictionary<string, IContact> organisations = new Dictionary<string, IContact>();
		if (_dl.TryOpen()) {
			try {
				// After the first load, only organisations whose change date equals today, escaped
				// by the data layer, are read.
				foreach (System.Data.DataRow row in _dl.Iterate("SELECT ID, OrganisationsID, Namn, Telefon, Email, URL, Kundnr, Levnr, Besöksadress, Utdelningsadress, Postadress FROM SäljOrganisation WHERE ID IS NOT NULL" + (!_firstRun ? " AND Förändringsdatum = " + _dl.Escape(DateTime.Today) : "") + " ORDER BY ID")) {
					IGroupContact owner = ContactFactory.CreateCompanyContact(this, "org-" + row["ID"]);
					contacts.Add(owner);
					organisations.Add(row["OrganisationsID"].ToString(), owner);

					// Existing items are cleared first, so the contact holds only the values of
					// this row.
					if (owner.Items.Count > 0) owner.Items.Clear();
					owner.Name = row["Namn"].ToString();

					// Kundnr and Levnr are stored only when they are neither null nor empty text;
					// GetMenuCommands builds its commands from these keys.
					if (row["Kundnr"] != DBNull.Value && !string.IsNullOrEmpty(row["Kundnr"].ToString())) owner.CustomProperties.Add("kundnr", row["Kundnr"]);
					if (row["Levnr"] != DBNull.Value && !string.IsNullOrEmpty(row["Levnr"].ToString())) owner.CustomProperties.Add("levnr", row["Levnr"]);

					if (row["URL"] != DBNull.Value && !string.IsNullOrEmpty((string) row["URL"])) {
						owner.Items.Add(new Www((string) row["URL"], ContactItem.FlagTypes.Home));
					}

					// An address is made only when both the street part and the postal part are
					// present, joined by CRLF. For example, "Storgatan 1" and "123 45 Ort" become
					// "Storgatan 1\r\n123 45 Ort".
					if (row["Besöksadress"] != DBNull.Value && !string.IsNullOrEmpty((string) row["Besöksadress"])
							&& row["Postadress"] != DBNull.Value && !string.IsNullOrEmpty((string) row["Postadress"])) {
						owner.Items.Add(new Address(row["Besöksadress"] + "\r\n" + row["Postadress"], ContactItem.FlagTypes.Home));
					}
					if (row["Utdelningsadress"] != DBNull.Value && !string.IsNullOrEmpty((string) row["Utdelningsadress"])
							&& row["Postadress"] != DBNull.Value && !string.IsNullOrEmpty((string) row["Postadress"])) {
						owner.Items.Add(new Address(row["Utdelningsadress"] + "\r\n" + row["Postadress"], ContactItem.FlagTypes.Home));
					}

					// The field is split on commas and semicolons, and empty pieces are dropped. A
					// piece is kept when CleanNumber leaves any text, but the piece itself is
					// added untrimmed: "08-123, 070-456" adds "08-123" and " 070-456".
					if (row["Telefon"] != DBNull.Value && row["Telefon"].ToString().Length > 0) {
						foreach (var number in row["Telefon"].ToString().Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries)) {
							if (PhoneNumberUtil.CleanNumber(number).Length > 0) owner.Items.Add(new Phone(number, ContactItem.FlagTypes.Work));
						}
					}

					if (row["Email"] != DBNull.Value && row["Email"].ToString().Length > 0) {
						foreach (var mail in row["Email"].ToString().Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries)) {
							// Whitespace-only pieces are skipped, while kept addresses are added
							// untrimmed.
							if (mail.Trim().Length > 0) owner.Items.Add(new Email(mail, ContactItem.FlagTypes.Work));
						}
					}
				}

				// Persons are joined to their organisation for its name and numbers. The date
				// filter tests only the person's own change date.
				foreach (System.Data.DataRow row in _dl.Iterate("SELECT SäljKontakt.ID, SäljKontakt.OrganisationsID, SäljKontakt.Namn, SäljKontakt.Titel, SäljKontakt.Avdelning, SäljKontakt.Telefon, SäljKontakt.Mobiltel, SäljKontakt.Email, SäljKontakt.Hemadress, SäljKontakt.Postadress, SäljOrganisation.Namn AS Organisation, SäljOrganisation.Kundnr, SäljOrganisation.Levnr FROM SäljKontakt INNER JOIN SäljOrganisation ON SäljKontakt.OrganisationsID = SäljOrganisation.OrganisationsID WHERE SäljKontakt.ID IS NOT NULL" + (!_firstRun ? " AND SäljKontakt.Förändringsdatum = " + _dl.Escape(DateTime.Today) : ""))) {
					// A person is skipped when its organisation was not read in this same load,
					// for example an organisation left unchanged today on a later load.
					if (organisations.ContainsKey(row["OrganisationsID"].ToString())) {
						IGroupContact group = (IGroupContact) organisations[row["OrganisationsID"].ToString()];
						IPersonContact sub = ContactFactory.CreatePersonContact(this, "ref-" + row["ID"]);
					
						group.SubContacts.Add(sub);

						contacts.Add(sub);

						if (sub.Items.Count > 0) sub.Items.Clear();
						sub.Name = row["Namn"].ToString();
						sub.Title = row["Titel"].ToString();
						sub.Division = row["Avdelning"].ToString();
						// Company, Kundnr and Levnr come from the joined organisation, so a person
						// gets the same menu commands as its company.
						sub.Company = row["Organisation"].ToString();

						if (row["Kundnr"] != DBNull.Value && !string.IsNullOrEmpty(row["Kundnr"].ToString())) sub.CustomProperties.Add("kundnr", row["Kundnr"]);
						if (row["Levnr"] != DBNull.Value && !string.IsNullOrEmpty(row["Levnr"].ToString())) sub.CustomProperties.Add("levnr", row["Levnr"]);

						if (row["Hemadress"] != DBNull.Value && !string.IsNullOrEmpty((string) row["Hemadress"])
								&& row["Postadress"] != DBNull.Value && !string.IsNullOrEmpty((string) row["Postadress"])) {
							sub.Items.Add(new Address(row["Hemadress"] + "\r\n" + row["Postadress"], ContactItem.FlagTypes.Other));
						}

						if (row["Telefon"] != DBNull.Value && row["Telefon"].ToString().Length > 0) {
							foreach (var number in row["Telefon"].ToString().Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries)) {
								// The person's Telefon numbers are flagged Home, whereas the
								// organisation's are flagged Work.
								if (PhoneNumberUtil.CleanNumber(number).Length > 0) sub.Items.Add(new Phone(number, ContactItem.FlagTypes.Home));
							}
						}
						if (row["Mobiltel"] != DBNull.Value && row["Mobiltel"].ToString().Length > 0) {
							foreach (var number in row["Mobiltel"].ToString().Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries)) {
								if (PhoneNumberUtil.CleanNumber(number).Length > 0) sub.Items.Add(new PhoneMobile(number, ContactItem.FlagTypes.Home));
							}
						}

						if (row["Email"] != DBNull.Value && row["Email"].ToString().Length > 0) {
							foreach (var mail in row["Email"].ToString().Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries)) {
								if (mail.Trim().Length > 0) sub.Items.Add(new Email(mail, ContactItem.FlagTypes.Home));
							}
						}
					}
				}
			} finally {
				// The connection is closed and disposed only if it opened, also when a query or a row
				// throws; a failed open returns an empty set.
				_dl.Close();
				_dl.Dispose();
			}
			// Cleared only after a load from the opened database went through, so a first load
			// that could not reach it, or failed in it, is made in full again.
			_firstRun = false;
		}
		return contacts;
	}

	/// <summary>
	/// Shows a message instead of sending when there is no push connection, for example after
	/// Dispose or a refused license.
	/// </summary>
	private void SendSolvenexCmd(string code, string value) {
		if (_push != null) {
			_push.SendCmd(code, value, true);
		} else {
			ShowMessage("Det gick inte kontakta Solvenex.");
		}
	}
	public override string[] IncompatibleList {
		get {
			// Returns a new one-element array on each call.
			return new string[] { "solvenex" };
		}
	}
	public override void Initialize() {
		// The negated license result is stored in _refused. A refusal returns before _firstRun and
		// _push are set.
		if (_refused = !Common.CheckForLicense((message, log) => ShowMessage(message))) return;
		_firstRun = true;
		// A failure in the push setup is reported with a message rather than thrown, so the
		// contacts can still load.
		try {
			_push = new Push();
			_push.Init();
		} catch {
			ShowMessage("Det gick inte ladda Solvenex push. Vissa funktioner kommer inte att fungera.");
		}
	}
	public override void ReloadSettings() {
		Properties.Settings.Default.Reload();
	}
	public override void SaveSettings() {
		Properties.Settings.Default.Save();
	}
	public override Control GetSettingsForm() {
		return new SettingsForm();
	}
	/// <summary>
	/// Only the push connection needs releasing, because each load disposes its own database layer.
	/// </summary>
	public override void Dispose() {
		if (_push != null) {
			_push.Close();
			_push.Dispose();
			_push = null;
		}
	}

	/// <summary>
	/// Returns null for a null contact or one owned by another plugin. Otherwise it returns an
	/// array, which is empty when neither number is stored. A customer number gives three commands
	/// and a supplier number two, so a contact with both gets five. Each delegate reads the number
	/// again from CustomProperties when it is clicked.
	/// </summary>
	public override MenuCommand[] GetMenuCommands(IContact contact) {
		if (contact == null) {
			return null;
		}
		if (contact.PluginId == this.ID) {
			List<MenuCommand> commands = new List<MenuCommand>();
			if (contact.CustomProperties.ContainsKey("kundnr")) {
				commands.Add(new MenuCommand(string.Format("Öppna kund ({0}) i Solvenex", contact.CustomProperties["kundnr"]), delegate {
					SendSolvenexCmd("wbkundnr", contact.CustomProperties["kundnr"].ToString());
				}));
				commands.Add(new MenuCommand(string.Format("Ny order på kund ({0}) i Solvenex", contact.CustomProperties["kundnr"]), delegate {
					SendSolvenexCmd("wbnyord", contact.CustomProperties["kundnr"].ToString());
				}));
				commands.Add(new MenuCommand(string.Format("Ny offert på kund ({0}) i Solvenex", contact.CustomProperties["kundnr"]), delegate {
					SendSolvenexCmd("wbnyoff", contact.CustomProperties["kundnr"].ToString());
				}));
			}
			if (contact.CustomProperties.ContainsKey("levnr")) {
				commands.Add(new MenuCommand(string.Format("Öppna leverantör ({0}) i Solvenex", contact.CustomProperties["levnr"]), delegate {
					SendSolvenexCmd("wblevnr", contact.CustomProperties["levnr"].ToString());
				}));
				commands.Add(new MenuCommand(string.Format("Ny beställning på leverantör ({0}) i Solvenex", contact.CustomProperties["levnr"]), delegate {
					SendSolvenexCmd("wbnybest", contact.CustomProperties["levnr"].ToString());
				}));
			}
			return commands.ToArray();
		} else {
			return null;
		}
	}
}
}
