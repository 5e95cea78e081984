namespace MetroUI
{
    partial class SysMetro
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SysMetro));
            this.tableLayoutPanel1Main = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxTileImage = new System.Windows.Forms.PictureBox();
            this.labelTileValue = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelTileTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanel1Main.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTileImage)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1Main
            // 
            this.tableLayoutPanel1Main.ColumnCount = 1;
            this.tableLayoutPanel1Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 56.25F));
            this.tableLayoutPanel1Main.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel1Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1Main.Name = "tableLayoutPanel1Main";
            this.tableLayoutPanel1Main.RowCount = 1;
            this.tableLayoutPanel1Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1Main.Size = new System.Drawing.Size(240, 120);
            this.tableLayoutPanel1Main.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelBottom, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 54F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 46F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(240, 120);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBoxTileImage);
            this.panel1.Controls.Add(this.labelTileValue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 64);
            this.panel1.TabIndex = 0;
            // 
            // pictureBoxTileImage
            // 
            this.pictureBoxTileImage.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTileImage.Image")));
            this.pictureBoxTileImage.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxTileImage.InitialImage")));
            this.pictureBoxTileImage.Location = new System.Drawing.Point(8, 8);
            this.pictureBoxTileImage.Margin = new System.Windows.Forms.Padding(8);
            this.pictureBoxTileImage.Name = "pictureBoxTileImage";
            this.pictureBoxTileImage.Size = new System.Drawing.Size(72, 43);
            this.pictureBoxTileImage.TabIndex = 1;
            this.pictureBoxTileImage.TabStop = false;
            // 
            // labelTileValue
            // 
            this.labelTileValue.AutoSize = true;
            this.labelTileValue.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTileValue.ForeColor = System.Drawing.Color.White;
            this.labelTileValue.Location = new System.Drawing.Point(91, 8);
            this.labelTileValue.Name = "labelTileValue";
            this.labelTileValue.Size = new System.Drawing.Size(94, 40);
            this.labelTileValue.TabIndex = 1;
            this.labelTileValue.Text = "Value";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelTileTitle);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 64);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(240, 56);
            this.panelBottom.TabIndex = 1;
            // 
            // labelTileTitle
            // 
            this.labelTileTitle.AutoSize = true;
            this.labelTileTitle.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTileTitle.ForeColor = System.Drawing.Color.White;
            this.labelTileTitle.Location = new System.Drawing.Point(3, 11);
            this.labelTileTitle.Name = "labelTileTitle";
            this.labelTileTitle.Size = new System.Drawing.Size(108, 30);
            this.labelTileTitle.TabIndex = 1;
            this.labelTileTitle.Text = "Calendars";
            // 
            // SysMetro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.YellowGreen;
            this.Controls.Add(this.tableLayoutPanel1Main);
            this.Name = "SysMetro";
            this.Size = new System.Drawing.Size(240, 120);
            this.tableLayoutPanel1Main.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTileImage)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.PictureBox pictureBoxTileImage;
        public System.Windows.Forms.Label labelTileTitle;
        public System.Windows.Forms.Label labelTileValue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1Main;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelBottom;
    }
}
