using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
	/// <summary>
	/// Renders one multiple-choice question as a list of check boxes.
	/// </summary>
	public class ChooseManyQuestionControl : QuestionControl
	{
		private readonly CheckBoxList list = new CheckBoxList();

		public ChooseManyQuestionControl(IEnumerable<SurveyQuestionPredefinedAnswerEntity> answers)
			: base(null, answers)
		{
		}

		/// <summary>
		/// The checked choices, each as its answer value and its text.
		/// </summary>
		public IEnumerable<KeyValuePair<int, string>> CheckedItems
		{
			get
			{
				return list.Items.Cast<ListItem>().Where(i => i.Selected)
					.Select(i => new KeyValuePair<int, string>(Convert.ToInt32(i.Value), i.Text)).ToList();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			list.Items.AddRange(Answers.OrderBy(a => a.AnswerID).Select(a => new ListItem(a.AnswerText, a.AnswerValue.ToString())).ToArray());
			outerDiv.Controls.Add(list);
		}

		public override QuestionValidationResult IsValid()
		{
			if (Question.IsRequired && !CheckedItems.Any())
				return new QuestionValidationResult { IsValid = false, ErrorMessage = string.Format(IsRequiredErrorFormat, Question.QuestionNumber) };
			return new QuestionValidationResult { IsValid = true, ErrorMessage = string.Empty };
		}
	}
}
