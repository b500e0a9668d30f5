using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using GameCore;


/// <summary>
/// Date and time saved as six int tags, without milliseconds or DateTimeKind.
/// </summary>
public class SerializableDateTime : OptionsBase
{
    #region internal members
    int itD;
    int itM;
    int itY;
    int itHr;
    int itMs;
    int itSs;
    #endregion

    #region public members
    #region methods
    /// <summary>
    /// Creates a new instance of the SerializableDateTime class.
    /// </summary>
    public SerializableDateTime()
    {}

    /// <summary>
    /// Creates a new instance of the SerializableDateTime class.
    /// </summary>
    /// <param name="d">
    /// Date time instance.
    /// </param>
	public SerializableDateTime(DateTime d)
	{
		SetDate(d);
	}
    #endregion

    /// <value>
    /// Represents the day field of the serializable date time data.
    /// </value>
    public int Day
	{
		get
		{
			return itD;
		}
	
		set
		{
			itD = value;
		}
	}

    /// <value>
    /// Represents the month field of the serializable date time data
    /// </value>
    public int Month
	{
		get
		{
			return itM;
		}
	
		set
		{
			itM = value;
		}
	}

    /// <value>
    /// Represents the year field of the serializable date time data
    /// </value>
    public int Year
	{
		get
		{
			return itY;
		}
	
		set
		{
			itY = value;
		}
	}

    /// <value>
    /// Represents the hours field of the serializable date time data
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
    /// Represents the minutes field of the serializable date time data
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
    /// Represents the seconds field of the serializable date time data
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
        // Tag names must stay the ones Save writes, or saved dates no longer read back.
        reader.ReadIntTag("ItD", out itD);
        reader.ReadIntTag("ItM", out itM);
        reader.ReadIntTag("ItY", out itY);
        reader.ReadIntTag("ItHr", out itHr);
        reader.ReadIntTag("ItMs", out itMs);
        reader.ReadIntTag("ItSs", out itSs);
    }

    public void Save(TinyXmlWriter writer)
    {
        writer.WriteIntElement("ItD", Day);
        writer.WriteIntElement("ItM", Month);
        writer.WriteIntElement("ItY", Year);
        writer.WriteIntElement("ItHr", Hours);
        writer.WriteIntElement("ItMs", Minutes);
        writer.WriteIntElement("ItSs", Seconds);
    }
    #endregion

    #region static methods
    /// <summary>
    /// Convert a SerializableDateTimeData instance to a DateTime instance.
    /// </summary>
    /// <param name="d">
    /// The serializable date time data instance corresponding to the date time value to return in the DateTime instance.
    /// </param>
    /// <returns>DateTime</returns>
	public static DateTime ToDateTime(SerializableDateTime d)
	{
		// Throws ArgumentOutOfRangeException when a field is out of range. A default instance,
		// with every field zero, throws because month and day start at 1.
		return new DateTime(d.Year, d.Month, d.Day, d.Hours, d.Minutes, d.Seconds);
	}
    #endregion

    #region public methods
    /// <summary>
    /// Sert the data from DateTime instance to the SerializableDateTimeData instance
    /// </summary>
    /// <param name="d">
    /// The date time instance.
    /// </param>
	public void SetDate(DateTime d)
	{
		// Fractions of a second are dropped: 12:30:45.900 is stored as 12:30:45.
		itD = d.Day;
		itM = d.Month;
		itY = d.Year;

		itHr = d.Hour;
		itMs = d.Minute;
		itSs = d.Second;
	}
    #endregion
}
