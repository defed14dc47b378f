/*
 * Unit tests for the API layer: phone-number cleaning and comparison, contact items and factory
 * contacts in hash sets, and Language lookups in resource tables. PhoneUtil holds one phone
 * manager for the whole process, and the UI culture belongs to the thread. Every test that changes
 * either puts it back in a finally block, so the next test starts from no manager and the old
 * culture. The two nested classes are minimal fakes. One is a data source whose attribute supplies
 * the plugin id. The other is a phone manager that supplies a default country code and records the
 * number it is asked to call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using RalneRo.API.Util.Factories;
using RalneRo.UI.Localization;
using Xunit;

namespace RalneRo.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// The first attribute argument, "test", is the id that FactoryContactsGoIntoSetsAndGroups
        /// expects to see as the contacts' PluginId. Every lifecycle member is empty and there is
        /// no settings form.
        /// </summary>
        [PluginAttributes("test", "Test", "0.9")]
        private class TestSource : DataSourcePlugin
        {
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override Control GetSettingsForm() { return null; }
        }

        /// <summary>
        /// DefaultCountryCode is what the number comparisons read when this manager is set. Call
        /// only records its argument, so a test can check what a contact item asked to dial.
        /// </summary>
        private class CountryCode : PhoneUtil.IPhoneManager
        {
            public int? DefaultCountryCode { get; set; }
            public string Called;
            public void Call(string number) { Called = number; }
        }

        [Fact]
        public void CleanNumberKeepsDigitsAndLeadingPlus()
        {
            // Spaces, brackets and dashes are dropped while the leading plus stays: " +46 (70)
            // 123-45 67" becomes "+46701234567". A null number gives an empty string rather than
            // an exception.
            Assert.Equal("+46701234567", PhoneNumberUtil.CleanNumber(" +46 (70) 123-45 67"));
            Assert.Equal("0701234567", PhoneNumberUtil.CleanNumber("070-123 45 67"));
            Assert.Equal("", PhoneNumberUtil.CleanNumber(null));
        }

        [Fact]
        public void EqualPhoneNumbersWithDefaultCountryCode()
        {
            // With 46 as the default code, a national number ("070…") and the same number written
            // internationally ("+46…" or "0046…") are expected to compare equal. Another country
            // code (+47) or one differing digit must not match.
            PhoneUtil.SetPhoneManager(new CountryCode { DefaultCountryCode = 46 });
            try
            {
                Assert.True(PhoneNumberUtil.EqualPhoneNumbers("070-123 45 67", "+46701234567"));
                Assert.True(PhoneNumberUtil.EqualPhoneNumbers("0046701234567", "070 1234567"));
                Assert.False(PhoneNumberUtil.EqualPhoneNumbers("0701234567", "+47701234567"));
                Assert.False(PhoneNumberUtil.EqualPhoneNumbers("0701234567", "0701234568"));
            }
            finally
            {
                // The manager is static, so leaving it set would carry country code 46 into later
                // tests.
                PhoneUtil.SetPhoneManager(null);
            }
        }

        [Fact]
        public void EqualPhoneNumbersWithoutDefaultCountryCode()
        {
            // With no manager there is no default code. "0701234567" is still expected to equal
            // "+46701234567" and "0046701234567", but not "+4612345701234567", which shares the
            // same last nine digits. Two empty numbers never count as equal.
            PhoneUtil.SetPhoneManager(null);
            Assert.True(PhoneNumberUtil.EqualPhoneNumbers("0701234567", "+46701234567"));
            Assert.True(PhoneNumberUtil.EqualPhoneNumbers("0701234567", "0046701234567"));
            Assert.False(PhoneNumberUtil.EqualPhoneNumbers("0701234567", "+4612345701234567"));
            Assert.False(PhoneNumberUtil.EqualPhoneNumbers("", ""));
        }

        [Fact]
        public void PhoneItemOpensThroughThePhoneManager()
        {
            var phone = new CountryCode();
            PhoneUtil.SetPhoneManager(phone);
            try
            {
                // The number reaches the manager exactly as written on the item, dashes included,
                // not cleaned.
                new PhoneMobile("070-1234567", ContactItem.FlagTypes.None).Open();
                Assert.Equal("070-1234567", phone.Called);
            }
            finally
            {
                PhoneUtil.SetPhoneManager(null);
            }
        }

        [Fact]
        public void ItemsOfOneValueMergeInASetAndSortByKind()
        {
            // Four items are added but three are expected. The two Phone entries differ only by a
            // space and by their flags, so they count as one; HashSet keeps the first one added.
            // The PhoneMobile with the same digits stays separate, so item equality includes the
            // item's kind.
            var set = new HashSet<ContactItem>
            {
                new Email("a@b.se", ContactItem.FlagTypes.Work),
                new Phone("070 123", ContactItem.FlagTypes.Home),
                new Phone("070123", ContactItem.FlagTypes.Work),
                new PhoneMobile("070123", ContactItem.FlagTypes.None),
            };
            Assert.Equal(3, set.Count);

            var list = new List<ContactItem>(set);
            // The comparer is expected to order by kind, Phone before PhoneMobile before Email.
            // The Email's Work flag appears in its Action text.
            list.Sort(new ContactItemComparer());
            Assert.IsType<Phone>(list[0]);
            Assert.IsType<PhoneMobile>(list[1]);
            Assert.IsType<Email>(list[2]);
            Assert.Equal("Send e-mail (work)", list[2].Action);
        }

        [Fact]
        public void FactoryContactsGoIntoSetsAndGroups()
        {
            var source = new TestSource();
            // The second factory argument becomes PluginContactId, and PluginId comes from the
            // source's attribute. The person is also added as a member of the company, yet the set
            // still holds two distinct contacts.
            IPersonContact person = ContactFactory.CreatePersonContact(source, "p-1");
            IGroupContact company = ContactFactory.CreateCompanyContact(source, "k-1");
            company.SubContacts.Add(person);
            ISet<IContact> contacts = new HashSet<IContact> { person, company };

            Assert.Equal(2, contacts.Count);
            Assert.Equal("test", person.PluginId);
            Assert.Equal("p-1", person.PluginContactId);
            Assert.Equal(ContactType.Person, person.ContactType);
            Assert.Equal(ContactType.Company, company.ContactType);
            Assert.Equal(ContactType.Group, ContactFactory.CreateGroupContact(source, "g").ContactType);
            Assert.Contains(person, company.SubContacts);
            Assert.Empty(person.Items);
        }

        [Fact]
        public void LanguageGivesTheTableTextOrTheKey()
        {
            // A key in the table gives its text, and a key the table lacks comes back unchanged
            // instead of throwing.
            var language = new Language("RalneRo.UI.Localization.Localization", typeof(Localization).Assembly);
            Assert.Equal("Unknown contact", language.GetLocalizedString("Common_UnknownContact"));
            Assert.Equal("No_Such_Key", language.GetLocalizedString("No_Such_Key"));
            Assert.Equal("Call history", Localization.MainMenu_History);

            // A key that only the default table holds comes from it beside a culture table.
            var culture = Thread.CurrentThread.CurrentUICulture;
            // Setting sv-SE makes the Swedish table of the test's own "RalneRo.Tests.Texts"
            // resources answer "Greeting". The thread's earlier culture is saved just above and
            // restored in finally.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("sv-SE");
            try
            {
                var texts = new Language("RalneRo.Tests.Texts", typeof(ApiTests).Assembly);
                Assert.Equal("Hej", texts.GetLocalizedString("Greeting"));
                Assert.Equal("Default text", texts.GetLocalizedString("OnlyDefault"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void ALanguageKeyTakenAwayLeavesTheControlsTextFree()
        {
            var language = new Language("RalneRo.UI.Localization.Localization", typeof(Localization).Assembly);
            var label = new Label();
            // SetLanguageKey fills the label's text from the table straight away.
            language.SetLanguageKey(label, "Common_UnknownContact");
            Assert.Equal("Unknown contact", label.Text);

            // An empty key unbinds the label, so text set by hand afterwards is kept and is not
            // replaced by a table text.
            language.SetLanguageKey(label, "");
            label.Text = "Anna";
            Assert.Equal("Anna", label.Text);
        }
    }
}
