/*
 * Counts calls and shows the running count in this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugTest : Singleton<BugTest>
{

    private int times = 0;
    public void AddTimes()
    {
        times += 1;
        this.GetComponent<Text>().text = times.ToString();
    }
}
