/*
 * Scores a survey on a five-star scale, in half-star steps, from the weighted average of its rated
 * answers.
 */
using System;

namespace BridaNix.HelperClasses.Surveys
{
    public class WeightedAverageFiveStarRating : ISurveyRatingMethod
    {
        #region ISurveyRatingMethod Members

        public double RateSurvey(Survey toRate)
        {
            double totalScore = 0;
            double totalWeight = 0;
            foreach (QuestionAnswer answer in toRate.Answers)
            {
                RatedAnswer a = answer as RatedAnswer;
                RatableQuestion q = answer.Question as RatableQuestion;
                // Only rated answers to ratable questions count, skipping unanswered ones
                // (AnswerValue -1) and questions with MaxValue 0. Each counted answer adds its
                // answer-to-max ratio times its weight.
                if (a != null && q != null && a.AnswerValue != -1 && q.MaxValue != 0)
                {
                    totalScore += (a.AnswerValue/q.MaxValue)*q.Weight;
                    totalWeight += q.Weight;
                }
            }

            //weighted average of response data times (5 stars / max rating)
            double computedScore = 0;
            // If nothing was counted this is 0/0, which is NaN. NaN > 0 is false, so the score
            // stays 0.
            double rawValue = (totalScore/totalWeight)*5;
            if (rawValue > 0)
            {
                // Rounds down to a half star: a rawValue of 3.7 gives Math.Floor(7.4)/2 = 3.5.
                computedScore = Math.Floor(rawValue*2)/2;
            }

            if (Double.IsNaN(computedScore))
                return 0;

            return computedScore;
        }

        #endregion
    }
}
