/*
 * Abstract base for survey questions that carry a numeric weight, a maximum value and predefined
 * answers. Init runs the base setup and then copies Weight from the entity, while MaxValue and
 * PredefinedAnswers are left unset here.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public abstract class RatableQuestion : Question
    {
        public double Weight { get; set; }

        public double MaxValue { get; set; }

        public List<QuestionAnswer> PredefinedAnswers { get; set; }

        public override void Init(SurveyQuestionEntity questionEntity, int questionNumber)
        {
            base.Init(questionEntity, questionNumber);
            Weight = questionEntity.Weight;

        }
    }
}
