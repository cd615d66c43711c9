/*
 * Renders a single-choice survey question as either a radio button list or a drop-down list,
 * chosen once in the constructor. OnInit fills the list with the answers ordered by AnswerID, uses
 * each AnswerValue as the item value, and adds the list to the inherited outer div. IsValid and
 * the selected-value properties then read that same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
    public class ChooseOneQuestionControl : QuestionControl
    {
        /// <summary>
        /// Parses the chosen item's value, so the "-1" placeholder yields -1. An empty selection
        /// does not parse, so read this only after IsValid passes.
        /// </summary>
        public int SelectedValue => Convert.ToInt32(list.SelectedValue);

        public string SelectedText => list.SelectedItem.Text;

        private readonly ListControl list;
        private readonly ChooseOneRenderOption renderOption;

        public ChooseOneQuestionControl(Question question, IEnumerable<SurveyQuestionPredefinedAnswerEntity> answers, ChooseOneRenderOption renderOption)
            : base(question, answers)
        {

            this.renderOption = renderOption;
            switch (renderOption)
            {
                case ChooseOneRenderOption.RadioButtonList:
                    list = new RadioButtonList();
                    break;
                case ChooseOneRenderOption.DropDownList:
                    list = new DropDownList();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(renderOption));
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Only optional drop-downs get the "-1" placeholder; a radio list can simply stay
            // unselected.
            if (!Question.IsRequired && renderOption == ChooseOneRenderOption.DropDownList)
            {
                list.Items.Add(GlobalStrings.ChooseOne, "-1");
            }

            list.Items.AddRange(Answers.OrderBy(a => a.AnswerID).Select(a => new ListItem(a.AnswerText, a.AnswerValue.ToString())).ToArray());
            outerDiv.Controls.Add(list);
        }

        public override QuestionValidationResult IsValid()
        {
            var isValid = true;
            var errormessage = string.Empty;

            // An empty value means no radio button was picked, and "-1" means the placeholder is
            // still chosen.
            if (Question.IsRequired && ((list.SelectedValue == "-1") || (list.SelectedValue == string.Empty)))
            {
                isValid = false;
                errormessage = string.Format(IsRequiredErrorFormat, Question.QuestionNumber);
            }

            return new QuestionValidationResult{ IsValid = isValid, ErrorMessage = errormessage };
        }
    }
}
