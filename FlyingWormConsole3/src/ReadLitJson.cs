/*
 * At start, reads Module.json and Rhythm.json from StreamingAssets under Application.dataPath with
 * LitJson, stores the lists in ParameterData.modules and ParameterData.rhythms, and logs each
 * module type. OnGUI then prints both lists as rows of text.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class ReadLitJson : MonoBehaviour
{
    void Start()
    {
       ReadJson(); 
        
    }

    public void ReadJson()
    {
        StreamReader sr = new StreamReader(Application.dataPath + $"/StreamingAssets/Module.json");
        JsonReader reader = new JsonReader(sr);
        print(reader.ToString());
        // A missing file throws when its StreamReader is opened and malformed JSON throws here;
        // either way the ParameterData assignments that follow do not run.
        List<Module> modules = JsonMapper.ToObject<List<Module>>(reader);
        sr.Close();
        ParameterData.modules = modules;
        for (int i = 0; i < modules.Count; i++)
        {
            print("mingzi:" + modules[i].ModuleType);
        }

        StreamReader sr1 = new StreamReader(Application.dataPath + $"/StreamingAssets/Rhythm.json");
        JsonReader reader1 = new JsonReader(sr1);
        print(reader1.ToString());
        ParameterData.rhythms = JsonMapper.ToObject<List<Rhythm>>(reader1);
        sr1.Close();

    }

    public void OnGUI()
    {
        GUI.Label(new Rect(200, 100, 400, 20), "mingzi:"+"   "+"Pamey:"+"    "+"URL:" + "    "+"ads:" + "    ");
        // Rows start 20 pixels below the header at y = 120. Rhythm rows reuse the same y positions
        // as module rows, so both lists draw on the same lines.
        if (ParameterData.modules.Count>0)
        {
            for (int i = 0; i < ParameterData.modules.Count; i++)
            {
                GUI.Label(new Rect(200, 100+20*(i+1), 400, 40), ParameterData.modules[i].ModuleId+"    "+ ParameterData.modules[i].ModuleType + "    " + ParameterData.modules[i].Orientation);
            }
        }
        if (ParameterData.rhythms.Count>0)
        {
            for (int i = 0; i < ParameterData.rhythms.Count; i++)
            {
                GUI.Label(new Rect(200, 100 + 20 * (i + 1), 400, 40), ParameterData.rhythms[i].TimeId + "    " + ParameterData.rhythms[i].ModuleId1 + "    " + ParameterData.rhythms[i].ModuleId10);
            }
        }
        
    }
}
