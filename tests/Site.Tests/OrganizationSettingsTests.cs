using System;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The organization's settings, as the administrator keeps them from the Settings section:
    /// users, departments, groups, roles, brands, custom fields, rebalance rules, the agents' active
    /// groups, providers and quality control. Each test makes its own data under its own names.
    /// </summary>
    [Collection("Site")]
    public class OrganizationSettingsTests
    {
        private readonly SiteFixture site;
        private readonly string unique = Guid.NewGuid().ToString("N").Substring(0, 8);

        public OrganizationSettingsTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The Settings tree leads to the users list in each of its modes; a user is added (not
        /// without a name), edited, and deleted from the list: the user stays, among the deleted ones.
        /// </summary>
        [Fact]
        public void AUserIsAddedEditedAndDeleted()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                browser.Post("lnkUpdate", "__EVENTARGUMENT", "Settings|");
                Assert.Contains("/Settings/frmUsers.aspx?mode=users", browser.Html);
                browser.Get("/Settings/frmUsers.aspx?mode=agents");
                Assert.Contains(">" + SiteFixture.Agent + "<", browser.Html);

                browser.Get("/Settings/frmUser.aspx?mode=user");
                browser.Post("SaveIcon", "txtUsername_SettingText", "");
                Assert.Contains("TipTextFailure", browser.Html);
                string name = "user" + unique;
                browser.Post("SaveIcon", "txtUsername_SettingText", name, "txtDisplayName_SettingText", "Plain User",
                    "txtPassword1_SettingText", "Pw-" + unique, "txtPassword2_SettingText", "Pw-" + unique);
                Assert.Equal("/Settings/frmUsers.aspx", browser.Path);
                Assert.Contains(">" + name + "<", browser.Html);
                string id = Value("SELECT UserID FROM st_Users WHERE UserName = '" + name + "'");
                Assert.Equal("1", Value("SELECT RoleID FROM st_UsersInRoles WHERE UserID = " + id));

                browser.Get("/Settings/frmUser.aspx?mode=user&userid=" + id);
                browser.Post("SaveIcon", "txtDisplayName_SettingText", "Renamed User");
                Assert.Equal("Renamed User", Value("SELECT DisplayName FROM st_Users WHERE UserID = " + id));

                browser.Get("/Settings/frmUsers.aspx?mode=users");
                browser.Post("btnDelete", CheckBox(browser, "HyperGrid1", id), "on");
                Assert.DoesNotContain(">" + name + "<", browser.Html);
                Assert.Equal("1", Value("SELECT IsDeleted + 0 FROM st_Users WHERE UserID = " + id));
                browser.Get("/Settings/frmUsers.aspx?roleid=-1");
                Assert.Contains(">" + name + "<", browser.Html);
            }
        }

        /// <summary>The free edition has its one agent: another user added as an agent is refused.</summary>
        [Fact]
        public void AnAgentPastTheLicenceLimitIsRefused()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                browser.Get("/Settings/frmUser.aspx?mode=agent");
                string name = "agent" + unique;
                browser.Post("SaveIcon", "txtUsername_SettingText", name,
                    "txtPassword1_SettingText", "Pw-" + unique, "txtPassword2_SettingText", "Pw-" + unique);
                Assert.Equal("/Settings/frmUser.aspx", browser.Path);
                Assert.Contains("TipTextFailure", browser.Html);
                Assert.Equal("0", Value("SELECT COUNT(*) FROM st_Users WHERE UserName = '" + name + "'"));
            }
        }

        /// <summary>
        /// A department is added with its front-line group, SMTP and POP accounts; deleting it asks
        /// where its tickets and chats go (an answer is required) and then marks it deleted.
        /// </summary>
        [Fact]
        public void ADepartmentIsAddedWithItsMailAccountsAndDeletedThroughTheTransfer()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string name = "Dept " + unique;
                browser.Get("/Settings/Organization/frmDepartment.aspx");
                browser.Post("SaveIcon", "txtDepartmentName_SettingText", name, "txtFrontLineGroup_SettingText", "Front " + unique,
                    "txtServerName_SettingText", "127.0.0.1", "chkPopEnabled_SettingCheck", "on",
                    "txtPopServerName_SettingText", "127.0.0.1", "txtPopLoginUsername_SettingText", "pop" + unique);
                Assert.Equal("/Settings/Organization/frmDepartments.aspx", browser.Path);
                Assert.Contains(name, browser.Html);
                string id = Value("SELECT DepartmentID FROM st_Departments WHERE DisplayName = '" + name + "'");
                Assert.Equal("Front " + unique, Value("SELECT GroupName FROM st_Groups WHERE IsFrontLine = 1 AND DepartmentID = " + id));
                Assert.Equal("127.0.0.1", Value("SELECT s.ServerName FROM st_SmtpAccounts s JOIN st_Departments d ON d.SmtpAccountID = s.SmtpAccountID WHERE d.DepartmentID = " + id));
                Assert.Equal("pop" + unique, Value("SELECT LoginName FROM st_PopAccounts WHERE DepartmentID = " + id));

                DeleteThroughTheTransfer(browser, id, "type=department&id=" + id, "SELECT IsDeleted + 0 FROM st_Departments WHERE DepartmentID = " + id);
            }
        }

        /// <summary>
        /// A group gets an agent from its Users tab; the users-in-groups list opens that membership
        /// in the form, whose change the group saves; deleting the group goes through the transfer.
        /// </summary>
        [Fact]
        public void AGroupGetsAnAgentAndIsDeletedThroughTheTransfer()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string name = "Group " + unique;
                browser.Get("/Settings/Organization/frmGroup.aspx");
                browser.Post("btnSave", "ddlDepartment_SettingDropDown", "1", "txtName_SettingText", name);
                Assert.Equal("/Settings/Organization/frmGroups.aspx", browser.Path);
                string id = Value("SELECT GroupID FROM st_Groups WHERE GroupName = '" + name + "'");
                string agentId = Value("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'");

                browser.Get("/Settings/Organization/frmGroup.aspx?groupid=" + id);
                browser.Post("btnAdd");
                Assert.Equal("/Settings/Organization/frmUserInGroup.aspx", browser.Path);
                browser.Post("btnSave", "ddlAgent_SettingDropDown", agentId, "ddlWeight_SettingDropDown", "7");
                Assert.Equal("/Settings/Organization/frmGroup.aspx", browser.Path);
                browser.Post("btnSave");
                Assert.Equal("7", Value("SELECT TicketWeight FROM st_UsersInGroups WHERE GroupID = " + id + " AND UserID = " + agentId));

                // The list's link names the group and the user; the form opens on that membership.
                browser.Get("/Settings/Organization/frmUsersInGroups.aspx");
                string link = "frmUserInGroup.aspx?groupid=" + id + "&amp;userid=" + agentId;
                Assert.Contains(link, browser.Html);
                browser.Get("/Settings/Organization/" + link.Replace("&amp;", "&"));
                Assert.Contains("<option selected=\"selected\" value=\"7\">", browser.Html);
                browser.Post("btnSave", "ddlWeight_SettingDropDown", "2");
                browser.Post("btnSave");
                Assert.Equal("2", Value("SELECT TicketWeight FROM st_UsersInGroups WHERE GroupID = " + id + " AND UserID = " + agentId));

                browser.Get("/Settings/Organization/frmGroups.aspx");
                DeleteThroughTheTransfer(browser, id, "type=group&id=" + id, "SELECT IsDeleted + 0 FROM st_Groups WHERE GroupID = " + id);
            }
        }

        /// <summary>A role for employees with chosen ticket permissions is added; a built-in role is not deleted, it is.</summary>
        [Fact]
        public void ARoleWithCustomPermissionsIsAddedAndDeleted()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string name = "Role " + unique;
                browser.Get("/Settings/frmRole.aspx");
                browser.Post("RoleCategory_SettingDropDown", "RoleCategory_SettingDropDown", "0");
                string permission = Regex.Match(browser.Html, "name=\"[^\"]*chkTickets_SettingCheckBox\\$0\" value=\"(\\d+)\"").Groups[1].Value;
                browser.Post("SaveIcon", "RoleName_SettingText", name, "TicketPermissions_SettingDropDown", "4", "chkTickets_SettingCheckBox$0", permission);
                Assert.Equal("/Settings/frmRoles.aspx", browser.Path);
                string id = Value("SELECT RoleID FROM st_Roles WHERE RoleName = '" + name + "'");
                Assert.Equal(permission, Value("SELECT RolePageActionPermissionTypeID FROM st_RolePermissions WHERE RoleID = " + id));
                // A row opens its role on a double click.
                Assert.Contains("href=&#39;/Settings/frmRole.aspx?roleid=" + id + "&#39;", browser.Html);

                browser.Post("DeleteIcon", CheckBox(browser, "HyperGrid1", "2"), "on");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("DeleteIcon", CheckBox(browser, "HyperGrid1", id), "on");
                Assert.Equal("0", Value("SELECT COUNT(*) FROM st_Roles WHERE RoleID = " + id));
            }
        }

        /// <summary>A brand is added with its host header and mail account, and deleted through its pop-up.</summary>
        [Fact]
        public void ABrandIsAddedAndDeletedThroughItsPopup()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string name = "Brand " + unique;
                browser.Get("/Settings/frmBrands.aspx");
                browser.Post("NewIcon");
                browser.Post("SaveIcon", "txtBrandName_SettingText", name, "txtHostHeaderValue_SettingText", unique + ".example",
                    "txtServerName_SettingText", "127.0.0.1");
                Assert.Equal("/Settings/frmBrands.aspx", browser.Path);
                string id = Value("SELECT BrandID FROM st_Brands WHERE BrandName = '" + name + "'");
                Assert.Equal(unique + ".example", Value("SELECT HostHeaderValue FROM st_Brands WHERE BrandID = " + id));
                Assert.Equal("127.0.0.1", Value("SELECT s.ServerName FROM st_SmtpAccounts s JOIN st_Brands b ON b.SmtpAccountID = s.SmtpAccountID WHERE b.BrandID = " + id));

                browser.Post("DeleteIcon", CheckBox(browser, "BrandsGrid", id), "on");
                browser.Get(Regex.Match(browser.Html, "var url = '[^']*(/Settings/frmBrandDeletePopup.aspx\\?selectedBrands=" + id + ")'").Groups[1].Value);
                browser.Post("OkButton", "ddlDepartments_SettingDropDown", "1", "ddlKbArticles_SettingDropDown", "999",
                    "ddlNewsItems_SettingDropDown", "999", "ddlUserLinks_SettingDropDown", "999");
                Assert.Equal("0", Value("SELECT COUNT(*) FROM st_Brands WHERE BrandID = " + id));
            }
        }

        /// <summary>
        /// A brand named by a translatable token is listed by its translation in the article
        /// window, and its own window still shows the token it is named by.
        /// </summary>
        [Fact]
        public void ABrandNamedByATokenKeepsItsTokenWhenListedTranslated()
        {
            string token = "@@Brand" + unique + "@@";
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                browser.Get("/UserControls/Popups/frmAddTranslatableString.aspx?notpopup=true");
                browser.Post("SaveIconInner", "TokenName", token, "TokenDescription", "A brand", "txtLanguage", "Brand " + unique);
                browser.Get("/Settings/frmBrands.aspx");
                browser.Post("NewIcon");
                browser.Post("SaveIcon", "txtBrandName_SettingText", token, "txtHostHeaderValue_SettingText", unique + ".example",
                    "txtServerName_SettingText", "127.0.0.1");
                string id = Value("SELECT BrandID FROM st_Brands WHERE BrandName = '" + token + "'");

                browser.Get("/Content/frmKBArticle.aspx");
                Assert.Contains(">Brand " + unique + "</label>", browser.Html);
                browser.Get("/Settings/frmBrand.aspx?id=" + id);
                Assert.Contains("value=\"" + token + "\" name=\"ctl00$MPH$txtBrandName_SettingText\"", browser.Html);

                browser.Get("/Settings/frmBrands.aspx");
                browser.Post("DeleteIcon", CheckBox(browser, "BrandsGrid", id), "on");
                browser.Get(Regex.Match(browser.Html, "var url = '[^']*(/Settings/frmBrandDeletePopup.aspx\\?selectedBrands=" + id + ")'").Groups[1].Value);
                browser.Post("OkButton", "ddlDepartments_SettingDropDown", "1", "ddlKbArticles_SettingDropDown", "999",
                    "ddlNewsItems_SettingDropDown", "999", "ddlUserLinks_SettingDropDown", "999");
            }
        }

        /// <summary>A field definition is added, then a template holding it, and a search definition.</summary>
        [Fact]
        public void CustomFieldsTemplatesAndSearchesAreAdded()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string field = "Field" + unique;
                browser.Get("/Settings/CustomFields/frmFieldDefinition.aspx");
                browser.Post("SaveIcon", "txtFieldID_SettingText", field);
                Assert.Equal("/Settings/CustomFields/frmFieldDefinitions.aspx", browser.Path);
                Assert.Contains(field, browser.Html);
                string fieldId = Value("SELECT CustomFieldID FROM st_CustomDataFields WHERE DisplayName = '" + field + "'");

                string template = "Template" + unique;
                browser.Get("/Settings/CustomFields/frmTemplate.aspx");
                browser.Post("btnAddField", "txtDisplayName_SettingText", template);
                Assert.Equal("/Settings/CustomFields/frmTemplateField.aspx", browser.Path);
                browser.Post("btnSave", "ddlCustomFields_SettingDropDown", fieldId, "txtDisplayName_SettingText", "Shown " + unique);
                Assert.Contains("Shown " + unique, browser.Html);
                browser.Post("SaveIcon");
                Assert.Equal("/Settings/CustomFields/frmTemplates.aspx", browser.Path);
                Assert.Equal("Shown " + unique, Value("SELECT f.DisplayName FROM st_CustomDataFieldsInCustomTemplates f JOIN st_CustomTemplates t ON t.CustomTemplateID = f.CustomTemplateID WHERE t.DisplayName = '" + template + "' AND f.CustomFieldID = " + fieldId));

                string search = "Search" + unique;
                browser.Get("/Settings/CustomFields/frmSearchDefinition.aspx");
                browser.Post("SaveIcon", "txtDisplayName_SettingText", search, "txtSqlQuery_SettingText", "select 1",
                    "txtDisplayName1_SettingText", "Email", "txtQueryParameter1_SettingText", "@email");
                Assert.Equal("/Settings/CustomFields/frmSearchDefinitions.aspx", browser.Path);
                Assert.Equal("@email", Value("SELECT i.QueryParameterName FROM st_CustomDataSearchInputs i JOIN st_CustomDataSearches s ON s.CustomDataSearchID = i.CustomDataSearchID WHERE s.DisplayName = '" + search + "'"));
            }
        }

        /// <summary>A rebalance rule for a group is added with its hold times, and deleted.</summary>
        [Fact]
        public void ARebalanceRuleIsAddedAndDeleted()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string name = "Rule " + unique;
                browser.Get("/Settings/frmTicketRebalanceRule.aspx");
                browser.Post("SaveIcon", "txtRuleName_SettingText", name, "ddlGroup_SettingDropDown", "2");
                Assert.Equal("/Settings/frmTicketRebalanceRules.aspx", browser.Path);
                Assert.Contains(name, browser.Html);
                string id = Value("SELECT RebalanceRuleID FROM st_RebalanceRules WHERE RuleName = '" + name + "'");
                Assert.Equal("300", Value("SELECT HoldSecondsCompose FROM st_RebalanceRules WHERE RebalanceRuleID = " + id));

                browser.Post("btnDelete", CheckBox(browser, "HyperGrid1", id), "on");
                Assert.Equal("0", Value("SELECT COUNT(*) FROM st_RebalanceRules WHERE RebalanceRuleID = " + id));
            }
        }

        /// <summary>
        /// The administrator sees the agents' active groups; the agent starts and stops taking tickets
        /// in a group of his own list, and may not open the administrator's.
        /// </summary>
        [Fact]
        public void AnAgentStartsAndStopsTicketsInAGroup()
        {
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                admin.Get("/Settings/frmActiveGroupLists.aspx?mode=ticket");
                Assert.Contains(">" + SiteFixture.Agent + "<", admin.Html);
            }
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string agentId = Value("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'");
                string active = "SELECT IsActiveForTickets + 0 FROM st_UsersInGroups WHERE GroupID = 1 AND UserID = " + agentId;
                browser.Get("/Settings/frmActiveGroupList.aspx?mode=ticket");
                // Started, then stopped again: other tests count on the agent taking no tickets by himself.
                browser.Post("StartAllIcon", CheckBox(browser, "HyperGrid1", "1"), "on");
                Assert.Equal("1", Value(active));
                browser.Post("StopAllIcon", CheckBox(browser, "HyperGrid1", "1"), "on");
                Assert.Equal("0", Value(active));

                browser.Get("/Settings/frmActiveGroupLists.aspx?mode=ticket");
                Assert.NotEqual("/Settings/frmActiveGroupLists.aspx", browser.Path);
            }
        }

        /// <summary>The agents' active chat groups count each agent's open chats.</summary>
        [Fact]
        public void TheActiveChatGroupsCountTheAgentsOpenChats()
        {
            string agentId = Value("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'");
            string chat = "C" + unique;
            site.Server.Scalar("INSERT INTO st_Chats (UserID, ChatNumber, DateStartedUTC) VALUES (" + agentId + ", '" + chat + "', UTC_TIMESTAMP())");
            try
            {
                string open = Value("SELECT COUNT(*) FROM st_Chats WHERE DateEndedUTC IS NULL AND UserID = " + agentId);
                using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
                {
                    browser.Get("/Settings/frmActiveGroupLists.aspx?mode=chat");
                    Assert.Matches("<td>" + SiteFixture.Agent + "</td><td>[^<]*</td><td[^>]*>" + open + "</td>", browser.Html);
                }
            }
            finally
            {
                site.Server.Scalar("DELETE FROM st_Chats WHERE ChatNumber = '" + chat + "'");
            }
        }

        /// <summary>A provider switched to a web service shows its address, which is saved; the built-in one is put back.</summary>
        [Fact]
        public void ProvidersAreSaved()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                browser.Get("/Settings/frmProviders.aspx");
                browser.Post("ddlChatProvider_SettingDropDown", "ddlChatProvider_SettingDropDown", "webservice");
                string url = "http://127.0.0.1/" + unique + ".asmx";
                browser.Post("SaveIcon", "txtChatServiceUrl_SettingText", url);
                Assert.Contains("TipTextSuccess", browser.Html);
                Assert.Equal(url, Value("SELECT SettingValue FROM st_GlobalSettings WHERE SettingName = 'chatprovider_webserviceurl'"));
                Assert.Equal("webservice", Value("SELECT SettingValue FROM st_GlobalSettings WHERE SettingName = 'chatprovider'"));

                browser.Post("ddlChatProvider_SettingDropDown", "ddlChatProvider_SettingDropDown", "internal");
                browser.Post("SaveIcon");
                Assert.Equal("internal", Value("SELECT SettingValue FROM st_GlobalSettings WHERE SettingName = 'chatprovider'"));
            }
        }

        /// <summary>
        /// An agent's replies are sent for review; the form then offers only agents not yet under
        /// review, and the review is removed from the list.
        /// </summary>
        [Fact]
        public void AnAgentIsPutUnderQualityControl()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string agentId = Value("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'");
                string address = unique + "@example.com";
                browser.Get("/Settings/frmQualityControl.aspx");
                browser.Post("SaveIcon", "ddlAgent_SettingDropDown", agentId, "txtForwardTo_SettingText", address, "txtFrequency_SettingText", "2");
                Assert.Equal("/Settings/frmQualityControls.aspx", browser.Path);
                Assert.Contains(address, browser.Html);

                browser.Get("/Settings/frmQualityControl.aspx");
                Assert.DoesNotContain("value=\"" + agentId + "\"", browser.Html);

                browser.Get("/Settings/frmQualityControls.aspx");
                browser.Post("DeleteIcon", CheckBox(browser, "HyperGrid1", agentId), "on");
                Assert.DoesNotContain(address, browser.Html);
                Assert.Equal("False", Value("SELECT SettingValue FROM st_UserSettings WHERE SettingName = 'MonitorEnabled' AND UserID = " + agentId));
            }
        }

        /// <summary>
        /// A new template links the search ticked for it, at the order chosen, which it shows again;
        /// unticked, the search is no longer linked.
        /// </summary>
        [Fact]
        public void ATemplateLinksTheSearchesTickedForIt()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                foreach (string name in new[] { "Lookup" + unique, "Other" + unique })
                {
                    browser.Get("/Settings/CustomFields/frmSearchDefinition.aspx");
                    browser.Post("SaveIcon", "txtDisplayName_SettingText", name, "txtSqlQuery_SettingText", "select 1",
                        "txtDisplayName1_SettingText", "Email", "txtQueryParameter1_SettingText", "@email");
                }
                string search = Value("SELECT CustomDataSearchID FROM st_CustomDataSearches WHERE DisplayName = 'Lookup" + unique + "'");

                string template = "Linked" + unique, options = "search" + search + "sortorder\"[^>]*>(.*?)</select>";
                browser.Get("/Settings/CustomFields/frmTemplate.aspx");
                string order = Regex.Match(Regex.Match(browser.Html, options, RegexOptions.Singleline).Groups[1].Value, "<option value=\"(\\d+)\"").Groups[1].Value;
                browser.Post("SaveIcon", "txtDisplayName_SettingText", template, "search" + search + "visible", "on", "search" + search + "sortorder", order);
                Assert.Equal("/Settings/CustomFields/frmTemplates.aspx", browser.Path);
                string id = Value("SELECT CustomTemplateID FROM st_CustomTemplates WHERE DisplayName = '" + template + "'");
                string link = "FROM st_CustomDataSearchesInCustomTemplates WHERE CustomDataSearchID = " + search + " AND CustomTemplateID = " + id;
                Assert.Equal(order, Value("SELECT SortOrder " + link));

                browser.Get("/Settings/CustomFields/frmTemplate.aspx?templateid=" + id);
                Assert.Contains("<option selected=\"selected\" value=\"" + order + "\">", Regex.Match(browser.Html, options, RegexOptions.Singleline).Groups[1].Value);
                browser.Post("SaveIcon", "search" + search + "visible", null);
                Assert.Equal("/Settings/CustomFields/frmTemplates.aspx", browser.Path);
                Assert.Equal("0", Value("SELECT COUNT(*) " + link));
            }
        }

        /// <summary>
        /// Deletes the list's row through the transfer pop-up that the list opens: leaving a choice
        /// at "Choose one" is refused, purging the tickets and chats deletes it.
        /// </summary>
        private void DeleteThroughTheTransfer(Browser browser, string id, string query, string isDeleted)
        {
            browser.Post("btnDelete", CheckBox(browser, "HyperGrid1", id), "on");
            string popup = "/UserControls/Popups/frmDeleteTransfer.aspx?" + query;
            Assert.Contains("ShowDeleteTransferWindow('" + popup + "')", browser.Html);
            browser.Get(popup);
            browser.Post("OkIcon");
            Assert.Equal("0", Value(isDeleted));
            browser.Post("OkIcon", "ddlTicketAction_SettingDropDown", "0", "ddlChatAction_SettingDropDown", "0");
            Assert.Equal("1", Value(isDeleted));
        }

        /// <summary>The name of a grid row's check box: the grid's ID and the row's ID in Base64 ('=' as '-').</summary>
        private static string CheckBox(Browser browser, string grid, string id)
        {
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(id)).Replace('=', '-').Replace('+', '.').Replace('/', '~');
            return Regex.Match(browser.Html, "name=\"(\\w*_" + grid + "_CB64_" + Regex.Escape(encoded) + ")\"").Groups[1].Value;
        }

        private string Value(string sql)
        {
            return Convert.ToString(site.Server.Scalar(sql));
        }
    }
}
