/*
 * While the truck is within 50 units and the game is outside the main menu, this goat hides its
 * own renderer and moves the shared GoatMaster onto itself. It also plays one of the master's
 * clips every 3–6 seconds. Out of range, it stops its audio and shows itself again. A collider on
 * the FrontGateCollider layer triggers the master's death and deactivates this goat.
 */
using UnityEngine;

public class Goat : MonoBehaviour 
{
	private AudioSource audioSource;
	public bool isCollected;
	public bool hasMaster;
	private Renderer rend;

	private float randomInterval;
	private float timeSinceLastPlay;
	private bool shouldPlay = true;
	
	// Use this for initialization
	void Start () 
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = false;
		rend = renderer;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.layer == LayerMask.NameToLayer("FrontGateCollider"))
		{
			GoatMaster.Instance.TriggerHit();
			isCollected = true;
			this.gameObject.SetActive(false);
		}
	}
	
	public void RemoveMaster()
	{
		hasMaster = false;
		rend.enabled = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		if(TruckMainSlave.Instance != null)
		{
			if(Vector3.Distance(TruckMainSlave.Instance.transform.position, transform.position) < 50f)
			{
				if(!MainMenuButtons.Instance.isInMainMenu)
				{
					if(!hasMaster)
					{
						GoatMaster.Instance.SetToSlave(this);
						hasMaster = true;
						rend.enabled = false;
					}
					
					rend.enabled = false;
					
					timeSinceLastPlay += Time.deltaTime;
					
					// randomInterval starts at 0, so the first clip plays on the first frame in
					// range. A new interval is drawn only when the source is idle.
					if(timeSinceLastPlay >= randomInterval)
					{
						if(!audioSource.isPlaying)
						{
							timeSinceLastPlay = 0;
							randomInterval = Random.Range(3f, 6f);
							
							audioSource.volume = SoundSettingsGUI.Instance.environmentVolume;
							audioSource.clip = GoatMaster.Instance.GetAudioClip();
							audioSource.Play();
						}
					}
				}
				else
				{
					rend.enabled = false;
				}
			}
			else
			{
				if(audioSource.isPlaying)
				{
					audioSource.Stop();
				}
				RemoveMaster();
			}
		}
	}
}
