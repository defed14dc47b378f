using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.Util;
using Xunit;

namespace RalneRo.Tests
{
    public class CoreTests
    {
        private class EnumSettings : Settings
        {
            public CallType LastType
            {
                get { return GetValue("LastType", CallType.Incoming); }
                set { SetValue("LastType", value); }
            }
        }

        public CoreTests()
        {
            TestEnvironment.Reset();
        }

        [Fact]
        public void SettingsSurviveTheTripThroughTheDatabase()
        {
            var settings = new EnumSettings();
            settings.PhonePlugin = "easy";
            settings.MuteOnCall = true;
            settings.SaveHistoryDays = 30;
            settings.HotkeySearch = new Hotkey("2:114:");
            settings.LastType = CallType.Missed;
            Assert.True(settings.FirstRun);
            settings.Save();

            var read = new EnumSettings();
            Assert.Equal("easy", read.PhonePlugin);
            Assert.True(read.MuteOnCall);
            Assert.Equal(30, read.SaveHistoryDays);
            Assert.Null(read.DefaultCountryCode);
            Assert.Equal("2:114:", read.HotkeySearch.Serialize());
            Assert.Equal(CallType.Missed, read.LastType);

            read.SaveHistoryDays = null;
            read.Save();
            Assert.Null(new Settings().SaveHistoryDays);
        }
    }
}
