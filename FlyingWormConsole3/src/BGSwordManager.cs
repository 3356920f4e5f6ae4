using System;
using System.Collections.Generic;
using UnityEngine;
public class BGSwordManager : Singleton<BGSwordManager>
{
    private Dictionary<SwordType, GameObject> m_allswordDic = new Dictionary<SwordType, GameObject>();

    public GameObject LNowHandesword;
    public GameObject RNowHandesword;
    private SwordType m_nowSwordType;

    public void Awake()
    {
    }

    public void InitSwordSing()
    {
        //using reflectioon aprr, to push reasourse to list.   represent model 
        foreach (SwordType md in System.Enum.GetValues(typeof(SwordType)))
        {
            GameObject swordType = CommonMeth.LoadHandSword(md);
            if (swordType != null)
            {
                m_allswordDic[md] = swordType;
            }
            else
            {
                Debug.LogError("SwordType null,"+md);
            }
        }
    }

    //Create a F_sword Model
    public void CrateToSword(SwordType pan,Transform LParent,Transform RParent)
    {

        // Creates both hand swords when neither exists yet; swords of another type are replaced.
        if (m_allswordDic.ContainsKey(pan))
        {
            if (LNowHandesword != null && m_nowSwordType != pan)
            {
                Destroy(LNowHandesword);
                Destroy(RNowHandesword);
                LNowHandesword = null;
                RNowHandesword = null;
            }
            if(LNowHandesword==null && RNowHandesword == null)
            {
                GameObject swordLTran = GameObject.Instantiate(m_allswordDic[pan]);
                swordLTran.transform.parent = LParent;
                // The left sword is turned 180 degrees on z more than the right, so the pair
                // mirror each other.
                swordLTran.transform.localEulerAngles = new Vector3(-90, 0, 180);  
                swordLTran.transform.localPosition = new Vector3(0,0, 0);//手剑位置
                // The model is scaled by 100 to match the hand's scale.
                swordLTran.transform.localScale = new Vector3(100,100,100);
                LNowHandesword = swordLTran;

                GameObject swordRTran = GameObject.Instantiate(m_allswordDic[pan]);
                swordRTran.transform.parent = RParent;
                swordRTran.transform.localEulerAngles = new Vector3(-90, 0, 0);
                swordRTran.transform.localPosition = new Vector3(0, 0, 0);//手剑位置
                swordRTran.transform.localScale = new Vector3(100,100,100)  ;
                RNowHandesword = swordRTran;
                m_nowSwordType = pan;

            }

        }


    }

}
