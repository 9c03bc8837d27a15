/*
 * Lists Active Directory user accounts in a grid under one of five filters and lets the operator
 * enable, disable, unlock, unexpire or reset them, per row through link cells or for checked rows
 * through toolbar links. reloadData clears the grid, disables the tool strips and starts
 * ProcessDataFromAD on a pool thread. Under m_locker that worker either replays cached GridRowInfo
 * objects or queries the directory through FillRow, marshals each row to AddRowToGrid, and ends
 * with an Invoke that re-enables the strips. m_isLoadedFromAD picks cache or directory per filter,
 * and AnalyzeProcessedAccount edits the cache after each change. Search uses the same thread
 * pattern.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SystemLibrary;
using System.DirectoryServices;
using System.Collections;

namespace ADLockOut
{
    partial class ADLockoutForm : BaseApplication.BaseAppForm
    {
        /// <summary>
        /// This structure provides the column names 
        /// for DataGridView.
        /// </summary>
        private struct ColumnNames
        {
            /// <summary>
            /// Each value that is passed to a Cells[...] lookup must equal the Name the designer
            /// gave a column, because the cell collection's string indexer finds columns by Name
            /// and throws for an unknown one; sAccountStatus and sUserEntity are the ones read that
            /// way here.
            /// </summary>
            public static string sDisplayName = "DisplayName";
            public static string sLastName = "LastName";
            public static string sFirstName = "FirstName";
            public static string sOU = "OU";
            public static string sLockOutTime = "LockOutTime";
            public static string sAccountStatus = "AccountStatus";
            public static string sAccountAction = "AccountAction";
            public static string sPasswordAction = "PasswordAction";
            /// <summary>
            /// Names the hidden ResId column, which AddRowToGrid fills with
            /// GridRowInfo.progressValue, the zero-based position of the row within its load.
            /// </summary>
            public static string progressValue = "ResId";
            /// <summary>
            /// Names the hidden deUser column; its cells hold the DirectoryEntry object itself,
            /// which every single-row and bulk action reads back and casts to act on the account.
            /// </summary>
            public static string sUserEntity = "deUser";
        }

        /// <summary>
        /// This class stores info for the user account.
        /// </summary>
        private class GridRowInfo
        {
            // DataGridView row's id - the column is invisible.
            public int progressValue = 0;

            // Search result entry.
            public DirectoryEntry deUser = null;
            /// <summary>
            /// Kept alongside deUser, which FillRow obtains from it with GetDirectoryEntry; the
            /// cache stores the whole object, so a cached row still carries both.
            /// </summary>
            public SearchResult accountSearchResult = null;

            // User account properties.
            public string sDisplayName = "";
            /// <summary>
            /// Holds the samaccountname value, or "Trial" for rows past the registration limit;
            /// shown in the Account column.
            /// </summary>
            public string sLastName = "";
            public string sFirstName = "";
            public string sOU = "";
            public string sLockOutTime = "";
            /// <summary>
            /// Comma-joined states from GetAccountStatus such as "disabled, locked", or "active"
            /// when none apply; CheckRowsByStatus, the bulk handlers and AnalyzeProcessedAccount
            /// test it with Contains, so each state word must stay distinct.
            /// </summary>
            public string sAccountStatus = "";
            /// <summary>
            /// One word from GetAccountAction that becomes the Action link text;
            /// dataGridView1_CellClick dispatches on that exact word after trimming.
            /// </summary>
            public string sAccountAction = "";
            /// <summary>
            /// Set to "reset" by FillRow, so every row's Password link opens the password dialog.
            /// </summary>
            public string sPasswordAction = "";
        }

        // Account types for selection.
        private enum SELECTED_ACCOUNTS_TYPE
        {
            /// <summary>
            /// The order must match the items of toolStripShowComboBox, because the combo's
            /// SelectedIndex is cast straight to this enum: index 0 is inactive, 1 all, 2 disabled,
            /// 3 locked and 4 expired.
            /// </summary>
            UAS_INACTIVE,
            UAS_ALL,
            UAS_DISABLED,
            UAS_LOCKED,
            UAS_EXPIRED,
            /// <summary>
            /// Not a filter: its value, 5, is the count of the filters above and sizes
            /// m_isLoadedFromAD.
            /// </summary>
            UAS_MAX
        }

        /// <summary>
        /// The directory result of the latest load; the worker in ProcessDataFromAD disposes and
        /// clears it under m_locker before each new load, and MainForm_FormClosing uses a non-null
        /// value to decide whether to wait for that clean-up.
        /// </summary>
        ADLibrary.ADObjectCollection m_SearchResults = null;

        // Cached user accounts.
        private Hashtable m_loadedAccounts = new Hashtable();

        // Accounts that were loaded from an AD.
        private Boolean[] m_isLoadedFromAD = new Boolean[(int)SELECTED_ACCOUNTS_TYPE.UAS_MAX];

        // Selected row count.
        private Int32 m_checks = 0;

        /// <summary>
        /// Counts calls to CheckAndShowFeedback; the feedback control is shown on the call that
        /// finds it at 3, the fourth one.
        /// </summary>
        private int m_timeForFeedback = 0;
        /// <summary>
        /// Last combo index acted on, so toolStripShowComboBox_SelectedIndexChanged reloads only on
        /// a real change.
        /// </summary>
        private int m_selectedAccountType = 0;

        /// <summary>
        /// The base constructor receives "LockOut". InitializeComponent must run before the later
        /// lines, which touch toolStripTextBox1 and toolStripShowComboBox; a failure in it is only
        /// logged and construction carries on.
        /// </summary>
        public ADLockoutForm()
            : base("LockOut")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    "Could not initialize the components for the main form. ",
                    ex);
            }

            // Mono gives the toolbar's search box its control's preferred width, which is 0, so the
            // designer's width, 150, is kept as the control's minimum.
            toolStripTextBox1.Control.MinimumSize = new System.Drawing.Size(150, 0);

            // Both static values are set before the RegistrationManager below is built, since it
            // receives them as arguments.
            BaseApplication.BaseAppForm.m_productGuid = "{4468f5e8-384f-4584-8139-11e89be96798}";
            BaseApplication.BaseAppForm.m_purchaseLink = "https://www.plimus.com/jsp/buynow.jsp?contractId=<CONTRACT_ID>";

            m_feedbackLink = "http://www.lockout-vendor.example/contacts/feedback/";
            m_helpFilePath = "at_selmevik_lockout_for_active_directory.pdf";

            // Initialize the collections of accounts.
            // Inactive accounts are inited too.
            m_loadedAccounts.Add(SELECTED_ACCOUNTS_TYPE.UAS_INACTIVE, new Hashtable());
            // One table per filter, keyed by the enum value and mapping account GUID to
            // GridRowInfo; FillRow and AnalyzeProcessedAccount cast the looked-up value to
            // Hashtable, so each of the five filters gets its own table before any load starts.
            m_loadedAccounts.Add(SELECTED_ACCOUNTS_TYPE.UAS_ALL, new Hashtable());
            m_loadedAccounts.Add(SELECTED_ACCOUNTS_TYPE.UAS_DISABLED, new Hashtable());
            m_loadedAccounts.Add(SELECTED_ACCOUNTS_TYPE.UAS_LOCKED, new Hashtable());
            m_loadedAccounts.Add(SELECTED_ACCOUNTS_TYPE.UAS_EXPIRED, new Hashtable());

            // InitializeComponent selects no item, so this reads -1; that starting value makes the
            // first selection in MainForm_Shown count as a change.
            m_selectedAccountType = toolStripShowComboBox.SelectedIndex;

            // Initialize the registration stuff.
            try
            {
                // Both objects are passed to CheckRegistrationStatus in MainForm_Shown; a failure
                // here is only logged.
                m_registrationManager = new RegistrationManager(m_productGuid, m_purchaseLink);
                m_productRegCodes = new ADLockOutRegCodes();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    "Could not initialize the Lockout main form. ",
                    ex);
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The function returns an account status.
        /// </summary>
        /// <param name="deUser"> The account entry. </param>
        /// <returns> The account status. </returns>
        private string GetAccountStatus(DirectoryEntry deUser)
        {
            // Stays empty if reading the flags throws before any state is found; the enable bulk
            // action skips rows with an empty status and the disable one requires a non-empty
            // status, so such a row is left alone by both.
            string accountStatus = "";

            try
            {
                // Convert.ToInt64 turns a missing attribute value (null) into 0, so an absent flag
                // word reads as no bits set rather than failing.
                long lFlags = Convert.ToInt64(deUser.Properties["userAccountControl"].Value);
                // The second flag word is read only for the password-expired bit tested below.
                long MSDS_lFlags = Convert.ToInt64(deUser.Properties["msds-user-account-control-computed"].Value);

                // The code treats bit 0x0002 of userAccountControl as disabled. Bit 0x00800000, set
                // in the stored attribute or in the computed one, means the password has expired;
                // the account itself has expired once its accountExpires date has passed. Both read
                // as expired.
                if(ADLibrary.ADManager.ADS_UF_ACCOUNTDISABLE == (lFlags & ADLibrary.ADManager.ADS_UF_ACCOUNTDISABLE))
                {
                    accountStatus = "disabled";
                }

                // Check if account is locked:
                if (ADLibrary.ADManager.IsAccountLocked(deUser))
                {
                    // States are appended in the order disabled, locked, expired; a disabled and
                    // locked account, for example, gives "disabled, locked".
                    accountStatus = accountStatus == "" ? "locked" : (accountStatus + ", locked");
                }

                // Check if account is expired:
                if ( 0x00800000 == (lFlags & 0x00800000)
                 ||  0x00800000 == (MSDS_lFlags & 0x00800000)
                 ||  ADLibrary.ADManager.IsAccountExpired(deUser))
                {
                    // An account both locked and password-expired gives "locked, expired"; one
                    // with all three states gives "disabled, locked, expired".
                    accountStatus = accountStatus == "" ? "expired" : (accountStatus + ", expired");
                }

                if("" == accountStatus)
                {
                    // Reached only when every check ran without finding a state, so "active" means
                    // none of the three states apply; the disable bulk action relies on that word.
                    accountStatus = "active";
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    "Could not get the account status. ",
                    ex);
            }

            return accountStatus;
        }

        /// <summary>
        /// Maps a filter to the word GetAccountStatus uses for that state, for the status-bar text
        /// and for AnalyzeProcessedAccount's Contains test. UAS_INACTIVE has no single word and
        /// falls to the default empty string, which is why AnalyzeProcessedAccount handles that
        /// filter with its own test.
        /// </summary>
        private string GetAccountStatusString(SELECTED_ACCOUNTS_TYPE status)
        {
            switch (status)
            {
                case SELECTED_ACCOUNTS_TYPE.UAS_ALL:
                {
                    return "all";
                }
                case SELECTED_ACCOUNTS_TYPE.UAS_DISABLED:
                {
                    return "disabled";
                }
                case SELECTED_ACCOUNTS_TYPE.UAS_EXPIRED:
                {
                    return "expired";
                }
                case SELECTED_ACCOUNTS_TYPE.UAS_LOCKED:
                {
                    return "locked";
                }
                default:
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The function returns an account actions : enable/disable, unlock.
        /// </summary>
        /// <param name="deUser"> The account entry. </param>
        /// <returns> The account action. </returns>
        private string GetAccountAction(DirectoryEntry deUser)
        {
            // Unlike the status, only one action is kept, with precedence enable, unlock,
            // unexpire, then disable: a disabled and locked account gets "enable", a locked and
            // expired one "unlock", and one with no state "disable". It stays empty if the flags
            // cannot be read, and an empty link text matches no branch in dataGridView1_CellClick.
            string accountAction = "";

            try
            {
                long lFlags = Convert.ToInt64(deUser.Properties["userAccountControl"].Value);
                long MSDS_lFlags = Convert.ToInt64(deUser.Properties["msds-user-account-control-computed"].Value);
                
                if (ADLibrary.ADManager.ADS_UF_ACCOUNTDISABLE == (lFlags & ADLibrary.ADManager.ADS_UF_ACCOUNTDISABLE))
                {
                    accountAction = "enable";
                }

                // Check if account is locked:
                if (ADLibrary.ADManager.IsAccountLocked(deUser))
                {
                    // An earlier "enable" wins, so unlocking is offered only on accounts that are
                    // not disabled.
                    accountAction = accountAction == "" ? "unlock" : accountAction;
                }

                // Check if account is expired:
                if (0x00800000 == (lFlags & 0x00800000)
                 || 0x00800000 == (MSDS_lFlags & 0x00800000)
                 || ADLibrary.ADManager.IsAccountExpired(deUser))
                {
                    // Offered only when neither enable nor unlock was chosen; a password-expired
                    // bit also leads here.
                    accountAction = accountAction == "" ? "unexpire" : accountAction;
                }

                if ("" == accountAction)
                {
                    accountAction = "disable";
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    "Could not get the account action. ",
                    ex);
            }

            return accountAction;
        }

        /// <summary>
        /// The function fills the current row with the account data.
        /// </summary>
        /// <param name="ADObject"> The search result of the account. </param>
        /// <param name="index"> The row index. </param>
        /// <param name="selectedAccountType"> The type of the loaded accounts. </param>
        private void FillRow(SearchResult ADObject, Int32 index, Int32 selectedAccountType)
        {
            // Runs on the load worker thread for each directory result. It builds a GridRowInfo,
            // stores it in the cache table of the filter being loaded, then hands it to
            // AddRowToGrid on the UI thread; any exception drops just this row after logging.
            try
            {
                GridRowInfo rowInfo = new GridRowInfo();
                rowInfo.accountSearchResult = ADObject;
                rowInfo.progressValue = index;            

                // The DirectoryEntry is what the action handlers later act on; it is stored in the
                // hidden deUser cell and in the cache.
                rowInfo.deUser = ADObject.GetDirectoryEntry();

                // A null entry ends the row here, before anything is cached or added.
                if(ADObject == null || rowInfo.deUser == null)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR,
                                "fillRow(). Error. Here were passed the invalid objects!!!"
                                );
                    return;
                }

                double tb = m_timer.Elapsed;

                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                    "Try to collect all account fields..."
                    );

                // Get the user name.
                rowInfo.sDisplayName = ADObject.Properties["samaccountname"].Count > 0 ?
                    ADObject.Properties["samaccountname"][0].ToString() :
                    "";

                // Get lastname.
                rowInfo.sLastName = ADObject.Properties["sn"].Count > 0 ? ADObject.Properties["sn"][0].ToString() : "";

                // Get first name.
                rowInfo.sFirstName = ADObject.Properties["givenname"].Count > 0 ? ADObject.Properties["givenname"][0].ToString() : "";

                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    String.Format("Got account name: {0}", rowInfo.sDisplayName)
                    );

                // m_limitedFunctionality and m_rowsFromAD_RegLimit come from the base form. With a
                // limit of 10, rows 0 to 9 keep their names and rows 10 and later show "Trial" as
                // account and last name. The masked text is cached too, so replays from the cache
                // keep it even if the row lands at a lower position.
                if (m_limitedFunctionality && index >= m_rowsFromAD_RegLimit)
                {
                    rowInfo.sLastName = "Trial";
                    rowInfo.sDisplayName = "Trial";
                }

                // Get OU.
                rowInfo.sOU = ADObject.Properties["adspath"].Count > 0 ? ADObject.Properties["adspath"][0].ToString() : "";

                char[] delimiter = { ',' };
                String[] words = rowInfo.sOU.Split(delimiter);
                rowInfo.sOU = "";

                for (int j = 0; j < words.Length; j++)
                {
                    if ("OU=" == words[j].Substring(0, 3))
                    {
                        rowInfo.sOU = words[j].Substring(3, words[j].Length - 3);
                        break;
                    }
                }

                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                    String.Format("Got OU: {0}", rowInfo.sOU)
                    );

                // Get the LockoutTime information.
                rowInfo.sLockOutTime = ADLibrary.ADManager.GetAccountLockoutTime(rowInfo.deUser);

                // Add account state.
                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                    "Have collected all account fields. Add them into the grid..."
                    );

                // Action and status are read from the DirectoryEntry, not from the search result's
                // properties.
                rowInfo.sAccountAction = GetAccountAction(rowInfo.deUser);
                rowInfo.sAccountStatus = GetAccountStatus(rowInfo.deUser);
                rowInfo.sPasswordAction = "reset";

                // copy the result object and save to the loaded accounts
                Hashtable acclist = (Hashtable)m_loadedAccounts[(SELECTED_ACCOUNTS_TYPE)selectedAccountType];
                // A table exists for each of the five filters; the null test only matters for an
                // index outside them.
                if (acclist != null)
                {
                    // Keyed by the account GUID, so a second result for the same account replaces
                    // the first in the cache, while the grid still receives both rows.
                    Guid guid = rowInfo.deUser.Guid;
                    acclist[guid] = rowInfo;
                }

                // Invoke blocks this worker until the UI thread has added the row, so rows appear
                // in result order.
                Invoke(new AddRowToGridDelegate(AddRowToGrid), rowInfo);

                var t = m_timer.Elapsed;

                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                    "fillRow()" + String.Format(" {0}: time elapsed: {1} sec", index, t)
                    );
            }
            catch (Exception e)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    "Could not fill the row. ",
                    e);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Only matters if a DataSource is set: the grid would then keep the designer's columns
            // instead of adding generated ones. Rows here are added by position in AddRowToGrid.
            dataGridView.AutoGenerateColumns = false;
        }

        /// <summary>
        /// The action on the account and password links in the grid.
        /// </summary>
        /// <param name="sender"> The grid. </param>
        /// <param name="e"> The event. </param>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "dataGridView1_CellClick");

            try
            {
                // Only the AccountAction and PasswordAction link columns act. The link cell's
                // text, such as "enable" or "reset", selects the branch below. Each inner failure
                // is rewrapped and then shown by the outer catch. While a load still adds rows
                // (reloadData has disabled the tool strips) the links do nothing.
                if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridView.Columns.Count
                 && toolStrip1.Enabled
                 && dataGridView.Columns[e.ColumnIndex].CellType == typeof(DataGridViewLinkCell)
                 && e.RowIndex >= 0
                 && e.RowIndex < dataGridView.Rows.Count)
                {
                    // The hidden deUser cell holds the DirectoryEntry that FillRow stored; the
                    // cast relies on that column being filled for every row.
                    DirectoryEntry deUser = (DirectoryEntry)dataGridView.Rows[e.RowIndex].Cells[ColumnNames.sUserEntity].Value;
                    // The clicked link cell's text: for the Action column the GetAccountAction
                    // word, for the Password column "reset".
                    String action = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

                    // The confirmation dialog is reached only when the text matches, because &&
                    // stops at the first false operand. The branches are separate ifs, but the
                    // text is one word, so at most one of them runs.
                    if (action.Trim() == "enable" 
                     && DialogResult.OK == MessageBox.Show(
                            "Enable this user?", 
                            "Enable", 
                             MessageBoxButtons.OKCancel, 
                             MessageBoxIcon.Question))
                    {
                        try
                        {
                            ADLibrary.ADManager.EnableUserAccount(deUser);
                            // The cache is edited before reloadData, because the shown filter is
                            // already marked loaded and the reload replays the cache; without this
                            // call the row would come back with its old status.
                            AnalyzeProcessedAccount(deUser, true);

                            reloadData();
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error on enabling this user. ", ex);
                        }
                    }
                    if (action.Trim() == "disable" 
                     && DialogResult.OK == MessageBox.Show(
                            "Disable this user?",
                            "Disable", 
                             MessageBoxButtons.OKCancel, 
                             MessageBoxIcon.Question))
                    {
                        try
                        {
                            ADLibrary.ADManager.DisableUserAccount(deUser);
                            // Disabling passes false, which adds the refreshed entry to the
                            // inactive and disabled lists instead of removing it from any.
                            AnalyzeProcessedAccount(deUser, false);

                            reloadData();
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error on disabling this user. ", ex);
                        }
                    }
                    if (action.Trim() == "unlock" 
                     && DialogResult.OK == MessageBox.Show(
                            "Unlock this user?", 
                            "Unlock", 
                             MessageBoxButtons.OKCancel, 
                             MessageBoxIcon.Question))
                    {
                        try
                        {
                            ADLibrary.ADManager.UnlockUserAccount(deUser);
                            AnalyzeProcessedAccount(deUser, true);

                            reloadData();
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error on unlocking this user. ", ex);
                        }
                    }
                    if (action.Trim() == "unexpire" 
                     && DialogResult.OK == MessageBox.Show(
                            "Unexpire this user?",
                            "Unexpire",
                             MessageBoxButtons.OKCancel,
                             MessageBoxIcon.Question))
                    {
                        try
                        {
                            ADLibrary.ADManager.UnexpireUserAccount(deUser);
                            AnalyzeProcessedAccount(deUser, true);

                            reloadData();
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error during user expiration removing. ", ex);
                        }
                    }
                    // A password reset asks no confirmation; the PasswordForm result decides. OK
                    // unlocks and enables the account before the password is set, Yes only sets
                    // the password, and any other result does nothing.
                    if (action.Trim() == "reset")
                    {
                        PasswordForm pwdForm = new PasswordForm();
                        DialogResult dialogResult = pwdForm.ShowDialog();

                        try
                        {
                            // Unlock user if need.
                            if (dialogResult == DialogResult.OK)
                            {
                                ADLibrary.ADManager.UnlockUserAccount(deUser);
                                ADLibrary.ADManager.EnableUserAccount(deUser);
                            }

                            if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                            {
                                ADLibrary.ADManager.ResetUserPassword(deUser, pwdForm.Password);

                                // The must-change flag is set in a separate call after the new
                                // password.
                                if (pwdForm.MustChange == true)
                                {
                                    ADLibrary.ADManager.SetUserMustChange(deUser);
                                }

                                // The reload happens only after a completed reset; a failure
                                // anywhere in this block skips it and surfaces through the wrapper
                                // exception.
                                reloadData();
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error on resetting password. ", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not process the CellClick. ",
                    ex);

                // Only the wrapper's message, such as "Error on enabling this user. ", is shown;
                // the directory's own error is in the logged inner exception.
                MessageBox.Show(ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This function enables action panels.
        /// </summary>
        /// <param name="enable"> Enable or disable. </param>
        private void enableActionsPanels(Boolean enable)
        {
            // Disabling toolStrip1 also makes dataGridView1_CellClick ignore link clicks and
            // blocks the search link and box, which live on that strip; disabling toolStrip2
            // blocks filter changes.
            toolStrip1.Enabled = enable;
            toolStrip2.Enabled = enable;
        }

        /// <summary>
        /// This function enables bulk actions.
        /// </summary>
        /// <param name="enable"> Enable or disable. </param>
        private void enableActions(Boolean enable)
        {
            // Items are found by their designer Name strings; the collection returns null for an
            // unknown name, so a renamed item makes the assignment throw.
            toolStrip1.Items["toolStripLabelUnlock"].Enabled = enable;
            toolStrip1.Items["toolStripLabelDisable"].Enabled = enable;
            toolStrip1.Items["toolStripLabelEnable"].Enabled = enable;
            toolStrip1.Items["toolStripLabelReset"].Enabled = enable;
        }


        private void toolStripLabelAll_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                dataGridView.SuspendLayout();

                // Every row is checked, including rows hidden by a search, so m_checks becomes the
                // full row count; AccountsChecked in the bulk actions counts them the same way.
                m_checks = 0;

                for (Int32 r = 0; r < dataGridView.Rows.Count; r++)
                {
                    // Cell 0 is the Selection column; a boxed true is what AccountsChecked and the
                    // toggling handler in MainForm_Shown compare against.
                    dataGridView.Rows[r].Cells[0].Value = true;
                    m_checks++;
                }

                // On an empty grid the bulk links keep their current state.
                if (m_checks > 0)
                {
                    enableActions(true);
                }

                dataGridView.ResumeLayout();
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not select all accounts. ",
                    ex);
            }
        }

        private void toolStripLabelNone_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                dataGridView.SuspendLayout();

                for (Int32 r = 0; r < dataGridView.Rows.Count; r++)
                {
                    dataGridView.Rows[r].Cells[0].Value = false;
                }

                m_checks = 0;

                // The bulk links are disabled even when the grid is empty.
                enableActions(false);

                dataGridView.ResumeLayout();
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not unselect all accounts. ",
                    ex);
            }
        }

        /// <summary>
        /// This function selects the accounts with the incoming parameter's status.
        /// </summary>
        private void CheckRowsByStatus(string checkStatus)
        {
            // Rather than filtering, this makes every row visible again, undoing a search, and
            // sets each row's checkbox to whether its status contains the word, unchecking all
            // others. With statuses "disabled, locked", "locked" and "active" and the word
            // "locked", the first two rows end checked and m_checks is 2.
            DataGridView gridView = dataGridView;

            m_logger.WriteToLog(
                LogLevel.LOGLEVEL_DEBUG,
                "Try to check the rows by status.");

            try
            {
                if (gridView == null)
                {
                    m_logger.WriteToLog(
                        LogLevel.LOGLEVEL_ERROR,
                        String.Format("Could not check the rows by \"{0}\" status in the invalid grid!!!", checkStatus)
                        );
                    return;
                }

                // An empty grid returns here before the cursor and layout are changed; the finally
                // block still runs ResumeLayout and resets the cursor.
                if (gridView.Rows.Count < 1)
                {
                    m_logger.WriteToLog(
                        LogLevel.LOGLEVEL_DEBUG,
                        "Nothing to check in the grid.");

                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                gridView.SuspendLayout();

                m_checks = 0;

                for (Int32 i = 0; i < gridView.Rows.Count; i++)
                {
                    gridView.Rows[i].Visible = true;
                    if (gridView.Rows[i].Cells.Count > 1 && gridView.Rows[i].Cells[ColumnNames.sAccountStatus] != null)
                    {
                        // Contains is a substring test, which is why a combined status such as
                        // "disabled, locked" matches both "disabled" and "locked".
                        gridView.Rows[i].Cells[0].Value = gridView.Rows[i].Cells[ColumnNames.sAccountStatus].Value.ToString().Contains(checkStatus);

                        if (gridView.Rows[i].Cells[ColumnNames.sAccountStatus].Value.ToString().Contains(checkStatus))
                        {
                            if (gridView.Rows[i].Cells[0].Value.Equals(true) || gridView.Rows[i].Cells[0].Value.Equals(1))
                            {
                                m_checks++;
                            }
                        }
                    }
                }

                // The grid scrolls back to the top once every row is visible again, as a hidden
                // row cannot be the first one shown.
                gridView.FirstDisplayedScrollingRowIndex = 0;

                // The bulk links are enabled only when at least one row matched.
                enableActions(m_checks > 0);
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    String.Format("An error has occurred during checking the rows by \"{0}\" status!!! ", checkStatus),
                    ex);
            }
            finally
            {
                gridView.ResumeLayout();
                Cursor.Current = Cursors.Default;
            }
        }


        private void toolStripLabelLocked_Click(object sender, EventArgs e)
        {
            // Each of these words must equal the one GetAccountStatus writes for that state.
            CheckRowsByStatus("locked");
        }

        private void toolStripLabelDisabled_Click(object sender, EventArgs e)
        {
            CheckRowsByStatus("disabled");
        }

        private void toolStripLabelExpired_Click(object sender, EventArgs e)
        {
            CheckRowsByStatus("expired");
        }

        /// <summary>
        /// This function adds a new row with the specified account info in the grid.
        /// </summary>
        /// <param name="rowInfo"> Info about the account. </param>
        private void AddRowToGrid(GridRowInfo rowInfo)
        {
            try
            {
                if(rowInfo == null)
                {
                    return;
                }

                // Rows may only be added on the UI thread; called from the worker, the method
                // re-enters itself through Invoke and waits for that call.
                if (!dataGridView.InvokeRequired)
                {
                    // Values go in by position, so their order must stay that of the designer's
                    // columns: Selection, Account, Last Name, First Name, OU, LockOut Time,
                    // Status, Action, Password, then the hidden ResId and deUser. The leading 0
                    // leaves the row unchecked, since Convert.ToBoolean reads 0 as false and 0
                    // does not equal true in AccountsChecked.
                    dataGridView.Rows.Add(0,
                                          rowInfo.sDisplayName,
                                          rowInfo.sLastName,
                                          rowInfo.sFirstName,
                                          rowInfo.sOU,
                                          rowInfo.sLockOutTime,
                                          rowInfo.sAccountStatus,
                                          rowInfo.sAccountAction,
                                          rowInfo.sPasswordAction,
                                          rowInfo.progressValue,
                                          rowInfo.deUser
                                          );

                    // Marquee is set on every row so the bar keeps moving while rows arrive;
                    // ProcessDataFromAD switches it back to Continuous when the load ends.
                    toolStripProgressBar1.Style = ProgressBarStyle.Marquee;
                    // progressValue is zero-based, so after the hundredth row the label reads 99.
                    toolStripStatusLabel1.Text = String.Format("{0} accounts loaded", rowInfo.progressValue);
                }
                else
                {
                    Invoke(new AddRowToGridDelegate(AddRowToGrid), rowInfo);
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not add the row into the grid. ",
                    ex);
            }
        }

        /// <summary>
        /// Matches AddRowToGrid so both the worker and the UI-thread path can marshal rows with
        /// Invoke.
        /// </summary>
        private delegate void AddRowToGridDelegate(GridRowInfo rowInfo);

        /// <summary>
        /// This function updated data in the grid.
        /// </summary>
        /// <param name="selectedUsersStatus"> The filter to select user accounts.</param>
        private void ProcessDataFromAD(int selectedUsersStatus)
        {
            // One method with two roles picked by InvokeRequired. Started on a pool thread by
            // reloadData or MainForm_FormClosing, it loads rows; invoked on the UI thread at the
            // end of that load, it resets the progress bar, counts the rows and re-enables the
            // tool strips.
            try
            {
                if (!dataGridView.InvokeRequired)
                {
                    m_logger.WriteToLog(
                            LogLevel.LOGLEVEL_DEBUG,
                            "All data were loaded into the grid. Change the progress bar style..."
                            );

                    toolStripProgressBar1.Style = ProgressBarStyle.Continuous;
                    // The filter text is set here and replaced by setAccountsNum's count before
                    // control returns to the message loop, so the label ends as "N Accounts were
                    // found".
                    toolStripStatusLabel1.Text = "Apply the filter: \"";
                    toolStripStatusLabel1.Text += GetAccountStatusString((SELECTED_ACCOUNTS_TYPE)(toolStripShowComboBox.SelectedIndex));
                    toolStripStatusLabel1.Text += "\"";

                    setAccountsNum();

                    // New rows arrive unchecked, so the check count starts over and the bulk links
                    // stay off until rows are checked again.
                    m_checks = 0;
                    enableActionsPanels(true);
                    enableActions(false);

                    toolStripProgressBar1.Value = 0;
                }
                else
                {
                    // m_locker, from the base form, is also taken by search() on the UI thread.
                    // While this block holds it, the worker waits in Invoke for the UI thread, and
                    // reloadData has disabled toolStrip1, which holds the search link and box.
                    lock (m_locker)
                    {
                        // The previous directory result is disposed at the start of every load,
                        // including one served from the cache.
                        if (m_SearchResults != null && m_SearchResults.searchResult != null)
                        {
                            m_SearchResults.searchResult.Dispose();
                            m_SearchResults = null;
                        }

                        // -1 comes from MainForm_FormClosing, which only wants the dispose above;
                        // returning here also skips the finishing Invoke at the end.
                        if (selectedUsersStatus == -1)
                        {
                            return;
                        }

                        m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Getting the data from Active directory...");

                        if (m_limitedFunctionality)
                        {
                            m_logger.WriteToLog(LogLevel.LOGLEVEL_WARNING,
                                                    String.Format("The product has the limited functionality. " +
                                                                "Maximum rows = {0}", m_rowsFromAD_RegLimit));
                        }

                        // found_AD is true when this filter was already loaded from the directory;
                        // then no query is made and the cache is replayed below.
                        bool found_AD = false;
                        switch ((SELECTED_ACCOUNTS_TYPE)selectedUsersStatus)
                        {
                            case SELECTED_ACCOUNTS_TYPE.UAS_INACTIVE:
                                found_AD = m_isLoadedFromAD[(int)SELECTED_ACCOUNTS_TYPE.UAS_INACTIVE];
                                if (!found_AD)
                                {
                                    // Inactive means any of: the disabled flag (the
                                    // 1.2.840.113556.1.4.803 matching rule is a bitwise AND on
                                    // userAccountControl, so :=2 tests the value 2), a non-zero
                                    // lockoutTime, or an expiry date that is set and already past.
                                    // accountExpires of 0 or 9223372036854775807, Int64.MaxValue,
                                    // mark no expiry. DateTime.Now.ToFileTime() gives the current
                                    // moment in the same file-time units, fixed when the string is
                                    // built.
                                    m_SearchResults = m_ADManager.GetADObjects(ADLibrary.ADObjectsType.AD_Users,
                                                        "(|(userAccountControl:1.2.840.113556.1.4.803:=2)" +
                                                         "(LockoutTime>=1)" + // locked
                                                         "(&(!(accountExpires=0))" + // expired)
                                                         "(!(accountExpires=9223372036854775807))" + // expired)
                                                         "(accountExpires<=" + DateTime.Now.ToFileTime() + ")" + // expired)
                                                    "))",
                                                    "&");
                                }
                                break;

                            case SELECTED_ACCOUNTS_TYPE.UAS_ALL:
                                found_AD = m_isLoadedFromAD[(int)SELECTED_ACCOUNTS_TYPE.UAS_ALL];
                                if (!found_AD)
                                {
                                    // An empty filter asks for every object of the AD_Users kind.
                                    m_SearchResults = m_ADManager.GetADObjects(ADLibrary.ADObjectsType.AD_Users,
                                                                               "",
                                                                               "");
                                }
                                break;

                            case SELECTED_ACCOUNTS_TYPE.UAS_DISABLED:
                                found_AD = m_isLoadedFromAD[(int)SELECTED_ACCOUNTS_TYPE.UAS_DISABLED];
                                if (!found_AD)
                                {
                                    // The same bitwise matching rule as the inactive filter, on
                                    // the disabled flag alone.
                                    m_SearchResults = m_ADManager.GetADObjects(ADLibrary.ADObjectsType.AD_Users,
                                                                               "(userAccountControl:1.2.840.113556.1.4.803:=2)",
                                                                               "");
                                }
                                break;

                            case SELECTED_ACCOUNTS_TYPE.UAS_LOCKED:
                                found_AD = m_isLoadedFromAD[(int)SELECTED_ACCOUNTS_TYPE.UAS_LOCKED];
                                if (!found_AD)
                                {
                                    // Any lockoutTime of 1 or more is listed; the row's status
                                    // text still comes from IsAccountLocked.
                                    m_SearchResults = m_ADManager.GetADObjects(ADLibrary.ADObjectsType.AD_Users,
                                                                               "(LockoutTime>=1)",
                                                                               "");
                                }
                                break;

                            case SELECTED_ACCOUNTS_TYPE.UAS_EXPIRED:
                                found_AD = m_isLoadedFromAD[(int)SELECTED_ACCOUNTS_TYPE.UAS_EXPIRED];
                                if (!found_AD)
                                {
                                    // The same expiry test as the inactive filter; the moment of
                                    // the query decides, so an account that expires later is not
                                    // added to a cached list until Clear Cache forces a new query.
                                    m_SearchResults = m_ADManager.GetADObjects(ADLibrary.ADObjectsType.AD_Users,
                                                                               "(&" +
                                                                               "(!(accountExpires=0))" +
                                                                               "(!(accountExpires=9223372036854775807))" +
                                                                               "(accountExpires<=" + DateTime.Now.ToFileTime() + ")" +
                                                                               ")",
                                                                               "&");
                                }
                                break;
                            default:
                                // Any other index also leaves without the finishing Invoke below.
                                return;
                        }

                        if (found_AD)
                        {
                            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Load data from the cache...");

                            Hashtable loadedAccounts = (Hashtable)m_loadedAccounts[(SELECTED_ACCOUNTS_TYPE)(selectedUsersStatus)];

                            if (loadedAccounts != null)
                            {
                                int idx = 0;
                                // Replaying the cache adds rows in the Hashtable's own enumeration
                                // order, which need not be the order they came from the directory,
                                // and renumbers progressValue from 0 in that order; masked "Trial"
                                // texts stay as cached.
                                foreach (GridRowInfo gridrow in loadedAccounts.Values)
                                {
                                    gridrow.progressValue = idx++;

                                    Invoke(new AddRowToGridDelegate(AddRowToGrid), gridrow);
                                }
                            }
                            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Have finished the data loading from the cache...");
                        }
                        else if (m_SearchResults != null && m_SearchResults.searchResult != null)
                        {
                            // mark the list contets
                            m_isLoadedFromAD[selectedUsersStatus] = true;

                            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Have loaded data from Active directory. Fill the dataview.");

                            // Add rows.
                            int idx = 0;
                            // Each result goes through FillRow with its zero-based position, which
                            // caches it and adds it to the grid; since the filter is already
                            // marked loaded, rows FillRow drops are not retried until Clear Cache
                            // resets the flag.
                            foreach (SearchResult ADObject in m_SearchResults.searchResult)
                            {
                                FillRow(ADObject, idx++, selectedUsersStatus);

                                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                                        "Added a new row. Try to get the next one from an active directory result.");
                            }
                        }
                    }

                    // Update progress bar and status lable
                    // The 0 is ignored because the UI branch does not read its argument. Until
                    // this call runs, the action panels disabled by reloadData stay disabled.
                    Invoke(new ProcessDataFromADDelegate(ProcessDataFromAD), 0);
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "An error has occurred during the parsing of AD result. ",
                    ex);
            }
        }

        private delegate void ProcessDataFromADDelegate(int selectedUsersStatus);

        /// <summary>
        /// This function reloads data from the AD to the grid. (If needs to do it.)
        /// </summary>
        private void reloadData()
        {
            // The timer covers only this UI-side part: the load itself runs on a pool thread after
            // BeginInvoke returns, so the logged time does not include it.
            HighPerformanceTimer tm = new HighPerformanceTimer();

            double timeBefore = tm.Elapsed;

            // When m_ADManager is null nothing is cleared or started.
            if (m_ADManager != null)
            {
                try
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Reload all data from Active directory.");

                    Cursor.Current = Cursors.WaitCursor;
                    dataGridView.SuspendLayout();

                    // Clear the grid.
                    ClearDataGridView(dataGridView);

                    toolStripProgressBar1.Step = 1;
                    toolStripProgressBar1.Style = ProgressBarStyle.Marquee;

                    toolStripStatusLabel1.Text = "User accounts loading...";

                    // The strips stay disabled until the worker's final Invoke of
                    // ProcessDataFromAD; meanwhile link clicks, searches and filter changes are
                    // blocked.
                    enableActionsPanels(false);

                    // Delegate BeginInvoke runs ProcessDataFromAD on a thread-pool thread, where
                    // InvokeRequired is true, so the method takes its loading branch; the current
                    // combo index is passed as the filter.
                    new ProcessDataFromADDelegate(ProcessDataFromAD).BeginInvoke(toolStripShowComboBox.SelectedIndex, null, null);
                }
                catch (Exception ex)
                {
                    m_logger.WriteToLog(
                        LogLevel.LOGLEVEL_INFORMATION,
                        "An error has occurred during the data loading. ",
                        ex);
                }
                finally
                {
                    // The wait cursor and layout are restored as soon as the load is started, not
                    // when it ends.
                    Cursor.Current = Cursors.Default;
                    dataGridView.ResumeLayout();
                }
            }

            double timeAfter = tm.Elapsed;
            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                "reloadData(): time elapsed: " + String.Format("{0} sec", timeAfter));
        }

        private void toolStripShowComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Reselecting the current filter does nothing; choosing a different one reloads,
                // from the cache if that filter was loaded before. The first selection in
                // MainForm_Shown counts as a change because m_selectedAccountType starts at -1.
                if (toolStripShowComboBox.SelectedIndex != m_selectedAccountType)
                {
                    m_selectedAccountType = toolStripShowComboBox.SelectedIndex;
                    reloadData();
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    String.Format("An error has occurred selecting accounts by status \"{0}\"!!! ", toolStripShowComboBox.SelectedIndex),
                    ex);
            }
        }

        /// <summary>
        /// This function shows how many account were found.
        /// </summary>
        private void setAccountsNum()
        {
            // Only visible rows are counted, so after a search the label gives the number of
            // matches.
            int accsNum = 0;
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                if (dataGridView.Rows[i].Visible)
                {
                    accsNum++;
                }
            }

            toolStripStatusLabel1.Text = accsNum.ToString() + " Accounts were found";
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which may wait for the load worker to dispose a pending
            // directory result.
            Close();
        }

        /// <summary>
        /// This function asks the user about the new domain settings.
        /// </summary>
        private void toolStripLabelChange_Click(object sender, EventArgs e)
        {
            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                "User wants to change the domain.");

            // m_domainInfoForm comes from the base form; without it there is nothing to ask, so
            // the current domain stays.
            if (m_domainInfoForm == null)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_INFORMATION,
                    "Sorry, you cannot change the domain because the program cannot gather the domain information. Please contact the AT SelmeVik Company.");
                MessageBox.Show("Sorry, you cannot change the domain, because the program cannot gather the domain information. Please contact the AT SelmeVik Company.",
                    "System error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            if (m_domainInfoForm.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "User has changed the domain information, so try to use a new settings...");

            // The old manager is kept so it can be put back if the new one cannot be created or
            // validated.
            ADLibrary.ADManager currentManager = m_ADManager;
            try
            {
                // The four values entered in the dialog build a new manager; IsValid below decides
                // whether it is kept.
                m_ADManager = new ADLibrary.ADManager(m_domainInfoForm.DCAddress, m_domainInfoForm.DomainName, m_domainInfoForm.DomainUserName, m_domainInfoForm.DomainUserPassword);

                if (!m_ADManager.IsValid())
                {
                    throw new Exception("Some error has occurred. You have entered the invalid domain name or user name or password. " +
                                        "For additional information look at the log files.");
                }

                // Display the domain name.
                toolStripLabelDC.Text = "Domain: " + m_domainInfoForm.DomainName;

                // m_isLoadedFromAD is not reset here, so filters already loaded are replayed from
                // the cache by this reload.
                reloadData();
            }
            catch (Exception ex)
            {
                // Any failure, including IsValid returning false, restores the previous manager
                // before the error is shown.
                m_ADManager = currentManager;

                m_logger.WriteToLog(
                        LogLevel.LOGLEVEL_INFORMATION,
                        "Domain could not be changed. ",
                        ex);
                MessageBox.Show(ex.Message, "Domain could not be changed.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The function returns how many accounts were checked in the grid.
        /// </summary>
        /// <returns> The selected account number </returns>
        private int AccountsChecked()
        {
            // Counts rows whose checkbox holds a boxed true, hidden rows included; the bulk
            // handlers recount here instead of using m_checks. Rows never clicked hold 0, which
            // does not count.
            int accCnt = 0;

            for (Int32 r = 0; r < dataGridView.Rows.Count; r++)
            {
                if (dataGridView.Rows[r].Cells[0].Value.Equals(true))
                {
                    accCnt++;
                }
            }

            return accCnt;
        }

        /// <summary>
        /// The action on the "enable" bulk action link.
        /// </summary>
        /// <param name="sender"> The link. </param>
        /// <param name="e"> The event. </param>
        private void toolStripLabelEnable_Click(object sender, EventArgs e)
        {
            try
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                    "User wants to enable selected accounts.");

                if (AccountsChecked() == 0)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                        "There are no selected accounts.");
                    MessageBox.Show("There are no selected accounts. Please select some rows in the grid.",
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }

                if (MessageBox.Show(String.Format("There are {0} accounts selected. Proceed with enable?",
                                                  AccountsChecked()
                                                 ),
                                    "Enable accounts",
                                     MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Int32 numberOfEnabled = 0;

                    DirectoryEntry deUser = null;
                    string status = "";
                    // All rows are walked, so rows hidden by a search are processed too if they
                    // are still checked.
                    for (int i = 0; i < dataGridView.Rows.Count; i++)
                    {
                        if (dataGridView.Rows[i].Cells[0].Value.Equals(true))
                        {
                            try
                            {
                                status = dataGridView.Rows[i].Cells[ColumnNames.sAccountStatus].Value.ToString();
                                // Rows whose status is empty or contains "active" are skipped, so
                                // a locked-only or expired-only account is also passed to
                                // EnableUserAccount; with statuses "active", "locked" and
                                // "disabled", two rows are processed.
                                if (status.Length == 0 || status.Contains("active"))
                                {
                                    continue;
                                }

                                deUser = (DirectoryEntry)dataGridView.Rows[i].Cells[ColumnNames.sUserEntity].Value;
                                ADLibrary.ADManager.EnableUserAccount(deUser);

                                // true removes the account from state lists it has left, so the
                                // reload below replays the cache without it where that applies.
                                AnalyzeProcessedAccount(deUser, true);

                                numberOfEnabled++;
                            }
                            catch (Exception ex2)
                            {
                                // Each row has its own try, so a failure is reported for that row
                                // and the loop goes on; the disable, unlock and reset handlers
                                // instead stop at their first failure.
                                m_logger.WriteToLog(
                                    LogLevel.LOGLEVEL_INFORMATION,
                                    String.Format("The following exception happened while enabling row #{0}.", i),
                                    ex2);
                                MessageBox.Show(String.Format("The following exception happened while enabling row #{0}: {1}", i, ex2.Message),
                                    "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                        }
                    }

                    // reloadData returns at once, so the summary below appears while rows are
                    // still being reloaded.
                    reloadData();

                    MessageBox.Show(numberOfEnabled == 1 ? "One account was enabled" : String.Format("{0} accounts were enabled", numberOfEnabled),
                                    "Accounts processed",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                    // Counts towards the feedback prompt only after a confirmed run.
                    CheckAndShowFeedback();
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not enable the selected accounts. ",
                    ex);
            }
        }

        /// <summary>
        /// The action on the "disable" bulk action link.
        /// </summary>
        /// <param name="sender"> The link. </param>
        /// <param name="e"> The event. </param>
        private void toolStripLabelDisable_Click(object sender, EventArgs e)
        {
            try
            {
                // Counted once and reused in the confirmation text; it includes checked rows that
                // the loop will pass over.
                Int32 selectedrows = AccountsChecked();

                if (selectedrows == 0)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "There are no selected accounts.");
                    MessageBox.Show("There are no checked accounts. Please select some rows in the grid.",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }

                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Disable " + selectedrows + " user accounts");

                if (MessageBox.Show(String.Format("There are {0} enabled accounts selected. Proceed with disable?",
                                                  selectedrows
                                                 ),
                                    "Disable accounts",
                                     MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Int32 numberOfDisabled = 0;
                    int i = 0;
                    // One try covers the whole loop: the first failure ends it, rows before it
                    // stay disabled and counted, and i names the row that failed.
                    try
                    {
                        DirectoryEntry deUser = null;
                        string status = "";
                        for (; i < dataGridView.Rows.Count; i++)
                        {
                            if (dataGridView.Rows[i].Cells[0].Value.Equals(true))
                            {                                
                                status = dataGridView.Rows[i].Cells[ColumnNames.sAccountStatus].Value.ToString();
                                // Only rows whose status contains "active", which GetAccountStatus
                                // writes only when no other state applies, are disabled; checked
                                // rows that are already disabled, locked or expired are passed
                                // over.
                                if (status.Length > 0 && status.Contains("active"))
                                {
                                    deUser = (DirectoryEntry)dataGridView.Rows[i].Cells[ColumnNames.sUserEntity].Value;
                                    ADLibrary.ADManager.DisableUserAccount(deUser);

                                    if (deUser != null)
                                    {
                                        // false puts the account into the inactive and disabled
                                        // lists, so a later view of those filters from the cache
                                        // shows it.
                                        AnalyzeProcessedAccount(deUser, false);
                                        numberOfDisabled++;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        m_logger.WriteToLog(
                            LogLevel.LOGLEVEL_INFORMATION,
                            String.Format("The following exception happened while disabling row #{0}.", i),
                            ex2);
                        MessageBox.Show(String.Format("The following exception happened while disabling row #{0}: {1}", i, ex2.Message),
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    reloadData();

                    MessageBox.Show(numberOfDisabled == 1 ? "1 account was disabled" : String.Format("{0} accounts were disabled", numberOfDisabled),
                                    "Accounts processed",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                    CheckAndShowFeedback();
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not disable the selected accounts. ",
                    ex);
            }
        }

        /// <summary>
        /// This function updates the cached account lists after the account was processed.
        /// </summary>
        /// <param name="deUser"> The account. </param>
        private void AnalyzeProcessedAccount(DirectoryEntry deUser, Boolean isRemove)
        {
            if (deUser == null)
            {
                m_logger.WriteToLog(LogLevel.LOGLEVEL_WARNING,
                    "The account is invalid. Could not move/add it into another grid.");

                return;
            }

            // Cache maintenance after one account was changed. Entries under UAS_ALL are refreshed
            // in place from the directory. With isRemove true the account is dropped from every
            // other state list. With isRemove false the refreshed UAS_ALL entry is also put into
            // the inactive and disabled lists. For example, disabling an account loaded under
            // "All" gives that same GridRowInfo object a third reference from the UAS_DISABLED
            // table. If the account is not in the UAS_ALL table, isRemove false changes nothing.
            // A state list keeps an account that still has its state.
            string status = GetAccountStatus(deUser);
            // The outcome does not depend on the outer Hashtable's key order: the UAS_ALL branch
            // writes to the inactive and disabled tables only when isRemove is false, and the
            // other branch removes only when it is true.
            foreach (SELECTED_ACCOUNTS_TYPE key in m_loadedAccounts.Keys)
            {
                if (!m_loadedAccounts.ContainsKey(key))
                {
                    continue;
                }

                // cache clean up if the account list is not "all"
                // clean the changed account from loaded state lists
                Hashtable acclist = (Hashtable)m_loadedAccounts[key];
                // deUser.Guid is the same key FillRow used, so entries from any load of this
                // account match.
                Guid id = deUser.Guid;

                if (key == SELECTED_ACCOUNTS_TYPE.UAS_ALL)
                {
                    // update to the proceeded account
                    if (acclist.ContainsKey(id))
                    {
                        GridRowInfo gi = (GridRowInfo)acclist[id];
                        if (gi == null)
                        {
                            m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR,
                                "The GridRowInfo is invalid. Could not move/add it into another grid.");

                            // This return leaves the whole loop, so tables not yet visited stay
                            // unchanged.
                            return;
                        }

                        // Only the UAS_ALL entry is refreshed in place; entries in other tables
                        // are separate objects from their own loads and keep their old texts
                        // unless they are this same object.
                        Hashtable acclist_state;

                        // refresh the values.
                        gi.sLockOutTime = ADLibrary.ADManager.GetAccountLockoutTime(deUser);
                        gi.sAccountAction = GetAccountAction(deUser);
                        gi.sAccountStatus = status;

                        // update others enabled state.
                        if (!isRemove)
                        {
                            // The inactive and disabled tables are read without a null test; the
                            // constructor created both.
                            acclist_state = (Hashtable)m_loadedAccounts[SELECTED_ACCOUNTS_TYPE.UAS_INACTIVE];
                            if (!acclist_state.Contains(id))
                            {
                                acclist_state[id] = gi;
                            }

                            acclist_state = (Hashtable)m_loadedAccounts[SELECTED_ACCOUNTS_TYPE.UAS_DISABLED];
                            if (!acclist_state.Contains(id))
                            {
                                acclist_state[id] = gi;
                            }
                        }
                    }
                }
                else if (isRemove)
                {
                    // Enable, unlock and unexpire pass isRemove true. The account leaves a state
                    // list only when it no longer has that state, and the inactive list once it is
                    // active, so an unlocked account that is still disabled stays disabled.
                    if (acclist.Contains(id)
                     && (key == SELECTED_ACCOUNTS_TYPE.UAS_INACTIVE ? status == "active" : !status.Contains(GetAccountStatusString(key))))
                    {
                        acclist.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// The action on the "reset" bulk action link.
        /// </summary>
        /// <param name="sender"> The link. </param>
        /// <param name="e"> The event. </param>
        private void toolStripLabelReset_Click(object sender, EventArgs e)
        {
            try
            {
                if (AccountsChecked() == 0)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "There are no selected accounts.");
                    MessageBox.Show("There are no checked accounts. Please select some rows in the grid.",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }

                if (MessageBox.Show(String.Format("There are {0} accounts selected. Proceed with password reset?",
                                                  AccountsChecked()
                                                 ),
                                    "Reset accounts",
                                     MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Int32 numberOfReset = 0;

                    PasswordForm pwdForm = new PasswordForm();
                    // One dialog serves every checked row, so all of them receive the same
                    // password and must-change setting.
                    DialogResult dialogResult = pwdForm.ShowDialog();

                    // Only OK or Yes proceed; any other result skips the resets and the reload but
                    // still shows the summary below with 0.
                    if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                    {
                        int i = 0;
                        try
                        {
                            for (; i < dataGridView.Rows.Count; i++)
                            {
                                if (dataGridView.Rows[i].Cells[0].Value.Equals(true))
                                {
                                    DirectoryEntry deUser = (DirectoryEntry)dataGridView.Rows[i].Cells[ColumnNames.sUserEntity].Value;
                                    // Here the password is set before the must-change flag and
                                    // before unlocking and enabling; the single-row reset in
                                    // dataGridView1_CellClick unlocks and enables first.
                                    ADLibrary.ADManager.ResetUserPassword(deUser, pwdForm.Password);

                                    if (pwdForm.MustChange == true)
                                    {
                                        ADLibrary.ADManager.SetUserMustChange(deUser);
                                    }

                                    // Unlock user if need.
                                    if (dialogResult == DialogResult.OK)
                                    {
                                        // OK additionally unlocks and enables each account; Yes
                                        // skips these two calls.
                                        ADLibrary.ADManager.UnlockUserAccount(deUser);
                                        ADLibrary.ADManager.EnableUserAccount(deUser);
                                    }

                                    numberOfReset++;
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            // One try covers the loop, so the first failure stops the remaining
                            // resets; i is the row that failed.
                            m_logger.WriteToLog(
                                LogLevel.LOGLEVEL_INFORMATION,
                                String.Format("The following exception happened while resetting row #{0}.", i),
                                ex2);
                            MessageBox.Show(String.Format("The following exception happened while resetting row #{0}: {1}", i, ex2.Message),
                                "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }

                        reloadData();
                    }

                    MessageBox.Show(numberOfReset == 1 ? "One account was reset" : String.Format("{0} accounts were reset", numberOfReset),
                                    "Accounts processed",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                    CheckAndShowFeedback();
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not reset the passwords of the selected accounts. ",
                    ex);
            }
        }

        /// <summary>
        /// The action on the "unlock" bulk action link.
        /// </summary>
        /// <param name="sender"> The link. </param>
        /// <param name="e"> The event. </param>
        private void toolStripLabelUnlock_Click(object sender, EventArgs e)
        {
            try
            {
                if (AccountsChecked() == 0)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "There are no selected accounts.");
                    MessageBox.Show("There are no checked accounts. Please select some rows in the grid.",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }

                if (MessageBox.Show(String.Format("There are {0} accounts selected. Proceed with unlock?",
                                                  AccountsChecked()
                                                 ),
                                    "Unlock accounts",
                                     MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Int32 unlockCounter = 0;
                    int i = 0;
                    try
                    {
                        DirectoryEntry deUser = null;
                        for (; i < dataGridView.Rows.Count; i++)
                        {
                            if (dataGridView.Rows[i].Cells[0].Value.Equals(true))
                            {
                                deUser = (DirectoryEntry)dataGridView.Rows[i].Cells[ColumnNames.sUserEntity].Value;
                                // Every checked row is unlocked whatever its status, and counted
                                // as unlocked.
                                ADLibrary.ADManager.UnlockUserAccount(deUser);

                                AnalyzeProcessedAccount(deUser, true);

                                unlockCounter++;
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        m_logger.WriteToLog(
                            LogLevel.LOGLEVEL_INFORMATION,
                            String.Format("The following exception happened while unlocking row #{0}.", i),
                            ex2);
                        MessageBox.Show(String.Format("The following exception happened while unlocking row #{0}: {1}", i, ex2.Message),
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    reloadData();

                    MessageBox.Show(unlockCounter == 1 ? "One account was unlocked" : String.Format("{0} accounts were unlocked", unlockCounter),
                                    "Accounts processed",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
                // This call sits outside the confirmation block, so answering No still counts
                // towards the feedback prompt.
                CheckAndShowFeedback();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not unlock the selected accounts. ",
                    ex);
            }
        }

        /// <summary>
        /// Shape shared by the worker start in search() and the per-row Invoke back to the UI
        /// thread.
        /// </summary>
        private delegate void SearchDelegate(int rowIndex, bool show);

        /// <summary>
        /// The function searches an accounts.
        /// </summary>
        /// <param name="rowIndex"> The row to show or hide. </param>
        /// <param name="show"> Whether the row matches the search. </param>
        private void SearchAccounts(int rowIndex, bool show)
        {
            // As with ProcessDataFromAD, the role depends on the thread. On the pool thread it
            // tests every row and invokes itself per row; on the UI thread it shows or hides that
            // one row and, on the last row, ends the search.
            try
            {
                if (!dataGridView.InvokeRequired)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                        "The Searching was finished.");
                    // Update the progress bar.
                    toolStripProgressBar1.Value = rowIndex;

                    // Show or hide the row.
                    dataGridView.Rows[rowIndex].Visible = show;

                    // Check if search is finished.
                    if (dataGridView.Rows.Count - 1 == rowIndex)
                    {
                        // Reached only by the call for the last row; an empty grid never calls
                        // back.
                        toolStripProgressBar1.Value = 0;
                        setAccountsNum();
                        // The bulk links are turned off although checked rows stay checked; the
                        // next checkbox toggle re-enables them through m_checks.
                        enableActions(false);
                        // Pairs with the SuspendLayout in search().
                        dataGridView.ResumeLayout();
                        Cursor.Current = Cursors.Default;
                        // Every completed search counts towards the feedback prompt.
                        CheckAndShowFeedback();
                    }
                }
                else
                {
                    // The search text is read once, before the loop.
                    String searchParam = toolStripTextBox1.Text;

                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                        String.Format("Try to search the '{0}'.", searchParam));

                    // A row is shown when any cell's text contains the search text, ignoring case
                    // through ToLower; hidden columns count too, so searching "12" also matches
                    // the row whose hidden ResId is 12. An empty text is contained in every
                    // string, so every row with a value shows, which is how Clear restores the
                    // grid.
                    for (int i = 0; i < dataGridView.Rows.Count; i++)
                    {
                        show = false;
                        for (int j = 0; j < dataGridView.Rows[i].Cells.Count; j++)
                        {
                            if (dataGridView.Rows[i].Cells[j].Value != null &&
                                dataGridView.Rows[i].Cells[j].Value.ToString().ToLower().Contains(searchParam.ToLower())
                               )
                            {
                                show = true;
                                break;
                            }
                        }

                        // Invoke waits for the UI thread on each row, so rows are shown or hidden
                        // in order and the last call ends the search.
                        Invoke(new SearchDelegate(SearchAccounts), i, show);
                    }
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Error. Something is wrong in SearchAccounts. ",
                    ex);
            }
        }

        private void search()
        {
            // The lock only waits for a running load to let go; it is released as soon as the
            // worker has been started, and the worker itself does not take it.
            lock (m_locker)
            {
                Cursor.Current = Cursors.WaitCursor;
                dataGridView.SuspendLayout();

                // Rows are reported by index from 0 to Count - 1, which fits this maximum.
                toolStripProgressBar1.Maximum = dataGridView.Rows.Count;

                toolStripStatusLabel1.Text = "Looking for the accounts...";

                // The arguments 0 and false are ignored by the pool-thread branch, which reads the
                // text box and computes visibility itself.
                new SearchDelegate(SearchAccounts).BeginInvoke(0, false, null, null);
            }
        }
        /// <summary>
        /// The start search action.
        /// </summary>
        private void toolStripLabelSearch_Click(object sender, EventArgs e)
        {
            search();
        }

        /// <summary>
        /// This function processes the onKeyPressed event on search element.
        /// </summary>
        private void toolStripTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter starts a search; other keys just edit the text.
            if (e.KeyChar == (char)Keys.Enter)
            {
                search();
            }
        }

        /// <summary>
        /// This function clears the grid's Rows.
        /// </summary>
        /// <param name="gridView"> The grid. </param>
        private void ClearDataGridView(DataGridView gridView)
        {
            // Removes every row from the grid; the cache tables keep their GridRowInfo objects.
            if (gridView != null && gridView.Rows != null)
            {
                gridView.Rows.Clear();
            }
        }

        /// <summary>
        /// This function provides the onShow form actions.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_DEBUG,
                    "Try to check the prerequisite for program run...");

                // Runs before any directory work; if the user refuses registration the form closes
                // and nothing else in this handler runs, otherwise CheckProductRestriction
                // follows.
                REGISTRATION_STATUS regStatus = m_registrationManager.CheckRegistrationStatus(
                            this,
                            m_productRegCodes,
                            "The trial version substitutes some fields with auto-generated values.\n" +
                            "Please register the product.");

                if (regStatus == REGISTRATION_STATUS.REGISTRATION_STATUS_ASKNEVER)
                {
                    m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG,
                        "Used has rejected the registration.");
                    Close();
                    return;
                }

                CheckProductRestriction();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not process some prerequisite. ",
                    ex);
            }

            try
            {
                // A second CellClick handler next to the designer's dataGridView1_CellClick: a
                // click on any cell of a data row toggles its checkbox, because the Selection
                // column is read-only and does not toggle itself. Handlers run in subscription
                // order, so clicking a link cell first runs its action and then toggles the check.
                // m_checks moves by one either way.
                dataGridView.CellClick += delegate(System.Object sendr, DataGridViewCellEventArgs ev)
                {
                    if (ev.ColumnIndex < 0 || ev.RowIndex >= dataGridView.Rows.Count || ev.RowIndex < 0 || dataGridView.Rows[ev.RowIndex].Cells.Count <= 0)
                    {
                        return;
                    }

                    // Convert.ToBoolean reads the initial 0 as false, so the first click checks
                    // the row and later clicks store bools.
                    bool val = Convert.ToBoolean(dataGridView.Rows[ev.RowIndex].Cells[0].Value);
                    dataGridView.Rows[ev.RowIndex].Cells[0].Value = !val;

                    if (!val)
                    {
                        m_checks++;
                    }
                    else
                    {
                        m_checks--;
                    }

                    enableActions(m_checks > 0);
                };
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Could not process the DataGridViewCell Event. ",
                    ex);
            }

            // Selecting the first item raises SelectedIndexChanged with index 0, which differs
            // from the starting -1 and calls reloadData; if no manager exists yet that reload does
            // nothing, and the reloadData below performs the first load.
            toolStripShowComboBox.SelectedItem = toolStripShowComboBox.Items[0];

            m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_DEBUG,
                    "Try to initialize the Active Directory manager.");

            try
            {
                // Create a new ADManager.
                m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Try to initialize the AD manager... ");

                // Cancelling the domain dialog returns without creating a manager or loading
                // anything.
                if (m_domainInfoForm.needAskDomainInfo)
                {
                    if (m_domainInfoForm.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    m_ADManager = new ADLibrary.ADManager(m_domainInfoForm.DCAddress, 
                                                          m_domainInfoForm.DomainName, 
                                                          m_domainInfoForm.DomainUserName, 
                                                          m_domainInfoForm.DomainUserPassword);
                }
                else
                {
                    m_ADManager = new ADLibrary.ADManager();
                }

                // The label shows the dialog's DomainName in both branches.
                toolStripLabelDC.Text = "Domain: " + m_domainInfoForm.DomainName;

                // Update the grid.
                reloadData();
            }
            catch (Exception ex)
            {
                m_logger.WriteToLog(
                    LogLevel.LOGLEVEL_INFORMATION,
                    "Error. Could not initialize the AD manager. ",
                    ex);
            }
        }

        /// <summary>
        /// The handler before closing the form.
        /// </summary>
        /// <param name="sender"> The MainForm. </param>
        /// <param name="e"> The arguments. </param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "Closing the main form...");

            // Only when a directory result is still held is there anything for the worker to
            // dispose.
            if (m_SearchResults != null && m_SearchResults.searchResult != null)
            {
                try
                {
                    ProcessDataFromADDelegate processDataFromAD = new ProcessDataFromADDelegate(ProcessDataFromAD);
                    // The -1 argument makes the worker dispose the pending search result and
                    // return. EndInvoke waits for it before the form closes. A load still running
                    // holds m_locker while it waits for this thread to add its rows, so the rows
                    // are added meanwhile.
                    IAsyncResult ar = processDataFromAD.BeginInvoke(-1, null, null);
                    // WaitOne(10) polls every 10 milliseconds, and Application.DoEvents between
                    // polls lets the UI thread service Invoke calls from the loading worker.
                    while (!ar.AsyncWaitHandle.WaitOne(10))
                    {
                        Application.DoEvents();
                    }
                    // EndInvoke completes the asynchronous call that BeginInvoke started above.
                    processDataFromAD.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    m_logger.WriteToLog(
                        LogLevel.LOGLEVEL_INFORMATION,
                        "Error. Something is wrong in MainForm_FormClosing. ",
                        ex);
                }
            }
        }

        /// <summary>
        /// Show the feedback form.
        /// </summary>
        private void toolStripLabelFeedback_Click(object sender, EventArgs e)
        {
            ShowFeedbackForm();
        }

        private void registerProductToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessRegisterToolStripMenuItemClick(sender, e);
        }

        private void showUserGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// The function checks if needs to show feedback form.
        /// </summary>
        private void CheckAndShowFeedback()
        {
            // The prompt appears only on the call that finds the counter at 3, the fourth counted
            // action or search; later calls pass 3 and never show it again while the form lives.
            if (m_timeForFeedback == 3)
            {
                ShowFeedbackControl();
            }

            m_timeForFeedback++;
        }

        private void ToolStripLabelClearCache_Click(object sender, EventArgs e)
        {
            // Only the loaded flags are reset; the cache tables keep their entries, and a new
            // query overwrites entries with the same GUID. The current filter is queried again by
            // reloadData below, the others when next selected.
            for (int i=0; i< m_isLoadedFromAD.Length; i++)
            {
                m_isLoadedFromAD[i] = false;
            }
            reloadData();
        }

        private void toolStripLabelClearSearch_Click(object sender, EventArgs e)
        {
            // An empty search text matches every row that has any cell value, so search() makes
            // all rows visible again and recounts them.
            toolStripTextBox1.Text = "";
            search();
        }
    }
}
