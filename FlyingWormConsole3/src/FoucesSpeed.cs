/*
 * Runs one note object from its spawn point to MIddlePos and judges the player's hit. StartMove
 * hands iTween a three-point path that takes ParameterData.MoveTime seconds. OnCollisionEnter
 * branches on the other collider's layer. On the bomb layer it stops the tween and destroys the
 * note after a short delay, with a miss penalty. On the sphere layer it finds which controller hit
 * from the collider's hierarchy names and, for directional notes, checks the hit angle. A good hit
 * raises combo and score and spawns effects and the dynamic module. A wrong-direction hit resets
 * the combo. All scoring goes through the ParameterData statics and the BGDataManager,
 * BGSoundManager and GameMusicWork singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses how many points ScoreT awards for a successful hit on this note.
/// </summary>
public enum ScoreType
{
    Average,//平均
    Double,//双倍
    Deduction,//减分
    MeetBomb

}
public class FoucesSpeed : MonoBehaviour {

    public float speed;

    public Color Maincolor;//模组颜色
    public int Shape;//形状类型
    public string Effname;
    public int colorId;
    //手方向
    public int OrientationID;
    public GameObject orientationModle;
    public ScoreType ScoreType;

    // Use this for initialization
    void Start()
    {

        // Copied once at Start, so later changes to ParameterData.moveSpeed do not reach an
        // existing note.
        speed = ParameterData.moveSpeed;
    }
    /// <summary>
    /// Cleared when the note touches a bomb-layer object.
    /// </summary>
    public bool move = true;

    public Vector3 MIddlePos;
    public void StartMove()
    {
        // The path goes from the current position, to 10.5 units along negative Z, to MIddlePos.
        // MIddlePos must be set before this call because the array is built here.
        Vector3[] path = new Vector3[]{ transform.position , transform.position - Vector3.forward * 10.5f,MIddlePos};

        Hashtable hash = new Hashtable();
        hash.Add("path", path);     //路径
        // "time" covers the whole path, and the linear ease keeps the speed constant along it.
        hash.Add("time", ParameterData.MoveTime);   //平移所用的总时间
        hash.Add("easetype", iTween.EaseType.linear);  //动画类型  
        iTween.MoveTo(gameObject, hash);
    }
    //方向模型材质
    public void OritationSetColor()
    {
        if (orientationModle != null)
        {
            // Colors the direction marker's "_Color0" shader property with the background palette
            // color for colorId. Nothing happens when no marker model is assigned.
            orientationModle.GetComponent<Renderer>().material.SetColor(
                "_Color0",
                BgPainting_ColorControl.GetBGColor(colorId));
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        // Only the bomb and sphere layers are handled, and any other layer is ignored.
        int layer = collision.gameObject.layer;
        switch (layer)
        {
            case (int)RealModueLayer.ModuleBomb:
                // Needs the iTween component that iTween.MoveTo adds in StartMove, because
                // GetComponent returns null without it.
                transform.GetComponent<iTween>().isRunning = false;
                move = false;
                // The coroutine waits 0.15 s before destroying the note and applying the miss
                // penalty.
                StartCoroutine("StartDetroyIt");
                break;
            case (int)RealModueLayer.Shpere:
                // The first contact point stands for the hit position in the angle check and in
                // undirected hits.
                ContactPoint FirstPoint = collision.contacts[0];
                Vector3 collisionPo = FirstPoint.point;
                Vector3 ColorCenterOffset = transform.position - FirstPoint.point;
                Singleton<BGSoundManager>.Instance.PlaySound(SoundType.AudioHit);
                string SaberName = "";
                bool SaberVibDel = true;
                //根据名字判断部位
                if (collision.transform.parent.name.Contains("Enviroments"))
                {
                    SaberName = "Acvf";
                    // Hits from environment objects never vibrate a controller.
                    SaberVibDel = false;
                }
                else
                {

                    SaberName = collision.transform.parent.parent.parent.parent.name;
                }
                // Picks the controller to vibrate from its name. A name matching neither side
                // turns vibration off, and idHandle keeps its previous value.
                if (SaberName.Contains("HVRRightController"))
                {
                    idHandle = (int)HVRCORE.ControllerIndex.RIGHT_CONTROLLER;
                }
                else if (SaberName.Contains("HVRLeftController"))
                {
                    idHandle = (int)HVRCORE.ControllerIndex.LEFT_CONTROLLER;
                }
                else
                {
                    SaberVibDel = false;
                }
                //击打到球体
                if (OrientationID != (int)OrientationType.None)
                {
                    if (Cl_FindSphereHitSection.FindSphereHitSectionAllowableAngle(
                        transform,
                        collisionPo,
                        OrientationID,
                        SectionType.SectionOne,
                        AllowableAngleType.Angle_45))
                    {
                        HitComboTrue();
                        // A directional hit places the dynamic module at the note's centre, while
                        // an undirected hit (see below) uses the contact point.
                        HitShpereControl(PosNum, OrientationID, colorId, transform.position, Shape);
                        if (SaberVibDel)
                        {
                            HVRCORE.HvrApi.GetControllerHandle().GetControllerByIndex(idHandle).
                                 StartVibration(0.5f, 2, 1, HVRCORE.HVRPluginCore.HVRControllerWaveformType.Sine);
                        }
                  
                    }
                    else
                    {
                        Singleton<BGSoundManager>.Instance.PlaySound(SoundType.AudioHitWrong);
                        ParameterData.combo = 0;
                        // combofied drops by one per miss but never below 1, for example 3 to 2 to
                        // 1 and then it stays at 1.
                        if (ParameterData.combofied > 1)
                        {
                            ParameterData.combofied--;
                            Singleton<BGDataManager>.Instance.GetComboParameterGui(ParameterData.combofied);
                        }
                        // A wrong-direction hit removes the note at once, with no delay.
                        Destroy(gameObject);
                        break;
                    }
                }
                else
                {
                    HitComboTrue();
                    HitShpereControl(PosNum, OrientationID, colorId, collisionPo, Shape);
                    if (SaberVibDel)
                    {
                        HVRCORE.HvrApi.GetControllerHandle().GetControllerByIndex(idHandle).
                        StartVibration(1, 2, 1, HVRCORE.HVRPluginCore.HVRControllerWaveformType.Sine);
                    }
                }

                break;
        }
    }
    /// <summary>
    /// Defaults to 1 and is overwritten only when a controller name matches.
    /// </summary>
    private int idHandle = 1;
    IEnumerator StartDetroyIt()
    {
        yield return new WaitForSeconds(0.15f);

        // Destroy is deferred to the end of the frame, so the sound and penalty lines below still
        // run.
        Destroy(gameObject);
        Singleton<BGSoundManager>.Instance.PlaySound(SoundType.AudioHitMiss);

        ParameterData.combo = 0;
        if (ParameterData.combofied > 1)
        {
            ParameterData.combofied--;
            Singleton<BGDataManager>.Instance.GetComboParameterGui(ParameterData.combofied);
        }


    }
    //点击相同的模型 COMBO++ 加分++
    public void HitComboTrue()
    {
        // The combo is incremented before the test, so hits 1 to 9 of a streak use the first
        // effect set and the tenth hit onward uses the second.
        ParameterData.combo++;
        if (ParameterData.combo < 10)
        {
            CreatEffectLibone();

        }
        else
        {
            CreatEffectLibtwo();
        }
        Singleton<BGSoundManager>.Instance.PlaySound(SoundType.AudioAddScore);
        // Adds ScoreT's value for this note's ScoreType, which is negative for Deduction and
        // MeetBomb.
        ParameterData.curScore += ScoreT(ScoreType);
        ParameterData.curBeilv++;
        Singleton<BGDataManager>.Instance.ChangeComboPara(ParameterData.combo);
    }
    /// <summary>
    /// Forwarded as the position number to DynamicModule.HandleModule.
    /// </summary>
    public int PosNum = 1;
    public int AddScroe = 1;
    public void CreatEffectLibone()
    {

        // Unity's integer Random.Range excludes the upper bound, so id is 1 or 2 and the prefab is
        // "EffectLibrary1" or "EffectLibrary2". It spawns at the world origin and GameMusicWork
        // takes it over.
        int id = Random.Range(1, 3);
        string libName = "EffectLibrary" + id;
        GameObject _effect = Instantiate(Resources.Load("Prefabs/Effects/" + libName),
            new Vector3(0, 0, 0),Quaternion.identity) as GameObject;
        if (_effect!= null)
        {
            Singleton<GameMusicWork>.Instance.EffectLibController(_effect);
        }

    }


    public void CreatEffectLibtwo()
    {

        // Same draw as the first set, giving "EffTwoLibrary1" or "EffTwoLibrary2".
        int id = Random.Range(1, 3);
        string libName = "EffTwoLibrary" + id;
        GameObject _effect = Instantiate(Resources.Load("Prefabs/Effects/" + libName),
            new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        if (_effect != null)
        {
            Singleton<GameMusicWork>.Instance.EffectLibController(_effect);
        }
    }
    void OnCollisionExit(Collision collision)
    {
        int layer = collision.gameObject.layer;

        switch (layer)
        {
            case (int)RealModueLayer.ModuleBomb:
                break;
            case (int)RealModueLayer.Shpere:


                break;
        }
    }
  
    /// <summary>
    /// The effect spawns at the note's position. DestoryItime is added when missing so the effect
    /// removes itself; with its defaults, nowTime grows 5 per scaled second and passes 5 after
    /// about one second.
    /// </summary>
    public void CreatEffectsMIss(string Effnames)
    {
        GameObject effect = Instantiate(Resources.Load("Prefabs/Effects/" + Effnames),
            transform.position,
            Quaternion.identity) as GameObject;
        if (effect.GetComponent<DestoryItime>() == null)
        {
            effect.AddComponent<DestoryItime>();
        }
    }
    /// <summary>
    /// Same as the miss effect, but it returns the instance so the caller can move it.
    /// </summary>
    public GameObject CreatMoveEffects(string Effnames)
    {
        GameObject effect = Instantiate(Resources.Load("Prefabs/Effects/" + Effnames),
            transform.position,
            Quaternion.identity) as GameObject;
        if (effect.GetComponent<DestoryItime>() == null)
        {
            effect.AddComponent<DestoryItime>();
        }
        return effect;
    }
    public void CreatEffectsWinA(string Effnames,Vector3 forwad)
    {
        GameObject effect = Instantiate(Resources.Load("Prefabs/Effects/" + Effnames),
            transform.position,
            Quaternion.identity) as GameObject;
        // Facing the given direction lets the effect line up with the hit.
        effect.transform.forward = forwad;
        if (effect.GetComponent<DestoryItime>() == null)
        {
            effect.AddComponent<DestoryItime>();
        }
    }
    public void CreatTextEffect(string Effnames,Vector3 forwad)
    {
        GameObject effect = Instantiate(Resources.Load("Prefabs/Effects/" + Effnames),
           transform.position,
           Quaternion.identity) as GameObject;
        effect.transform.forward = forwad;
        if (effect.GetComponent<DestoryItime>() == null)
        {
            effect.AddComponent<DestoryItime>();
        }
    }

    /// <summary>
    /// Maps ids 0 to 8 to built-in Unity colors. Any other id, including negatives, falls back to
    /// red.
    /// </summary>
    public Color SetColor(int colorid)
    {
        Color InColor;
        switch (colorid)
        {
            case 0:
                InColor = Color.red;
                break;
            case 1:
                InColor = Color.green;
                break;
            case 2:
                InColor = Color.yellow;
                break;
            case 3:
                InColor = Color.blue;
                break;
            case 4:
                InColor = Color.gray;
                break;
            case 5:
                InColor = Color.grey;
                break;
            case 6:
                InColor = Color.cyan;
                break;
            case 7:
                InColor = Color.white;
                break;
            case 8:
                InColor = Color.magenta;
                break;
            default:
                InColor = Color.red;
                break;
        }
        return InColor;
    }


    //动态模型
    public void HitShpereControl(int PosNum,int dirNum,int col,Vector3 originalPos,int GraffitiType)
    {
        // The color comes from BgPainting_ColorControl's palette, not from SetColor.
        Singleton<DynamicModule>.Instance.HandleModule(gameObject, PosNum, dirNum, BgPainting_ColorControl.GetBGColor(col), originalPos, GraffitiType);
    }
    //加分
    public int ScoreT(ScoreType scoreType)
    {
        int points = 0;
        switch (scoreType)
        {
            case ScoreType.Average:
                points = ParameterData.comboParamater;
                break;
            case ScoreType.Double:
                points = ParameterData.comboParamater*2;
                break;
            case ScoreType.Deduction:
                points = -1;
                break;
            case ScoreType.MeetBomb:
                points = -2;
                break;
            default:
                points = 0;
                break;
        }
        return points;
    }

}
