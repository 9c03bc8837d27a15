namespace ADLockOut
{
    partial class ADLockoutForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"> true if managed resources should be disposed. </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADLockoutForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.registerProductToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showUserGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelSearch = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabelUnlock = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelReset = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelDisable = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelEnable = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelFeedback = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.ToolStripLabelClearCache = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripShowComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelAll = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelNone = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelLocked = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelDisabled = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelExpired = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelDC = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelAccounts = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelChange = new System.Windows.Forms.ToolStripLabel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.Selection = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Account = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LockOutTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AccountStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AccountAction = new System.Windows.Forms.DataGridViewLinkColumn();
            this.PasswordAction = new System.Windows.Forms.DataGridViewLinkColumn();
            this.ResId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabelClearSearch = new System.Windows.Forms.ToolStripLabel();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(859, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registerProductToolStripMenuItem,
            this.showUserGuideToolStripMenuItem});
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem1.Text = "Help";
            // 
            // registerProductToolStripMenuItem
            // 
            this.registerProductToolStripMenuItem.Name = "registerProductToolStripMenuItem";
            this.registerProductToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.registerProductToolStripMenuItem.Text = "Register Product";
            this.registerProductToolStripMenuItem.Click += new System.EventHandler(this.registerProductToolStripMenuItem_Click);
            // 
            // showUserGuideToolStripMenuItem
            // 
            this.showUserGuideToolStripMenuItem.Name = "showUserGuideToolStripMenuItem";
            this.showUserGuideToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.showUserGuideToolStripMenuItem.Text = "Show User Guide";
            this.showUserGuideToolStripMenuItem.Click += new System.EventHandler(this.showUserGuideToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelClearSearch,
            this.toolStripLabelSearch,
            this.toolStripTextBox1,
            this.toolStripLabelUnlock,
            this.toolStripLabelReset,
            this.toolStripLabelDisable,
            this.toolStripLabelEnable,
            this.toolStripLabelFeedback,
            this.toolStripLabel1,
            this.ToolStripLabelClearCache});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(10, 0, 1, 0);
            this.toolStrip1.Size = new System.Drawing.Size(859, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabelSearch
            // 
            this.toolStripLabelSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelSearch.IsLink = true;
            this.toolStripLabelSearch.Name = "toolStripLabelSearch";
            this.toolStripLabelSearch.Padding = new System.Windows.Forms.Padding(5, 0, 10, 0);
            this.toolStripLabelSearch.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabelSearch.Text = "Search";
            this.toolStripLabelSearch.ToolTipText = "Search an accounts by entered criteria...";
            this.toolStripLabelSearch.Click += new System.EventHandler(this.toolStripLabelSearch_Click);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(150, 25);
            this.toolStripTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBox1_KeyPress);
            // 
            // toolStripLabelUnlock
            // 
            this.toolStripLabelUnlock.IsLink = true;
            this.toolStripLabelUnlock.Name = "toolStripLabelUnlock";
            this.toolStripLabelUnlock.Size = new System.Drawing.Size(38, 22);
            this.toolStripLabelUnlock.Text = "&Unlock";
            this.toolStripLabelUnlock.ToolTipText = "Unlock selected accounts (Ctrl+U)";
            this.toolStripLabelUnlock.Click += new System.EventHandler(this.toolStripLabelUnlock_Click);
            // 
            // toolStripLabelReset
            // 
            this.toolStripLabelReset.IsLink = true;
            this.toolStripLabelReset.Name = "toolStripLabelReset";
            this.toolStripLabelReset.Size = new System.Drawing.Size(84, 22);
            this.toolStripLabelReset.Text = "&Reset password";
            this.toolStripLabelReset.ToolTipText = "Reset passwords of selected accounts (Ctrl+R)";
            this.toolStripLabelReset.Click += new System.EventHandler(this.toolStripLabelReset_Click);
            // 
            // toolStripLabelDisable
            // 
            this.toolStripLabelDisable.IsLink = true;
            this.toolStripLabelDisable.Name = "toolStripLabelDisable";
            this.toolStripLabelDisable.Size = new System.Drawing.Size(41, 22);
            this.toolStripLabelDisable.Text = "&Disable";
            this.toolStripLabelDisable.ToolTipText = "Disable selected accounts (Ctrl+D)";
            this.toolStripLabelDisable.Click += new System.EventHandler(this.toolStripLabelDisable_Click);
            // 
            // toolStripLabelEnable
            // 
            this.toolStripLabelEnable.IsLink = true;
            this.toolStripLabelEnable.Name = "toolStripLabelEnable";
            this.toolStripLabelEnable.Size = new System.Drawing.Size(39, 22);
            this.toolStripLabelEnable.Text = "&Enable";
            this.toolStripLabelEnable.ToolTipText = "Enable selected accounts (Ctrl+E)";
            this.toolStripLabelEnable.Click += new System.EventHandler(this.toolStripLabelEnable_Click);
            // 
            // toolStripLabelFeedback
            // 
            this.toolStripLabelFeedback.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelFeedback.IsLink = true;
            this.toolStripLabelFeedback.Margin = new System.Windows.Forms.Padding(0, 1, 20, 2);
            this.toolStripLabelFeedback.Name = "toolStripLabelFeedback";
            this.toolStripLabelFeedback.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabelFeedback.Text = "Feedback";
            this.toolStripLabelFeedback.ToolTipText = "Give us your feedback please!!!";
            this.toolStripLabelFeedback.Click += new System.EventHandler(this.toolStripLabelFeedback_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(46, 22);
            this.toolStripLabel1.Text = "             ";
            // 
            // ToolStripLabelClearCache
            // 
            this.ToolStripLabelClearCache.IsLink = true;
            this.ToolStripLabelClearCache.Name = "ToolStripLabelClearCache";
            this.ToolStripLabelClearCache.Size = new System.Drawing.Size(111, 22);
            this.ToolStripLabelClearCache.Text = "&Clear Cache && Reload";
            this.ToolStripLabelClearCache.ToolTipText = "Clear cache and Reload accounts from AD (Ctrl+C)";
            this.ToolStripLabelClearCache.Click += new System.EventHandler(this.ToolStripLabelClearCache_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripShowComboBox,
            this.toolStripLabel3,
            this.toolStripLabelAll,
            this.toolStripLabelNone,
            this.toolStripLabelLocked,
            this.toolStripLabelDisabled,
            this.toolStripLabelExpired,
            this.toolStripLabelDC,
            this.toolStripSeparator1,
            this.toolStripLabelAccounts,
            this.toolStripLabelChange});
            this.toolStrip2.Location = new System.Drawing.Point(0, 49);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new System.Windows.Forms.Padding(10, 0, 1, 0);
            this.toolStrip2.Size = new System.Drawing.Size(859, 25);
            this.toolStrip2.TabIndex = 2;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(37, 22);
            this.toolStripLabel2.Text = "Show:";
            // 
            // toolStripShowComboBox
            // 
            this.toolStripShowComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripShowComboBox.Items.AddRange(new object[] {
            "Inactive Accounts",
            "All Accounts",
            "Disabled Accounts ",
            "Locked Accounts ",
            "Expired Accounts "});
            this.toolStripShowComboBox.Name = "toolStripShowComboBox";
            this.toolStripShowComboBox.Size = new System.Drawing.Size(121, 25);
            this.toolStripShowComboBox.SelectedIndexChanged += new System.EventHandler(this.toolStripShowComboBox_SelectedIndexChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(43, 22);
            this.toolStripLabel3.Text = "Select: ";
            // 
            // toolStripLabelAll
            // 
            this.toolStripLabelAll.IsLink = true;
            this.toolStripLabelAll.Name = "toolStripLabelAll";
            this.toolStripLabelAll.Size = new System.Drawing.Size(18, 22);
            this.toolStripLabelAll.Text = "All";
            this.toolStripLabelAll.ToolTipText = "Select all accounts";
            this.toolStripLabelAll.Click += new System.EventHandler(this.toolStripLabelAll_Click);
            // 
            // toolStripLabelNone
            // 
            this.toolStripLabelNone.IsLink = true;
            this.toolStripLabelNone.Name = "toolStripLabelNone";
            this.toolStripLabelNone.Size = new System.Drawing.Size(32, 22);
            this.toolStripLabelNone.Text = "None";
            this.toolStripLabelNone.ToolTipText = "Remove all selections";
            this.toolStripLabelNone.Click += new System.EventHandler(this.toolStripLabelNone_Click);
            // 
            // toolStripLabelLocked
            // 
            this.toolStripLabelLocked.IsLink = true;
            this.toolStripLabelLocked.Name = "toolStripLabelLocked";
            this.toolStripLabelLocked.Size = new System.Drawing.Size(40, 22);
            this.toolStripLabelLocked.Text = "Locked";
            this.toolStripLabelLocked.ToolTipText = "Select only locked accounts";
            this.toolStripLabelLocked.Click += new System.EventHandler(this.toolStripLabelLocked_Click);
            // 
            // toolStripLabelDisabled
            // 
            this.toolStripLabelDisabled.IsLink = true;
            this.toolStripLabelDisabled.Name = "toolStripLabelDisabled";
            this.toolStripLabelDisabled.Size = new System.Drawing.Size(47, 22);
            this.toolStripLabelDisabled.Text = "Disabled";
            this.toolStripLabelDisabled.ToolTipText = "Select only disabled accounts";
            this.toolStripLabelDisabled.Click += new System.EventHandler(this.toolStripLabelDisabled_Click);
            // 
            // toolStripLabelExpired
            // 
            this.toolStripLabelExpired.IsLink = true;
            this.toolStripLabelExpired.Name = "toolStripLabelExpired";
            this.toolStripLabelExpired.Size = new System.Drawing.Size(43, 22);
            this.toolStripLabelExpired.Text = "Expired";
            this.toolStripLabelExpired.ToolTipText = "Select only expired accounts";
            this.toolStripLabelExpired.Click += new System.EventHandler(this.toolStripLabelExpired_Click);
            // 
            // toolStripLabelDC
            // 
            this.toolStripLabelDC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripLabelDC.Name = "toolStripLabelDC";
            this.toolStripLabelDC.Padding = new System.Windows.Forms.Padding(60, 0, 0, 0);
            this.toolStripLabelDC.Size = new System.Drawing.Size(124, 22);
            this.toolStripLabelDC.Text = "DC: xxxxxx";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabelAccounts
            // 
            this.toolStripLabelAccounts.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelAccounts.Name = "toolStripLabelAccounts";
            this.toolStripLabelAccounts.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripLabelAccounts.Size = new System.Drawing.Size(109, 22);
            this.toolStripLabelAccounts.Text = "xx Accounts Found";
            this.toolStripLabelAccounts.Visible = false;
            // 
            // toolStripLabelChange
            // 
            this.toolStripLabelChange.IsLink = true;
            this.toolStripLabelChange.Name = "toolStripLabelChange";
            this.toolStripLabelChange.Size = new System.Drawing.Size(44, 22);
            this.toolStripLabelChange.Text = "Change";
            this.toolStripLabelChange.ToolTipText = "Click here to change the credentials or domain information.";
            this.toolStripLabelChange.Click += new System.EventHandler(this.toolStripLabelChange_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Selection,
            this.Account,
            this.LastName,
            this.FirstName,
            this.OU,
            this.LockOutTime,
            this.AccountStatus,
            this.AccountAction,
            this.PasswordAction,
            this.ResId,
            this.deUser});
            this.dataGridView.Location = new System.Drawing.Point(0, 77);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.Size = new System.Drawing.Size(859, 377);
            this.dataGridView.TabIndex = 5;
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            // 
            // Selection
            // 
            this.Selection.FalseValue = "false";
            this.Selection.Frozen = true;
            this.Selection.HeaderText = "";
            this.Selection.IndeterminateValue = "false";
            this.Selection.Name = "Selection";
            this.Selection.ReadOnly = true;
            this.Selection.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Selection.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Selection.TrueValue = "true";
            this.Selection.Width = 19;
            // 
            // Account
            // 
            this.Account.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Account.HeaderText = "Account";
            this.Account.Name = "Account";
            this.Account.ReadOnly = true;
            // 
            // LastName
            // 
            this.LastName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LastName.HeaderText = "Last Name";
            this.LastName.Name = "LastName";
            this.LastName.ReadOnly = true;
            // 
            // FirstName
            // 
            this.FirstName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FirstName.HeaderText = "First Name";
            this.FirstName.Name = "FirstName";
            this.FirstName.ReadOnly = true;
            // 
            // OU
            // 
            this.OU.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OU.HeaderText = "OU";
            this.OU.Name = "OU";
            this.OU.ReadOnly = true;
            // 
            // LockOutTime
            // 
            this.LockOutTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.LockOutTime.HeaderText = "LockOut Time";
            this.LockOutTime.Name = "LockOutTime";
            this.LockOutTime.ReadOnly = true;
            this.LockOutTime.Width = 99;
            // 
            // AccountStatus
            // 
            this.AccountStatus.HeaderText = "Status";
            this.AccountStatus.Name = "AccountStatus";
            this.AccountStatus.ToolTipText = "Account status";
            this.AccountStatus.Width = 62;
            // 
            // AccountAction
            // 
            this.AccountAction.HeaderText = "Action";
            this.AccountAction.Name = "AccountAction";
            this.AccountAction.ReadOnly = true;
            this.AccountAction.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.AccountAction.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.AccountAction.Width = 62;
            // 
            // PasswordAction
            // 
            this.PasswordAction.HeaderText = "Password";
            this.PasswordAction.Name = "PasswordAction";
            this.PasswordAction.ReadOnly = true;
            this.PasswordAction.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.PasswordAction.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.PasswordAction.Width = 78;
            // 
            // ResId
            // 
            this.ResId.HeaderText = "ResId";
            this.ResId.Name = "ResId";
            this.ResId.Visible = false;
            // 
            // deUser
            // 
            this.deUser.HeaderText = "deUser";
            this.deUser.Name = "deUser";
            this.deUser.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 457);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(859, 22);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(140, 16);
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(34, 17);
            this.toolStripStatusLabel1.Text = "         ";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // toolStripLabelClearSearch
            // 
            this.toolStripLabelClearSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelClearSearch.IsLink = true;
            this.toolStripLabelClearSearch.Name = "toolStripLabelClearSearch";
            this.toolStripLabelClearSearch.Padding = new System.Windows.Forms.Padding(5, 0, 10, 0);
            this.toolStripLabelClearSearch.Size = new System.Drawing.Size(47, 22);
            this.toolStripLabelClearSearch.Text = "Clear";
            this.toolStripLabelClearSearch.ToolTipText = "Clear the search result.";
            this.toolStripLabelClearSearch.Click += new System.EventHandler(this.toolStripLabelClearSearch_Click);
            // 
            // ADLockoutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(859, 479);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.dataGridView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ADLockoutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lockout Manager for AD – AT SelmeVik ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelSearch;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox toolStripShowComboBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripLabel toolStripLabelDC;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelAccounts;
        private System.Windows.Forms.ToolStripLabel toolStripLabelReset;
        private System.Windows.Forms.ToolStripLabel toolStripLabelUnlock;
        private System.Windows.Forms.ToolStripLabel toolStripLabelEnable;
        private System.Windows.Forms.ToolStripLabel toolStripLabelAll;
        private System.Windows.Forms.ToolStripLabel toolStripLabelNone;
        private System.Windows.Forms.ToolStripLabel toolStripLabelDisabled;
        private System.Windows.Forms.ToolStripLabel toolStripLabelLocked;
        private System.Windows.Forms.ToolStripLabel toolStripLabelChange;
        private System.Windows.Forms.ToolStripLabel toolStripLabelExpired;
        private System.Windows.Forms.ToolStripLabel toolStripLabelFeedback;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelDisable;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerProductToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showUserGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel ToolStripLabelClearCache;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Selection;
        private System.Windows.Forms.DataGridViewTextBoxColumn Account;
        private System.Windows.Forms.DataGridViewTextBoxColumn LastName;
        private System.Windows.Forms.DataGridViewTextBoxColumn FirstName;
        private System.Windows.Forms.DataGridViewTextBoxColumn OU;
        private System.Windows.Forms.DataGridViewTextBoxColumn LockOutTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn AccountStatus;
        private System.Windows.Forms.DataGridViewLinkColumn AccountAction;
        private System.Windows.Forms.DataGridViewLinkColumn PasswordAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn ResId;
        private System.Windows.Forms.DataGridViewTextBoxColumn deUser;
        private System.Windows.Forms.ToolStripLabel toolStripLabelClearSearch;
    }
}
