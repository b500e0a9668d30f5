using System;
using System.Diagnostics.CodeAnalysis;
using GameCore;


#region XML
/// <summary>
/// Represents the timespan field of the serializable time span.
/// </summary>
public class SerializableTimeSpan : OptionsBase
{
    #region internal members
    int itHr;
    int itMs;
    int itSs;
    #endregion

    #region public members
    #region methods
    /// <summary>
    /// Creates a new instance of the SerializableTimeSpan class.
    /// </summary>
    public SerializableTimeSpan()
    {}

    /// <summary>
    /// Creates a new instance of the SerializableTimeSpan class.
    /// </summary>
    /// <param name="pTimeSpan">
    /// The time span instance.
    /// </param>
	public SerializableTimeSpan(TimeSpan pTimeSpan)
	{
		// Whole days fold into hours: 1 day 2 h 30 min gives Hours 26, Minutes 30. A negative span
		// gives negative parts, so -1 h 30 min gives -1 and -30. Milliseconds are dropped.
		itHr = (int)pTimeSpan.TotalHours;
		itMs = pTimeSpan.Minutes;
		itSs = pTimeSpan.Seconds;
	}
    #endregion


    /// <value>
    /// Represents the hours field of the serializable time span.
    /// </value>
	public int Hours
	{
		get
		{
			return itHr;
		}
	
		set
		{
			itHr = value;
		}
	}

    /// <value>
    /// Represents the minutes field of the serializable time span.
    /// </value>
	public int Minutes
	{
		get
		{
			return itMs;
		}
	
		set
		{
			itMs = value;
		}
	}

    /// <value>
    /// Represents the seconds field of the serializable time span.
    /// </value>
	public int Seconds
	{
		get
		{
			return itSs;
		}
	
		set
		{
			itSs = value;
		}
	}
    #endregion

    #region serialization methods
    public void Load(TinyXmlReader reader)
    {
        // Tag names must stay the ones Save writes, or saved spans no longer read back.
        reader.ReadIntTag("ItHr", out itHr);
        reader.ReadIntTag("ItMs", out itMs);
        reader.ReadIntTag("ItSs", out itSs);
    }

    public void Save(TinyXmlWriter writer)
    {
        writer.WriteIntElement("ItHr", Hours);
        writer.WriteIntElement("ItMs", Minutes);
        writer.WriteIntElement("ItSs", Seconds);
    }
    #endregion

    #region static methods
    /// <summary>
    /// Convert a SerializableTimeSpanData instance to a TimeSpan instance.
    /// </summary>
    /// <param name="pSTimeSpan">
    /// The serializable time span data instance corresponding to the time span value to return in the TimeSpan instance.
    /// </param>
    /// <returns>TimeSpan</returns>
	public static TimeSpan ToTimeSpan(SerializableTimeSpan pSTimeSpan)
	{
		// The TimeSpan constructor accepts hours over 23, so 26 h 30 min comes back as 1.02:30:00.
		return new TimeSpan(pSTimeSpan.Hours, pSTimeSpan.Minutes, pSTimeSpan.Seconds);
	}
    #endregion

    #region public methods
    /// <summary>
    /// Sert the data from TimeSpan instance to the SerializableTimeSpanData instance.
    /// </summary>
    /// <param name="pTimeSpan">
    /// The time span instance. 
    /// </param>
	public void SetTime(TimeSpan pTimeSpan)
	{
		// Same rules as the constructor: days fold into hours and milliseconds are dropped.
		itHr = (int)pTimeSpan.TotalHours;
		itMs = pTimeSpan.Minutes;
		itSs = pTimeSpan.Seconds;
	}
    #endregion
}
#endregion
