using UnityEngine;
using System.Collections.Generic;
using LitJson;

public static class JsonUtil
{
    //key class  : T 必须以  [Serializable] 标示类，不然编辑器无法显示





    /// <summary>  
    /// 类 ==》 json  
    /// </summary>  
    /// <typeparam name="T"></typeparam>  
    /// <param name="obj"></param>  
    /// <returns></returns>  
    public static string ToJson<T>(T obj)
    {
        // A null object serialises to the text null, matching what FromJson checks for.
        if (obj == null)
        {
            return "null";
        }
        //类型判断，判断是否为collection（其实是特指list数组，是编辑器内泛型的类型判断）类型  
        if (typeof(T).GetInterface("IList") != null)
        {
            //使用泛型辅助类初始化T为一个字段，然后使用JSON初始化，并作出json：  
            string jsonText = JsonUtility.ToJson(new Pack<T>() { data = obj });
            //脱外壳：辅助类会在list外面加一个json，截取list：  
            return jsonText.Substring(8, jsonText.Length-9);
        }
        else
        {
            return JsonUtility.ToJson(obj);
        }
    }



    /// <summary>  
    /// json==》类  
    /// </summary>  
    /// <typeparam name="T"></typeparam>  
    /// <param name="json"></param>  
    /// <returns></returns>  
    public static T FromJson<T>(string json)
    {
        // The text null, matching ToJson's output, is read back as null only for reference types.
        if (json == "null" && typeof(T).IsClass)
        {
            return default(T);
        }
        //类是否为数据数组List
        if (typeof(T).GetInterface("IList") != null)
        {
            //给Json添加一个头套：
            json = "{\"data\":{data}}".Replace("{data}", json);
            return JsonUtility.FromJson<Pack<T>>(json).data;
        }
        else
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
    /// <summary>  
    /// 内部泛型类  
    /// </summary>  
    /// <typeparam name="T"></typeparam>  
    class Pack<T>
    {
        public T data;
    }
}
