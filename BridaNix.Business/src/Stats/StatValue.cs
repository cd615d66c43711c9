using System;

namespace BridaNix.Business.Stats
{
  /// <summary>
  /// Holds data available for the stats 
  /// </summary>
  public class StatValue
  {
    public StatValue()
    {
      // MinValue stands for no date set.
      Date = DateTime.MinValue;
    }  

    /// <summary>
    /// Gets or sets the department identifier.
    /// </summary>
    /// <value>
    /// The department identifier.
    /// </value>
    public int? DepartmentID { get; set; }

    /// <summary>
    /// Gets or sets the group identifier.
    /// </summary>
    /// <value>
    /// The group identifier.
    /// </value>
    public int? GroupID { get; set; }

    /// <summary>
    /// Gets or sets the user identifier.
    /// </summary>
    /// <value>
    /// The user identifier.
    /// </value>
    public int? UserID { get; set; }

    /// <summary>
    /// Gets or sets the custom field.
    /// </summary>
    /// <value>
    /// The custom field.
    /// </value>
    /// String used if we need to group by again but are still missing a few fields                                                                                    
    public string CustomFieldValue { get; set; }

    /// <summary>
    /// Gets or sets the date.
    /// </summary>
    /// <value>
    /// The date.
    /// </value>
    public DateTime Date { get; set; }

    /// <summary>
    /// Gets or sets the result value.
    /// </summary>
    /// <value>
    /// The result value.
    /// </value>
    public double Value { get; set; }
  }
}
