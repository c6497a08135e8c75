using System.Windows.Forms;

namespace Calranex.Unity.Connection.MessageShuttle
{
    public partial class FormSelectMailboxes
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        private CustomDataGridView dataGridView;
        private Button ButtonCancel;
        private Button ButtonExit;
        internal System.Windows.Forms.Button buttonSelect;
        internal System.Windows.Forms.Button buttonAddRowsToGrid;
        internal System.Windows.Forms.CheckBox checkSelectAll;
        internal System.Windows.Forms.ComboBox comboObjectSelectionType;
        internal System.Windows.Forms.ComboBox comboObjectList;
        internal System.Windows.Forms.Label labelExtRangeTo;
        internal System.Windows.Forms.TextBox textExtHigh;
        internal System.Windows.Forms.TextBox textExtLow;
        internal System.Windows.Forms.TextBox textObjectID;
        internal System.Windows.Forms.TextBox textGeneric;
        internal System.Windows.Forms.Label lblRowsInGrid;
        internal System.Windows.Forms.OpenFileDialog OpenFileDialog1;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectMailboxes));
            ButtonExit = new Button();
            buttonAddRowsToGrid = new System.Windows.Forms.Button();
            buttonSelect = new System.Windows.Forms.Button();
            ButtonCancel = new Button();
            checkSelectAll = new System.Windows.Forms.CheckBox();
            comboObjectSelectionType = new System.Windows.Forms.ComboBox();
            comboObjectList = new System.Windows.Forms.ComboBox();
            labelExtRangeTo = new System.Windows.Forms.Label();
            textExtHigh = new System.Windows.Forms.TextBox();
            textExtLow = new System.Windows.Forms.TextBox();
            textObjectID = new System.Windows.Forms.TextBox();
            textGeneric = new System.Windows.Forms.TextBox();
            lblRowsInGrid = new System.Windows.Forms.Label();
            dataGridView = new CustomDataGridView();
            OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).BeginInit();

            SuspendLayout();
            // buttonExit
            ButtonExit.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            ButtonExit.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.ok_24;
            ButtonExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ButtonExit.Location = new System.Drawing.Point(718, 448);
            ButtonExit.Name = "ButtonExit";
            ButtonExit.Size = new System.Drawing.Size(101, 36);
            ButtonExit.TabIndex = 71;
            ButtonExit.Text = "Save      ";
            ButtonExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            ButtonExit.UseVisualStyleBackColor = true;
            ButtonExit.Click += new System.EventHandler(ButtonExit_Click);
            // buttonAddRowsToGrid
            buttonAddRowsToGrid.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            buttonAddRowsToGrid.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.more_24;
            buttonAddRowsToGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonAddRowsToGrid.Location = new System.Drawing.Point(719, 28);
            buttonAddRowsToGrid.Name = "buttonAddRowsToGrid";
            buttonAddRowsToGrid.Size = new System.Drawing.Size(100, 30);
            buttonAddRowsToGrid.TabIndex = 83;
            buttonAddRowsToGrid.Text = "&Add";
            buttonAddRowsToGrid.UseVisualStyleBackColor = true;
            buttonAddRowsToGrid.Click += new System.EventHandler(ButtonAddRowsToGrid_Click);
            // buttonSelect
            buttonSelect.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            buttonSelect.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.binoculars_32;
            buttonSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonSelect.Location = new System.Drawing.Point(612, 28);
            buttonSelect.Name = "buttonSelect";
            buttonSelect.Size = new System.Drawing.Size(100, 30);
            buttonSelect.TabIndex = 85;
            buttonSelect.Text = "&Select  ";
            buttonSelect.UseVisualStyleBackColor = true;
            buttonSelect.Click += new System.EventHandler(ButtonSelect_Click);
            // buttonCancel
            ButtonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            ButtonCancel.Image = global::Calranex.Unity.Connection.MessageShuttle.Properties.Resources.x_24;
            ButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ButtonCancel.Location = new System.Drawing.Point(12, 448);
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.Size = new System.Drawing.Size(101, 36);
            ButtonCancel.TabIndex = 72;
            ButtonCancel.Text = "&Cancel      ";
            ButtonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            ButtonCancel.UseVisualStyleBackColor = true;
            ButtonCancel.Click += new System.EventHandler(ButtonCancel_Click);
            // checkSelectAll
            checkSelectAll.AutoSize = true;
            checkSelectAll.Location = new System.Drawing.Point(236, 33);
            checkSelectAll.Name = "checkSelectAll";
            checkSelectAll.Size = new System.Drawing.Size(15, 14);
            checkSelectAll.TabIndex = 89;
            checkSelectAll.UseVisualStyleBackColor = true;
            checkSelectAll.Visible = false;
            checkSelectAll.CheckedChanged += new System.EventHandler(CheckSelectAll_CheckedChanged);
            // comboObjectSelectionType
            comboObjectSelectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboObjectSelectionType.FormattingEnabled = true;
            comboObjectSelectionType.Location = new System.Drawing.Point(12, 34);
            comboObjectSelectionType.Name = "comboObjectSelectionType";
            comboObjectSelectionType.Size = new System.Drawing.Size(221, 21);
            comboObjectSelectionType.TabIndex = 86;
            comboObjectSelectionType.SelectedIndexChanged += new System.EventHandler(ComboObjectSelectionType_SelectedIndexChanged);
            // comboObjectList
            comboObjectList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboObjectList.FormattingEnabled = true;
            comboObjectList.Items.AddRange(new object[] { "All users", "Users associated with this phone system", "Users associated with this search partition", "Users in this class of service", "Users in this CSV file", "Users in this extension range", "Users in this public distribution list", "Users with this string in their display name" });
            comboObjectList.Location = new System.Drawing.Point(236, 34);
            comboObjectList.Name = "comboObjectList";
            comboObjectList.Size = new System.Drawing.Size(286, 21);
            comboObjectList.Sorted = true;
            comboObjectList.TabIndex = 93;
            // labelExtRangeTo
            labelExtRangeTo.AutoSize = true;
            labelExtRangeTo.Location = new System.Drawing.Point(363, 36);
            labelExtRangeTo.Name = "labelExtRangeTo";
            labelExtRangeTo.Size = new System.Drawing.Size(16, 13);
            labelExtRangeTo.TabIndex = 92;
            labelExtRangeTo.Text = "to";
            labelExtRangeTo.Visible = false;
            // textExtHigh
            textExtHigh.Location = new System.Drawing.Point(385, 33);
            textExtHigh.MaxLength = 20;
            textExtHigh.Name = "textExtHigh";
            textExtHigh.Size = new System.Drawing.Size(129, 20);
            textExtHigh.TabIndex = 91;
            textExtHigh.Visible = false;
            // textExtLow
            textExtLow.Location = new System.Drawing.Point(236, 33);
            textExtLow.MaxLength = 20;
            textExtLow.Name = "textExtLow";
            textExtLow.Size = new System.Drawing.Size(121, 20);
            textExtLow.TabIndex = 90;
            textExtLow.Visible = false;
            // textObjectId
            textObjectID.Location = new System.Drawing.Point(239, 34);
            textObjectID.Name = "textObjectID";
            textObjectID.Size = new System.Drawing.Size(289, 20);
            textObjectID.TabIndex = 88;
            textObjectID.Visible = false;
            // textGeneric
            textGeneric.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            textGeneric.Location = new System.Drawing.Point(236, 35);
            textGeneric.MaxLength = 120;
            textGeneric.Name = "textGeneric";
            textGeneric.Size = new System.Drawing.Size(299, 20);
            textGeneric.TabIndex = 87;
            // lblRowsInGrid
            lblRowsInGrid.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            lblRowsInGrid.AutoSize = true;
            lblRowsInGrid.Location = new System.Drawing.Point(9, 418);
            lblRowsInGrid.Name = "lblRowsInGrid";
            lblRowsInGrid.Size = new System.Drawing.Size(77, 13);
            lblRowsInGrid.TabIndex = 94;
            lblRowsInGrid.Text = "Rows in grid: 0";
            // dataGridView
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeColumns = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Location = new System.Drawing.Point(12, 64);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.ShowEditingIcon = false;
            dataGridView.Size = new System.Drawing.Size(807, 351);
            dataGridView.TabIndex = 0;
            dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(DataGridView_CellClick);
            dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(DataGridView_CellDoubleClick);
            // OpenFileDialog1
            OpenFileDialog1.Filter = "CSV Files|*.csv|All Files |*.*";
            OpenFileDialog1.Title = "Select CSV File For Import";
            // FormSelectMailboxes
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(831, 496);
            Controls.Add(lblRowsInGrid);
            Controls.Add(checkSelectAll);
            Controls.Add(comboObjectSelectionType);
            Controls.Add(comboObjectList);
            Controls.Add(labelExtRangeTo);
            Controls.Add(textExtHigh);
            Controls.Add(textExtLow);
            Controls.Add(textObjectID);
            Controls.Add(textGeneric);
            Controls.Add(buttonSelect);
            Controls.Add(buttonAddRowsToGrid);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonExit);
            Controls.Add(dataGridView);
            Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            MinimumSize = new System.Drawing.Size(780, 371);
            Name = "FormSelectMailboxes";
            Text = "Unity Connection Message Shuttle";
            Load += new System.EventHandler(FormSelectMailboxes_Load);
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
