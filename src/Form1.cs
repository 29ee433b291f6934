/*
 * Reading the card clears the previous result, loads the holder through Funkce.LoadData into dzk,
 * and shows the status, name, surname and card number. Password entry opens only when CompareName
 * finds the holder as a registered user. Logging in checks the typed password against that same
 * dzk, so btnLogin_Click depends on a successful read first; the designer keeps both login
 * controls disabled until then.
 */
using System;
using System.Windows.Forms;

namespace SmartCard1_FORM
{
    /// <summary>
    /// Main form: reads the card, finds its holder in data.xml and checks the password.
    /// </summary>
    public partial class Form1 : Form
    {
        DataZKarty dzk;

        public Form1()
        {
            InitializeComponent();
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            lblSurname.Text = lblName.Text = lblCard.Text = lblUser.Text = lblResult.Text = txtPassword.Text = "";
            // Disabled on every read so that a failed or unregistered read leaves no login open
            // from the previous card.
            txtPassword.Enabled = btnLogin.Enabled = false;

            dzk = Funkce.LoadData();
            if (dzk.notConnect)
            {
                lblStatus.Text = SETUP.Connect_False().connect;
                return;
            }
            lblStatus.Text = SETUP.Connect_True().connect;
            lblSurname.Text = "Surname: " + dzk.prijmeni;
            lblName.Text = "Name: " + dzk.jmeno;
            lblCard.Text = "Card number: " + Funkce.IDCard;

            if (Funkce.CompareName(dzk.jmeno, dzk.prijmeni, dzk) == 1)
            {
                lblUser.Text = "Login: " + dzk.login + ", state: " + dzk.stav;
                txtPassword.Enabled = btnLogin.Enabled = true;
            }
            else
            {
                lblUser.Text = "The card holder is not a registered user.";
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (Funkce.ComparePasswd(txtPassword.Text, dzk.jmeno, dzk.prijmeni, dzk.login, dzk.hash) == 1)
                lblResult.Text = "Access granted for " + dzk.login + ".";
            else
                lblResult.Text = "Wrong password !";
        }
    }
}
