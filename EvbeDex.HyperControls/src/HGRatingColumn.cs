/*
 * Renders a numeric data field as a row of star images. The value is rounded down to the nearest
 * half, then drawn as full stars, at most one half star, and empty stars filling up to MaxRating.
 * The three image sources are written as given into img src attributes.
 */
using System;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    public class HGRatingColumn : HGDataColumn
    {
        private double maxRating;
        private string emptyStarImageSrc;
        public string EmptyStarImageSrc {
            get { return emptyStarImageSrc; }
            set { emptyStarImageSrc = value; }
        }

        private string halfStarImageSrc;
        public string HalfStarImageSrc
        {
            get { return halfStarImageSrc; }
            set { halfStarImageSrc = value; }
        }

        private string fullStarImageSrc;
        public string FullStarImageSrc
        {
            get { return fullStarImageSrc; }
            set { fullStarImageSrc = value; }
        }

        public double MaxRating
        {
            get
            {
                return maxRating;
            }
            set
            {
                maxRating = value;
            }
        }

        #region Constructor
        public HGRatingColumn(double maxRating)
        {
            this.maxRating = maxRating;
        }
  
        public HGRatingColumn(string DataField, string HeaderText, double maxRating) : base(DataField, HeaderText)
        {
            this.maxRating = maxRating;
            HorizontalAlign = HorizontalAlign.Center;
        }

        #endregion

        public override string RenderedString(object dataItem, string gridname, int rowNum)
        {
            double rating = Convert.ToDouble(DataBinder.GetPropertyValue(dataItem, DataField, DataFormatString));
            // Round the rating
            rating = Math.Floor(rating * 2) / 2;
            // Example with maxRating 5 and a value of 3.7: floor(7.4)/2 gives 3.5, so 3 full
            // stars, 1 half star and 5-3-1 = 1 empty star. The (int) cast truncates a fractional
            // maxRating.
            int numFullStars = (int)Math.Floor(rating), numHalfStars = ((rating % 1) != 0.0 ? 1 : 0), 
                numEmptyStars = (int)maxRating - numFullStars - numHalfStars;
            StringBuilder sb = new StringBuilder();
            // Above the maximum, e.g. 7 of 5, only floor(maxRating) full stars are drawn. With 5.5
            // of 5 this test is false, the empty count is -1, and the empty-star loop draws none.
            if (numFullStars > maxRating)
            {
                numFullStars = (int)Math.Floor(maxRating);
                numHalfStars = 0;
                numEmptyStars = 0;
            }
            for (int i = 0; i < numFullStars; i++)
	        {
                sb.AppendFormat("<img src='{0}' />", fullStarImageSrc);
	        }
            if (numHalfStars == 1)
            {
                sb.AppendFormat("<img src='{0}' />", halfStarImageSrc);
            }
            for (int i = 0; i < numEmptyStars; i++)
            {
                sb.AppendFormat("<img src='{0}' />", emptyStarImageSrc);
            }
            return sb.ToString();
        }
    }
}
