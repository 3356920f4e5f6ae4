/*
 * Steps through pages of a notice, one Text at a time. Start collects the Text of every child of
 * TextFather into itemText. OnClickRight and OnClickLeft, also bound to the O and P keys, move
 * pageIndex by one and enable only the Text at that index. Start does not change visibility, so
 * which page shows first depends on the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TishiMianze : MonoBehaviour {

    public GameObject TextFather;
    public List<Text> itemText;
    int pageIndex = 0;
    // Use this for initialization
    void Start () {

        for (int i = 0; i < TextFather.transform.childCount; i++)
        {
          
            // Children are appended after any entries already in itemText, so inspector entries
            // would shift which child matches pageIndex.
            itemText.Add(TextFather.transform.GetChild(i).GetComponent<Text>());
        }
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            OnClickRight();

        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            OnClickLeft();
        }
        
    }
    //下一个
    public  void  OnClickRight()
    {
        // Stops at the last child, so with 3 pages the index goes 0, 1, 2 and then stays at 2.
        if (pageIndex < TextFather.transform.childCount-1)
        {
            pageIndex = pageIndex + 1;
            print(pageIndex);
            for (int i = 0; i < itemText.Count; i++)
            {
                if (pageIndex ==i)
                {
                    itemText[i].enabled = true;
                }
                else
                {
                    itemText[i].enabled = false;
                }
            }
        }
    }
    public void OnClickLeft()
    {
        // Stops at the first page, so the index never goes below 0.
        if (pageIndex > 0)
        {
            pageIndex = pageIndex - 1;

            for (int i = 0; i < itemText.Count; i++)
            {
                if (pageIndex == i)
                {
                    itemText[i].enabled = true;
                }
                else
                {
                    itemText[i].enabled = false;
                }
            }
        }
    }
}
