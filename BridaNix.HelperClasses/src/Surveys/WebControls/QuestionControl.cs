using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
	/// <summary>
	/// An abstract class to house basic behavior for all Question <see cref="WebControl"/>s.
	/// </summary>
	public abstract class QuestionControl : WebControl
	{
		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <returns></returns>
		public abstract QuestionValidationResult IsValid();

		/// <summary>
		/// Null until OnInit has run.
		/// </summary>
		protected HtmlGenericControl outerDiv;

		/// <summary>
		/// Gets the answers.
		/// </summary>
		/// <value>The answers.</value>
		protected IEnumerable<SurveyQuestionPredefinedAnswerEntity> Answers { get; private set; }
		/// <summary>
		/// Answers is set only by the constructor that takes them, and stays null otherwise.
		/// </summary>
		public Question Question { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="QuestionControl"/> class.
		/// </summary>
		protected QuestionControl()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QuestionControl"/> class.
		/// </summary>
		protected QuestionControl(Question question)
		{
			Question = question;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QuestionControl"/> class.
		/// </summary>
		protected QuestionControl(Question question, IEnumerable<SurveyQuestionPredefinedAnswerEntity> answers) : this(question)
		{
			Answers = answers;
		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);

			// The question text is HTML-encoded, but the required marker from the resource file is
			// inserted as-is.
			var questionLabel = new Literal
			                    {
				                    Text = string.Format("<div class='questionLabel'>{0} {1}</div>", System.Web.HttpUtility.HtmlEncode(Question.QuestionText), GetRequiredText())
					                    .Trim()
			                    };
			outerDiv = new HtmlGenericControl("div");
			outerDiv.Attributes["class"] = "contentPad";
			outerDiv.Controls.Add(questionLabel);
			Controls.Add(outerDiv);
		}

		private string GetRequiredText()
		{
			// The marker is shown only for required questions.
			if(!Question.IsRequired)
				return string.Empty;

			return ResourceManager.GetGlobalResourceString("~Survey.RequiredQuestion");
		}

		/// <summary>
		/// Read from the resource file on every access.
		/// </summary>
		protected string IsRequiredErrorFormat { get { return ResourceManager.GetGlobalResourceString("~Survey.IsRequiredErrorFormat"); } }
	}
}
