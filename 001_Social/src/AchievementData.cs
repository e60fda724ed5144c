using System;
using UnityEngine;

/// <summary>
/// Contains the data to be saved about an individual achievement.
/// </summary>

public class AchievementData
{
    /// <summary>
    /// Progress is kept between 0 and 100; Completed means exactly 100.
    /// </summary>
    private const int MAX_ACHIEVEMENT_PROGRESS = 100;
    private const int MIN_ACHIEVEMENT_PROGRESS = 0;

    private string id;			//Achievements id
    private string name;		//Achievements name
    private string description; //Achievements description
    private string iconId;		//Id to retrieve achievements icon
    private int    progress;	//Achievements progress, between 0 and 100
    private int    points;		//Points that this achievement scores
    private bool   reported;	//is this achievemente reported remotely


    /// <summary>
    /// Copies every field, including points, so the copy is independent of the original.
    /// </summary>
    public AchievementData(AchievementData original)
    {
        id = original.id;
        name = original.name;
        iconId = original.iconId;
        description = original.description;
        progress = original.progress;
        reported = original.reported;
        points = original.points;
    }

    public AchievementData()
    {
        SetDefaults();
    }

    public AchievementData(string theName)
    {
        SetDefaults();
        name = theName;
    }
    
    public AchievementData(string theId, string theName)
    {
        SetDefaults();
        id = theId;
        name = theName;
    }
    
    /// <summary>
    /// Gets the achievements id
    /// </summary>
    public string Id
    {
        get { return id; }
        set { id = value; }
    }
    
    /// <summary>
    /// Gets the achievements name.
    /// </summary>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// Gets the description of the achievement
    /// </summary>
    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    /// <summary>
    /// Gets the id string to identify the icon to draw.
    /// </summary>
    public string IconId
    {
        get { return iconId; }
        set { iconId = value; }
    }
    
    /// <summary>
    /// Gets the progress of the achievement between 0 and 100
    /// </summary>
    public int Progress
    {
        get { return progress; }
        set
        {
            // Values outside 0 to 100 are dropped and the old progress stays; nothing is clamped.
            if ( value >= MIN_ACHIEVEMENT_PROGRESS && value <= MAX_ACHIEVEMENT_PROGRESS )
            {
                progress = value;
            }
        }
    }


    /// <summary>
    /// Gets the points the achievement weights
    /// </summary>
    /// <value>
    /// The points.
    /// </value>
    public int Points
    {
        get
        {
            return points;
        }
        set
        {
            // Negative points are ignored and keep the old value; they are logged only in debug
            // builds.
            if ( value >= 0 )
            {
                points = value;
            }
            else
            {				
                if ( UnityEngine.Debug.isDebugBuild && LogManager.AllowsLog() )
                {
                    Debug.Log("Invalid value of " + value + " reported as achievement points " + Name);
                }
            }
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this <see cref="AchievementData"/> is reported
    /// </summary>
    public bool Reported
    {
        get { return reported; }
        set { reported = value; }
    }
    
    
    /// <summary>
    /// Points are not set here; they stay at 0 unless assigned.
    /// </summary>
    private void SetDefaults()
    {
        id = string.Empty;
        name = string.Empty;
        description = string.Empty;
        iconId = string.Empty;
        progress = 0;
        reported = false;
        
    }

    public BELVONIATag ConvertToTag()
    {
        BELVONIATag tag = new BELVONIATag("Achievement");
        tag.Attributes["id"] = id;
        tag.Attributes["name"] = name;
        // An empty description is left out of the tag; loading turns a missing one back into an
        // empty string.
        if (!string.IsNullOrEmpty(description))
        {
            tag.Attributes["description"] = description;
        }
        tag.Attributes["iconId"] = iconId;
        tag.Attributes["reported"] = reported ? "true" : "false";
        tag.Attributes["progress"] = progress.ToString();
        tag.Attributes["points"] = points.ToString();

        return tag;
    }

    public static AchievementData CreateWithTag(BELVONIATag tag)
    {
        // A null tag gives null.
        AchievementData achievementData = null;

        if (tag != null)
        {
            // A missing id loads as "invalid".
            string achId = (tag.Attributes.ContainsKey("id")) ? tag.GetStringAttribute("id") : "invalid";
            string achName = (tag.Attributes.ContainsKey("name")) ? tag.GetStringAttribute("name") : string.Empty;
            string achDescription = (tag.Attributes.ContainsKey("description")) ? tag.GetStringAttribute("description") : string.Empty;
            string achIconId = (tag.Attributes.ContainsKey("iconId")) ? tag.GetStringAttribute("iconId") : string.Empty;
            int achProgress = tag.GetIntAttribute("progress");
            bool achReported = tag.GetBoolAttribute("reported");
            int achPoints = tag.GetIntAttribute("points");

            achievementData = new AchievementData(achId, achName);
            achievementData.Description = achDescription;
            achievementData.IconId = achIconId;
            // Goes through the Progress and Points setters, so out-of-range saved values leave the
            // defaults of 0.
            achievementData.Progress = achProgress;
            achievementData.Reported = achReported;
            achievementData.Points = achPoints;
        }

        return achievementData;
    }

    public bool Completed()
    {
        return progress == MAX_ACHIEVEMENT_PROGRESS;
    }

    public override string ToString()
    {
        // Points are not included.
        return string.Format("[AchievementData: Id={0}, Name={1}, Description={2}, IconId={3}, Progress={4}, Reported={5}]", Id, Name, Description, IconId, Progress, Reported);
    }
}
