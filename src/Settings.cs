using UnityEngine;

/*
===============================================================================
Settings Class
===============================================================================
Intent: 
  - Description:  Saves all user settings in a class for passing around the game

  - How it works:   The settings are serialized to a comma separated string and stored through the SaveManager.

  - Usage:          To save a file use SaveManager.SaveSomething()

===============================================================================
*/

public class Settings {
	
	public float sfxVolume;
	public float musicVolume;
	public int gfxQualityIndex;
	public UnitsOfMeasure.SystemOfUnits systemOfUnits;
	
	//Class constructor function, set all to default
	public Settings(){
		sfxVolume = 1f;
		musicVolume = 1f;
		gfxQualityIndex = 0;
		systemOfUnits = UnitsOfMeasure.SystemOfUnits.Imperial;
	}
	
	//Constructor with parameters
	public Settings( float sfxVolume, float musicVolume, int gfxQualityIndex, UnitsOfMeasure.SystemOfUnits systemOfUnits ){
		this.sfxVolume = sfxVolume;
		this.musicVolume = musicVolume;
		this.gfxQualityIndex = gfxQualityIndex;
		this.systemOfUnits = systemOfUnits;
	}
	
	//Serializes the class as a string for local save
	public string GetString( ){			
		string saveString = string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
				    					   sfxVolume, 
										   musicVolume, 
										   gfxQualityIndex,
				   						   (int)systemOfUnits);
		return saveString;
	}
	
	//Unserilize a class from a string
	public static Settings MakeSettings( string saveString ){
		
		string[] saveStrings = saveString.Split(',');
		Settings settings = new Settings( float.Parse( saveStrings[0], System.Globalization.CultureInfo.InvariantCulture ),
										  float.Parse( saveStrings[1], System.Globalization.CultureInfo.InvariantCulture ),
										  System.Convert.ToInt32( saveStrings[2] ),
										  (UnitsOfMeasure.SystemOfUnits)System.Convert.ToInt32( saveStrings[3] )
		);
		
		return settings;
	}

	//Sets and saves the sfx volume in settings object
	public void SetSfx( float sfxVolume ){
		this.sfxVolume = sfxVolume;
		
		//Reroute to setting object
		SaveManager.SaveSettings( this );
	}
	
	//Sets and saves the music volume in settings object
	public void SetMusic( float musicVolume ){
		this.musicVolume = musicVolume;
		
		//Reroute to setting object
		SaveManager.SaveSettings( this );
	}
	
	//Sets and saves the graphics quality in settings object
	public void SetGfx( int gfxQualityIndex ){
		this.gfxQualityIndex = gfxQualityIndex;
		
		//Reroute to setting object
		SaveManager.SaveSettings( this );
	}
	
	//Sets and saves the system of units in settings object
	public void SetUnits( int systemOfUnits ){
		this.systemOfUnits = (UnitsOfMeasure.SystemOfUnits)systemOfUnits;
		
		//Reroute to setting object
		SaveManager.SaveSettings( this );
	}
	
	//Returns the sfx volume from settings object
	public float GetSfx(){
		return sfxVolume;
	}
	
	//Returns the music volume from settings object
	public float GetMusic(){
		return musicVolume;
	}
	
	//Returns the graphics quality from settings object
	public int GetGfx(){
		return gfxQualityIndex;
	}
	
	//Returns the systemOfUnits
	public UnitsOfMeasure.SystemOfUnits GetUnits(){
		return systemOfUnits;
	}
}
