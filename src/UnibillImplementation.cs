/*
 * Starts the billing service and keeps its state, which InAppPurchaseGUI polls before it lists the
 * catalogue.
 */
using UnityEngine;

public class UnibillImplementation : MonoBehaviour
{
	static UnibillImplementation instance;
	public static UnibillImplementation Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UnibillImplementation>();
			}
			return instance;
		}
	}

	public UnibillState billerState
	{
		get { return Unibiller.State; }
	}

	void Start()
	{
		Unibiller.Initialise();
	}
}
