using UnityEngine;
using UnityEngine.UI;

public class ScroeControl : UIPanelItem
{
  

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Left empty; the base panel calls it.
    /// </summary>
    public override void Init()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
