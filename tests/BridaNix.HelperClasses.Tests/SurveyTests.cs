using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data.Tests;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses.Surveys;
using BridaNix.HelperClasses.Surveys.WebControls;
using Xunit;

namespace BridaNix.HelperClasses.Tests
{
	/// <summary>
	/// A survey offered for a ticket, answered on the survey page (frmSurvey's control and its
	/// submit), and counted by the survey reports.
	/// </summary>
	[Collection("database")]
	public class SurveyTests
	{
		public SurveyTests(DatabaseFixture db) { }

		internal static SurveyDefinitionEntity Definition(string name, bool optionalRating = false)
		{
			var definition = new SurveyDefinitionEntity { SurveyName = name, HeaderText = "Tell us", ThankYouText = "Thanks" };
			definition.Save();
			var rating = new SurveyQuestionEntity { SurveyDefinitionID = definition.SurveyDefinitionID, QuestionNumber = 1, QuestionType = (int)QuestionType.Rating, Question = "How did we do?", Weight = 1, IsRequired = true, QuestionAdded = DateTime.UtcNow };
			rating.Save();
			new SurveyQuestionPredefinedAnswerEntity { SurveyQuestionID = rating.SurveyQuestionID, AnswerText = "1-5" }.Save();
			new SurveyQuestionEntity { SurveyDefinitionID = definition.SurveyDefinitionID, QuestionNumber = 2, QuestionType = (int)QuestionType.ShortText, Question = "Anything else?", QuestionAdded = DateTime.UtcNow }.Save();
			if (optionalRating)
			{
				var speed = new SurveyQuestionEntity { SurveyDefinitionID = definition.SurveyDefinitionID, QuestionNumber = 3, QuestionType = (int)QuestionType.Rating, Question = "How fast were we?", Weight = 1, QuestionAdded = DateTime.UtcNow };
				speed.Save();
				new SurveyQuestionPredefinedAnswerEntity { SurveyQuestionID = speed.SurveyQuestionID, AnswerText = "1-5" }.Save();
			}
			return definition;
		}

		internal static Guid Offer(SurveyDefinitionEntity definition)
		{
			var ticket = new TicketEntity
			{
				TicketNumber = TicketEntity.GenerateTicketNumber(DateTime.UtcNow), Subject = "Survey", DepartmentID = DepartmentEntity.Department_InternalUnassigned,
				GroupID = GroupEntity.Group_InternalUnassigned, UserID = UserEntity.User_Queue, TicketStatusID = 1, TicketPriorityID = 2, DateOpenedUTC = DateTime.UtcNow, IdleStartTimeUTC = DateTime.UtcNow
			};
			ticket.Save(0, InterfaceUsedTypes.AgentWebInterface);
			Guid guid;
			SurveyOfferFactory.GetSurveyUrlForTicket(ticket.TicketID, "ann@example.com", definition.SurveyDefinitionID, 0, out guid);
			return guid;
		}

		/// <summary>
		/// The survey page: the survey loaded for the offer and its control built; the customer picks
		/// the rating and types the text; the submit button posts back. Returns the failure shown, or null.
		/// </summary>
		internal static string Answer(Guid guid, string rating, string text)
		{
			var factory = new SurveyFactory();
			Survey survey = factory.GetExistingSurvey(guid);
			SurveyControl control = factory.GetSurveyControl(survey, guid);
			string failure = null;
			control.SuccessfulSubmit += (s, e) => survey.MarkAsAnswered(DateTime.UtcNow, guid);
			control.FailedSubmit += (s, e) => failure = e.ErrorMessage;
			typeof(Control).GetMethod("InitRecursive", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { null });

			// The rating is picked for the first question; any further rating question is left alone.
			foreach (RadioButton button in All(control).OfType<RatingRadioButtonList>().Take(1).SelectMany(l => All(l).OfType<RadioButton>()))
				button.Checked = button.Attributes["value"] == rating;
			foreach (TextBox box in All(control).OfType<TextBox>())
				box.Text = text;
			control.SubmitButton.RaisePostBackEvent("");
			return failure;
		}

		static IEnumerable<Control> All(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in All(child))
					yield return grandChild;
			}
		}

		static DataRow Report(Func<ReportConsoleEventArgs, DataTable> query, string surveyName)
		{
			var args = new ReportConsoleEventArgs { StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1), TimeZone = new EvbeDex.Common.TimeZone.TimeZoneInfo(0, "UTC", TimeZoneInfo.Utc) };
			return query(args).Rows.Cast<DataRow>().Single(r => (string)r["SurveyName"] == surveyName);
		}

		[Fact]
		public void Survey_AnsweredAndCounted()
		{
			SurveyDefinitionEntity definition = Definition("After ticket");
			Guid guid = Offer(definition);

			Assert.Null(Answer(guid, "4", "Quick and friendly"));

			SurveyOfferedEntity offered = SurveyOfferedEntity.GetBySurveyGuid(guid);
			Assert.NotNull(offered.AnsweredAt);
			Assert.Equal(4.0, offered.Rating);
			Assert.True(new SurveyFactory().GetExistingSurvey(guid).Answered);
			Assert.Equal(4.0, Convert.ToDouble(Report(e => QuerySurveys.Performance(e, null), "After ticket")["AverageRating"]));
			DataRow conversion = Report(e => QuerySurveys.ConversionRate(e, null), "After ticket");
			Assert.Equal(1, Convert.ToInt32(conversion["SurveysOffered"]));
			Assert.Equal(1, Convert.ToInt32(conversion["SurveysAnswered"]));
			Assert.Equal(100.0, Convert.ToDouble(conversion["SurveyConversionRate"]));
		}

		[Fact]
		public void SurveyRules_RequiredAnswersAndUnansweredRatings()
		{
			// A required rating left open fails the submit and stores nothing.
			Guid refused = Offer(Definition("Refused"));
			Assert.Equal("Question 1 is required.", Answer(refused, null, "No rating"));
			SurveyOfferedEntity notAnswered = SurveyOfferedEntity.GetBySurveyGuid(refused);
			Assert.Null(notAnswered.AnsweredAt);
			Assert.Null(notAnswered.Rating);

			// An optional rating left open does not count as the lowest rating.
			Guid guid = Offer(Definition("Optional speed", true));
			Assert.Null(Answer(guid, "4", ""));
			Assert.Equal(4.0, SurveyOfferedEntity.GetBySurveyGuid(guid).Rating);
		}

		[Fact]
		public void Survey_WithAChooseOneQuestionWithoutOptions_Loads()
		{
			SurveyDefinitionEntity definition = Definition("Choice without options");
			new SurveyQuestionEntity { SurveyDefinitionID = definition.SurveyDefinitionID, QuestionNumber = 3, QuestionType = (int)QuestionType.ChooseOne, Question = "Which shop?", Weight = 1, RenderOption = 1, QuestionAdded = DateTime.UtcNow }.Save();
			Guid guid = Offer(definition);

			Survey survey = new SurveyFactory().GetExistingSurvey(guid);
			Assert.Equal(3, survey.Questions.Count);
		}
	}
}
