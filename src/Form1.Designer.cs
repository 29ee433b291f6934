namespace SmartCard1_FORM
{
    partial class Form1
    {
        /// <summary>
        /// Lays out the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRead = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblSurname = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblCard = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // btnRead
            this.btnRead.Location = new System.Drawing.Point(12, 12);
            this.btnRead.Size = new System.Drawing.Size(100, 23);
            this.btnRead.Text = "Read card";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // lblStatus
            this.lblStatus.Location = new System.Drawing.Point(12, 42);
            this.lblStatus.Size = new System.Drawing.Size(360, 20);
            // lblSurname
            this.lblSurname.Location = new System.Drawing.Point(12, 72);
            this.lblSurname.Size = new System.Drawing.Size(360, 20);
            // lblName
            this.lblName.Location = new System.Drawing.Point(12, 102);
            this.lblName.Size = new System.Drawing.Size(360, 20);
            // lblCard
            this.lblCard.Location = new System.Drawing.Point(12, 132);
            this.lblCard.Size = new System.Drawing.Size(360, 20);
            // lblUser
            this.lblUser.Location = new System.Drawing.Point(12, 162);
            this.lblUser.Size = new System.Drawing.Size(360, 20);
            // txtPassword
            this.txtPassword.Location = new System.Drawing.Point(12, 192);
            this.txtPassword.Size = new System.Drawing.Size(200, 20);
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Enabled = false;
            // btnLogin
            this.btnLogin.Location = new System.Drawing.Point(220, 192);
            this.btnLogin.Size = new System.Drawing.Size(100, 23);
            this.btnLogin.Text = "Log in";
            this.btnLogin.Enabled = false;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // lblResult
            this.lblResult.Location = new System.Drawing.Point(12, 222);
            this.lblResult.Size = new System.Drawing.Size(360, 20);
            // Form1
            this.ClientSize = new System.Drawing.Size(384, 252);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblSurname);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblCard);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblResult);
            this.Text = "Card login";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblSurname;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblCard;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Label lblResult;
    }
}
