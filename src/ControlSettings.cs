using UnityEngine;

/*
===============================================================================
ControlSettings Class
===============================================================================
Intent: 
  - Description:  Saves all user ControlSettings in a class for passing around the game

  - How it works:   The control settings are serialized to a '|' separated string and stored through the SaveManager.

  - Usage:          To save a file use SaveManager.SaveSomething()

===============================================================================
*/

public class ControlSettings {
	
	public int steeringIndex;
	public int throttleIndex;
	public int reverseIndex;
	public int ebrakeIndex;
	public Vector2 steeringWheelPos;
	public Vector2 steeringArrowsPos;
	public Vector2 throttleArrowsPos;
	public Vector2 throttlePedalPos;
	public Vector2 speedoPos;
	public Vector2 tachPos;
	
	//Class constructor function, set all to default
	public ControlSettings(){
		steeringIndex = 0;
		throttleIndex = 0;
		reverseIndex = 0;
		ebrakeIndex = 0;
	}
	
	//Constructor with parameters
	public ControlSettings( int steeringIndex, int throttleIndex, int reverseIndex, int ebrakeIndex, Vector2 steeringWheelPos, Vector2 steeringArrowsPos, Vector2 throttleArrowsPos, Vector2 throttlePedalPos, Vector2 speedoPos, Vector2 tachPos ){
		this.steeringIndex = steeringIndex;
		this.throttleIndex = throttleIndex;
		this.reverseIndex = reverseIndex;
		this.ebrakeIndex = ebrakeIndex;
		
		this.steeringWheelPos = steeringWheelPos;
		this.steeringArrowsPos = steeringArrowsPos;
		this.throttleArrowsPos = throttleArrowsPos;
		this.throttlePedalPos = throttlePedalPos;
		
		this.speedoPos = speedoPos;
		this.tachPos = tachPos;
	}
	
	//Serializes the class as a string for local save
	public string GetString( ){			
		string saveString = string.Format( "{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}",
				    					   steeringIndex, 
										   throttleIndex, 
										   reverseIndex,
										   ebrakeIndex,
										   steeringWheelPos.MyToString(),
										   steeringArrowsPos.MyToString(),
										   throttleArrowsPos.MyToString(),
										   throttlePedalPos.MyToString(),
										   speedoPos.MyToString(),
										   tachPos.MyToString()
		);
		return saveString;
	}
	
	//Deserilize a class from a string
	public static ControlSettings MakeSettings( string saveString ){
		
		string[] saveStrings = saveString.Split('|');
		ControlSettings settings = new ControlSettings( int.Parse( saveStrings[0] ),
										  				int.Parse( saveStrings[1] ),
										  				int.Parse( saveStrings[2] ),
										  				int.Parse( saveStrings[3] ),
														saveStrings[4].MyToVector2(),
										  				saveStrings[5].MyToVector2(),
										  				saveStrings[6].MyToVector2(),
										  				saveStrings[7].MyToVector2(),
										  				saveStrings[8].MyToVector2(),
										  				saveStrings[9].MyToVector2()
		);
		
		return settings;
	}

	//Sets and saves the steeringIndex in ControlSettings object
	public void SetSteering( int steeringIndex ){
		this.steeringIndex = steeringIndex;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	
	//Sets and saves the throttleIndex in ControlSettings object
	public void SetThrottle( int throttleIndex ){
		this.throttleIndex = throttleIndex;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	
	//Sets and saves the reverseIndex in ControlSettings object
	public void SetReverse( int reverseIndex ){
		this.reverseIndex = reverseIndex;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	
	//Sets and saves the ebrakeIndex in ControlSettings object
	public void SetEbrake( int ebrakeIndex ){
		this.ebrakeIndex = ebrakeIndex;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	
	public void SetSteeringWheelPos( Vector2 steeringWheelPos ){
		this.steeringWheelPos = steeringWheelPos;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	public void SetSteeringArrowsPos( Vector2 steeringArrowsPos ){
		this.steeringArrowsPos = steeringArrowsPos;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	public void SetThrottleArrowsPos( Vector2 throttleArrowsPos ){
		this.throttleArrowsPos = throttleArrowsPos;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	public void SetThrottlePedalPos( Vector2 throttlePedalPos ){
		this.throttlePedalPos = throttlePedalPos;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	
	public void SetSpeedoPos( Vector2 speedoPos ){
		this.speedoPos = speedoPos;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	public void SetTachPos( Vector2 tachPos ){
		this.tachPos = tachPos;
		
		//Reroute to setting object
		SaveManager.SaveControlSettings( this );
	}
	
	//Returns the steeringIndex from ControlSettings object
	public int GetSteering(){
		return steeringIndex;
	}
	
	//Returns the throttleIndex from ControlSettings object
	public int GetThrottle(){
		return throttleIndex;
	}
	
	//Returns the reverseIndex from ControlSettings object
	public int GetReverse(){
		return reverseIndex;
	}
	
	//Returns the ebrakeIndex from ControlSettings object
	public int GetEbrake(){
		return ebrakeIndex;
	}
	
	public Vector2 	GetSteeringWheelPos(){
		return steeringWheelPos;
	}
	
	public Vector2 	GetSteeringArrowsPos(){
		return steeringArrowsPos;
	}
	
	public Vector2 	GetThrottleArrowsPos(){
		return throttleArrowsPos;
	}
	
	public Vector2 	GetThrottlePedalsPos(){
		return throttlePedalPos;
	}
	
	public Vector2  	GetSpeedoPos(){
		return speedoPos;
	}
	
	public Vector2 	GetTachPos(){
		return tachPos;
	}
}
