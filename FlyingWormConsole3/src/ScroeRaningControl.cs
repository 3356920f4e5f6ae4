/*
 * Result screen: Start shows the final score and title, then turns curBeilv (the hit count) into a
 * star level of 1 to 5 through GetZhengcha and lights that many star objects. The K and L keys run
 * the same replay and return-home actions as the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen. It shows the score and turns on one star object for each earned level.
/// </summary>
public class ScroeRaningControl : UIPanelItem
{
    public Text text;
    public Text titles;
    public GameObject[] listxing;
    // Use this for initialization
    void Start()
    {
        text.text = ParameterData.curScore.ToString();
        titles.text = ParameterData.titles + " -100% COMPLETE";
        // Level is never below 1, so at least the first star lights whenever listxing has any
        // entries.
        int lv = GetZhengcha(ParameterData.curBeilv);
        for (int i = 0; i < listxing.Length; i++)
        {
            // Example: lv 3 turns on listxing[0], [1] and [2] and turns off the rest.
            if (i < lv)
            {
                listxing[i].SetActive(true);
            }
            else
            {
                listxing[i].SetActive(false);
            }
        }
    }
    //计算正确率
    int GetZhengcha(int curScore)
    {
  
        //最高得分相关公式
        float accuracy = (float)curScore / 2;
        
        
        print(curScore);
        int lv = 1;
        // Accuracy is half the hit count, so 150 hits gives 75, which falls in the 70–80 band and
        // returns level 3.
        if (accuracy <= 60)
        {
            lv = 1;

        }
        else if (accuracy <= 70 && accuracy > 60)
        {
            lv = 2;
        }
        else if (accuracy <= 80 && accuracy > 70)
        {
            lv = 3;
        }
        else if (accuracy <= 90 && accuracy > 80)
        {
            lv = 4;
        }
        else if (accuracy > 90)
        {
            // Reached only above 180 hits.
            lv = 5;

        }
        return lv;
    }

    public override void Init()
    {
        base.Init();
    }
    // Update is called once per frame
    void Update()
    {//再来一局   返回主界面
        if (Input.GetKeyDown(KeyCode.K))
        {
            GameAgin();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            ReturnHome();
        }
        
    }
   
    public void GameAgin()
    {
        print("JINchuuruuurhlskj");
        Singleton<GameMusicWork>.Instance.StarGame();
    }
    public void ReturnHome()
    {
        Singleton<GameMusicWork>.Instance.StartHome();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

}
