/*
 * Survey editor controls for free-text questions, which take no rating. Each Save copies the
 * required flag and the question text from the editor's settings into the serialisable question.
 * It stamps the edit time in UTC and sets the question type to short or long text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BridaNix.HelperClasses.Surveys.WebControls.Editors
{
public abstract class TextQuestionEditor : NonRatableQuestionEditor
{
    protected TextQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion) { }
}

public class ShortTextQuestionEditor : TextQuestionEditor
{
    public ShortTextQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base (surveyQuestion){}

    public override void Save(SerializableSurveyQuestion toSaveTo)
    {
        toSaveTo.IsRequired = this.RequiredSetting.Checked;
        toSaveTo.Question = this.QuestionTextSetting.Text;
        toSaveTo.QuestionEdited = DateTime.UtcNow;

        // Only a question whose SurveyQuestionID is still zero gets QuestionAdded set, so an
        // existing question keeps its earlier added time.
        if (toSaveTo.SurveyQuestionID == 0)
        {
            toSaveTo.QuestionAdded = DateTime.UtcNow;
        }

        toSaveTo.QuestionType = QuestionType.ShortText;
    }
}

public class LongTextQuestionEditor : TextQuestionEditor
{
    public LongTextQuestionEditor(SerializableSurveyQuestion surveyQuestion) : base(surveyQuestion) { }

    public override void Save(SerializableSurveyQuestion toSaveTo)
    {
        toSaveTo.IsRequired = this.RequiredSetting.Checked;
        toSaveTo.Question = this.QuestionTextSetting.Text;
        toSaveTo.QuestionEdited = DateTime.UtcNow;

        if (toSaveTo.SurveyQuestionID == 0)
        {
            toSaveTo.QuestionAdded = DateTime.UtcNow;
        }

        toSaveTo.QuestionType = QuestionType.LongText;
    }
}
}
