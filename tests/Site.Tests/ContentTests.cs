using System;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The Content section of the main screen: an agent keeps the knowledge base, the news items and
    /// the canned replies, through their lists, edit windows, previews and pop-ups.
    /// </summary>
    [Collection("Site")]
    public class ContentTests
    {
        private static readonly Random random = new Random();
        private readonly SiteFixture site;

        public ContentTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The KB panel's tree links to the overview, the article lists by mode and brand, the root
        /// folder and the advanced search; a draft flagged for review is listed where it belongs.
        /// </summary>
        [Fact]
        public void TheKnowledgeBaseIsBrowsedFromThePanelByModeBrandAndFolder()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string root = Value("SELECT MIN(KbCategoryID) FROM st_KbCategories"), brand = Value("SELECT MIN(BrandID) FROM st_Brands");
                Panel(browser, 0);
                foreach (string link in new[] { "frmKBOverview.aspx", "frmKBArticles.aspx?mode=all", "mode=stale", "mode=drafts", "mode=flaggedforreview",
                    "mode=deleted", "mode=branded&amp;brandid=" + brand, "frmKBArticles.aspx?categoryid=" + root, "frmKBSearch.aspx" })
                    Assert.Contains(link, browser.Html);

                // In a folder of its own that sorts first, so that it is on the lists' first page.
                string folder = "Aa" + Word();
                browser.Get("/UserControls/Popups/frmKBCategory.aspx?rootid=" + root);
                browser.Post("SaveIcon", "txtTitle_SettingText", folder);
                string category = Value("SELECT KbCategoryID FROM st_KbCategories WHERE CategoryName = '" + folder + "'");
                // The folder list indents a folder under the root.
                browser.Get("/Content/frmKBArticle.aspx?categoryid=" + category + "&pagesrc=KBArticles");
                Assert.Contains(">&#160;&#160;&#160;&#160; " + folder + "</option>", browser.Html);
                string subject = "Draft about " + Word();
                SaveArticle(browser, category, subject, "<p>draft</p>", "chkDraft_SettingCheck", "on", "chkNeedsReview_SettingCheck", "on");

                foreach (string query in new[] { "mode=all", "mode=drafts", "mode=flaggedforreview", "mode=branded&brandid=" + brand, "categoryid=" + category })
                {
                    browser.Get("/Content/frmKBArticles.aspx?" + query + "&pagesrc=KBArticles");
                    Assert.Contains(subject, browser.Html);
                }
                foreach (string query in new[] { "mode=stale", "mode=deleted", "categoryid=" + root })
                {
                    browser.Get("/Content/frmKBArticles.aspx?" + query + "&pagesrc=KBArticles");
                    Assert.DoesNotContain(subject, browser.Html);
                }
                browser.Get("/Content/frmKBOverview.aspx?pagesrc=KBArticles");
                Assert.Contains("Top Articles", browser.Html);
            }
        }

        /// <summary>
        /// An article needs a subject; saved for one brand it is found by the list's search once the
        /// indexer has taken it in, then edited, previewed and deleted through the confirmation.
        /// </summary>
        [Fact]
        public void AnArticleIsWrittenForABrandFoundBySearchEditedPreviewedAndDeleted()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string root = Value("SELECT MIN(KbCategoryID) FROM st_KbCategories"), brand = Value("SELECT MIN(BrandID) FROM st_Brands");
                string word = Word(), subject = "Guide to " + word;
                browser.Get("/Content/frmKBArticle.aspx?categoryid=" + root + "&pagesrc=KBArticles");
                browser.Post("SaveIcon", "txtSubject", " ", "RadText", "<p>no subject</p>");
                Assert.Contains("TipTextFailure", browser.Html);

                string id = SaveArticle(browser, root, subject, "<p>How to tame a " + word + "</p>",
                    "chkAllBrands_SettingCheck", null, "chklistBrands_SettingCheckBox$0", brand);
                Assert.Equal(brand, Value("SELECT BrandID FROM st_KbArticlesBrands WHERE KbArticleID = " + id));
                Assert.Equal("0", Value("SELECT DisplayInAllBrands + 0 FROM st_KbArticles WHERE KbArticleID = " + id));

                for (int i = 0; i < 60; i++)
                {
                    browser.Get("/Content/frmKBArticles.aspx?mode=all&pagesrc=KBArticles");
                    browser.Post("btnGo", "txtSearchString", word);
                    if (browser.Html.Contains(subject))
                        break;
                    Thread.Sleep(500);
                }
                Assert.Contains(subject, browser.Html);

                browser.Get("/Content/frmKBArticle.aspx?articleid=" + id + "&pagesrc=KBArticles");
                Assert.Contains("How to tame a " + word, browser.Html);
                browser.Post("SaveIcon", "txtSubject", subject + " edited");
                Assert.Equal(subject + " edited", Value("SELECT Subject FROM st_KbArticles WHERE KbArticleID = " + id));

                browser.Get("/Content/frmKBPreview.aspx?articleid=" + id);
                Assert.Contains("How to tame a " + word, browser.Html);

                browser.Get("/UserControls/Popups/frmDeleteConfirmation.aspx?type=kbarticle&id=" + id);
                Assert.Contains(subject + " edited", browser.Html);
                browser.Post("OkIcon");
                Assert.Equal("1", Value("SELECT IsDeleted + 0 FROM st_KbArticles WHERE KbArticleID = " + id));
            }
        }

        /// <summary>
        /// The translation pop-up offers the other articles (news items) and hands the chosen ones
        /// back; the edit window lists them and links them when it saves.
        /// </summary>
        [Fact]
        public void TranslationsAreLinkedToAnArticleAndToANewsItem()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string root = Value("SELECT MIN(KbCategoryID) FROM st_KbCategories"), word = Word();
                string article = SaveArticle(browser, root, "Original " + word, "<p>original</p>");
                string translation = SaveArticle(browser, root, "Translated " + word, "<p>translated</p>");
                Link(browser, "frmAddTranslationAssociation.aspx?id=" + article, "Translated " + word, translation,
                    "/Content/frmKBArticle.aspx?articleid=" + article + "&pagesrc=KBArticles");
                Assert.Equal(translation, Value("SELECT KbArticleID_Secondary FROM st_KbArticleTranslations WHERE KbArticleID_Primary = " + article));

                string item = SaveNews(browser, "Original news " + word);
                string translatedItem = SaveNews(browser, "Translated news " + word);
                Link(browser, "frmAddNewsItemTranslationAssociation.aspx?id=" + item, "Translated news " + word, translatedItem,
                    "/Content/frmNewsItem.aspx?NewsItemID=" + item + "&pagesrc=NewsItems");
                Assert.Equal(translatedItem, Value("SELECT NewsItemID_Secondary FROM st_NewsItemTranslations WHERE NewsItemID_Primary = " + item));
            }
        }

        /// <summary>
        /// Folders of the KB and canned replies panels are added under the root (a name with "&lt;"
        /// is refused), shown in the panel's tree, renamed and deleted.
        /// </summary>
        [Fact]
        public void FoldersAreAddedRenamedAndDeletedFromTheirPanels()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Folder(browser, "frmKBCategory.aspx", "kbcategory", "SELECT KbCategoryID FROM st_KbCategories", "KbCategoryID", 0, "frmKBArticles.aspx?categoryid=");
                Folder(browser, "frmCannedReplyCategory.aspx", "responsecategory", "SELECT CannedCategoryID FROM st_CannedCategories", "CannedCategoryID", 1, "frmCannedReplies.aspx?categoryid=");
            }
        }

        /// <summary>
        /// A news item needs its date; one item for the default brand only and one for no brand: the
        /// brand's list (linked from the news panel) shows the first alone. It is edited, previewed and
        /// deleted through the confirmation, which names the news item.
        /// </summary>
        [Fact]
        public void NewsItemsAreWrittenFilteredByBrandEditedPreviewedAndDeleted()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string brand = Value("SELECT MIN(BrandID) FROM st_Brands"), word = Word();
                browser.Get("/Content/frmNewsItem.aspx?pagesrc=NewsItems");
                browser.Post("SaveIcon", "SubjectBox", "Undated " + word, "EventDatePicker", "");
                Assert.Contains("TipTextFailure", browser.Html);

                string branded = "Branded news " + word, unbranded = "Unbranded news " + word;
                string id = SaveNews(browser, branded, "chkAllBrands_SettingCheck", null, "chklistBrands_SettingCheckBox$0", brand);
                SaveNews(browser, unbranded, "chkAllBrands_SettingCheck", null);

                Panel(browser, 2);
                Assert.Contains("frmNewsItems.aspx?mode=branded&amp;brandid=" + brand, browser.Html);
                browser.Get("/Content/frmNewsItems.aspx?mode=branded&brandid=" + brand + "&pagesrc=NewsItems");
                Assert.Contains(branded, browser.Html);
                Assert.DoesNotContain(unbranded, browser.Html);

                browser.Get("/Content/frmNewsItem.aspx?NewsItemID=" + id + "&pagesrc=NewsItems");
                browser.Post("SaveIcon", "SubjectBox", branded + " edited");
                Assert.Equal(branded + " edited", Value("SELECT Subject FROM st_NewsItems WHERE NewsItemID = " + id));

                browser.Get("/Content/frmNewsItemPreview.aspx?edit=" + id);
                Assert.Contains("The news of " + branded, browser.Html);

                browser.Get("/UserControls/Popups/frmDeleteConfirmation.aspx?type=newsitem&id=" + id);
                Assert.Contains(branded + " edited", browser.Html);
                browser.Post("OkIcon");
                Assert.Equal("1", Value("SELECT IsDeleted + 0 FROM st_NewsItems WHERE NewsItemID = " + id));
            }
        }

        /// <summary>An agent whose role may only read news sees the news list without the button that adds an item.</summary>
        [Fact]
        public void AReadOnlyNewsRoleListsNewsButAddsNone()
        {
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                admin.Get("/Settings/frmRole.aspx?roleid=2");
                admin.Post("SaveIcon", "NewsItemPermissions_Employee_SettingDropDown", "5");
                try
                {
                    using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
                    {
                        browser.Get("/Content/frmNewsItems.aspx?pagesrc=NewsItems");
                        Assert.Equal("/Content/frmNewsItems.aspx", browser.Path);
                        Assert.DoesNotContain("Content/frmNewsItem.aspx?pagesrc=", browser.Html);
                    }
                }
                finally
                {
                    admin.Get("/Settings/frmRole.aspx?roleid=2");
                    admin.Post("SaveIcon", "NewsItemPermissions_Employee_SettingDropDown", "1");
                }
            }
        }

        /// <summary>
        /// A canned reply needs a title or a text; it is listed in its folder, edited, previewed and
        /// deleted through the confirmation.
        /// </summary>
        [Fact]
        public void CannedRepliesAreWrittenEditedPreviewedAndDeleted()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string root = CannedRoot(browser), subject = "Reply about " + Word();
                browser.Get("/Content/frmCannedReply.aspx?categoryid=" + root + "&pagesrc=CannedReplies");
                browser.Post("SaveIcon", "txtResponseName", "", "RadText", "");
                Assert.Contains("TipTextFailure", browser.Html);
                string id = SaveCannedReply(browser, root, subject);

                browser.Get("/Content/frmCannedReplies.aspx?categoryid=" + root + "&pagesrc=CannedReplies");
                Assert.Contains(subject, browser.Html);

                browser.Get("/Content/frmCannedReply.aspx?categoryid=" + root + "&edit=" + id + "&pagesrc=CannedReplies");
                browser.Post("SaveIcon", "txtResponseName", subject + " edited");
                Assert.Equal(subject + " edited", Value("SELECT Subject FROM st_CannedReplies WHERE CannedReplyID = " + id));

                browser.Get("/Content/frmCannedReplyPreview.aspx?edit=" + id);
                Assert.Contains("Dear customer, " + subject, browser.Html);

                browser.Get("/UserControls/Popups/frmDeleteConfirmation.aspx?type=cannedreply&id=" + id);
                browser.Post("OkIcon");
                Assert.Equal("1", Value("SELECT IsDeleted + 0 FROM st_CannedReplies WHERE CannedReplyID = " + id));
            }
        }

        /// <summary>
        /// Each advanced search sends its criteria to its list's search mode, which shows what
        /// matches (articles once the indexer has taken them in).
        /// </summary>
        [Fact]
        public void TheAdvancedSearchesFindArticlesNewsAndCannedReplies()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string word = Word();
                SaveArticle(browser, Value("SELECT MIN(KbCategoryID) FROM st_KbCategories"), "Article on " + word, "<p>" + word + "</p>");
                // Shown in no brand: the search for all brands (its default) still finds it.
                SaveNews(browser, "News on " + word, "chkAllBrands_SettingCheck", null);
                SaveCannedReply(browser, CannedRoot(browser), "Reply on " + word);

                for (int i = 0; i < 60; i++)
                {
                    browser.Get("/Content/frmKBSearch.aspx?pagesrc=KBArticles");
                    browser.Post("SearchIcon", "txtSearchString_SettingText", word);
                    Assert.Equal("/Content/frmKBArticles.aspx", browser.Path);
                    if (browser.Html.Contains("Article on " + word))
                        break;
                    Thread.Sleep(500);
                }
                Assert.Contains("Article on " + word, browser.Html);

                browser.Get("/Content/frmNewsItemSearch.aspx?pagesrc=NewsItems");
                browser.Post("SearchIcon", "txtSearchString_SettingText", word);
                Assert.Equal("/Content/frmNewsItems.aspx", browser.Path);
                Assert.Contains("News on " + word, browser.Html);

                browser.Get("/Content/frmCannedReplySearch.aspx?pagesrc=CannedReplies");
                browser.Post("SearchIcon", "txtSearchString_SettingText", word);
                Assert.Equal("/Content/frmCannedReplies.aspx", browser.Path);
                Assert.Contains("Reply on " + word, browser.Html);
            }
        }

        /// <summary>The public RSS feeds carry the newest news item and KB article.</summary>
        [Fact]
        public void TheRssFeedsCarryNewsAndTheNewestArticles()
        {
            string word = Word();
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                SaveNews(browser, "Feed news " + word);
                SaveArticle(browser, Value("SELECT MIN(KbCategoryID) FROM st_KbCategories"), "Feed article " + word, "<p>feed</p>");
            }
            using (var reader = new Browser(site.Server.Root))
            {
                // A count of its own, as each feed is kept for some minutes under its parameters.
                string count = random.Next(100, 100000).ToString();
                reader.Get("/RSS.ashx?type=news&count=" + count);
                Assert.Contains("<title>Feed news " + word + "</title>", reader.Html);
                reader.Get("/RSS.ashx?type=newestkbarticles&count=" + count);
                Assert.Contains("<title>Feed article " + word + "</title>", reader.Html);
            }
        }

        /// <summary>Saving an article that nobody flagged for review records no review of it.</summary>
        [Fact]
        public void SavingAnUnflaggedArticleRecordsNoReview()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = "Unreviewed " + Word();
                string id = SaveArticle(browser, Value("SELECT MIN(KbCategoryID) FROM st_KbCategories"), subject, "<p>unreviewed</p>");
                browser.Get("/Content/frmKBArticle.aspx?articleid=" + id + "&pagesrc=KBArticles");
                browser.Post("SaveIcon", "txtSubject", subject + " edited");
                Assert.Contains("window.close()", browser.Html);
                Assert.Equal("0", Value("SELECT COUNT(*) FROM st_KbEventLogs WHERE EventTypeID = 1002 AND KbArticleID = " + id));
            }
        }

        /// <summary>Saves a new article from its edit window; the window closes. Gives its ID.</summary>
        private string SaveArticle(Browser browser, string category, string subject, string body, params string[] fields)
        {
            browser.Get("/Content/frmKBArticle.aspx?categoryid=" + category + "&pagesrc=KBArticles");
            browser.Post("SaveIcon", Join(new[] { "txtSubject", subject, "RadText", body }, fields));
            Assert.Contains("window.close()", browser.Html);
            return Value("SELECT MAX(KbArticleID) FROM st_KbArticles WHERE Subject = '" + subject + "'");
        }

        private string SaveNews(Browser browser, string subject, params string[] fields)
        {
            browser.Get("/Content/frmNewsItem.aspx?pagesrc=NewsItems");
            browser.Post("SaveIcon", Join(new[] { "SubjectBox", subject, "RadText", "<p>The news of " + subject + "</p>" }, fields));
            Assert.Contains("window.close()", browser.Html);
            return Value("SELECT MAX(NewsItemID) FROM st_NewsItems WHERE Subject = '" + subject + "'");
        }

        private string SaveCannedReply(Browser browser, string category, string subject)
        {
            browser.Get("/Content/frmCannedReply.aspx?categoryid=" + category + "&pagesrc=CannedReplies");
            browser.Post("SaveIcon", "txtResponseName", subject, "RadText", "<p>Dear customer, " + subject + "</p>");
            Assert.Contains("window.close()", browser.Html);
            return Value("SELECT MAX(CannedReplyID) FROM st_CannedReplies WHERE Subject = '" + subject + "'");
        }

        /// <summary>
        /// Chooses the item in the translation pop-up, which hands its ID back; the edit window takes
        /// it into its list (as its script does with the handed-back value) and saves.
        /// </summary>
        private static void Link(Browser browser, string popup, string subject, string id, string editWindow)
        {
            browser.Get("/UserControls/Popups/" + popup);
            browser.Post("OKImageButton", Regex.Match(browser.Html, "name=\"([\\w-]+)\" /></td><td>[^<]*</td><td>" + subject + "<").Groups[1].Value, "on");
            Assert.Contains("radWindow.element.value ='" + id + "'", browser.Html);
            browser.Get(editWindow);
            browser.Post("RefreshHiddenField", "TranslationToAddField", id);
            Assert.Contains(subject, browser.Html);
            browser.Post("SaveIcon");
            Assert.Contains("window.close()", browser.Html);
        }

        private void Folder(Browser browser, string popup, string type, string select, string idColumn, int panel, string link)
        {
            string name = "Folder " + Word();
            Panel(browser, panel);
            string root = Regex.Match(browser.Html, Regex.Escape(link) + @"(\d+)").Groups[1].Value;
            browser.Get("/UserControls/Popups/" + popup + "?rootid=" + root);
            browser.Post("SaveIcon", "txtTitle_SettingText", "Bad <" + name + ">");
            Assert.Contains("TipTextFailure", browser.Html);
            Assert.Null(site.Server.Scalar(select + " WHERE CategoryName LIKE 'Bad%" + name + "%'"));
            browser.Post("SaveIcon", "txtTitle_SettingText", name);
            Assert.Contains("ReloadLeftBar", browser.Html);
            string id = Value(select + " WHERE CategoryName = '" + name + "'");

            Panel(browser, panel);
            Assert.Matches("cid=\"" + id + "\"[^>]*><a href=\"[^\"]*" + Regex.Escape(link + id) + "[^\"]*\">(<img[^>]*>)?" + name + "<", browser.Html);

            browser.Get("/UserControls/Popups/" + popup + "?categoryid=" + id);
            browser.Post("SaveIcon", "txtTitle_SettingText", name + " renamed");
            Assert.Equal(id, Value(select + " WHERE CategoryName = '" + name + " renamed'"));

            browser.Get("/UserControls/Popups/frmDeleteConfirmation.aspx?type=" + type + "&id=" + id);
            Assert.Contains(name + " renamed", browser.Html);
            browser.Post("OkIcon");
            Assert.Null(site.Server.Scalar(select + " WHERE " + idColumn + " = " + id));
        }

        /// <summary>The Content section of the main screen with its panel of the given index open.</summary>
        private static void Panel(Browser browser, int panel)
        {
            browser.Get("/Root.aspx");
            browser.Post("lnkUpdate", "__EVENTARGUMENT", "Content|");
            if (panel > 0)
                browser.Post("PB", "__EVENTARGUMENT", panel.ToString());
        }

        /// <summary>The canned replies' root folder, as the panel links to it (which makes it at first).</summary>
        private static string CannedRoot(Browser browser)
        {
            Panel(browser, 1);
            return Regex.Match(browser.Html, @"frmCannedReplies\.aspx\?categoryid=(\d+)").Groups[1].Value;
        }

        private string Value(string sql)
        {
            return Convert.ToString(site.Server.Scalar(sql));
        }

        private static string[] Join(string[] first, string[] second)
        {
            var all = new string[first.Length + second.Length];
            first.CopyTo(all, 0);
            second.CopyTo(all, first.Length);
            return all;
        }

        /// <summary>A word of its own (letters only, as the indexer keeps words).</summary>
        private static string Word()
        {
            lock (random)
            {
                var letters = new char[10];
                for (int i = 0; i < letters.Length; i++)
                    letters[i] = (char)('a' + random.Next(26));
                return new string(letters);
            }
        }
    }
}
