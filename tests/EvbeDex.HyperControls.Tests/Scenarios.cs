using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls.Tests
{
    public class GridRow
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class Outcome
    {
        public string Html;
        public Dictionary<string, string> Values = new Dictionary<string, string>();
    }

    /// <summary>
    /// The pages the tests run, built and processed inside the hosted application domain; the
    /// rendered HTML and the values read back come out as an Outcome.
    /// </summary>
    public class Scenarios : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Renders a first page; with input, posts that page's form state back to a second page
        /// built the same way, together with the input, and keeps the second page's HTML.
        /// </summary>
        private static Outcome RoundTrip(Action<TestPage> build, NameValueCollection input, Outcome outcome)
        {
            try
            {
                outcome.Html = new TestPage { Build = build }.Run();
                if (input == null)
                    return outcome;
                NameValueCollection post = new NameValueCollection(input);
                foreach (string field in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
                    if (TestPage.HiddenValue(outcome.Html, field) != null)
                        post[field] = HttpUtility.HtmlDecode(TestPage.HiddenValue(outcome.Html, field));
                outcome.Html = new TestPage { Build = build, Post = post }.Run();
                return outcome;
            }
            catch (Exception e)
            {
                // The page's own exception types do not cross application domains.
                throw new InvalidOperationException(e.ToString());
            }
        }

        private static List<GridRow> Rows(int count)
        {
            return Enumerable.Range(1, count).Select(i => new GridRow { ID = i, Name = "row " + i }).ToList();
        }

        /// <summary>
        /// A grid of 25 rows paged 10 at a time by a pager that names it; a postback of the pager
        /// asks for the given page, and the grid rebinds when told to regenerate.
        /// </summary>
        public Outcome PagedGrid(string pageAsked)
        {
            Outcome outcome = new Outcome();
            NameValueCollection input = pageAsked == null ? null
                : new NameValueCollection { { "__EVENTTARGET", "pager" }, { "__EVENTARGUMENT", pageAsked } };
            return RoundTrip(p =>
            {
                HyperGrid grid = new HyperGrid { ID = "grid" };
                HyperPager pager = new HyperPager { ID = "pager", HyperGridControl = "grid", ItemsPerPage = 10 };
                p.Form.Controls.Add(grid);
                p.Form.Controls.Add(pager);
                grid.AddColumn(new HGCheckBoxColumn("ID"));
                grid.AddColumn(new HGDataColumn("Name", "Name"));
                grid.RegenerateGrid += (s, e) => grid.QuickBind(Rows(25), pager, 10);
                pager.PageChanged += (s, e) => outcome.Values["PageChanged"] = e.PageNumber.ToString();
                if (p.Post == null)
                    grid.QuickBind(Rows(25), pager, 10);
            }, input, outcome);
        }

        /// <summary>
        /// A postback carrying a checked row, the selected row and a click on the sortable Name
        /// header; the page rebinds on SortChanged.
        /// </summary>
        public Outcome GridPostback(NameValueCollection input)
        {
            Outcome outcome = new Outcome();
            return RoundTrip(p =>
            {
                HyperGrid grid = new HyperGrid { ID = "grid" };
                p.Form.Controls.Add(grid);
                grid.AddColumn(new HGCheckBoxColumn("ID"));
                grid.AddColumn(new HGDataColumn("Name", "Name")).EnableSorting("Name", "Name desc");
                grid.SortChanged += (s, e) =>
                {
                    outcome.Values["SortChanged"] = e.SortString;
                    outcome.Values["CheckedRows"] = string.Join(",", grid.CheckedRows);
                    outcome.Values["CheckedRowIntegers"] = string.Join(",", grid.CheckedRowIntegers);
                    outcome.Values["SelectedRow"] = grid.SelectedRow;
                    grid.QuickBind(Rows(8));
                };
                if (p.Post == null)
                    grid.QuickBind(Rows(8));
            }, input, outcome);
        }

        /// <summary>
        /// A tab strip of two tabs; a postback of the strip names the clicked tab by its client id.
        /// </summary>
        public Outcome TabClick(string tabClicked)
        {
            Outcome outcome = new Outcome();
            NameValueCollection input = new NameValueCollection { { "__EVENTTARGET", "strip" }, { "__EVENTARGUMENT", tabClicked } };
            return RoundTrip(p =>
            {
                HyperTabStrip strip = new HyperTabStrip { ID = "strip" };
                p.Form.Controls.Add(strip);
                strip.Tabs.Add(new HyperTabItem { ID = "general", Text = "General" });
                strip.Tabs.Add(new HyperTabItem { ID = "advanced", Text = "Advanced" });
                strip.Clicked += (s, e) => outcome.Values["Clicked"] = e.clickedItem.ID + " " + e.clickedItem.Text;
            }, input, outcome);
        }

        /// <summary>
        /// A settings container holding a text, a multi-line text, a drop-down and a checkbox
        /// setting; the posted form gives their new values. With validate set, the drop-down
        /// requires a value and the rows are validated after the postback.
        /// </summary>
        public Outcome Settings(NameValueCollection input, bool validate)
        {
            Outcome outcome = new Outcome();
            return RoundTrip(p =>
            {
                TextSetting name = new TextSetting { ID = "name" };
                MultiLineTextSetting notes = new MultiLineTextSetting { ID = "notes", Rows = 4 };
                DropDownSetting language = new DropDownSetting { ID = "language", RequiresValue = validate };
                CheckBoxSetting active = new CheckBoxSetting { ID = "active" };
                SettingsContainer container = new SettingsContainer { ID = "settings" };
                p.Form.Controls.Add(container);
                language.Items.Add(new ListItem("", ""));
                language.Items.Add(new ListItem("English", "en"));
                language.Items.Add(new ListItem("German", "de"));
                container.Rows.Add(name);
                container.Rows.Add(notes);
                container.Rows.Add(language);
                container.Rows.Add(active);
                if (p.Post == null)
                {
                    name.Text = "first";
                    language.SelectedValue = "en";
                }
                p.LoadComplete += (s, e) =>
                {
                    outcome.Values["name"] = name.Text;
                    outcome.Values["notes"] = notes.Text;
                    outcome.Values["language"] = language.SelectedValue;
                    outcome.Values["languageInt"] = language.SelectedValueInt.HasValue ? "number" : "none";
                    outcome.Values["active"] = active.Checked.ToString();
                    if (validate)
                    {
                        string reason;
                        outcome.Values["valid"] = language.Validate("", out reason).ToString();
                        language.ReadOnly = true;
                        outcome.Values["validReadOnly"] = language.Validate("", out reason).ToString();
                        language.ReadOnly = false;
                    }
                };
            }, input, outcome);
        }

        /// <summary>
        /// A time frame setting of the default unit range (seconds and minutes) given a value on
        /// load, as the callback settings screen does; the number and unit it shows come out.
        /// </summary>
        public Outcome TimeFrame(TimeSpan value)
        {
            Outcome outcome = new Outcome();
            return RoundTrip(p =>
            {
                TimeFrameSetting frame = new TimeFrameSetting { ID = "frame" };
                SettingsContainer container = new SettingsContainer { ID = "settings" };
                p.Form.Controls.Add(container);
                container.Rows.Add(frame);
                p.Load += (s, e) =>
                {
                    frame.Value = value;
                    outcome.Values["number"] = frame.TextBox.Text;
                    outcome.Values["unit"] = frame.DropDownList.SelectedValue;
                };
            }, null, outcome);
        }
    }
}
