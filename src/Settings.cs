/// <summary>
/// Typed static accessors over the UserPrefs store for the audio volumes and help flags, each keyed
/// by its property name. Initialize writes defaults only for keys not yet stored (volumes 1, both
/// help flags true), so saved choices survive startup. Defaults resets the two volumes and leaves
/// the help flags untouched.
/// </summary>
public static class Settings
{
	public static float MusicVolume
	{
		get
		{
			return UserPrefs.Float["MusicVolume"];
		}
		set
		{
			UserPrefs.Float["MusicVolume"] = value;
		}
	}
	
	public static float SoundVolume
	{
		get
		{
			return UserPrefs.Float["SoundVolume"];
		}
		set
		{
			UserPrefs.Float["SoundVolume"] = value;
		}
	}
	
	public static bool ShowTutorial
	{
		get
		{
			return UserPrefs.Bool["ShowTutorial"];
		}
		set
		{
			UserPrefs.Bool["ShowTutorial"] = value;
		}
	}

	public static bool ShowShopHelp
	{
		get
		{
			return UserPrefs.Bool["ShowShopHelp"];
		}
		set
		{
			UserPrefs.Bool["ShowShopHelp"] = value;
		}
	}

	public static void Initialize()
	{
		if ( !UserPrefs.HasKey("MusicVolume") )
		{
			MusicVolume = 1f;
		}
		if ( !UserPrefs.HasKey("SoundVolume") )
		{
			SoundVolume = 1f;
		}
		if ( !UserPrefs.HasKey("ShowTutorial") )
		{
			ShowTutorial = true;
		}
		if ( !UserPrefs.HasKey("ShowShopHelp") )
		{
			ShowShopHelp = true;
		}
	}

	public static void Defaults()
	{
		MusicVolume = 1f;
		SoundVolume = 1f;
	}
}
