namespace Calranex.Unity.Connection.MessageShuttle
{
	partial class FormMain
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.groupTargetConnectionServerInfo = new System.Windows.Forms.GroupBox();
			this.buttonRefreshTargetConnectionServerDetails = new System.Windows.Forms.Button();
			this.labelTargetServerMessageCount = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelTargetServerUserCount = new System.Windows.Forms.Label();
			this.buttonLoginToTarget = new System.Windows.Forms.Button();
			this.labelTargetServerVersion = new System.Windows.Forms.Label();
			this.labelTargetServerName = new System.Windows.Forms.Label();
			this.labelDescriptionTargetServerUserCount = new System.Windows.Forms.Label();
			this.labelDescriptionTargetServerVersion = new System.Windows.Forms.Label();
			this.labelDescriptionTargetServerName = new System.Windows.Forms.Label();
			this.groupSourceConnectionServer = new System.Windows.Forms.GroupBox();
			this.labelSourceServerUserCount = new System.Windows.Forms.Label();
			this.labelSourceServerMessageCount = new System.Windows.Forms.Label();
			this.labelSourceServerVersion = new System.Windows.Forms.Label();
			this.labelSourceServerName = new System.Windows.Forms.Label();
			this.buttonLoginToSource = new System.Windows.Forms.Button();
			this.labelDescriptionSourceServerUserCount = new System.Windows.Forms.Label();
			this.labelDescriptionSourceServerMessageCount = new System.Windows.Forms.Label();
			this.labelDescriptionSourceServerVersion = new System.Windows.Forms.Label();
			this.labelDescriptionSourceServerName = new System.Windows.Forms.Label();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.messageExportThreadsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuImapThreads1 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuImapThreads2 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuImapThreads3 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuImapThreads4 = new System.Windows.Forms.ToolStripMenuItem();
			this.messageImportThreadsSMTPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads1 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads2 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads3 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads4 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads5 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads6 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads7 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSmtpThreads8 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.LimitWhichMailboxesAreCopiedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chkIncludeDeletedMessages = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ButtonExit = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.labelOverlappingUsers = new System.Windows.Forms.Label();
			this.labelMessagesInQueue = new System.Windows.Forms.Label();
			this.labelMessagesImported = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label1TotalMessagesToCopy = new System.Windows.Forms.Label();
			this.timerProgress = new System.Windows.Forms.Timer(this.components);
			this.labelTimeElapsed = new System.Windows.Forms.Label();
			this.labelElapsedTime = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.labelErrorsEncountered = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label7 = new System.Windows.Forms.Label();
			this.labelEstimatedTimeRemaining = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.labelMessagesCopiedPerHour = new System.Windows.Forms.Label();
			this.labelStatusMessage = new System.Windows.Forms.Label();
			this.labelMessagesSkipped = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.labelMailboxesSelected = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.ButtonStartMessageCopy = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.pictureBoxArrow = new System.Windows.Forms.PictureBox();
			this.labelCurrentState = new System.Windows.Forms.Label();
			this.groupTargetConnectionServerInfo.SuspendLayout();
			this.groupSourceConnectionServer.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).BeginInit();
			this.SuspendLayout();
			// 
			// groupTargetConnectionServerInfo
			// 
			this.groupTargetConnectionServerInfo.Controls.Add(this.buttonRefreshTargetConnectionServerDetails);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelTargetServerMessageCount);
			this.groupTargetConnectionServerInfo.Controls.Add(this.label2);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelTargetServerUserCount);
			this.groupTargetConnectionServerInfo.Controls.Add(this.buttonLoginToTarget);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelTargetServerVersion);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelTargetServerName);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelDescriptionTargetServerUserCount);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelDescriptionTargetServerVersion);
			this.groupTargetConnectionServerInfo.Controls.Add(this.labelDescriptionTargetServerName);
			this.groupTargetConnectionServerInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupTargetConnectionServerInfo.ForeColor = System.Drawing.Color.MidnightBlue;
			this.groupTargetConnectionServerInfo.Location = new System.Drawing.Point(421, 42);
			this.groupTargetConnectionServerInfo.Name = "groupTargetConnectionServerInfo";
			this.groupTargetConnectionServerInfo.Size = new System.Drawing.Size(351, 131);
			this.groupTargetConnectionServerInfo.TabIndex = 16;
			this.groupTargetConnectionServerInfo.TabStop = false;
			this.groupTargetConnectionServerInfo.Text = "Unity Connection Target Server Information";
			// 
			// buttonRefreshTargetConnectionServerDetails
			// 
			this.buttonRefreshTargetConnectionServerDetails.BackColor = System.Drawing.Color.Transparent;
			this.buttonRefreshTargetConnectionServerDetails.Enabled = false;
			this.buttonRefreshTargetConnectionServerDetails.FlatAppearance.BorderSize = 0;
			this.buttonRefreshTargetConnectionServerDetails.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonRefreshTargetConnectionServerDetails.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.refresh_24;
			this.buttonRefreshTargetConnectionServerDetails.Location = new System.Drawing.Point(320, 8);
			this.buttonRefreshTargetConnectionServerDetails.Name = "buttonRefreshTargetConnectionServerDetails";
			this.buttonRefreshTargetConnectionServerDetails.Size = new System.Drawing.Size(25, 23);
			this.buttonRefreshTargetConnectionServerDetails.TabIndex = 96;
			this.buttonRefreshTargetConnectionServerDetails.UseVisualStyleBackColor = false;
			this.buttonRefreshTargetConnectionServerDetails.Click += new System.EventHandler(this.ButtonRefreshTargetConnectionServerDetails_Click);
			// 
			// labelTargetServerMessageCount
			// 
			this.labelTargetServerMessageCount.AutoSize = true;
			this.labelTargetServerMessageCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTargetServerMessageCount.ForeColor = System.Drawing.Color.Blue;
			this.labelTargetServerMessageCount.Location = new System.Drawing.Point(140, 101);
			this.labelTargetServerMessageCount.Name = "labelTargetServerMessageCount";
			this.labelTargetServerMessageCount.Size = new System.Drawing.Size(14, 13);
			this.labelTargetServerMessageCount.TabIndex = 17;
			this.labelTargetServerMessageCount.Text = "0";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label2.Location = new System.Drawing.Point(25, 101);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(109, 13);
			this.label2.TabIndex = 16;
			this.label2.Text = "Total message count:";
			// 
			// labelTargetServerUserCount
			// 
			this.labelTargetServerUserCount.AutoSize = true;
			this.labelTargetServerUserCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTargetServerUserCount.ForeColor = System.Drawing.Color.Blue;
			this.labelTargetServerUserCount.Location = new System.Drawing.Point(140, 77);
			this.labelTargetServerUserCount.Name = "labelTargetServerUserCount";
			this.labelTargetServerUserCount.Size = new System.Drawing.Size(14, 13);
			this.labelTargetServerUserCount.TabIndex = 15;
			this.labelTargetServerUserCount.Text = "0";
			// 
			// buttonLoginToTarget
			// 
			this.buttonLoginToTarget.Enabled = false;
			this.buttonLoginToTarget.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.keys_24;
			this.buttonLoginToTarget.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonLoginToTarget.Location = new System.Drawing.Point(244, 89);
			this.buttonLoginToTarget.Name = "buttonLoginToTarget";
			this.buttonLoginToTarget.Size = new System.Drawing.Size(101, 36);
			this.buttonLoginToTarget.TabIndex = 20;
			this.buttonLoginToTarget.Text = "   Login";
			this.buttonLoginToTarget.UseVisualStyleBackColor = true;
			this.buttonLoginToTarget.Click += new System.EventHandler(this.ButtonLoginToTarget_Click);
			// 
			// labelTargetServerVersion
			// 
			this.labelTargetServerVersion.AutoSize = true;
			this.labelTargetServerVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTargetServerVersion.ForeColor = System.Drawing.Color.Blue;
			this.labelTargetServerVersion.Location = new System.Drawing.Point(140, 53);
			this.labelTargetServerVersion.Name = "labelTargetServerVersion";
			this.labelTargetServerVersion.Size = new System.Drawing.Size(45, 13);
			this.labelTargetServerVersion.TabIndex = 13;
			this.labelTargetServerVersion.Text = "{none}";
			// 
			// labelTargetServerName
			// 
			this.labelTargetServerName.AutoSize = true;
			this.labelTargetServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTargetServerName.ForeColor = System.Drawing.Color.Blue;
			this.labelTargetServerName.Location = new System.Drawing.Point(140, 29);
			this.labelTargetServerName.Name = "labelTargetServerName";
			this.labelTargetServerName.Size = new System.Drawing.Size(45, 13);
			this.labelTargetServerName.TabIndex = 12;
			this.labelTargetServerName.Text = "{none}";
			// 
			// labelDescriptionTargetServerUserCount
			// 
			this.labelDescriptionTargetServerUserCount.AutoSize = true;
			this.labelDescriptionTargetServerUserCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionTargetServerUserCount.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionTargetServerUserCount.Location = new System.Drawing.Point(47, 77);
			this.labelDescriptionTargetServerUserCount.Name = "labelDescriptionTargetServerUserCount";
			this.labelDescriptionTargetServerUserCount.Size = new System.Drawing.Size(87, 13);
			this.labelDescriptionTargetServerUserCount.TabIndex = 11;
			this.labelDescriptionTargetServerUserCount.Text = "Total user count:";
			// 
			// labelDescriptionTargetServerVersion
			// 
			this.labelDescriptionTargetServerVersion.AutoSize = true;
			this.labelDescriptionTargetServerVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionTargetServerVersion.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionTargetServerVersion.Location = new System.Drawing.Point(6, 53);
			this.labelDescriptionTargetServerVersion.Name = "labelDescriptionTargetServerVersion";
			this.labelDescriptionTargetServerVersion.Size = new System.Drawing.Size(128, 13);
			this.labelDescriptionTargetServerVersion.TabIndex = 9;
			this.labelDescriptionTargetServerVersion.Text = "Unity Connection version:";
			// 
			// labelDescriptionTargetServerName
			// 
			this.labelDescriptionTargetServerName.AutoSize = true;
			this.labelDescriptionTargetServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionTargetServerName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionTargetServerName.Location = new System.Drawing.Point(64, 29);
			this.labelDescriptionTargetServerName.Name = "labelDescriptionTargetServerName";
			this.labelDescriptionTargetServerName.Size = new System.Drawing.Size(70, 13);
			this.labelDescriptionTargetServerName.TabIndex = 8;
			this.labelDescriptionTargetServerName.Text = "Server name:";
			// 
			// groupSourceConnectionServer
			// 
			this.groupSourceConnectionServer.Controls.Add(this.labelSourceServerUserCount);
			this.groupSourceConnectionServer.Controls.Add(this.labelSourceServerMessageCount);
			this.groupSourceConnectionServer.Controls.Add(this.labelSourceServerVersion);
			this.groupSourceConnectionServer.Controls.Add(this.labelSourceServerName);
			this.groupSourceConnectionServer.Controls.Add(this.buttonLoginToSource);
			this.groupSourceConnectionServer.Controls.Add(this.labelDescriptionSourceServerUserCount);
			this.groupSourceConnectionServer.Controls.Add(this.labelDescriptionSourceServerMessageCount);
			this.groupSourceConnectionServer.Controls.Add(this.labelDescriptionSourceServerVersion);
			this.groupSourceConnectionServer.Controls.Add(this.labelDescriptionSourceServerName);
			this.groupSourceConnectionServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupSourceConnectionServer.ForeColor = System.Drawing.Color.MidnightBlue;
			this.groupSourceConnectionServer.Location = new System.Drawing.Point(12, 42);
			this.groupSourceConnectionServer.Name = "groupSourceConnectionServer";
			this.groupSourceConnectionServer.Size = new System.Drawing.Size(351, 131);
			this.groupSourceConnectionServer.TabIndex = 15;
			this.groupSourceConnectionServer.TabStop = false;
			this.groupSourceConnectionServer.Text = "Unity Connection Source Server Information";
			// 
			// labelSourceServerUserCount
			// 
			this.labelSourceServerUserCount.AutoSize = true;
			this.labelSourceServerUserCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSourceServerUserCount.ForeColor = System.Drawing.Color.Blue;
			this.labelSourceServerUserCount.Location = new System.Drawing.Point(140, 77);
			this.labelSourceServerUserCount.Name = "labelSourceServerUserCount";
			this.labelSourceServerUserCount.Size = new System.Drawing.Size(14, 13);
			this.labelSourceServerUserCount.TabIndex = 7;
			this.labelSourceServerUserCount.Text = "0";
			// 
			// labelSourceServerMessageCount
			// 
			this.labelSourceServerMessageCount.AutoSize = true;
			this.labelSourceServerMessageCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSourceServerMessageCount.ForeColor = System.Drawing.Color.Blue;
			this.labelSourceServerMessageCount.Location = new System.Drawing.Point(140, 101);
			this.labelSourceServerMessageCount.Name = "labelSourceServerMessageCount";
			this.labelSourceServerMessageCount.Size = new System.Drawing.Size(14, 13);
			this.labelSourceServerMessageCount.TabIndex = 6;
			this.labelSourceServerMessageCount.Text = "0";
			// 
			// labelSourceServerVersion
			// 
			this.labelSourceServerVersion.AutoSize = true;
			this.labelSourceServerVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSourceServerVersion.ForeColor = System.Drawing.Color.Blue;
			this.labelSourceServerVersion.Location = new System.Drawing.Point(140, 53);
			this.labelSourceServerVersion.Name = "labelSourceServerVersion";
			this.labelSourceServerVersion.Size = new System.Drawing.Size(45, 13);
			this.labelSourceServerVersion.TabIndex = 5;
			this.labelSourceServerVersion.Text = "{none}";
			// 
			// labelSourceServerName
			// 
			this.labelSourceServerName.AutoSize = true;
			this.labelSourceServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSourceServerName.ForeColor = System.Drawing.Color.Blue;
			this.labelSourceServerName.Location = new System.Drawing.Point(140, 29);
			this.labelSourceServerName.Name = "labelSourceServerName";
			this.labelSourceServerName.Size = new System.Drawing.Size(45, 13);
			this.labelSourceServerName.TabIndex = 4;
			this.labelSourceServerName.Text = "{none}";
			// 
			// buttonLoginToSource
			// 
			this.buttonLoginToSource.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.keys_24;
			this.buttonLoginToSource.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonLoginToSource.Location = new System.Drawing.Point(244, 89);
			this.buttonLoginToSource.Name = "buttonLoginToSource";
			this.buttonLoginToSource.Size = new System.Drawing.Size(101, 36);
			this.buttonLoginToSource.TabIndex = 19;
			this.buttonLoginToSource.Text = "   Login";
			this.buttonLoginToSource.UseVisualStyleBackColor = true;
			this.buttonLoginToSource.Click += new System.EventHandler(this.ButtonLoginToSource_Click);
			// 
			// labelDescriptionSourceServerUserCount
			// 
			this.labelDescriptionSourceServerUserCount.AutoSize = true;
			this.labelDescriptionSourceServerUserCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionSourceServerUserCount.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionSourceServerUserCount.Location = new System.Drawing.Point(47, 77);
			this.labelDescriptionSourceServerUserCount.Name = "labelDescriptionSourceServerUserCount";
			this.labelDescriptionSourceServerUserCount.Size = new System.Drawing.Size(87, 13);
			this.labelDescriptionSourceServerUserCount.TabIndex = 3;
			this.labelDescriptionSourceServerUserCount.Text = "Total user count:";
			// 
			// labelDescriptionSourceServerMessageCount
			// 
			this.labelDescriptionSourceServerMessageCount.AutoSize = true;
			this.labelDescriptionSourceServerMessageCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionSourceServerMessageCount.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionSourceServerMessageCount.Location = new System.Drawing.Point(25, 101);
			this.labelDescriptionSourceServerMessageCount.Name = "labelDescriptionSourceServerMessageCount";
			this.labelDescriptionSourceServerMessageCount.Size = new System.Drawing.Size(109, 13);
			this.labelDescriptionSourceServerMessageCount.TabIndex = 2;
			this.labelDescriptionSourceServerMessageCount.Text = "Total message count:";
			// 
			// labelDescriptionSourceServerVersion
			// 
			this.labelDescriptionSourceServerVersion.AutoSize = true;
			this.labelDescriptionSourceServerVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionSourceServerVersion.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionSourceServerVersion.Location = new System.Drawing.Point(6, 53);
			this.labelDescriptionSourceServerVersion.Name = "labelDescriptionSourceServerVersion";
			this.labelDescriptionSourceServerVersion.Size = new System.Drawing.Size(128, 13);
			this.labelDescriptionSourceServerVersion.TabIndex = 1;
			this.labelDescriptionSourceServerVersion.Text = "Unity Connection version:";
			// 
			// labelDescriptionSourceServerName
			// 
			this.labelDescriptionSourceServerName.AutoSize = true;
			this.labelDescriptionSourceServerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDescriptionSourceServerName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelDescriptionSourceServerName.Location = new System.Drawing.Point(64, 29);
			this.labelDescriptionSourceServerName.Name = "labelDescriptionSourceServerName";
			this.labelDescriptionSourceServerName.Size = new System.Drawing.Size(70, 13);
			this.labelDescriptionSourceServerName.TabIndex = 0;
			this.labelDescriptionSourceServerName.Text = "Server name:";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.optionsToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(782, 24);
			this.menuStrip1.TabIndex = 18;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.messageExportThreadsToolStripMenuItem,
			this.messageImportThreadsSMTPToolStripMenuItem,
			this.toolStripMenuItem1,
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem,
			this.toolStripMenuItem2,
			this.LimitWhichMailboxesAreCopiedToolStripMenuItem,
			this.toolStripMenuItem3,
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem,
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem,
			this.chkIncludeDeletedMessages});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
			this.optionsToolStripMenuItem.Text = "Options";
			// 
			// messageExportThreadsToolStripMenuItem
			// 
			this.messageExportThreadsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuImapThreads1,
			this.mnuImapThreads2,
			this.mnuImapThreads3,
			this.mnuImapThreads4});
			this.messageExportThreadsToolStripMenuItem.Name = "messageExportThreadsToolStripMenuItem";
			this.messageExportThreadsToolStripMenuItem.Size = new System.Drawing.Size(418, 22);
			this.messageExportThreadsToolStripMenuItem.Text = "Message Export Threads per Mailstore  (IMAP)";
			// 
			// mnuImapThreads1
			// 
			this.mnuImapThreads1.Name = "mnuImapThreads1";
			this.mnuImapThreads1.Size = new System.Drawing.Size(80, 22);
			this.mnuImapThreads1.Text = "1";
			this.mnuImapThreads1.Click += new System.EventHandler(this.MnuImapThreads_Click);
			// 
			// mnuImapThreads2
			// 
			this.mnuImapThreads2.Name = "mnuImapThreads2";
			this.mnuImapThreads2.Size = new System.Drawing.Size(80, 22);
			this.mnuImapThreads2.Text = "2";
			this.mnuImapThreads2.Click += new System.EventHandler(this.MnuImapThreads_Click);
			// 
			// mnuImapThreads3
			// 
			this.mnuImapThreads3.Checked = true;
			this.mnuImapThreads3.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuImapThreads3.Name = "mnuImapThreads3";
			this.mnuImapThreads3.Size = new System.Drawing.Size(80, 22);
			this.mnuImapThreads3.Text = "3";
			this.mnuImapThreads3.Click += new System.EventHandler(this.MnuImapThreads_Click);
			// 
			// mnuImapThreads4
			// 
			this.mnuImapThreads4.Name = "mnuImapThreads4";
			this.mnuImapThreads4.Size = new System.Drawing.Size(80, 22);
			this.mnuImapThreads4.Text = "4";
			this.mnuImapThreads4.Click += new System.EventHandler(this.MnuImapThreads_Click);
			// 
			// messageImportThreadsSMTPToolStripMenuItem
			// 
			this.messageImportThreadsSMTPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuSmtpThreads1,
			this.mnuSmtpThreads2,
			this.mnuSmtpThreads3,
			this.mnuSmtpThreads4,
			this.mnuSmtpThreads5,
			this.mnuSmtpThreads6,
			this.mnuSmtpThreads7,
			this.mnuSmtpThreads8});
			this.messageImportThreadsSMTPToolStripMenuItem.Name = "messageImportThreadsSMTPToolStripMenuItem";
			this.messageImportThreadsSMTPToolStripMenuItem.Size = new System.Drawing.Size(418, 22);
			this.messageImportThreadsSMTPToolStripMenuItem.Text = "Message Import Threads (SMTP)";
			// 
			// mnuSmtpThreads1
			// 
			this.mnuSmtpThreads1.Name = "mnuSmtpThreads1";
			this.mnuSmtpThreads1.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads1.Text = "1";
			this.mnuSmtpThreads1.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads2
			// 
			this.mnuSmtpThreads2.Name = "mnuSmtpThreads2";
			this.mnuSmtpThreads2.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads2.Text = "2";
			this.mnuSmtpThreads2.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads3
			// 
			this.mnuSmtpThreads3.Name = "mnuSmtpThreads3";
			this.mnuSmtpThreads3.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads3.Text = "3";
			this.mnuSmtpThreads3.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads4
			// 
			this.mnuSmtpThreads4.Name = "mnuSmtpThreads4";
			this.mnuSmtpThreads4.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads4.Text = "4";
			this.mnuSmtpThreads4.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads5
			// 
			this.mnuSmtpThreads5.Name = "mnuSmtpThreads5";
			this.mnuSmtpThreads5.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads5.Text = "5";
			this.mnuSmtpThreads5.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads6
			// 
			this.mnuSmtpThreads6.Checked = true;
			this.mnuSmtpThreads6.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuSmtpThreads6.Name = "mnuSmtpThreads6";
			this.mnuSmtpThreads6.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads6.Text = "6";
			this.mnuSmtpThreads6.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads7
			// 
			this.mnuSmtpThreads7.Name = "mnuSmtpThreads7";
			this.mnuSmtpThreads7.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads7.Text = "7";
			this.mnuSmtpThreads7.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// mnuSmtpThreads8
			// 
			this.mnuSmtpThreads8.Name = "mnuSmtpThreads8";
			this.mnuSmtpThreads8.Size = new System.Drawing.Size(80, 22);
			this.mnuSmtpThreads8.Text = "8";
			this.mnuSmtpThreads8.Click += new System.EventHandler(this.MnuSmtpThreads_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(415, 6);
			// 
			// mnuIncludeDebugOutputInLogsToolStripMenuItem
			// 
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem.CheckOnClick = true;
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem.Name = "mnuIncludeDebugOutputInLogsToolStripMenuItem";
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem.Size = new System.Drawing.Size(418, 22);
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem.Text = "Include Debug Output In Logs";
			this.mnuIncludeDebugOutputInLogsToolStripMenuItem.Click += new System.EventHandler(this.MnuIncludeDebugOutputInLogsToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(415, 6);
			// 
			// LimitWhichMailboxesAreCopiedToolStripMenuItem
			// 
			this.LimitWhichMailboxesAreCopiedToolStripMenuItem.Name = "LimitWhichMailboxesAreCopiedToolStripMenuItem";
			this.LimitWhichMailboxesAreCopiedToolStripMenuItem.Size = new System.Drawing.Size(418, 22);
			this.LimitWhichMailboxesAreCopiedToolStripMenuItem.Text = "Limit Which Mailboxes are Copied";
			this.LimitWhichMailboxesAreCopiedToolStripMenuItem.Click += new System.EventHandler(this.LimitWhichMailboxesAreCopiedToolStripMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(415, 6);
			// 
			// disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem
			// 
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.Checked = true;
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.CheckOnClick = true;
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.Name = "disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem";
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.Size = new System.Drawing.Size(418, 22);
			this.disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem.Text = "Disable Active Notification Devices on Target Before Copying";
			// 
			// disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem
			// 
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.Checked = true;
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.CheckOnClick = true;
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.Name = "disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem";
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.Size = new System.Drawing.Size(418, 22);
			this.disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem.Text = "Disable Message Actions on Target Before Copying";
			// 
			// chkIncludeDeletedMessages
			// 
			this.chkIncludeDeletedMessages.CheckOnClick = true;
			this.chkIncludeDeletedMessages.Name = "chkIncludeDeletedMessages";
			this.chkIncludeDeletedMessages.Size = new System.Drawing.Size(418, 22);
			this.chkIncludeDeletedMessages.Text = "Include Deleted Messages (will appear as new messages in target)";
			this.chkIncludeDeletedMessages.Click += new System.EventHandler(this.ChkIncludeDeletedMessages_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.contentsToolStripMenuItem,
			this.toolStripSeparator5,
			this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// contentsToolStripMenuItem
			// 
			this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
			this.contentsToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
			this.contentsToolStripMenuItem.Text = "&Contents";
			this.contentsToolStripMenuItem.Click += new System.EventHandler(this.ContentsToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(119, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
			this.aboutToolStripMenuItem.Text = "&About...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
			// 
			// ButtonExit
			// 
			this.ButtonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ButtonExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonExit.Location = new System.Drawing.Point(669, 390);
			this.ButtonExit.Name = "ButtonExit";
			this.ButtonExit.Size = new System.Drawing.Size(101, 36);
			this.ButtonExit.TabIndex = 69;
			this.ButtonExit.Text = "E&xit       ";
			this.ButtonExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ButtonExit.UseVisualStyleBackColor = true;
			this.ButtonExit.Click += new System.EventHandler(this.ButtonExit_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 191);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 13);
			this.label1.TabIndex = 72;
			this.label1.Text = "Users Found on Source and Target by Alias:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(135, 256);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(102, 13);
			this.label3.TabIndex = 73;
			this.label3.Text = "Messages Imported:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(132, 278);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(105, 13);
			this.label6.TabIndex = 76;
			this.label6.Text = "Messages In Queue:";
			// 
			// labelOverlappingUsers
			// 
			this.labelOverlappingUsers.AutoSize = true;
			this.labelOverlappingUsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelOverlappingUsers.ForeColor = System.Drawing.Color.Blue;
			this.labelOverlappingUsers.Location = new System.Drawing.Point(243, 191);
			this.labelOverlappingUsers.Name = "labelOverlappingUsers";
			this.labelOverlappingUsers.Size = new System.Drawing.Size(14, 13);
			this.labelOverlappingUsers.TabIndex = 77;
			this.labelOverlappingUsers.Text = "0";
			// 
			// labelMessagesInQueue
			// 
			this.labelMessagesInQueue.AutoSize = true;
			this.labelMessagesInQueue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMessagesInQueue.ForeColor = System.Drawing.Color.Blue;
			this.labelMessagesInQueue.Location = new System.Drawing.Point(243, 278);
			this.labelMessagesInQueue.Name = "labelMessagesInQueue";
			this.labelMessagesInQueue.Size = new System.Drawing.Size(14, 13);
			this.labelMessagesInQueue.TabIndex = 78;
			this.labelMessagesInQueue.Text = "0";
			// 
			// labelMessagesImported
			// 
			this.labelMessagesImported.AutoSize = true;
			this.labelMessagesImported.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMessagesImported.ForeColor = System.Drawing.Color.Blue;
			this.labelMessagesImported.Location = new System.Drawing.Point(243, 256);
			this.labelMessagesImported.Name = "labelMessagesImported";
			this.labelMessagesImported.Size = new System.Drawing.Size(14, 13);
			this.labelMessagesImported.TabIndex = 79;
			this.labelMessagesImported.Text = "0";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(80, 213);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(157, 13);
			this.label13.TabIndex = 82;
			this.label13.Text = "Total Voice Messages to Move:";
			// 
			// label1TotalMessagesToCopy
			// 
			this.label1TotalMessagesToCopy.AutoSize = true;
			this.label1TotalMessagesToCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1TotalMessagesToCopy.ForeColor = System.Drawing.Color.Blue;
			this.label1TotalMessagesToCopy.Location = new System.Drawing.Point(243, 213);
			this.label1TotalMessagesToCopy.Name = "label1TotalMessagesToCopy";
			this.label1TotalMessagesToCopy.Size = new System.Drawing.Size(14, 13);
			this.label1TotalMessagesToCopy.TabIndex = 84;
			this.label1TotalMessagesToCopy.Text = "0";
			// 
			// timerProgress
			// 
			this.timerProgress.Interval = 1000;
			this.timerProgress.Tick += new System.EventHandler(this.TimerProgress_Tick);
			// 
			// labelTimeElapsed
			// 
			this.labelTimeElapsed.AutoSize = true;
			this.labelTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTimeElapsed.ForeColor = System.Drawing.Color.Blue;
			this.labelTimeElapsed.Location = new System.Drawing.Point(647, 191);
			this.labelTimeElapsed.Name = "labelTimeElapsed";
			this.labelTimeElapsed.Size = new System.Drawing.Size(14, 13);
			this.labelTimeElapsed.TabIndex = 85;
			this.labelTimeElapsed.Text = "0";
			this.labelTimeElapsed.Visible = false;
			// 
			// labelElapsedTime
			// 
			this.labelElapsedTime.AutoSize = true;
			this.labelElapsedTime.Location = new System.Drawing.Point(567, 191);
			this.labelElapsedTime.Name = "labelElapsedTime";
			this.labelElapsedTime.Size = new System.Drawing.Size(74, 13);
			this.labelElapsedTime.TabIndex = 86;
			this.labelElapsedTime.Text = "Time Elapsed:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(540, 260);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(101, 13);
			this.label5.TabIndex = 88;
			this.label5.Text = "Errors Encountered:";
			// 
			// labelErrorsEncountered
			// 
			this.labelErrorsEncountered.AutoSize = true;
			this.labelErrorsEncountered.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelErrorsEncountered.ForeColor = System.Drawing.Color.Red;
			this.labelErrorsEncountered.Location = new System.Drawing.Point(647, 260);
			this.labelErrorsEncountered.Name = "labelErrorsEncountered";
			this.labelErrorsEncountered.Size = new System.Drawing.Size(14, 13);
			this.labelErrorsEncountered.TabIndex = 87;
			this.labelErrorsEncountered.Text = "0";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 344);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(766, 21);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 89;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(506, 214);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(135, 13);
			this.label7.TabIndex = 91;
			this.label7.Text = "Estimated Time Remaining:";
			// 
			// labelEstimatedTimeRemaining
			// 
			this.labelEstimatedTimeRemaining.AutoSize = true;
			this.labelEstimatedTimeRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelEstimatedTimeRemaining.ForeColor = System.Drawing.Color.Blue;
			this.labelEstimatedTimeRemaining.Location = new System.Drawing.Point(647, 214);
			this.labelEstimatedTimeRemaining.Name = "labelEstimatedTimeRemaining";
			this.labelEstimatedTimeRemaining.Size = new System.Drawing.Size(14, 13);
			this.labelEstimatedTimeRemaining.TabIndex = 90;
			this.labelEstimatedTimeRemaining.Text = "0";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(494, 237);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(147, 13);
			this.label8.TabIndex = 93;
			this.label8.Text = "Messages Copied per Minute:";
			// 
			// labelMessagesCopiedPerHour
			// 
			this.labelMessagesCopiedPerHour.AutoSize = true;
			this.labelMessagesCopiedPerHour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMessagesCopiedPerHour.ForeColor = System.Drawing.Color.Blue;
			this.labelMessagesCopiedPerHour.Location = new System.Drawing.Point(647, 237);
			this.labelMessagesCopiedPerHour.Name = "labelMessagesCopiedPerHour";
			this.labelMessagesCopiedPerHour.Size = new System.Drawing.Size(14, 13);
			this.labelMessagesCopiedPerHour.TabIndex = 92;
			this.labelMessagesCopiedPerHour.Text = "0";
			// 
			// labelStatusMessage
			// 
			this.labelStatusMessage.AutoSize = true;
			this.labelStatusMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelStatusMessage.ForeColor = System.Drawing.Color.DarkRed;
			this.labelStatusMessage.Location = new System.Drawing.Point(9, 361);
			this.labelStatusMessage.Name = "labelStatusMessage";
			this.labelStatusMessage.Size = new System.Drawing.Size(0, 13);
			this.labelStatusMessage.TabIndex = 94;
			// 
			// labelMessagesSkipped
			// 
			this.labelMessagesSkipped.AutoSize = true;
			this.labelMessagesSkipped.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMessagesSkipped.ForeColor = System.Drawing.Color.Blue;
			this.labelMessagesSkipped.Location = new System.Drawing.Point(243, 235);
			this.labelMessagesSkipped.Name = "labelMessagesSkipped";
			this.labelMessagesSkipped.Size = new System.Drawing.Size(14, 13);
			this.labelMessagesSkipped.TabIndex = 96;
			this.labelMessagesSkipped.Text = "0";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(137, 235);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(100, 13);
			this.label10.TabIndex = 95;
			this.label10.Text = "Messages Skipped:";
			// 
			// labelMailboxesSelected
			// 
			this.labelMailboxesSelected.AutoSize = true;
			this.labelMailboxesSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMailboxesSelected.ForeColor = System.Drawing.Color.Blue;
			this.labelMailboxesSelected.Location = new System.Drawing.Point(243, 300);
			this.labelMailboxesSelected.Name = "labelMailboxesSelected";
			this.labelMailboxesSelected.Size = new System.Drawing.Size(14, 13);
			this.labelMailboxesSelected.TabIndex = 98;
			this.labelMailboxesSelected.Text = "0";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(93, 300);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(144, 13);
			this.label9.TabIndex = 97;
			this.label9.Text = "Mailboxes Selected for Copy:";
			// 
			// ButtonStartMessageCopy
			// 
			this.ButtonStartMessageCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ButtonStartMessageCopy.Enabled = false;
			this.ButtonStartMessageCopy.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.next_24;
			this.ButtonStartMessageCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonStartMessageCopy.Location = new System.Drawing.Point(12, 390);
			this.ButtonStartMessageCopy.Name = "ButtonStartMessageCopy";
			this.ButtonStartMessageCopy.Size = new System.Drawing.Size(101, 36);
			this.ButtonStartMessageCopy.TabIndex = 71;
			this.ButtonStartMessageCopy.Text = "Start Copy   ";
			this.ButtonStartMessageCopy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ButtonStartMessageCopy.UseVisualStyleBackColor = true;
			this.ButtonStartMessageCopy.Click += new System.EventHandler(this.ButtonStartMessageCopy_Click);
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ButtonCancel.Enabled = false;
			this.ButtonCancel.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.x_24;
			this.ButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ButtonCancel.Location = new System.Drawing.Point(119, 390);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(101, 36);
			this.ButtonCancel.TabIndex = 70;
			this.ButtonCancel.Text = "&Cancel      ";
			this.ButtonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// pictureBoxArrow
			// 
			this.pictureBoxArrow.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.arrow_24;
			this.pictureBoxArrow.Location = new System.Drawing.Point(369, 82);
			this.pictureBoxArrow.Name = "pictureBoxArrow";
			this.pictureBoxArrow.Size = new System.Drawing.Size(46, 50);
			this.pictureBoxArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxArrow.TabIndex = 17;
			this.pictureBoxArrow.TabStop = false;
			// 
			// labelCurrentState
			// 
			this.labelCurrentState.AutoSize = true;
			this.labelCurrentState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCurrentState.ForeColor = System.Drawing.Color.Blue;
			this.labelCurrentState.Location = new System.Drawing.Point(12, 328);
			this.labelCurrentState.Name = "labelCurrentState";
			this.labelCurrentState.Size = new System.Drawing.Size(0, 13);
			this.labelCurrentState.TabIndex = 99;
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(782, 438);
			this.Controls.Add(this.labelCurrentState);
			this.Controls.Add(this.labelMailboxesSelected);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.labelMessagesSkipped);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.labelStatusMessage);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.labelMessagesCopiedPerHour);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.labelEstimatedTimeRemaining);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.labelErrorsEncountered);
			this.Controls.Add(this.labelElapsedTime);
			this.Controls.Add(this.labelTimeElapsed);
			this.Controls.Add(this.label1TotalMessagesToCopy);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.labelMessagesImported);
			this.Controls.Add(this.labelMessagesInQueue);
			this.Controls.Add(this.labelOverlappingUsers);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ButtonStartMessageCopy);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonExit);
			this.Controls.Add(this.pictureBoxArrow);
			this.Controls.Add(this.groupTargetConnectionServerInfo);
			this.Controls.Add(this.groupSourceConnectionServer);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(798, 454);
			this.Name = "FormMain";
			this.Text = "Unity Connection Message Shuttle";
			this.groupTargetConnectionServerInfo.ResumeLayout(false);
			this.groupTargetConnectionServerInfo.PerformLayout();
			this.groupSourceConnectionServer.ResumeLayout(false);
			this.groupSourceConnectionServer.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.GroupBox groupTargetConnectionServerInfo;
		public System.Windows.Forms.Label labelTargetServerMessageCount;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.Label labelTargetServerUserCount;
		private System.Windows.Forms.Label labelTargetServerVersion;
		private System.Windows.Forms.Label labelTargetServerName;
		private System.Windows.Forms.Label labelDescriptionTargetServerUserCount;
		private System.Windows.Forms.Label labelDescriptionTargetServerVersion;
		private System.Windows.Forms.Label labelDescriptionTargetServerName;
		private System.Windows.Forms.GroupBox groupSourceConnectionServer;
		public System.Windows.Forms.Label labelSourceServerUserCount;
		public System.Windows.Forms.Label labelSourceServerMessageCount;
		private System.Windows.Forms.Label labelSourceServerVersion;
		private System.Windows.Forms.Label labelSourceServerName;
		private System.Windows.Forms.Label labelDescriptionSourceServerUserCount;
		private System.Windows.Forms.Label labelDescriptionSourceServerMessageCount;
		private System.Windows.Forms.Label labelDescriptionSourceServerVersion;
		private System.Windows.Forms.Label labelDescriptionSourceServerName;
		private System.Windows.Forms.PictureBox pictureBoxArrow;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.Button buttonLoginToSource;
		private System.Windows.Forms.Button buttonLoginToTarget;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Button ButtonExit;
		private System.Windows.Forms.Button ButtonStartMessageCopy;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem messageExportThreadsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuImapThreads1;
		private System.Windows.Forms.ToolStripMenuItem mnuImapThreads2;
		private System.Windows.Forms.ToolStripMenuItem mnuImapThreads3;
		private System.Windows.Forms.ToolStripMenuItem mnuImapThreads4;
		private System.Windows.Forms.ToolStripMenuItem messageImportThreadsSMTPToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads1;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads2;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads3;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads4;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads5;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		public System.Windows.Forms.Label labelOverlappingUsers;
		public System.Windows.Forms.Label labelMessagesInQueue;
		public System.Windows.Forms.Label labelMessagesImported;
		private System.Windows.Forms.Label label13;
		public System.Windows.Forms.Label label1TotalMessagesToCopy;
		private System.Windows.Forms.Timer timerProgress;
		private System.Windows.Forms.Label labelTimeElapsed;
		private System.Windows.Forms.Label labelElapsedTime;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelErrorsEncountered;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelEstimatedTimeRemaining;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelMessagesCopiedPerHour;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnuIncludeDebugOutputInLogsToolStripMenuItem;
		private System.Windows.Forms.Label labelStatusMessage;
		private System.Windows.Forms.Button buttonRefreshTargetConnectionServerDetails;
		public System.Windows.Forms.Label labelMessagesSkipped;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads6;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads7;
		private System.Windows.Forms.ToolStripMenuItem mnuSmtpThreads8;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem LimitWhichMailboxesAreCopiedToolStripMenuItem;
		public System.Windows.Forms.Label labelMailboxesSelected;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelCurrentState;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem disableActiveNotificationDevicesOnTargetBeforeCopyingToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem chkIncludeDeletedMessages;
		private System.Windows.Forms.ToolStripMenuItem disableMessageActionsOnTargetBeforeCopyingToolStripMenuItem;
	}
}
