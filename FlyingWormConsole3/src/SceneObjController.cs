using UnityEngine;

public class SceneObjController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Init();
    }

    //Call by other.
    // called at level launch
    public void  Init()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public GameObject GetLevelSceneObj(SceneType sType)
    {

        // The new scene object is parented under this controller, and its position is kept in
        // world space.
        GameObject battlesceneObj = GameObject.Instantiate(CommonMeth.LoadBGSenceType(sType));
        battlesceneObj.transform.parent = this.transform;
        return battlesceneObj;
    }

}
