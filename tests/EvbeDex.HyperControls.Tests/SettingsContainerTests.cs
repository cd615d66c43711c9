using System;
using System.Collections.Specialized;
using Xunit;

namespace EvbeDex.HyperControls.Tests
{
    public class SettingsContainerTests
    {
        [Fact]
        public void SettingsShowTheirValuesAndReadBackWhatWasPosted()
        {
            Outcome first = PageHost.Host<Scenarios>().Settings(null, false);
            Assert.Contains("<table id=\"settings\" class=\"SettingsContainer\">", first.Html);
            Assert.Contains("value=\"first\" name=\"name_SettingText\"", first.Html);
            Assert.Contains("rows=\"4\" name=\"notes_SettingText\"", first.Html);
            Assert.Contains("<option selected=\"selected\" value=\"en\">English</option>", first.Html);

            NameValueCollection post = new NameValueCollection
            {
                { "__EVENTTARGET", "" },
                { "name_SettingText", "typed" },
                { "notes_SettingText", "line one\r\nline two" },
                { "language_SettingDropDown", "de" },
                { "active_SettingCheck", "on" }
            };
            Outcome posted = PageHost.Host<Scenarios>().Settings(post, false);
            Assert.Equal("typed", posted.Values["name"]);
            Assert.Equal("line one\r\nline two", posted.Values["notes"]);
            Assert.Equal("de", posted.Values["language"]);
            Assert.Equal("none", posted.Values["languageInt"]);
            Assert.Equal("True", posted.Values["active"]);
            Assert.Contains("<option selected=\"selected\" value=\"de\">German</option>", posted.Html);
        }

        [Fact]
        public void RequiredDropDownFailsWhenNothingIsChosenUnlessReadOnly()
        {
            NameValueCollection post = new NameValueCollection
            {
                { "__EVENTTARGET", "" },
                { "language_SettingDropDown", "" }
            };
            Outcome outcome = PageHost.Host<Scenarios>().Settings(post, true);
            Assert.Equal("False", outcome.Values["valid"]);
            Assert.Equal("True", outcome.Values["validReadOnly"]);

            post["language_SettingDropDown"] = "en";
            Assert.Equal("True", PageHost.Host<Scenarios>().Settings(post, true).Values["valid"]);
        }

        [Fact]
        public void TimeFrameShowsWholeHoursInTheLargestUnitItLists()
        {
            Outcome outcome = PageHost.Host<Scenarios>().TimeFrame(TimeSpan.FromHours(2));
            Assert.Equal("120", outcome.Values["number"]);
            Assert.Equal("minutes", outcome.Values["unit"]);
        }
    }
}
