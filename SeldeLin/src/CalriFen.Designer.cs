namespace SeldeLin
{
    partial class CalriFen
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
            // 
            // CalriFen
            // 
            this.AutoLog = false;
            this.ServiceName = "CalriFen";
        }
    }
}
