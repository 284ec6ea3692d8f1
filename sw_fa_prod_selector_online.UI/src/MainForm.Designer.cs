namespace sw_fa_prod_selector_online.UI.Forms
{
    partial class MainForm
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

        private void InitializeComponent()
        {
            this.topPanel = new System.Windows.Forms.Panel();
            this.setUpLbl = new System.Windows.Forms.Label();
            this.setUpPic = new System.Windows.Forms.PictureBox();
            this.guestLbl = new System.Windows.Forms.Label();
            this.personPic = new System.Windows.Forms.PictureBox();
            this.titleLbl = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.bottomBackPanel = new System.Windows.Forms.Panel();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setUpPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.setUpLbl);
            this.topPanel.Controls.Add(this.setUpPic);
            this.topPanel.Controls.Add(this.guestLbl);
            this.topPanel.Controls.Add(this.personPic);
            this.topPanel.Controls.Add(this.titleLbl);
            this.topPanel.Controls.Add(this.logoPictureBox);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(550, 40);
            this.topPanel.TabIndex = 0;
            // 
            // setUpLbl
            // 
            this.setUpLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.setUpLbl.AutoSize = true;
            this.setUpLbl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.setUpLbl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.setUpLbl.Location = new System.Drawing.Point(504, 13);
            this.setUpLbl.Name = "setUpLbl";
            this.setUpLbl.Size = new System.Drawing.Size(32, 17);
            this.setUpLbl.TabIndex = 5;
            this.setUpLbl.Text = "设置";
            this.setUpLbl.Click += new System.EventHandler(this.setUpPic_Click);
            // 
            // setUpPic
            // 
            this.setUpPic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.setUpPic.BackColor = System.Drawing.Color.Transparent;
            this.setUpPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.setUpPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.setUpPic.Image = global::sw_fa_prod_selector_online.UI.Properties.Resources.setup;
            this.setUpPic.Location = new System.Drawing.Point(479, 9);
            this.setUpPic.Name = "setUpPic";
            this.setUpPic.Size = new System.Drawing.Size(24, 24);
            this.setUpPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.setUpPic.TabIndex = 4;
            this.setUpPic.TabStop = false;
            this.setUpPic.Click += new System.EventHandler(this.setUpPic_Click);
            // 
            // guestLbl
            // 
            this.guestLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.guestLbl.AutoSize = true;
            this.guestLbl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.guestLbl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.guestLbl.Location = new System.Drawing.Point(407, 13);
            this.guestLbl.Name = "guestLbl";
            this.guestLbl.Size = new System.Drawing.Size(32, 17);
            this.guestLbl.TabIndex = 3;
            this.guestLbl.Text = "登录";
            this.guestLbl.Click += new System.EventHandler(this.guestLbl_Click);
            // 
            // personPic
            // 
            this.personPic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.personPic.BackColor = System.Drawing.Color.Transparent;
            this.personPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.personPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.personPic.Image = global::sw_fa_prod_selector_online.UI.Properties.Resources.personnel;
            this.personPic.Location = new System.Drawing.Point(381, 8);
            this.personPic.Name = "personPic";
            this.personPic.Size = new System.Drawing.Size(24, 24);
            this.personPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.personPic.TabIndex = 2;
            this.personPic.TabStop = false;
            this.personPic.Click += new System.EventHandler(this.personPic_Click);
            // 
            // titleLbl
            // 
            this.titleLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.titleLbl.AutoSize = true;
            this.titleLbl.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.titleLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(23)))), ((int)(((byte)(31)))));
            this.titleLbl.Location = new System.Drawing.Point(40, 9);
            this.titleLbl.Name = "titleLbl";
            this.titleLbl.Size = new System.Drawing.Size(145, 22);
            this.titleLbl.TabIndex = 1;
            this.titleLbl.Text = "aldalix Briremex3D";
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.logoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.logoPictureBox.BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.logo;
            this.logoPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.logoPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.logoPictureBox.Location = new System.Drawing.Point(8, 8);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(24, 24);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            this.logoPictureBox.Click += new System.EventHandler(this.logoPictureBox_Click);
            // 
            // bottomBackPanel
            // 
            this.bottomBackPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomBackPanel.Location = new System.Drawing.Point(0, 0);
            this.bottomBackPanel.Name = "bottomBackPanel";
            this.bottomBackPanel.Size = new System.Drawing.Size(550, 798);
            this.bottomBackPanel.TabIndex = 2;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.bottomBackPanel);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomPanel.Location = new System.Drawing.Point(0, 40);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(550, 798);
            this.bottomPanel.TabIndex = 3;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackgroundImage = global::sw_fa_prod_selector_online.UI.Properties.Resources.loading;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(550, 838);
            this.ControlBox = false;
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.topPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(550, 6);
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setUpPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.Panel bottomBackPanel;
        private System.Windows.Forms.Label titleLbl;
        private System.Windows.Forms.PictureBox personPic;
        public System.Windows.Forms.Label guestLbl;
        private System.Windows.Forms.PictureBox setUpPic;
        private System.Windows.Forms.Label setUpLbl;
        public System.Windows.Forms.Panel bottomPanel;
    }
}
