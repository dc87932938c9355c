using UnityEngine;
using System;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;

/*
===============================================================================
SaveManager Script
===============================================================================
Intent: 
  - Description:  Saves and loads user settings to the device

  - How it works:   Everything is stored through PlayerPrefs on the device.  Progress values are encrypted with SimplerAES
                    before they are stored.

  - Usage:          To save a file use SaveManager.SaveSomething()
                    To load use received = SaveManager Load.Something

===============================================================================
*/

//This is the partial class for user settings from the options menu
//VERY IMPORTANT: It must exactly match that of ALL partial classes of the SaveManager
//in order to have access to the SaveManager variables
public static partial class SaveManager
{
	public static int LoadShouldGetMultiplierMessage()
	{
		return PlayerPrefs.GetInt( "ShouldGetMultiplierMessage", 1 );
	}
	
	public static void SaveShouldGetMultiplierMessage()
	{
		PlayerPrefs.SetInt( "ShouldGetMultiplierMessage", 0 );
	}
	
	public static void SaveMultiplierBonus()
	{
		PlayerPrefs.SetInt( "MultiplierBonus", 1 );
	}
	
	public static bool LoadShouldGetAMultiplierBonus()
	{		
		if( PlayerPrefs.HasKey( "MultiplierBonus" ) )
			return false;
		else
		{
			SaveMultiplierBonus();
			return true;
		}
	}
	
	//Your last position in a level
	public static void SaveTruckLocation( string locationString )
	{
		PlayerPrefs.SetString( LoadCurrentLevel() + "LastLocation", locationString );
	}
	
	//Your last position in a level
	public static string LoadTruckLocation()
	{
		return PlayerPrefs.GetString( LoadCurrentLevel() + "LastLocation" );
	}
	
	//Saves a volume to playerpref
	public static void SaveVolumeEnvironment( float amount )
	{
		PlayerPrefs.SetFloat( "VolumeEnvironment", amount );
	}
	
	//Loads a volume from playerpref
	public static float LoadVolumeEnvironment()
	{
		if( PlayerPrefs.HasKey( "VolumeEnvironment" ) )
			return PlayerPrefs.GetFloat( "VolumeEnvironment" );
		else
			return 1;
	}
	
	//Saves a volume to playerpref
	public static void SaveVolumeMenu( float amount )
	{
		PlayerPrefs.SetFloat( "VolumeMenu", amount );
	}
	
	//Loads a volume from playerpref
	public static float LoadVolumeMenu()
	{
		if( PlayerPrefs.HasKey( "VolumeMenu" ) )
			return PlayerPrefs.GetFloat( "VolumeMenu" );
		else
			return 1;
	}
	
	//Saves a volume to playerpref
	public static void SaveVolumeTruck( float amount )
	{
		PlayerPrefs.SetFloat( "VolumeTruck", amount );
	}
	
	//Loads a volume from playerpref
	public static float LoadVolumeTruck()
	{
		if( PlayerPrefs.HasKey( "VolumeTruck" ) )
			return PlayerPrefs.GetFloat( "VolumeTruck" );
		else
			return 1;
	}
	
	//Saves your choice of frame rate, e.g. 25 or 60
	public static void SaveFPS( int index )
	{
		PlayerPrefs.SetInt( "SettingsFPS", index );
	}
	
	//Loads your chocie of frame rate, e.g. 25 or 60
	public static int LoadFPS()
	{
		if( PlayerPrefs.HasKey( "SettingsFPS" ) )
			return PlayerPrefs.GetInt( "SettingsFPS" );
		else
			return 30;
	}
	
	//Saves your choice of texture detail
	public static void SaveTextureDetail( int index )
	{
		PlayerPrefs.SetInt( "SettingsTextureDetail", index );
	}
	
	//Loads your chocie of texture detail
	public static int LoadTextureDetail()
	{
		if( PlayerPrefs.HasKey( "SettingsTextureDetail" ) )
			return PlayerPrefs.GetInt( "SettingsTextureDetail" );
		else
			return 2;
	}
	
	//Saves your choice of resolution detail
	public static void SaveResolutionDetail( int index )
	{
		PlayerPrefs.SetInt( "SettingsResolutionDetail", index );
	}
	
	//Loads your chocie of resolution detail
	public static int LoadResolutionDetail()
	{
		if( PlayerPrefs.HasKey( "SettingsResolutionDetail" ) )
			return PlayerPrefs.GetInt( "SettingsResolutionDetail" );
		else
			return 1;
	}
	
	//Saves your choice of shadow detail
	public static void SaveShadowDetail( int index )
	{
		PlayerPrefs.SetInt( "SettingsShadowDetail", index );
	}
	
	//Loads your chocie of shadow detail
	public static int LoadShadowDetail()
	{
		if( PlayerPrefs.HasKey( "SettingsShadowDetail" ) )
			return PlayerPrefs.GetInt( "SettingsShadowDetail" );
		else
			return 1;
	}
	
	//Saves your choice of terrain detail
	public static void SaveTerrainDetail( int index )
	{
		PlayerPrefs.SetInt( "SettingsTerrainDetail", index );
	}
	
	//Loads your chocie of terrain detail
	public static int LoadTerrainDetail()
	{
		if( PlayerPrefs.HasKey( "SettingsTerrainDetail" ) )
			return PlayerPrefs.GetInt( "SettingsTerrainDetail" );
		else
			return 1;
	}
	
	public static void SavePollVotingState( int currentPollNumber )
	{
		PlayerPrefs.SetInt( "PollVotingState", currentPollNumber );
	}
	
	//Users are eligible to vote if they havent already voted for this poll
	public static bool GetPollVotingState( int currentPollNumber )
	{
		if( PlayerPrefs.HasKey( "PollVotingState" ) )
		{
			if( PlayerPrefs.GetInt( "PollVotingState" ) < currentPollNumber ){
				return false;
			} else {
				return true;
			}
		}
		else
			return false;
	}
}

//This is the partial class for level and truck control
//VERY IMPORTANT: It must exactly match that of ALL partial classes of the SaveManager
//in order to have access to the SaveManager variables
public static partial class SaveManager{
	
	public static void SaveTutorialStates( string saveString )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( "TutorialStates", aes.Encrypt( saveString ) );
	}
	
	public static string LoadTutorialStates()
	{
		if( PlayerPrefs.HasKey( "TutorialStates" ) )
		{
			SimplerAES aes = new SimplerAES();
			return aes.Decrypt( PlayerPrefs.GetString( "TutorialStates" ) );
		} else
			return "true,true,true,true,true,true";
	}
	
	//Saves whether a user has purchased facebook or twitter
	//parameter name is either "Facebook" or "Twitter"
	public static void SaveSocialIAP( string name, string value = "1" )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( name, aes.Encrypt( value + name ) );
	}
	
	//Loads whether a user is eligable for Facebook or Twitter Free Item
	//parameter name is either "Facebook" or "Twitter"
	public static bool LoadSocialIAP( string name )
	{
		if( PlayerPrefs.HasKey( name ) )
			return true;
		else
			return false;
	}
	
	//Saves the latest level you were playing
	public static void SaveCurrentLevel( string levelName )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( "CurrentLevel", aes.Encrypt( levelName ) );
	}
	
	//Loads the latest level you were playing
	public static string LoadCurrentLevel()
	{
		if( PlayerPrefs.HasKey( "CurrentLevel" ) ){
	        SimplerAES aes = new SimplerAES();
			return aes.Decrypt( PlayerPrefs.GetString( "CurrentLevel" ) );
		}
		else
			return "Level1";
	}
	
	public static void SaveLevelUnlocks()
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( "LevelUnlocks", aes.Encrypt( LevelManager.Instance.GetLevelUnlocksSaveString() ) );
	}
	
	public static string LoadLevelUnlocks()
	{
		if( PlayerPrefs.HasKey( "LevelUnlocks" ) )
		{
	        SimplerAES aes = new SimplerAES();
			return  aes.Decrypt( PlayerPrefs.GetString( "LevelUnlocks" ) );
		} else
			return String.Empty;
	}
	
	//Saves which cameras the user has unlocked
	public static void SaveActiveCameras( string activeCameraString )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( "ActiveCameras", aes.Encrypt( activeCameraString ) );
	}
	
	//Loads which cameras the user has unlocked
	public static string LoadActiveCameras( )
	{
		if( PlayerPrefs.HasKey( "ActiveCameras" ) )
		{
			SimplerAES aes = new SimplerAES();
			return aes.Decrypt( PlayerPrefs.GetString( "ActiveCameras" ) );
		}
		else
			return String.Empty;
	}
	
	//Saves the objective states for a level
	public static void SaveObjectiveStates( string levelName, string stateString )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( levelName + "ObjectiveStates", aes.Encrypt( stateString ) );
	}
	
	//Loads the objective states for a level
	public static string LoadObjectiveStates( string levelName )
	{
		if( PlayerPrefs.HasKey( levelName + "ObjectiveStates" ) )
		{
	        SimplerAES aes = new SimplerAES();
			return aes.Decrypt( PlayerPrefs.GetString( levelName + "ObjectiveStates" ) );
		}
		else
			return String.Empty;
	}
	
	//Saves the best time for a timed race competition
	public static void SaveTimedRaceBestTimes( string levelName, int objectiveNumber, float time )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( levelName + "-" + "TimedRace" + "-" + objectiveNumber + "-BestTime", aes.Encrypt( time.ToString() ) );
	}
	
	//Loads out the best times in this mode
	public static float LoadTimedRaceBestTimes( string levelName, int objectiveNumber )
	{
		if( PlayerPrefs.HasKey( levelName + "-" + "TimedRace" + "-" + objectiveNumber + "-BestTime" ) ){
			SimplerAES aes = new SimplerAES();
			return float.Parse( aes.Decrypt( PlayerPrefs.GetString( levelName + "-" + "TimedRace" + "-" + objectiveNumber + "-BestTime"  ) ) 	);
		} else
			return -1;
	}
	
	//Saves the current game statistics
	public static void SaveStatistics( string truckName )
	{	
		PlayerPrefs.SetString( truckName + "Statistics", StatisticsManager.GetTruckStatistics().GetString() );
		PlayerPrefs.SetString( "OverallStatistics", StatisticsManager.GetOverallStatistics().GetString() );
	}
	
	//Loads the current game statistics
	public static void LoadTruckStatistics( string truckName )
	{
		if( PlayerPrefs.HasKey( truckName + "Statistics" ) )
		{
			string saveString = PlayerPrefs.GetString( truckName + "Statistics");
			string[] saveStrings = saveString.Split(','); 
			
			StatisticsManager.SetTruckStatistics( new Statistics( 
				float.Parse( saveStrings[ 0 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 1 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 2 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 3 ], CultureInfo.InvariantCulture ) )
			);
		} else
			StatisticsManager.SetTruckStatistics( new Statistics() );
	}
	
	public static Statistics GetTruckStatistics( string truckName )
	{
		if( PlayerPrefs.HasKey( truckName + "Statistics" ) )
		{
			string saveString = PlayerPrefs.GetString( truckName + "Statistics");
			string[] saveStrings = saveString.Split(','); 
			
			return new Statistics( 
				float.Parse( saveStrings[ 0 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 1 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 2 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 3 ], CultureInfo.InvariantCulture ) );
			
		} else
			return new Statistics();
	}
	
	//Loads the current game statistics
	public static void LoadOverallStatistics()
	{
		if( PlayerPrefs.HasKey( "OverallStatistics" ) )
		{
			string saveString = PlayerPrefs.GetString(  "OverallStatistics" );
			string[] saveStrings = saveString.Split(','); 
			
			StatisticsManager.SetOverallStatistics( new Statistics( 
				float.Parse( saveStrings[ 0 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 1 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 2 ], CultureInfo.InvariantCulture ),
				float.Parse( saveStrings[ 3 ], CultureInfo.InvariantCulture ) )
			);
		} else
			StatisticsManager.SetOverallStatistics( new Statistics() );
	}
	
	public static void SetFirstPlay( int number )
	{
		PlayerPrefs.SetInt( "FirstPlay", number );
	}
	
	public static bool IsFirstPlay( )
	{
		int value = PlayerPrefs.GetInt( "FirstPlay", 1 );
		
		if( value == 1 )
			return true;
		else
			return false;
	}
	
	//Save the current color Options
	public static void SaveColors()
	{		
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( TruckMainMaster.Instance.currentTruckName + "CurrentColorOptions", aes.Encrypt( Managers.SubstanceManager.GetColorsString() ) );
	}
	
	//Load in your last saved colors
	public static void LoadColors()
	{
		//It has saved colors, load them in
		if( PlayerPrefs.HasKey( TruckMainMaster.Instance.currentTruckName + "CurrentColorOptions" ) )
		{
			string colorString = PlayerPrefs.GetString( TruckMainMaster.Instance.currentTruckName + "CurrentColorOptions" );
			
			//Decrypt
			SimplerAES aes = new SimplerAES();
			colorString = aes.Decrypt( colorString );
			
			string[] colorStrings = colorString.Split( '|' );
			
			Managers.SubstanceManager.SetColors( colorStrings );
			
		}
		//No previous color saves, use default
		else
		{
			Managers.SubstanceManager.SetColors( 
					TruckMainSlave.Instance.colors.body, 
					TruckMainSlave.Instance.colors.metal, 
					TruckMainSlave.Instance.colors.tube, 
					TruckMainSlave.Instance.colors.axle, 
					TruckMainSlave.Instance.colors.ring, 
					TruckMainSlave.Instance.colors.spoke, 
					TruckMainSlave.Instance.colors.bolt );
			
		}
	}
	
	//Save the current body Options
	public static void SaveParts()
	{
		//A comma separated list of the numbers of the active body parts
		StringBuilder parts = new StringBuilder();
		
		string b = string.Empty;
				
			//Iterate through all of the truck parts and put them into a string to save for later
			foreach( Transform t in TruckMainSlave.Instance.bodyParts.transform )
			{
				if( t.gameObject.activeInHierarchy )
				{	
					parts.Append( b );
					parts.Append( int.Parse( Regex.Match( t.name.Substring( 0, 5 ), @"\d+" ).Value.ToString() ) );
					b = ",";
				}
			}
		
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( TruckMainSlave.Instance.name + "CurrentParts", aes.Encrypt( parts.ToString() ) );
	}
	
	public static void LoadParts()
	{
		//Check to see if any saves exist
		if( PlayerPrefs.HasKey( TruckMainSlave.Instance.name + "CurrentParts" ) )
		{
			//Get the current body options
			string partString = PlayerPrefs.GetString( TruckMainSlave.Instance.name + "CurrentParts" );
			
			//Decrypt
			SimplerAES aes = new SimplerAES();
			partString = aes.Decrypt( partString );
			
			string[] currentParts = partString.Split( ',' );
			
			//Iterate through all of the truck parts and activate the ones whose names match a saved part number
			foreach( Transform t in TruckMainSlave.Instance.bodyParts.transform )
			{
				t.gameObject.SetActive( false );
				
				for( int n = 0; n < currentParts.Length; n++){
					if( Regex.Match( t.name.Substring( 0, 5 ), @"\d+" ).Value == currentParts[ n ] ){
						t.gameObject.SetActive( true );
					}
				}
			}
		}
		else
		{
			SaveParts();
		}
		
	}
	
	//Save the newest upgrades
	public static void SaveUpgradeUnlocks( string truckName, string unlocksString )
	{
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( truckName + "UpgradeUnlocks", aes.Encrypt( unlocksString ) );
	}
	
	//Recieve string of upgrades to be unlocked
	public static string LoadUpgradeUnlocks( string truckName )
	{
		if( PlayerPrefs.HasKey( truckName + "UpgradeUnlocks" ) )
		{
			string encryptString = PlayerPrefs.GetString( truckName + "UpgradeUnlocks" );
						
			SimplerAES aes = new SimplerAES();
			encryptString = aes.Decrypt( encryptString );
			
			return encryptString;
		} 
		else 
			return string.Empty;
	}
	
	//Save the current wheel and rim options
	public static void SaveWheels()
	{
		//A bundle of user entered "wheels", like raptor and 15inch quiet tires
		string wheelString = TruckMainMaster.Instance.GetWheelOption( true );
		
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( TruckMainMaster.Instance.currentTruckName + "CurrentWheelOption", aes.Encrypt( wheelString ) );
	}
	
	//Load the current wheel and rim options
	public static void LoadWheels()
	{
		CurrentWheelOption currentwheelOptions = new CurrentWheelOption();
		
		SimplerAES aes = new SimplerAES();
		
		//Check to see if any saves exist
		if( PlayerPrefs.HasKey( TruckMainMaster.Instance.currentTruckName + "CurrentWheelOption" ) )
		{
			string wheelString = aes.Decrypt( PlayerPrefs.GetString( TruckMainMaster.Instance.currentTruckName + "CurrentWheelOption"  ) );
			
			//Set the truck rim and tire specs
			string[] wheelStrings = wheelString.Split( ',' );
			
			currentwheelOptions.widthIndex = int.Parse( wheelStrings[0] );
			currentwheelOptions.heightIndex = int.Parse( wheelStrings[1] );
			currentwheelOptions.wheelSizeIndex = int.Parse( wheelStrings[2] );
			currentwheelOptions.wheelIndex = int.Parse( wheelStrings[3] );
			currentwheelOptions.tireIndex = int.Parse( wheelStrings[4] );
		}
		else
		{
			currentwheelOptions.widthIndex = TruckMainSlave.Instance.wheelOptions.widthDefault;
			currentwheelOptions.heightIndex = TruckMainSlave.Instance.wheelOptions.heightsDefault;
			currentwheelOptions.wheelSizeIndex = TruckMainSlave.Instance.wheelOptions.rimsDefault;
			currentwheelOptions.wheelIndex = TruckMainSlave.Instance.wheelOptions.wheelTypesDefault;
			currentwheelOptions.tireIndex = TruckMainSlave.Instance.wheelOptions.tireTypesDefault;
		}
		
		TruckMainMaster.Instance.SetWheelOption( currentwheelOptions );
	}
	
	//Save the current Powertrain options
	public static void SavePowertrain()
	{
		//A bundle of user entered "powertrains", like 4lo and nitro
		string powertrainString = TruckMainMaster.Instance.GetPowertrainOption( true );
		
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( TruckMainMaster.Instance.currentTruckName + "CurrentPowertrainOption", aes.Encrypt( powertrainString ) );
	}
	
	//Load the current Powertrain options
	public static void LoadPowertrain()
	{
		CurrentPowertrainOption currentPowertrainOptions = new CurrentPowertrainOption();
		
		SimplerAES aes = new SimplerAES();
		
		//Check to see if any saves exist
		if( PlayerPrefs.HasKey( TruckMainMaster.Instance.currentTruckName + "CurrentPowertrainOption" ) )
		{
			string powertrainString = aes.Decrypt( PlayerPrefs.GetString( TruckMainMaster.Instance.currentTruckName + "CurrentPowertrainOption"  ) );

			//Set the truck powertrain specs
			string[] powertrainStrings = powertrainString.Split( ',' );
			
			currentPowertrainOptions.power = int.Parse( powertrainStrings[0] );
			currentPowertrainOptions.traction = int.Parse( powertrainStrings[1] );
			currentPowertrainOptions.brakes = int.Parse( powertrainStrings[2] );
		}
		else
		{
			currentPowertrainOptions.power = 1;
			currentPowertrainOptions.traction = 1;
			currentPowertrainOptions.brakes = 1;
		}
		
		TruckMainMaster.Instance.SetPowertrainOption( currentPowertrainOptions );
	}
	
	//Save the current Suspension options
	public static void SaveSuspensions()
	{
		//A bundle of user entered "suspensions"
		string suspensionString = TruckMainMaster.Instance.GetSuspensionOption( true );
		
		SimplerAES aes = new SimplerAES();
		PlayerPrefs.SetString( TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionOption", aes.Encrypt( suspensionString ) );
	}
	
	//Load the current Suspension options
	public static void LoadSuspensions()
	{
		CurrentSuspensionOption currentSuspensionOptions = new CurrentSuspensionOption();
		
		SimplerAES aes = new SimplerAES();
		
		//Check to see if any saves exist
		if( PlayerPrefs.HasKey( TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionOption" ) )
		{
			string suspensionString = aes.Decrypt( PlayerPrefs.GetString( TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionOption"  ) );

			//Set the truck suspension specs
			string[] suspensionStrings = suspensionString.Split( ',' );
			
			currentSuspensionOptions.frontSuspTypeIndex = int.Parse( suspensionStrings[0] );
			currentSuspensionOptions.rearSuspTypeIndex = int.Parse( suspensionStrings[1] );
			currentSuspensionOptions.frontLiftIndex = int.Parse( suspensionStrings[2] );
			currentSuspensionOptions.rearLiftIndex = int.Parse( suspensionStrings[3] );
			currentSuspensionOptions.frontWidthIndex = int.Parse( suspensionStrings[4] );
			currentSuspensionOptions.rearWidthIndex = int.Parse( suspensionStrings[5] );
		}
		else
		{
			currentSuspensionOptions.frontSuspTypeIndex = 0;
			currentSuspensionOptions.rearSuspTypeIndex = 0;
			currentSuspensionOptions.frontLiftIndex = 2;
			currentSuspensionOptions.rearLiftIndex = 2;
			currentSuspensionOptions.frontWidthIndex = 0;
			currentSuspensionOptions.rearWidthIndex = 0;
		}
		
		TruckMainMaster.Instance.SetSuspensionOption( currentSuspensionOptions );
	}
	
	//Save the current Suspension tuning
	public static void SaveSuspensionTuning()
	{
		//A bundle of user entered suspension spring and damper amounts
		string suspensionTuningString = TruckMainMaster.Instance.GetSuspensionTuning( true );
		
		//Save locally
		PlayerPrefs.SetString( TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionTuning",  suspensionTuningString );
	}
	
	//Load the current Suspension tuning
	public static void LoadSuspensionsTuning()
	{
		CurrentSuspensionTuning currentTuning = new CurrentSuspensionTuning();
		
		//Check to see if any saves exist
		if( PlayerPrefs.HasKey( TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionTuning" ) )
		{
			string tuningString = PlayerPrefs.GetString( TruckMainMaster.Instance.currentTruckName + "CurrentSuspensionTuning" );

			//Set the truck suspension tuning
			string[] tuningStrings = tuningString.Split( ',' );
			
			currentTuning.frontSuspSpringAmount = float.Parse( tuningStrings[0], CultureInfo.InvariantCulture );
			currentTuning.rearSuspSpringAmount = float.Parse( tuningStrings[1], CultureInfo.InvariantCulture );
			currentTuning.frontSuspDampAmount = float.Parse( tuningStrings[2], CultureInfo.InvariantCulture );
			currentTuning.rearSuspDampAmount = float.Parse( tuningStrings[3], CultureInfo.InvariantCulture );
		}
		else
		{
			currentTuning.frontSuspSpringAmount = 0.5f;
			currentTuning.rearSuspSpringAmount = 0.5f;
			currentTuning.frontSuspDampAmount = 0.5f;
			currentTuning.rearSuspDampAmount = 0.5f;
		}
		
		TruckMainMaster.Instance.SetSuspensionTuning( currentTuning );
	}
	
	
	//Save the currently selected truck
	public static void SetCurrentTruck( string truckName )
	{
		PlayerPrefs.SetString( "CurrentTruck", truckName );
	}
	
	//Gets the currently selected truck
	public static string GetCurrentTruck()
	{
		if( PlayerPrefs.HasKey( "CurrentTruck" ) )
		{
			return PlayerPrefs.GetString( "CurrentTruck" );
		}
		else
			return "XJay";
	}
	
	//Saves a truck that the user has purchased
	public static void UnlockTruck( string truckName )
	{
		PlayerPrefs.SetInt( truckName, 1 );
	}
	
	//Loads out whether a truck is unlocked
	public static bool IsTruckUnlocked( string truckName )
	{
		if( PlayerPrefs.HasKey( truckName ) )
		{
			int value = PlayerPrefs.GetInt( truckName );
			
			if( value == 1 )
				return true;
			else
				return false;
			
		}
		else
			return false;
			
	}
	
	//Save the settings class
	public static void SaveSettings( Settings settings )
	{
		PlayerPrefs.SetString( "Settings", settings.GetString() );
	}
	
	//Load the settings class
	public static Settings LoadSettings()
	{
		//The passthrough setting object
		Settings settings = new Settings();
		
		if( PlayerPrefs.HasKey( "Settings" ) ){
			//Load the settings object
			settings = Settings.MakeSettings( PlayerPrefs.GetString( "Settings" ) );
		}
		
		return settings;
	}
	
	//Save the controlSettings class
	public static void SaveControlSettings( ControlSettings settings )
	{
		PlayerPrefs.SetString( "ControlSettings", settings.GetString() );
	}
	
	//Load the controlSettings class
	public static ControlSettings LoadControlSettings()
	{
		//The passthrough setting object
		ControlSettings settings = new ControlSettings();
		
		if( PlayerPrefs.HasKey( "ControlSettings" ) ){
			//Load the settings object
			settings = ControlSettings.MakeSettings( PlayerPrefs.GetString( "ControlSettings" ) );
		}
		
		return settings;
	}

	//Save the analytics
	public static void SaveAnalyitics()
	{
	}

}
