using System;
using System.Drawing;
using System.Windows.Forms;

namespace SetupSqlExpress
{
    /// <summary>
    /// Holds the two windows Program chooses between: the intro window, which asks for the SA
    /// password and runs the setup script, and the window that says the instance is already there.
    /// </summary>
    class FormHolder
    {
        public Form introForm;
        public Form alreadyInstalledForm;

        private TextBox passwordBox;
        private Button setupButton;
        private Label outcomeLabel;

        public FormHolder()
        {
            introForm = NewForm("Set up SQL Server Express");
            AddLabel(introForm, "This sets up the BridaNix database and its logins on the local SQL Server Express instance (.\\BridaNix).", 12, 12, 348, 40);
            AddLabel(introForm, "SA password:", 12, 61, 100, 20);
            passwordBox = new TextBox { Location = new Point(120, 58), Width = 240, UseSystemPasswordChar = true };
            introForm.Controls.Add(passwordBox);
            setupButton = new Button { Text = "Set up", Location = new Point(204, 96), Width = 75 };
            setupButton.Click += setupButton_Click;
            introForm.Controls.Add(setupButton);
            Button cancelButton = new Button { Text = "Close", Location = new Point(285, 96), Width = 75 };
            cancelButton.Click += delegate { introForm.Close(); };
            introForm.Controls.Add(cancelButton);
            introForm.AcceptButton = setupButton;
            introForm.CancelButton = cancelButton;
            outcomeLabel = AddLabel(introForm, "", 12, 134, 348, 40);

            alreadyInstalledForm = NewForm("SQL Server Express");
            AddLabel(alreadyInstalledForm, "The SQL Server Express instance BridaNix is already installed. Nothing needs to be set up.", 12, 12, 348, 40);
            Button okButton = new Button { Text = "OK", Location = new Point(285, 96), Width = 75 };
            okButton.Click += delegate { alreadyInstalledForm.Close(); };
            alreadyInstalledForm.Controls.Add(okButton);
            alreadyInstalledForm.AcceptButton = okButton;
            alreadyInstalledForm.CancelButton = okButton;
        }

        private static Form NewForm(string title)
        {
            return new Form
            {
                Text = title,
                ClientSize = new Size(372, 184),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen
            };
        }

        private static Label AddLabel(Form form, string text, int x, int y, int width, int height)
        {
            Label label = new Label { Text = text, Location = new Point(x, y), Size = new Size(width, height) };
            form.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Writes the setup script with the password given, runs it with sqlcmd and shows how it went.
        /// </summary>
        private void setupButton_Click(object sender, EventArgs e)
        {
            setupButton.Enabled = false;
            outcomeLabel.Text = "Running the setup script...";
            introForm.Refresh();
            try
            {
                SqlSetupScript.CreateScriptFile(passwordBox.Text);
                SqlSetupScript.ExecuteScriptFile();
                outcomeLabel.Text = "The setup script has run.";
            }
            catch (Exception ex)
            {
                outcomeLabel.Text = "The setup script could not be run: " + ex.Message;
                setupButton.Enabled = true;
            }
        }
    }
}
