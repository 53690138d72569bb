using UnityEngine;

public class SectorTrigger : MonoBehaviour {
	
	public string sectorName;
	
	// Use this for initialization
	void Start () 
	{
		// Empty names get this placeholder, which PlayerControl skips when setting curSector.
		if(sectorName == string.Empty)
		{sectorName = "<Nameless Sector>";} //for sectors without names, for usage in placeholder bits and WIP buildings.
	}
	
	// Update is called once per frame
	void Update () {
	}
}
