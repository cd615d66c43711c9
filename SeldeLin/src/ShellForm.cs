/*
 * Runs the service logic inside a window for /shell mode, starting it when the form loads and
 * stopping it when the form closes.
 */
using System;
using System.Windows.Forms;

namespace SeldeLin
{
    public partial class ShellForm : Form
    {
        private CalriFen TheService = new CalriFen();

        public ShellForm()
        {
            InitializeComponent();
        }

        private void ShellForm_Load(object sender, EventArgs e)
        {
            TheService.DoStart();
        }

        private void ShellForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TheService.DoStop();
        }
    }
}
