/*
 * Loads the beatmap for the selected song when the component wakes. Module.json and Rhythm.json
 * are read from Application.dataPath plus "/StreamingAssets/" plus ParameterData.filebao. The
 * lists are deserialized with LitJson and stored in ParameterData.modules and
 * ParameterData.rhythms. OnGUI then draws each module's id, type and resource, and each rhythm's
 * time id, as on-screen labels.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

public class ReadDataParam : MonoBehaviour
{

    string RendbaoFile = "/StreamingAssets";
   /// <summary>
   /// The initializer runs when the component is created, so ChangeUI must have set filebao first.
   /// For a filebao of "Song1" the files sit in dataPath/StreamingAssets/Song1/.
   /// </summary>
   string Rendbao = "/StreamingAssets/" + ParameterData.filebao;

    private void Awake()
    {
        ReadJsonData();
    }

    // Use this for initialization
    void Start()
    {
        if (ParameterData.modules.Count < 0)
        {
           
            ReadJsonData();
        }

    }

    public void ReadJsonData()
    {
       // Throws if the file is missing, because the file is read straight from the path with no
       // check.
       List<Module> modules = JsonMapper.ToObject<List<Module>>
         (new JsonReader(System.IO.File.ReadAllText
         (Application.dataPath + Rendbao   +"/"+"Module.json")));

        ParameterData.modules = modules;

        for (int i = 0; i < modules.Count; i++)
        {
        }
         List<Rhythm> rhythms = JsonMapper.ToObject<List<Rhythm>>(new JsonReader(System.IO.File.ReadAllText(Application.dataPath + Rendbao +"/Rhythm.json")));
        ParameterData.rhythms = rhythms;
    }

    void OnGUI()
    {
        for (int i = 0; i < ParameterData.modules.Count; i++)
        {

            // Module rows are drawn at x = 200 and rhythm rows at x = 100. Rows are 20 px apart
            // starting at y = 120, so entry i sits at y = 100 + 20·(i+1).
            GUI.Label(new Rect(200, 100 + 20 * (i + 1), 400, 40),
            ParameterData.modules[i].ModuleId + "  " +
            ParameterData.modules[i].ModuleType + "   " +
            ParameterData.modules[i].ModelResource);
        }
       
        for (int i = 0; i < ParameterData.rhythms.Count; i++)
        {
            GUI.Label(new Rect(100, 100 + 20 * (i + 1), 400, 40),
            ParameterData.rhythms[i].TimeId.ToString());


        }
    }
   
    // Update is called once per frame
    void Update()
    {

    }

}
