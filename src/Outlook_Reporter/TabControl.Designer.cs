namespace Outlook_Reporter
{
    partial class TabControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlReports = new System.Windows.Forms.TabControl();
            this.tabPageTopSender = new System.Windows.Forms.TabPage();
            this.dataGridViewTopSender = new System.Windows.Forms.DataGridView();
            this.tabPageTopRecipient = new System.Windows.Forms.TabPage();
            this.dataGridViewTopRecipient = new System.Windows.Forms.DataGridView();
            this.tabPageAttachType = new System.Windows.Forms.TabPage();
            this.dataGridViewAttachType = new System.Windows.Forms.DataGridView();
            this.tabPageYearWise = new System.Windows.Forms.TabPage();
            this.dataGridViewYearWise = new System.Windows.Forms.DataGridView();
            this.tabPageFolderWise = new System.Windows.Forms.TabPage();
            this.dataGridViewFolderWise = new System.Windows.Forms.DataGridView();
            this.tabControlReports.SuspendLayout();
            this.tabPageTopSender.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTopSender)).BeginInit();
            this.tabPageTopRecipient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTopRecipient)).BeginInit();
            this.tabPageAttachType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAttachType)).BeginInit();
            this.tabPageYearWise.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewYearWise)).BeginInit();
            this.tabPageFolderWise.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFolderWise)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlReports
            // 
            this.tabControlReports.Controls.Add(this.tabPageTopSender);
            this.tabControlReports.Controls.Add(this.tabPageTopRecipient);
            this.tabControlReports.Controls.Add(this.tabPageAttachType);
            this.tabControlReports.Controls.Add(this.tabPageYearWise);
            this.tabControlReports.Controls.Add(this.tabPageFolderWise);
            this.tabControlReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlReports.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlReports.Location = new System.Drawing.Point(0, 0);
            this.tabControlReports.Name = "tabControlReports";
            this.tabControlReports.SelectedIndex = 0;
            this.tabControlReports.Size = new System.Drawing.Size(768, 300);
            this.tabControlReports.TabIndex = 0;
            // 
            // tabPageTopSender
            // 
            this.tabPageTopSender.Controls.Add(this.dataGridViewTopSender);
            this.tabPageTopSender.Location = new System.Drawing.Point(4, 23);
            this.tabPageTopSender.Name = "tabPageTopSender";
            this.tabPageTopSender.Size = new System.Drawing.Size(760, 273);
            this.tabPageTopSender.TabIndex = 0;
            this.tabPageTopSender.Text = "Top Senders";
            this.tabPageTopSender.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTopSender
            // 
            this.dataGridViewTopSender.AllowUserToAddRows = false;
            this.dataGridViewTopSender.AllowUserToDeleteRows = false;
            this.dataGridViewTopSender.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewTopSender.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewTopSender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTopSender.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewTopSender.Name = "dataGridViewTopSender";
            this.dataGridViewTopSender.ReadOnly = true;
            this.dataGridViewTopSender.Size = new System.Drawing.Size(760, 273);
            this.dataGridViewTopSender.TabIndex = 0;
            // 
            // tabPageTopRecipient
            // 
            this.tabPageTopRecipient.Controls.Add(this.dataGridViewTopRecipient);
            this.tabPageTopRecipient.Location = new System.Drawing.Point(4, 23);
            this.tabPageTopRecipient.Name = "tabPageTopRecipient";
            this.tabPageTopRecipient.Size = new System.Drawing.Size(760, 273);
            this.tabPageTopRecipient.TabIndex = 1;
            this.tabPageTopRecipient.Text = "Top Recipients";
            this.tabPageTopRecipient.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTopRecipient
            // 
            this.dataGridViewTopRecipient.AllowUserToAddRows = false;
            this.dataGridViewTopRecipient.AllowUserToDeleteRows = false;
            this.dataGridViewTopRecipient.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewTopRecipient.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewTopRecipient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTopRecipient.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewTopRecipient.Name = "dataGridViewTopRecipient";
            this.dataGridViewTopRecipient.ReadOnly = true;
            this.dataGridViewTopRecipient.Size = new System.Drawing.Size(760, 273);
            this.dataGridViewTopRecipient.TabIndex = 0;
            // 
            // tabPageAttachType
            // 
            this.tabPageAttachType.Controls.Add(this.dataGridViewAttachType);
            this.tabPageAttachType.Location = new System.Drawing.Point(4, 23);
            this.tabPageAttachType.Name = "tabPageAttachType";
            this.tabPageAttachType.Size = new System.Drawing.Size(760, 273);
            this.tabPageAttachType.TabIndex = 2;
            this.tabPageAttachType.Text = "Attachment Types";
            this.tabPageAttachType.UseVisualStyleBackColor = true;
            // 
            // dataGridViewAttachType
            // 
            this.dataGridViewAttachType.AllowUserToAddRows = false;
            this.dataGridViewAttachType.AllowUserToDeleteRows = false;
            this.dataGridViewAttachType.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewAttachType.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewAttachType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewAttachType.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewAttachType.Name = "dataGridViewAttachType";
            this.dataGridViewAttachType.ReadOnly = true;
            this.dataGridViewAttachType.Size = new System.Drawing.Size(760, 273);
            this.dataGridViewAttachType.TabIndex = 0;
            // 
            // tabPageYearWise
            // 
            this.tabPageYearWise.Controls.Add(this.dataGridViewYearWise);
            this.tabPageYearWise.Location = new System.Drawing.Point(4, 23);
            this.tabPageYearWise.Name = "tabPageYearWise";
            this.tabPageYearWise.Size = new System.Drawing.Size(760, 273);
            this.tabPageYearWise.TabIndex = 3;
            this.tabPageYearWise.Text = "Year Wise";
            this.tabPageYearWise.UseVisualStyleBackColor = true;
            // 
            // dataGridViewYearWise
            // 
            this.dataGridViewYearWise.AllowUserToAddRows = false;
            this.dataGridViewYearWise.AllowUserToDeleteRows = false;
            this.dataGridViewYearWise.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewYearWise.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewYearWise.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewYearWise.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewYearWise.Name = "dataGridViewYearWise";
            this.dataGridViewYearWise.ReadOnly = true;
            this.dataGridViewYearWise.Size = new System.Drawing.Size(760, 273);
            this.dataGridViewYearWise.TabIndex = 0;
            // 
            // tabPageFolderWise
            // 
            this.tabPageFolderWise.Controls.Add(this.dataGridViewFolderWise);
            this.tabPageFolderWise.Location = new System.Drawing.Point(4, 23);
            this.tabPageFolderWise.Name = "tabPageFolderWise";
            this.tabPageFolderWise.Size = new System.Drawing.Size(760, 273);
            this.tabPageFolderWise.TabIndex = 4;
            this.tabPageFolderWise.Text = "Folder Wise";
            this.tabPageFolderWise.UseVisualStyleBackColor = true;
            // 
            // dataGridViewFolderWise
            // 
            this.dataGridViewFolderWise.AllowUserToAddRows = false;
            this.dataGridViewFolderWise.AllowUserToDeleteRows = false;
            this.dataGridViewFolderWise.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewFolderWise.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewFolderWise.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewFolderWise.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewFolderWise.Name = "dataGridViewFolderWise";
            this.dataGridViewFolderWise.ReadOnly = true;
            this.dataGridViewFolderWise.Size = new System.Drawing.Size(760, 273);
            this.dataGridViewFolderWise.TabIndex = 0;
            // 
            // TabControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlReports);
            this.Name = "TabControl";
            this.Size = new System.Drawing.Size(768, 300);
            this.tabControlReports.ResumeLayout(false);
            this.tabPageTopSender.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTopSender)).EndInit();
            this.tabPageTopRecipient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTopRecipient)).EndInit();
            this.tabPageAttachType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAttachType)).EndInit();
            this.tabPageYearWise.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewYearWise)).EndInit();
            this.tabPageFolderWise.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFolderWise)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlReports;
        private System.Windows.Forms.TabPage tabPageTopSender;
        private System.Windows.Forms.DataGridView dataGridViewTopSender;
        private System.Windows.Forms.TabPage tabPageTopRecipient;
        private System.Windows.Forms.DataGridView dataGridViewTopRecipient;
        private System.Windows.Forms.TabPage tabPageAttachType;
        private System.Windows.Forms.DataGridView dataGridViewAttachType;
        private System.Windows.Forms.TabPage tabPageYearWise;
        private System.Windows.Forms.DataGridView dataGridViewYearWise;
        private System.Windows.Forms.TabPage tabPageFolderWise;
        private System.Windows.Forms.DataGridView dataGridViewFolderWise;
    }
}
