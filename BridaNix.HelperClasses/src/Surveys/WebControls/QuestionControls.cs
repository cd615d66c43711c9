using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
    /// <summary>
    /// The control that displays this question type
    /// </summary>
    public class YesNoQuestionControl : QuestionControl
    {
        private readonly YesNoRenderOption renderOption;
        private readonly ListControl internalListControl;

        public YesNoQuestionControl(Question question, YesNoRenderOption renderOption)
            : base(question)
        {
            this.renderOption = renderOption;

            // Only the two render options are supported; any other value fails when the control is
            // built.
            switch (renderOption)
            {
                case YesNoRenderOption.RadioButtonList:
                    internalListControl = new RadioButtonList();
                    break;

                case YesNoRenderOption.DropDownList:
                    internalListControl = new DropDownList();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("renderOption");
            }
        }

        public int SelectedValue
        {
            get
            {
                // -1 means nothing is selected. The drop-down's "choose one" placeholder also
                // carries -1.
                int result = -1;

                if (int.TryParse(internalListControl.SelectedValue, out result))
                    return result;

                return -1;
            }
        }

        public string SelectedText
        {
            get
            {
                if (internalListControl != null && internalListControl.SelectedItem != null)
                {
                    return internalListControl.SelectedItem.Text;
                }

                return string.Empty;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Only the drop-down gets a placeholder item. Radio buttons can start with nothing
            // selected.
            if (renderOption == YesNoRenderOption.DropDownList)
            {
                internalListControl.Items.Add(GlobalStrings.ChooseOne, -1);
            }

            // This assumes the question passed in is a YesNoQuestion; any other type gives a null
            // reference here.
            YesNoQuestion question = this.Question as YesNoQuestion;
            internalListControl.Items.Add(GlobalStrings.Yes, question.YesValue);
            internalListControl.Items.Add(GlobalStrings.No, question.NoValue);

            this.outerDiv.Controls.Add(internalListControl);
        }

        public override QuestionValidationResult IsValid()
        {
            bool isValid = true;
            string errorMessage = string.Empty;

            // A required question fails when nothing is chosen. Yes or No values equal to -1 would
            // also count as unanswered.
            if (this.Question.IsRequired && this.SelectedValue == -1)
            {
                isValid = false;
                errorMessage = string.Format(IsRequiredErrorFormat, Question.QuestionNumber);
            }

            return new QuestionValidationResult() { IsValid = isValid, ErrorMessage = errorMessage };
        }
    }

    /// <summary>
    /// Class that renders a list of radio buttons in a table based on how the radio buttons are grouped
    /// </summary>
    public class RatingRadioButtonList : WebControl
    {
        /// <summary>
        /// Contains all the radio buttons in the control
        /// </summary>
        private readonly List<RadioButton> radioButtons = new List<RadioButton>();

        /// <summary>
        /// Gets or sets the low value
        /// </summary>
        public int LowerLimit { get; set; }

        /// <summary>
        /// Gets or sets the high value
        /// </summary>
        public int UpperLimit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to shows the N/A Option
        /// </summary>
        public bool ShowNoAnswer { get; set; }

        /// <summary>
        /// Gets or sets the groupName for the radio buttons
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets the value of the currently checked radio button
        /// </summary>
        public string SelectedValue
        {
            get
            {
                // SingleOrDefault throws if more than one button is checked; the shared GroupName
                // normally prevents that.
                var button = radioButtons.SingleOrDefault(r => r.Checked);

                if (button == null)
                    return null;

                return button.Attributes["value"];
            }
        }

        /// <summary>
        /// Called to initialize the control
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            HtmlTable htmlTable = new HtmlTable();
            HtmlTableRow radioButtonRow = new HtmlTableRow();
            HtmlTableRow lowerUpperRow = new HtmlTableRow();

            // Both limits are inclusive. For example, 1 to 5 gives five buttons. If LowerLimit is
            // greater than UpperLimit, no buttons are made.
            for (int i = LowerLimit; i <= UpperLimit; i++)
            {
                // create the html cell
                HtmlTableCell cell = new HtmlTableCell();

                // create the radio button
                RadioButton radio = new RadioButton() { GroupName = GroupName };
                radio.Attributes["value"] = i.ToString();
                radioButtons.Add(radio);
                cell.Controls.Add(radio);

                // add the cell to the html table row
                HtmlTableCell lowLimitCell, highLimitCell;
                if (i == LowerLimit)
                {
                    // The low label spans UpperLimit - LowerLimit columns, so the high label lands
                    // over the last button. For example, 1 to 5 gives a span of 4 plus 1 cell.
                    // When the limits are equal, only this label is made, with a span of 0.
                    lowLimitCell = new HtmlTableCell() { InnerHtml = string.Format("<span class='rating' >{0}</span>", i), ColSpan = UpperLimit - LowerLimit };
                    lowerUpperRow.Controls.Add(lowLimitCell);
                }
                else if (i == UpperLimit)
                {
                    highLimitCell = new HtmlTableCell() { InnerHtml = string.Format("<span class='rating' >{0}</span>", i) };
                    lowerUpperRow.Controls.Add(highLimitCell);
                }

                radioButtonRow.Controls.Add(cell); // add it to the other row
            }

            if (ShowNoAnswer)
            {
                HtmlTableCell naCell = new HtmlTableCell() { InnerHtml = string.Format("<span class='rating' style='padding-left:3px'>{0}</span>", GlobalStrings.NA) };
                HtmlTableCell radioBtnCell = new HtmlTableCell();
                RadioButton radio = new RadioButton() { GroupName = GroupName };
                // N/A posts back as -1, the same value used elsewhere for no answer.
                radio.Attributes["value"] = "-1";
                radioBtnCell.Controls.Add(radio);

                radioButtons.Add(radio);
                lowerUpperRow.Controls.Add(naCell);
                radioButtonRow.Controls.Add(radioBtnCell);
            }

            htmlTable.Controls.Add(lowerUpperRow); // add the lower Upper row first since the numbers will be rendered on top of the radio buttons
            htmlTable.Controls.Add(radioButtonRow); // add the radio buttons

            this.Controls.Add(htmlTable); // add the table to ourself
        }
    }
}
