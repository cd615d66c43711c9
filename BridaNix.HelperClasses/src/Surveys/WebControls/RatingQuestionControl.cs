using System;
using System.Web.UI;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
	/// <summary>
	/// Question Control for the rating question type
	/// </summary>
	public class RatingQuestionControl : QuestionControl
	{
		/// <summary>
		/// Rating question drawn as a radio button list between the lower and upper limit.
		/// </summary>
		private readonly RatingRadioButtonList radioButtons;
		private readonly int lower;
		private readonly int upper;

		/// <summary>
		/// Create the question control and hook up the selected event
		/// </summary>
		/// <param name="entity">The db backing for the question</param>
		/// <param name="question">The UI question object</param>
		/// <param name="upperLimit">The upper limit for the rating</param>
		/// <param name="lowerLimit">The lower limit for the rating</param>
		public RatingQuestionControl(SurveyQuestionEntityBase entity, Question question, int upperLimit, int lowerLimit)
			: base(question)
		{
			lower = lowerLimit;
			upper = upperLimit;
			radioButtons = new RatingRadioButtonList
			{
				UpperLimit = upper,
				LowerLimit = lower,
				ShowNoAnswer = !Question.IsRequired,
				GroupName = Question.QuestionID.ToString()
			};
		}

		/// <summary>
		/// Called when the page initializes
		/// </summary>
		/// <param name="e">The EventArgs Data</param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Added in OnInit so the list is part of the control tree before postback data is
			// loaded.
			outerDiv.Controls.Add(radioButtons);
		}

		/// <summary>
		/// Gets the currently selected value
		/// </summary>
		public int SelectedValue
		{
			get
			{
				// No selection counts as no answer (-1), as N/A does.
				return radioButtons.SelectedValue == null ? -1 : Convert.ToInt32(radioButtons.SelectedValue);
			}
		}

		/// <summary>
		/// Checks to see if the input is valid
		/// </summary>
		/// <returns>if the input is valid and an error message</returns>
		public override QuestionValidationResult IsValid()
		{
			bool valid = true;
			var errorMessage = string.Empty;

			// Optional questions are always valid; required ones need a selection.
			if (Question.IsRequired)
			{
				if (radioButtons.SelectedValue == null)
				{
					valid = false;
					errorMessage = string.Format(IsRequiredErrorFormat, Question.QuestionNumber);
				}
			}
			return new QuestionValidationResult { IsValid = valid, ErrorMessage = errorMessage };
		}
	}
}
