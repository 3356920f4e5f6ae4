/*
 * Loads one hand-sword prefab per SwordType, then fits a left and a right copy under the given
 * hand transforms. It records the current type so that requesting the same type again keeps the
 * existing swords, while a different type destroys and replaces them. HandClickPointerRay reads
 * LNowHandesword and RNowHandesword to show or hide them.
 */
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
        foreach (SwordType swordType in System.Enum.GetValues(typeof(SwordType)))
        {
            GameObject swordPrefab = CommonMeth.LoadHandSword(swordType);
            if (swordPrefab != null)
            {
                m_allswordDic[swordType] = swordPrefab;
            }
            else
            {
                Debug.LogError("SwordType null,"+swordType);
            }
        }
    }

    //Create a F_sword Model
    public void CrateToSword(SwordType pan,Transform LParent,Transform RParent)
    {

        // Creates both hand swords when neither exists yet; swords of another type are replaced.
        if (m_allswordDic.ContainsKey(pan))
        {
            // Only the left sword is checked here. Destroy takes effect later, but both fields are
            // cleared at once, so the next block recreates the pair within this call.
            if (LNowHandesword != null && m_nowSwordType != pan)
            {
                Destroy(LNowHandesword);
                Destroy(RNowHandesword);
                LNowHandesword = null;
                RNowHandesword = null;
            }
            // A type with no loaded prefab never reaches this point, so it leaves any current
            // swords untouched.
            if(LNowHandesword==null && RNowHandesword == null)
            {
                GameObject leftSword = GameObject.Instantiate(m_allswordDic[pan]);
                leftSword.transform.parent = LParent;
                // The left copy differs from the right only by 180 degrees about local z.
                leftSword.transform.localEulerAngles = new Vector3(-90, 0, 180);  
                leftSword.transform.localPosition = new Vector3(0,0, 0);//手剑位置
                // Because the parent is set first, the local position and scale that follow are
                // relative to the hand transform.
                leftSword.transform.localScale = new Vector3(100,100,100);
                LNowHandesword = leftSword;

                GameObject rightSword = GameObject.Instantiate(m_allswordDic[pan]);
                rightSword.transform.parent = RParent;
                rightSword.transform.localEulerAngles = new Vector3(-90, 0, 0);
                rightSword.transform.localPosition = new Vector3(0, 0, 0);//手剑位置
                rightSword.transform.localScale = new Vector3(100,100,100)  ;
                RNowHandesword = rightSword;
                // The type is recorded only when a new pair is made, so a repeated call with the
                // same type keeps the existing swords.
                m_nowSwordType = pan;

            }

        }


    }

}
