using System;
using System.Web.UI.WebControls;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
    /// <summary>
    /// Base for survey questions answered in a TextBox. Derived controls set Multiline and
    /// TextBoxWidth.
    /// </summary>
    public abstract class TextQuestionControl : QuestionControl
    {
        #region Members and Properties
        protected readonly TextBox textBox;
        public string AnswerValue
        {
            get
            {
                return textBox.Text;
            }
        }
        #endregion
        #region Constructor
        protected TextQuestionControl()
        {
            // Created in the constructor so derived constructors can set the text mode and width
            // before OnInit adds the box.
            textBox = new TextBox();
        }
        #endregion
        #region Abstract Members
        /// <summary>
        /// Controls if a questions Asks Need to be put into one
        /// or multiple lines
        /// </summary>
        protected bool Multiline
        {
            get
            {
                return textBox.TextMode == TextBoxMode.MultiLine;
            }
            set
            {
                textBox.TextMode = value == true ? TextBoxMode.MultiLine : TextBoxMode.SingleLine;
            }
        }
        /// <summary>
        /// Determines the width of the Question textbox
        /// </summary>
        protected int TextBoxWidth
        {
            get
            {
                return textBox.Columns;
            }
            set
            {
                textBox.Columns = value;
            }
        }
        #endregion
        #region Override Members
        /// <summary>
        /// Handles Initialization Events for the Control
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // outerDiv exists only after base.OnInit runs, so the box is added after that call.
            outerDiv.Controls.Add(textBox);
        }
        /// <summary>
        /// Determines the validity of the Question - ensures
        /// that an entry is present if the question is required
        /// </summary>
        public override QuestionValidationResult IsValid()
        {
            bool passes = true;
            string message = string.Empty;
            // The comparison is exact, so a required answer that holds only spaces still passes.
            if (this.Question.IsRequired && textBox.Text == string.Empty)
            {
                passes = false;
                message = string.Format(IsRequiredErrorFormat, this.Question.QuestionNumber);
            }
     

            return new QuestionValidationResult() { IsValid = passes, ErrorMessage = message };
        }
        #endregion
    }
}
