namespace Outlook_Reporter
{
    partial class ExportForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportForm));
            this.folderBrowserDialogCSV = new System.Windows.Forms.FolderBrowserDialog();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnExport = new System.Windows.Forms.Button();
            this.panelFeilSelector = new System.Windows.Forms.Panel();
            this.gruupBoxSelection = new System.Windows.Forms.GroupBox();
            this.chboxFolderWise = new System.Windows.Forms.CheckBox();
            this.chBoxYearWise = new System.Windows.Forms.CheckBox();
            this.chBoxRecipient = new System.Windows.Forms.CheckBox();
            this.chkBoxTopSender = new System.Windows.Forms.CheckBox();
            this.ChkBoxAttachment = new System.Windows.Forms.CheckBox();
            this.ChkBoxAll = new System.Windows.Forms.CheckBox();
            this.panelpathSelector = new System.Windows.Forms.Panel();
            this.txtBxpathDest = new System.Windows.Forms.TextBox();
            this.lblefileSelect = new System.Windows.Forms.Label();
            this.btnDest = new System.Windows.Forms.Button();
            this.tableLayoutMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelFeilSelector.SuspendLayout();
            this.gruupBoxSelection.SuspendLayout();
            this.panelpathSelector.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.BackgroundImage = global::Outlook_Reporter.Properties.Resources.back;
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Controls.Add(this.panelBottom, 0, 2);
            this.tableLayoutMain.Controls.Add(this.panelFeilSelector, 0, 1);
            this.tableLayoutMain.Controls.Add(this.panelpathSelector, 0, 0);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 3;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 42.85714F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 42.85714F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutMain.Size = new System.Drawing.Size(596, 239);
            this.tableLayoutMain.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.BackgroundImage = global::Outlook_Reporter.Properties.Resources.back3;
            this.panelBottom.Controls.Add(this.btnExport);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 204);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(596, 35);
            this.panelBottom.TabIndex = 2;
            // 
            // btnExport
            // 
            this.btnExport.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.Location = new System.Drawing.Point(257, 6);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(78, 26);
            this.btnExport.TabIndex = 0;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // panelFeilSelector
            // 
            this.panelFeilSelector.BackgroundImage = global::Outlook_Reporter.Properties.Resources.back;
            this.panelFeilSelector.Controls.Add(this.gruupBoxSelection);
            this.panelFeilSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFeilSelector.Location = new System.Drawing.Point(0, 102);
            this.panelFeilSelector.Margin = new System.Windows.Forms.Padding(0);
            this.panelFeilSelector.Name = "panelFeilSelector";
            this.panelFeilSelector.Size = new System.Drawing.Size(596, 102);
            this.panelFeilSelector.TabIndex = 1;
            // 
            // gruupBoxSelection
            // 
            this.gruupBoxSelection.BackgroundImage = global::Outlook_Reporter.Properties.Resources.back;
            this.gruupBoxSelection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gruupBoxSelection.Controls.Add(this.chboxFolderWise);
            this.gruupBoxSelection.Controls.Add(this.chBoxYearWise);
            this.gruupBoxSelection.Controls.Add(this.chBoxRecipient);
            this.gruupBoxSelection.Controls.Add(this.chkBoxTopSender);
            this.gruupBoxSelection.Controls.Add(this.ChkBoxAttachment);
            this.gruupBoxSelection.Controls.Add(this.ChkBoxAll);
            this.gruupBoxSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gruupBoxSelection.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gruupBoxSelection.Location = new System.Drawing.Point(0, 0);
            this.gruupBoxSelection.Name = "gruupBoxSelection";
            this.gruupBoxSelection.Size = new System.Drawing.Size(596, 102);
            this.gruupBoxSelection.TabIndex = 0;
            this.gruupBoxSelection.TabStop = false;
            this.gruupBoxSelection.Text = "Option";
            // 
            // chboxFolderWise
            // 
            this.chboxFolderWise.AutoSize = true;
            this.chboxFolderWise.BackColor = System.Drawing.Color.Transparent;
            this.chboxFolderWise.Checked = true;
            this.chboxFolderWise.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chboxFolderWise.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chboxFolderWise.Location = new System.Drawing.Point(174, 64);
            this.chboxFolderWise.Name = "chboxFolderWise";
            this.chboxFolderWise.Size = new System.Drawing.Size(89, 18);
            this.chboxFolderWise.TabIndex = 5;
            this.chboxFolderWise.Text = "Folder Wise";
            this.chboxFolderWise.UseVisualStyleBackColor = false;
            this.chboxFolderWise.CheckedChanged += new System.EventHandler(this.chboxFolderWise_CheckedChanged);
            // 
            // chBoxYearWise
            // 
            this.chBoxYearWise.AutoSize = true;
            this.chBoxYearWise.BackColor = System.Drawing.Color.Transparent;
            this.chBoxYearWise.Checked = true;
            this.chBoxYearWise.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBoxYearWise.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chBoxYearWise.Location = new System.Drawing.Point(28, 65);
            this.chBoxYearWise.Name = "chBoxYearWise";
            this.chBoxYearWise.Size = new System.Drawing.Size(81, 18);
            this.chBoxYearWise.TabIndex = 4;
            this.chBoxYearWise.Text = "Year Wise";
            this.chBoxYearWise.UseVisualStyleBackColor = false;
            this.chBoxYearWise.CheckedChanged += new System.EventHandler(this.chBoxYearWise_CheckedChanged);
            // 
            // chBoxRecipient
            // 
            this.chBoxRecipient.AutoSize = true;
            this.chBoxRecipient.BackColor = System.Drawing.Color.Transparent;
            this.chBoxRecipient.Checked = true;
            this.chBoxRecipient.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBoxRecipient.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chBoxRecipient.Location = new System.Drawing.Point(468, 33);
            this.chBoxRecipient.Name = "chBoxRecipient";
            this.chBoxRecipient.Size = new System.Drawing.Size(102, 18);
            this.chBoxRecipient.TabIndex = 3;
            this.chBoxRecipient.Text = "Top Recipient";
            this.chBoxRecipient.UseVisualStyleBackColor = false;
            this.chBoxRecipient.CheckedChanged += new System.EventHandler(this.chBoxRecipient_CheckedChanged);
            // 
            // chkBoxTopSender
            // 
            this.chkBoxTopSender.AutoSize = true;
            this.chkBoxTopSender.BackColor = System.Drawing.Color.Transparent;
            this.chkBoxTopSender.Checked = true;
            this.chkBoxTopSender.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxTopSender.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBoxTopSender.Location = new System.Drawing.Point(337, 33);
            this.chkBoxTopSender.Name = "chkBoxTopSender";
            this.chkBoxTopSender.Size = new System.Drawing.Size(91, 18);
            this.chkBoxTopSender.TabIndex = 2;
            this.chkBoxTopSender.Text = "Top Sender";
            this.chkBoxTopSender.UseVisualStyleBackColor = false;
            this.chkBoxTopSender.CheckedChanged += new System.EventHandler(this.chkBoxTopSender_CheckedChanged);
            // 
            // ChkBoxAttachment
            // 
            this.ChkBoxAttachment.AutoSize = true;
            this.ChkBoxAttachment.BackColor = System.Drawing.Color.Transparent;
            this.ChkBoxAttachment.Checked = true;
            this.ChkBoxAttachment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBoxAttachment.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChkBoxAttachment.Location = new System.Drawing.Point(174, 33);
            this.ChkBoxAttachment.Name = "ChkBoxAttachment";
            this.ChkBoxAttachment.Size = new System.Drawing.Size(122, 18);
            this.ChkBoxAttachment.TabIndex = 1;
            this.ChkBoxAttachment.Text = "Attachment Wise";
            this.ChkBoxAttachment.UseVisualStyleBackColor = false;
            this.ChkBoxAttachment.CheckedChanged += new System.EventHandler(this.ChkBoxAttachment_CheckedChanged);
            // 
            // ChkBoxAll
            // 
            this.ChkBoxAll.AutoSize = true;
            this.ChkBoxAll.BackColor = System.Drawing.Color.Transparent;
            this.ChkBoxAll.Checked = true;
            this.ChkBoxAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBoxAll.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChkBoxAll.Location = new System.Drawing.Point(28, 33);
            this.ChkBoxAll.Name = "ChkBoxAll";
            this.ChkBoxAll.Size = new System.Drawing.Size(38, 18);
            this.ChkBoxAll.TabIndex = 0;
            this.ChkBoxAll.Text = "All";
            this.ChkBoxAll.UseVisualStyleBackColor = false;
            this.ChkBoxAll.CheckedChanged += new System.EventHandler(this.ChkBoxAll_CheckedChanged);
            // 
            // panelpathSelector
            // 
            this.panelpathSelector.BackgroundImage = global::Outlook_Reporter.Properties.Resources.back;
            this.panelpathSelector.Controls.Add(this.txtBxpathDest);
            this.panelpathSelector.Controls.Add(this.lblefileSelect);
            this.panelpathSelector.Controls.Add(this.btnDest);
            this.panelpathSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelpathSelector.Location = new System.Drawing.Point(0, 0);
            this.panelpathSelector.Margin = new System.Windows.Forms.Padding(0);
            this.panelpathSelector.Name = "panelpathSelector";
            this.panelpathSelector.Size = new System.Drawing.Size(596, 102);
            this.panelpathSelector.TabIndex = 0;
            // 
            // txtBxpathDest
            // 
            this.txtBxpathDest.BackColor = System.Drawing.Color.White;
            this.txtBxpathDest.Location = new System.Drawing.Point(15, 45);
            this.txtBxpathDest.Name = "txtBxpathDest";
            this.txtBxpathDest.ReadOnly = true;
            this.txtBxpathDest.Size = new System.Drawing.Size(420, 20);
            this.txtBxpathDest.TabIndex = 2;
            // 
            // lblefileSelect
            // 
            this.lblefileSelect.AutoSize = true;
            this.lblefileSelect.BackColor = System.Drawing.Color.Transparent;
            this.lblefileSelect.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblefileSelect.Location = new System.Drawing.Point(12, 9);
            this.lblefileSelect.Name = "lblefileSelect";
            this.lblefileSelect.Size = new System.Drawing.Size(184, 14);
            this.lblefileSelect.TabIndex = 1;
            this.lblefileSelect.Text = "Select the destination path :";
            // 
            // btnDest
            // 
            this.btnDest.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDest.Location = new System.Drawing.Point(454, 43);
            this.btnDest.Name = "btnDest";
            this.btnDest.Size = new System.Drawing.Size(64, 23);
            this.btnDest.TabIndex = 0;
            this.btnDest.Tag = "Browse the path";
            this.btnDest.Text = "...";
            this.btnDest.UseVisualStyleBackColor = true;
            this.btnDest.Click += new System.EventHandler(this.btnDest_Click);
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 239);
            this.Controls.Add(this.tableLayoutMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrinoVex Outlook OST Reporter v1.0";
            this.tableLayoutMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelFeilSelector.ResumeLayout(false);
            this.gruupBoxSelection.ResumeLayout(false);
            this.gruupBoxSelection.PerformLayout();
            this.panelpathSelector.ResumeLayout(false);
            this.panelpathSelector.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogCSV;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelFeilSelector;
        private System.Windows.Forms.Panel panelpathSelector;
        private System.Windows.Forms.TextBox txtBxpathDest;
        private System.Windows.Forms.Label lblefileSelect;
        private System.Windows.Forms.Button btnDest;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.GroupBox gruupBoxSelection;
        private System.Windows.Forms.CheckBox chboxFolderWise;
        private System.Windows.Forms.CheckBox chBoxYearWise;
        private System.Windows.Forms.CheckBox chBoxRecipient;
        private System.Windows.Forms.CheckBox chkBoxTopSender;
        private System.Windows.Forms.CheckBox ChkBoxAttachment;
        private System.Windows.Forms.CheckBox ChkBoxAll;
    }
}
