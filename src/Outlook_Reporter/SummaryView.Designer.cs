namespace Outlook_Reporter
{
    partial class SummaryView
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryView));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.sysMetro1 = new MetroUI.SysMetro();
            this.sysMetro2 = new MetroUI.SysMetro();
            this.sysMetro3 = new MetroUI.SysMetro();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.sysMetroTileMails = new MetroUI.SysMetroTile();
            this.sysMetroTileCalendar = new MetroUI.SysMetroTile();
            this.sysMetroTileContact = new MetroUI.SysMetroTile();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(768, 272);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.Controls.Add(this.sysMetro1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.sysMetro2, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.sysMetro3, 2, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 136);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(768, 136);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // sysMetro1
            // 
            this.sysMetro1.BackColor = System.Drawing.Color.YellowGreen;
            this.sysMetro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysMetro1.Location = new System.Drawing.Point(8, 8);
            this.sysMetro1.Margin = new System.Windows.Forms.Padding(8);
            this.sysMetro1.Name = "sysMetro1";
            this.sysMetro1.Size = new System.Drawing.Size(240, 120);
            this.sysMetro1.TabIndex = 0;
            // 
            // sysMetro2
            // 
            this.sysMetro2.BackColor = System.Drawing.Color.SeaGreen;
            this.sysMetro2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysMetro2.Location = new System.Drawing.Point(264, 8);
            this.sysMetro2.Margin = new System.Windows.Forms.Padding(8);
            this.sysMetro2.Name = "sysMetro2";
            this.sysMetro2.Size = new System.Drawing.Size(240, 120);
            this.sysMetro2.TabIndex = 1;
            // 
            // sysMetro3
            // 
            this.sysMetro3.BackColor = System.Drawing.Color.Teal;
            this.sysMetro3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysMetro3.Location = new System.Drawing.Point(520, 8);
            this.sysMetro3.Margin = new System.Windows.Forms.Padding(8);
            this.sysMetro3.Name = "sysMetro3";
            this.sysMetro3.Size = new System.Drawing.Size(240, 120);
            this.sysMetro3.TabIndex = 2;
            this.sysMetro3.Load += new System.EventHandler(this.sysMetro3_Load);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.sysMetroTileMails, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.sysMetroTileCalendar, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.sysMetroTileContact, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(768, 136);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // sysMetroTileMails
            // 
            this.sysMetroTileMails.BackColor = System.Drawing.Color.SteelBlue;
            this.sysMetroTileMails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysMetroTileMails.Location = new System.Drawing.Point(8, 8);
            this.sysMetroTileMails.Margin = new System.Windows.Forms.Padding(8);
            this.sysMetroTileMails.Name = "sysMetroTileMails";
            this.sysMetroTileMails.Size = new System.Drawing.Size(240, 120);
            this.sysMetroTileMails.TabIndex = 0;
            this.sysMetroTileMails.TileTitle = "Mail";
            this.sysMetroTileMails.TileValue = "0";
            // 
            // sysMetroTileCalendar
            // 
            this.sysMetroTileCalendar.BackColor = System.Drawing.Color.Crimson;
            this.sysMetroTileCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysMetroTileCalendar.Location = new System.Drawing.Point(264, 8);
            this.sysMetroTileCalendar.Margin = new System.Windows.Forms.Padding(8);
            this.sysMetroTileCalendar.Name = "sysMetroTileCalendar";
            this.sysMetroTileCalendar.Size = new System.Drawing.Size(240, 120);
            this.sysMetroTileCalendar.TabIndex = 1;
            this.sysMetroTileCalendar.TileTitle = "Calendar";
            this.sysMetroTileCalendar.TileValue = "0";
            // 
            // sysMetroTileContact
            // 
            this.sysMetroTileContact.BackColor = System.Drawing.Color.DarkOrange;
            this.sysMetroTileContact.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysMetroTileContact.Location = new System.Drawing.Point(520, 8);
            this.sysMetroTileContact.Margin = new System.Windows.Forms.Padding(8);
            this.sysMetroTileContact.Name = "sysMetroTileContact";
            this.sysMetroTileContact.Size = new System.Drawing.Size(240, 120);
            this.sysMetroTileContact.TabIndex = 2;
            this.sysMetroTileContact.TileTitle = "Contact";
            this.sysMetroTileContact.TileValue = "0";
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            this.images.Images.SetKeyName(0, "blank.png");
            // 
            // SummaryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "SummaryView";
            this.Size = new System.Drawing.Size(768, 272);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
