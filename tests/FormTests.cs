/*
 * Drives the program's main form end to end: each test starts a TestApp on the UI thread, scripts
 * the answers to its dialogs ahead of the click that opens them, clicks toolstrip items and grid
 * cells, and checks the grid, the status text and the directory file. TestApp.Seen records every
 * dialog shown as "caption: text", and the first two entries of each run are the trial warning and
 * the domain information. After a view change or a search, WaitLoaded must run before the grid is
 * read, since accounts load in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ADLibrary;
using SystemLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's jobs, run through its main form as Program.Main joins it.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Accounts of the start view in grid order; the select-all link and a cleared search both
        /// give this same list.
        /// </summary>
        private static readonly string[] Inactive = { "bwilson", "alee", "kpatel", "tnguyen", "dkim", "ewhite", "fmartin" };

        /// <summary>
        /// Ui.Run puts the job on the UI thread; the using block disposes the app even when an
        /// assertion inside throws.
        /// </summary>
        private static void WithApp(Action<TestApp> job)
        {
            Ui.Run(() =>
            {
                using (TestApp app = TestApp.Start())
                {
                    job(app);
                }
            });
        }

        /// <summary>
        /// Setting the index starts the view's load; the tests use 1 for all users, 2 for disabled,
        /// 3 for locked and 4 for expired accounts, with the start view being the inactive list.
        /// </summary>
        private static void Show(TestApp app, int view)
        {
            app.Field<ToolStripComboBox>("toolStripShowComboBox").SelectedIndex = view;
            app.WaitLoaded();
        }

        [Fact]
        public void StartWarnsOfTheTrialThenConnectsAndShowsTheInactiveAccounts()
        {
            WithApp(app =>
            {
                Assert.Equal("Trial Version: Warning: The trial version substitutes some fields with auto-generated values.\nPlease register the product.", app.Seen[0]);
                Assert.Equal("Domain information: ", app.Seen[1]);
                Assert.Equal("Domain: example.com", app.Item("toolStripLabelDC").Text);
                Assert.Equal(Inactive, app.Accounts);
                Assert.Equal("7 Accounts were found", app.Status);
                // The action offered in a row follows its status: an expired account reads
                // "expired" and offers "unexpire".
                Assert.Equal(new[] { "expired", "unexpire" }, new[] { app.Row("tnguyen").Cells["AccountStatus"].Value, app.Row("tnguyen").Cells["AccountAction"].Value });
            });
        }

        [Theory]
        [InlineData(2, "bwilson,kpatel,ewhite")]
        [InlineData(3, "alee,kpatel,dkim")]
        [InlineData(4, "tnguyen,fmartin")]
        public void EachViewLoadsItsAccounts(int view, string accounts)
        {
            WithApp(app =>
            {
                Show(app, view);
                Assert.Equal(accounts.Split(','), app.Accounts);
                // The status line counts the rows loaded, so each view's count equals the length
                // of its list.
                Assert.Equal(accounts.Split(',').Length + " Accounts were found", app.Status);
            });
        }

        [Fact]
        public void TrialMasksTheRowsFromTheLimitOn()
        {
            WithApp(app =>
            {
                Show(app, 1);
                // The all-users view holds 15 rows; from the eleventh row on, the account name is
                // masked as "Trial".
                Assert.Equal(new[] { "Administrator", "jsmith", "mjones", "bwilson", "alee", "kpatel", "tnguyen", "rgarcia", "lchen", "dkim",
                                     "Trial", "Trial", "Trial", "Trial", "Trial" }, app.Accounts);
                DataGridViewRow masked = app.Grid.Rows[10];
                // Masking covers Account and LastName only; FirstName keeps its real value.
                Assert.Equal(new object[] { "Trial", "Trial", "Emma" }, new[] { masked.Cells["Account"].Value, masked.Cells["LastName"].Value, masked.Cells["FirstName"].Value });
            });
        }

        [Fact]
        public void AViewComesFromTheCacheUntilClearCacheReloads()
        {
            WithApp(app =>
            {
                Show(app, 3);
                // The account is unlocked straight in the directory, behind the form's back.
                ADManager.UnlockUserAccount(SampleDirectory.User("alee"));
                Show(app, 1);
                // Returning to the locked view still shows the unlocked account, because the view
                // is served from the cache.
                Show(app, 3);
                Assert.Contains("alee", app.Accounts);

                // Clearing the cache reloads from the directory, so the unlocked account drops
                // out.
                app.Click(app.Item("ToolStripLabelClearCache"));
                Assert.Equal(new[] { "kpatel", "dkim" }, app.Accounts);
            });
        }

        [Fact]
        public void SelectLinksAndRowClicksCheckRowsAndEnableTheBulkLinks()
        {
            WithApp(app =>
            {
                ToolStripItem unlock = app.Item("toolStripLabelUnlock");
                app.Click(app.Item("toolStripLabelAll"));
                // Select-all checks every row, and any checked row enables the bulk links.
                Assert.Equal(Inactive, app.Checked);
                Assert.True(unlock.Enabled);

                app.Click(app.Item("toolStripLabelNone"));
                Assert.Empty(app.Checked);
                Assert.False(unlock.Enabled);

                app.Click(app.Item("toolStripLabelLocked"));
                // Each select link replaces the checked set rather than adding to it: after
                // Disabled, Expired leaves only the expired rows checked.
                Assert.Equal(new[] { "alee", "kpatel", "dkim" }, app.Checked);
                app.Click(app.Item("toolStripLabelDisabled"));
                Assert.Equal(new[] { "bwilson", "kpatel", "ewhite" }, app.Checked);
                app.Click(app.Item("toolStripLabelExpired"));
                Assert.Equal(new[] { "tnguyen", "fmartin" }, app.Checked);
                app.Click(app.Item("toolStripLabelNone"));

                // A click on the Account cell toggles that row's check box, and the bulk links
                // follow whether any row is still checked.
                app.ClickCell("tnguyen", "Account");
                Assert.Equal(new[] { "tnguyen" }, app.Checked);
                Assert.True(unlock.Enabled);
                app.ClickCell("tnguyen", "Account");
                Assert.Empty(app.Checked);
                Assert.False(unlock.Enabled);

                Show(app, 3);
                app.Click(app.Item("toolStripLabelAll"));
                // The locked view holds no expired account, so Expired after All leaves nothing
                // checked and disables the bulk links again.
                app.Click(app.Item("toolStripLabelExpired"));
                Assert.Empty(app.Checked);
                Assert.False(unlock.Enabled);
            });
        }

        [Fact]
        public void RowLinksChangeTheAccountOnlyWhenConfirmed()
        {
            WithApp(app =>
            {
                Show(app, 1);
                // Answers are queued before the click that raises the dialog; Cancel here leaves
                // the account at 512.
                app.Answer(TestApp.Click("Cancel"));
                app.ClickCell("jsmith", "AccountAction");
                Assert.Equal("512", SampleDirectory.Read("jsmith", "userAccountControl"));

                foreach (string account in new[] { "jsmith", "bwilson", "dkim", "rgarcia" })
                {
                    // One OK is queued per click, since each row action asks exactly once.
                    app.Answer(TestApp.Click("OK"));
                    app.ClickCell(account, "AccountAction");
                }

                // Skip(2) passes over the start-up dialogs; the first entry is the cancelled
                // prompt, and each prompt names the action the row's status offers.
                Assert.Equal(new[] { "Disable: Disable this user?", "Disable: Disable this user?", "Enable: Enable this user?", "Unlock: Unlock this user?", "Unexpire: Unexpire this user?" },
                             app.Seen.Skip(2));
                // 514 is 512 with the disabled bit 2 set, and enabling brings 512 back.
                Assert.Equal("514", SampleDirectory.Read("jsmith", "userAccountControl"));
                Assert.Equal("512", SampleDirectory.Read("bwilson", "userAccountControl"));
                Assert.Equal("0", SampleDirectory.Read("dkim", "lockoutTime"));
                Assert.Equal("0", SampleDirectory.Read("rgarcia", "msds-user-account-control-computed"));
                Assert.Equal("9223372036854775807", SampleDirectory.Read("rgarcia", "accountExpires"));
                // After unexpiring, the row's status is refreshed to active without a reload.
                Assert.Equal("active", app.Row("rgarcia").Cells["AccountStatus"].Value);
            });
        }

        [Fact]
        public void RowResetSetsThePasswordAndUnlocksOnlyWithOK()
        {
            WithApp(app =>
            {
                // Fill answers the password dialog with the button to press, the must-change box
                // and the new password; reset and unlock leaves the account enabled and
                // lockoutTime at 0.
                app.Answer(TestApp.Fill("Reset & unlock", false, "N3wPassw0rd"));
                app.ClickCell("kpatel", "PasswordAction");
                Assert.True(new ADManager("localhost", "example.com", "kpatel", "N3wPassw0rd").IsValid());
                Assert.Equal("512", SampleDirectory.Read("kpatel", "userAccountControl"));
                Assert.Equal("0", SampleDirectory.Read("kpatel", "lockoutTime"));

                // Reset only keeps the lockout, and the checked must-change box writes pwdLastSet
                // as 0.
                app.Answer(TestApp.Fill("Reset only", true, "An0therPass"));
                app.ClickCell("alee", "PasswordAction");
                Assert.True(new ADManager("localhost", "example.com", "alee", "An0therPass").IsValid());
                Assert.NotEqual("0", SampleDirectory.Read("alee", "lockoutTime"));
                Assert.Equal("0", SampleDirectory.Read("alee", "pwdLastSet"));

                // A password that is too short gives an error dialog, dismissed by the queued OK,
                // and the old password still binds.
                app.Answer(TestApp.Fill("Reset only", false, "short"), TestApp.Click("OK"));
                app.ClickCell("dkim", "PasswordAction");
                Assert.Equal("Error: Error on resetting password. ", app.Seen.Last());
                Assert.True(new ADManager("localhost", "example.com", "dkim", "Passw0rd!").IsValid());
            });
        }

        [Fact]
        public void BulkLinksActOnTheCheckedRowsAndRefuseAnEmptySelection()
        {
            WithApp(app =>
            {
                // With nothing checked the bulk link only warns; OK dismisses the warning.
                app.Answer(TestApp.Click("OK"));
                app.Click(app.Item("toolStripLabelUnlock"));
                Assert.Equal("Warning: There are no checked accounts. Please select some rows in the grid.", app.Seen.Last());

                app.Click(app.Item("toolStripLabelLocked"));
                // Yes confirms the bulk action and OK dismisses the count it reports.
                app.Answer(TestApp.Click("Yes"), TestApp.Click("OK"));
                app.Click(app.Item("toolStripLabelUnlock"));
                Assert.Equal("Accounts processed: 3 accounts were unlocked", app.Seen.Last());
                Assert.Equal("0", SampleDirectory.Read("kpatel", "lockoutTime"));

                app.Click(app.Item("toolStripLabelAll"));
                app.Answer(TestApp.Click("Yes"), TestApp.Click("OK"));
                app.Click(app.Item("toolStripLabelEnable"));
                // The confirmation is the second-to-last dialog, since the result dialog follows
                // it.
                Assert.Equal("Enable accounts: There are 5 accounts selected. Proceed with enable?", app.Seen[app.Seen.Count - 2]);
                Assert.Equal("Accounts processed: 5 accounts were enabled", app.Seen.Last());
                Assert.Equal("512", SampleDirectory.Read("ewhite", "userAccountControl"));

                Show(app, 1);
                app.Click(app.Item("toolStripLabelAll"));
                app.Answer(TestApp.Click("Yes"), TestApp.Click("OK"));
                app.Click(app.Item("toolStripLabelDisable"));
                Assert.Equal("Accounts processed: 12 accounts were disabled", app.Seen.Last());
                Assert.Equal("514", SampleDirectory.Read("kpatel", "userAccountControl"));
                // Disabling adds bit 2 and keeps the other flags: 66048 (512 plus 65536) becomes
                // 66050.
                Assert.Equal("66050", SampleDirectory.Read("svc-backup", "userAccountControl"));

                app.Click(app.Item("toolStripLabelAll"));
                // The four answers cover the confirmation, the password dialog, the result and a
                // further dialog, which is why the count is read one entry from the end.
                app.Answer(TestApp.Click("Yes"), TestApp.Fill("Reset only", false, "Bulk#Pass1"), TestApp.Click("OK"), TestApp.Click("Cancel"));
                app.Click(app.Item("toolStripLabelReset"));
                Assert.Equal("Accounts processed: 15 accounts were reset", app.Seen[app.Seen.Count - 2]);
                Assert.True(new ADManager("localhost", "example.com", "hlopez", "Bulk#Pass1").IsValid());
            });
        }

        [Fact]
        public void SearchHidesTheRowsThatDoNotMatchAndClearShowsThemAll()
        {
            WithApp(app =>
            {
                Assert.Equal(150, app.Item("toolStripTextBox1").Width);
                app.Item("toolStripTextBox1").Text = "ENGINEERING";
                // Enter is delivered by invoking the private KeyPress handler through reflection,
                // the same path a key press in the text box takes.
                typeof(ADLockOut.ADLockoutForm).GetMethod("toolStripTextBox1_KeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.Form, new object[] { app.Item("toolStripTextBox1"), new KeyPressEventArgs((char)Keys.Enter) });
                app.WaitLoaded();
                // The search matches without regard to case and narrows the current list; the
                // Search link does the same as Enter.
                Assert.Equal(new[] { "alee", "kpatel", "tnguyen", "fmartin" }, app.Accounts);
                Assert.Equal("4 Accounts were found", app.Status);

                app.Item("toolStripTextBox1").Text = "sales";
                app.Click(app.Item("toolStripLabelSearch"));
                Assert.Equal(new[] { "bwilson", "ewhite" }, app.Accounts);

                app.Click(app.Item("toolStripLabelClearSearch"));
                // Clearing the search shows every account of the view again.
                Assert.Equal(Inactive, app.Accounts);
            });
        }

        [Fact]
        public void ChangeKeepsThePreviousDomainUnlessTheNewOneBinds()
        {
            WithApp(app =>
            {
                // The connected manager is kept so the test can tell whether Change replaced it.
                ADManager connected = app.Field<ADManager>("m_ADManager");
                app.Answer(TestApp.Login("wrong"), TestApp.Click("OK"));
                app.Click(app.Item("toolStripLabelChange"));
                // A bind that fails reports an error and keeps the previous manager instance.
                Assert.StartsWith("Domain could not be changed.: Some error has occurred. You have entered the invalid domain name", app.Seen.Last());
                Assert.Same(connected, app.Field<ADManager>("m_ADManager"));

                app.Answer(TestApp.Login(SampleDirectory.AdminPassword));
                app.Click(app.Item("toolStripLabelChange"));
                Assert.NotSame(connected, app.Field<ADManager>("m_ADManager"));
                // A successful bind loads the same accounts, possibly in another order, so both
                // lists are sorted before comparing.
                Assert.Equal(Inactive.OrderBy(a => a), app.Accounts.OrderBy(a => a));

                // Nulling the base form's private domain-info form makes Change fail with a system
                // error instead of opening the dialog.
                typeof(BaseApplication.BaseAppForm).GetField("m_domainInfoForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(app.Form, null);
                app.Answer(TestApp.Click("OK"));
                app.Click(app.Item("toolStripLabelChange"));
                Assert.StartsWith("System error: Sorry, you cannot change the domain", app.Seen.Last());
            });
        }

        [Fact]
        public void RegisterWithAMadeUpCodeOffersARetryAndKeepsTheTrial()
        {
            WithApp(app =>
            {
                // Each made-up code gives an error offering a retry; Yes asks again and No ends
                // the loop.
                app.Answer(TestApp.Fill("OK", false, "made-up-code"), TestApp.Click("Yes"), TestApp.Fill("OK", false, "another"), TestApp.Click("No"));
                app.Click(app.Field<ToolStripItem>("registerProductToolStripMenuItem"));
                Assert.Equal(new[] { "Register Product: ", "Registration error: Can not register the product. The register code you have entered is invalid. Try again?",
                                     "Register Product: ", "Registration error: Can not register the product. The register code you have entered is invalid. Try again?" },
                             app.Seen.Skip(2));
                // The failed registration leaves the form in its limited trial mode.
                Assert.True(app.Field<bool>("m_limitedFunctionality"));
            });
        }

        [Fact]
        public void UserGuideAndFeedbackLinkOpenWithTheDesktop()
        {
            string opened = Opener.Install();
            WithApp(app =>
            {
                app.Click(app.Field<ToolStripItem>("showUserGuideToolStripMenuItem"));
                Ui.PumpUntil(() => File.Exists(opened));
                string guide = File.ReadAllText(opened).Trim();
                // The guide is a file in the program's base directory, and its content starts as a
                // PDF does.
                Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(guide)), guide);
                Assert.StartsWith("%PDF", File.ReadAllText(guide));

                // The file is deleted so that the next wait sees only the feedback link's target.
                File.Delete(opened);
                app.Click(app.Item("toolStripLabelFeedback"));
                Ui.PumpUntil(() => File.Exists(opened));
                Assert.Equal("http://www.lockout-vendor.example/contacts/feedback/", File.ReadAllText(opened).Trim());
            });
        }

        [Fact]
        public void TheFourthActionAsksForFeedbackThatLandsInTheLog()
        {
            WithApp(app =>
            {
                // A unique text ensures that the entry found in the log comes from this run.
                string feedback = "Handy tool " + Guid.NewGuid();
                for (int search = 0; search < 3; search++)
                {
                    app.Click(app.Item("toolStripLabelSearch"));
                }
                // Three actions raise no dialog beyond the two start-up ones.
                Assert.Equal(2, app.Seen.Count);

                app.Answer(TestApp.Fill("Send", false, feedback));
                // The fourth action opens the feedback dialog, and the text sent is written to the
                // log along with the machine name.
                app.Click(app.Item("toolStripLabelSearch"));
                Assert.Equal("Feedback: ", app.Seen.Last());
                Ui.PumpUntil(() => Ui.LogHolds("Feedback: " + feedback + Environment.NewLine + "Machine: " + Environment.MachineName));
            });
        }

        [Fact]
        public void ExitClosesTheFormAndDisposesThePendingSearchResult()
        {
            WithApp(app =>
            {
                // A freshly started form holds the result of its first search.
                Assert.NotNull(app.Field<ADObjectCollection>("m_SearchResults"));
                app.Field<ToolStripItem>("exitToolStripMenuItem").PerformClick();
                Ui.PumpUntil(() => app.Form.IsDisposed);
                // Closing the form disposes the result and clears the field.
                Assert.Null(app.Field<ADObjectCollection>("m_SearchResults"));
            });

            // Closing while a load holds the lock and waits for the UI thread to add its rows.
            WithApp(app =>
            {
                ADObjectCollection shown = app.Field<ADObjectCollection>("m_SearchResults");
                app.Item("ToolStripLabelClearCache").PerformClick();
                // The wait gives the reload up to 15 seconds to store a new collection, so that
                // Exit lands while that load is still running.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => app.Field<ADObjectCollection>("m_SearchResults") != null && app.Field<ADObjectCollection>("m_SearchResults") != shown, 15000));
                app.Field<ToolStripItem>("exitToolStripMenuItem").PerformClick();
                Ui.PumpUntil(() => app.Form.IsDisposed);
                Assert.Null(app.Field<ADObjectCollection>("m_SearchResults"));
            });
        }
    }
}
