/*
 * Serializes the live Unity scene hierarchy, or the object hit by a ray from a named transform,
 * into JSON strings for an Android-side client that requests them through a Java callback proxy.
 * The Java caller's thread enters getJson, raises a volatile flag and spins. Update on Unity's
 * main thread sees the flag, builds the string with getAllGameObjects or getHandlerHit, stores it
 * in a shared static and clears the flag, which lets getJson return it. Scene export climbs from
 * each leaf up to its root, then recurses down through getChild, which turns each object into an
 * ItemInfo via writeJson and nests children as pre-rendered JSON array text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Every field except child is text, so JsonUtility writes them all as strings: vectors in the
/// parenthesized form from vector2String, and booleans as True or False from bool.ToString.
/// </summary>
[Serializable]
public class ItemInfo
{//名字  位置坐标 大小/缩放比例 层级 z值/层级 组件类型 形状 外观描述
    public string name;//命名
    public string instanceID;//唯一标识
    public string layer;//层 player,UI 蒙版
    public string position;//世界坐标/position
    public string quaternion;//四元数
    public string screenPos;//屏幕坐标/相对于预览画面 判定用户的方向
    public string rotation;//欧拉
    public string visible;
    public string collider;//有无碰撞体tag
    /// <summary>
    /// Holds a JSON array rendered as text, or stays null on leaf objects; JsonUtility writes that
    /// null as an empty string, which the Regex pass then removes.
    /// </summary>
    public string child;
}

/// <summary>
/// Filled by writeJson for objects carrying a UI Text; scale is the local scale written as (x,y,z).
/// </summary>
[Serializable]
public class TextItemInfo : ItemInfo
{
    public string text;
    public string scale;
    public int fontSize;
}

/// <summary>
/// Filled by writeJson for objects carrying a UI Image; image is the name of that Image's main
/// texture.
/// </summary>
[Serializable]
public class ImageItemInfo : ItemInfo
{
    public string image;
}

/// <summary>
/// Wrapper object for the root list, because JsonUtility needs an object at the top level rather
/// than a bare list.
/// </summary>
[Serializable]
public class SceneInfo
{
    public List<ItemInfo> GameObjects;
}

public class HVRDfx : MonoBehaviour {
    private static readonly string TAG = "Unity_HVRDfx";
    private static AndroidJavaObject javaPlayer = null;
    /// <summary>
    /// Eye and single cameras are cached statically and shared with world2ScreenPos, which looks up
    /// any that are still null.
    /// </summary>
    private static Camera leftCamera = null;
    private static Camera rightCamera = null;
    private static Camera singleCamera = null;

    // 持续监听标识
    private class VRUnityListener : AndroidJavaProxy {
        /// <summary>
        /// Implements the Java callback interface named here; Java reaches getJson by method name,
        /// so that name and its signature must match the interface.
        /// </summary>
        public VRUnityListener() : base("com.galvorio.dfx.RegisterCallback") { }

        /// <summary>
        /// Runs on the Java caller's thread, where Unity scene APIs are not to be used, so it only
        /// hands the work to Update and waits for it. Keys are matched by prefix, and any other key
        /// returns an empty string.
        /// </summary>
        private string getJson(string key) {
            try {
                if (key.StartsWith("getAllGameObjects")) {
                    getAll = true;

                    // Busy-waits until Update has stored allString and cleared the flag; because
                    // the flag is volatile, the cleared value and the string written before it
                    // become visible to this thread.
                    while (getAll) {
                    }

                    string rtJson = allString;
                    // Reset so the next request starts again from null.
                    allString = null;
                    HVRCORE.HVRLogCore.LOGI(TAG, "allGobj:" + rtJson);
                    return rtJson;
                } else if (key.StartsWith("getHandlerHit")) {
                    // The text after the prefix names the object to aim from, with every space
                    // removed: "getHandlerHit Right Controller" yields "RightController". An empty
                    // remainder makes getHandlerHit fall back to RightController.
                    hitString = key.Replace("getHandlerHit", "").Replace(" ", "");
                    // hitString is written before the flag is raised because Update reads it as
                    // the input name and then overwrites it with the result.
                    getHit = true;

                    while (getHit) {
                    }

                    string rtJson = hitString;
                    hitString = null;
                    HVRCORE.HVRLogCore.LOGI(TAG, "handlerHit:" + rtJson);
                    return rtJson;
                }

                return "";
            } catch (Exception e) {
                HVRCORE.HVRLogCore.LOGE(TAG, e.Message);
                HVRCORE.HVRLogCore.LOGE(TAG, e.StackTrace);
                return "";
            }
        }
    }

    /// <summary>
    /// Handoff slots between getJson and Update; the hit slot carries the request name in and the
    /// JSON result back out.
    /// </summary>
    private static string allString = null;
    private static string hitString = null;
    /// <summary>
    /// Raised by getJson and cleared by Update once the matching string is stored.
    /// </summary>
    private static volatile bool getAll = false;
    private static volatile bool getHit = false;
    /// <summary>
    /// Kept static so that pause and resume re-register the same proxy object.
    /// </summary>
    private static VRUnityListener _listenerInstance = null;

    /// <summary>
    /// javaPlayer is created before registering and connecting, since both skip their Java call
    /// while it is null. A missing camera object makes GetComponent throw; the exception is caught
    /// and logged after the Java setup is done, and world2ScreenPos retries the lookup later.
    /// </summary>
    void Start() {
        try {
            AndroidJavaObject ajo = getCurrentActivity();
            javaPlayer = new AndroidJavaObject("com/galvorio/dfx/AidlClient");
            RegisterJsonCallback();
            initConnection(ajo);

            if (!HVRCORE.HVRRenderMgrCore.mIsSinglePass) {
                GameObject leftGameObject = GameObject.Find("Left Camera");
                GameObject rightGameObject = GameObject.Find("Right Camera");
                leftCamera = leftGameObject.GetComponent<Camera>();
                rightCamera = rightGameObject.GetComponent<Camera>();
            } else {
                GameObject singleGameObject = GameObject.Find("Single Camera");
                singleCamera = singleGameObject.GetComponent<Camera>();
            }
        } catch (Exception e) {
            HVRCORE.HVRLogCore.LOGE(TAG, e.Message);
            HVRCORE.HVRLogCore.LOGE(TAG, e.StackTrace);
        }
    }

    /// <summary>
    /// Runs the requested export on the main thread. The result is stored before the flag is
    /// cleared, so the waiting getJson reads the new string.
    /// </summary>
    void Update() {
        if (getAll) {
            allString = getAllGameObjects();
            getAll = false;
        }

        if (getHit) {
            hitString = getHandlerHit(hitString);
            getHit = false;
        }
    }

    /// <summary>
    /// The activity returned here is passed to initConnection in Start and to unInit in OnDestroy.
    /// </summary>
    AndroidJavaObject getCurrentActivity() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void initConnection(AndroidJavaObject androidJavaObject) {
        HVRCORE.HVRLogCore.LOGI(TAG, "initConnection");

        if (javaPlayer != null) {
            javaPlayer.Call("initConnection", androidJavaObject);
        }
    }

    void unInit(AndroidJavaObject androidJavaObject) {
        HVRCORE.HVRLogCore.LOGI(TAG, "unInit");

        if (javaPlayer != null) {
            javaPlayer.Call("unInit", androidJavaObject);
        }
    }

    void RegisterJsonCallback() {
        HVRCORE.HVRLogCore.LOGI(TAG, "RegisterJsonCallback");

        if (_listenerInstance == null) {
            _listenerInstance = new VRUnityListener();
        }

        if (javaPlayer != null) {
            javaPlayer.Call("registerJsonCallback", _listenerInstance);
        } else {
            HVRCORE.HVRLogCore.LOGI(TAG, "java player is null");
        }
    }

    /// <summary>
    /// Detaches the listener by passing null through the same Java registration method.
    /// </summary>
    void UnregisterJsonCallback() {
        HVRCORE.HVRLogCore.LOGI(TAG, "UnregisterJsonCallback");

        if (javaPlayer != null) {
            javaPlayer.Call("registerJsonCallback", null);
        } else {
            HVRCORE.HVRLogCore.LOGI(TAG, "java player is null");
        }
    }

    /// <summary>
    /// Drops the Java callback while paused and registers the same proxy again on resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            UnregisterJsonCallback();
        } else {
            RegisterJsonCallback();
        }
    }

    void OnDestroy() {
        AndroidJavaObject ajo = getCurrentActivity();
        unInit(ajo);
    }

    //获取所有组件
    public static string getAllGameObjects() {
        // Returns the JSON of a SceneInfo whose GameObjects are the active root objects, or "fail"
        // if anything throws.
        try {
            List<Transform> roots = new List<Transform>();
            // FindObjectsOfType skips inactive objects, so roots are reached only through active
            // leaves.
            Transform[] transforms = FindObjectsOfType<Transform>();
            List<Transform> leaves = new List<Transform>();

            //找所有无子节点的gameobject
            for (int i = 0; i < transforms.Length; i++) {
                if (transforms[i].childCount == 0) {
                    leaves.Add(transforms[i]);
                }
            }

            //从子节点往回找，找到头节点
            Dictionary<Transform, bool> visited = new Dictionary<Transform, bool>();

            for (int i = 0; i < leaves.Count; i++) {
                Transform tf = leaves[i];

                // visited stops the climb at the first node already seen, so a shared ancestor and
                // its root are recorded only once. A root with no children is its own leaf and is
                // added on the first pass.
                while (!visited.ContainsKey(tf)) {
                    visited.Add(tf, true);

                    if (tf.parent == null) {
                        roots.Add(tf);
                        break;
                    }

                    tf = tf.parent;
                }
            }

            //向下遍历所有子节点
            SceneInfo scene = new SceneInfo();
            scene.GameObjects = new List<ItemInfo>();

            for (int i = 0; i < roots.Count; i++) {
                // getChild returns null for an inactive root, which is then left out.
                ItemInfo rootItem = getChild(roots[i]);

                if (rootItem != null)
                    scene.GameObjects.Add(rootItem);
            }

            // JsonUtility writes child as a quoted string. This replacement puts back the array
            // each child string holds, undoing only that string's escapes, and drops empty child
            // fields; quotes and brackets in names and texts stay as JsonUtility escaped them.
            return Regex.Replace(JsonUtility.ToJson(scene), ",\"child\":\"((?:[^\"\\\\]|\\\\.)*)\"",
                                m => m.Groups[1].Length == 0 ? "" : ",\"child\":" + Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));
        } catch (System.Exception e) {
            HVRCORE.HVRLogCore.LOGE(TAG, e.Message);
            HVRCORE.HVRLogCore.LOGE(TAG, e.StackTrace);
            return "fail";
        }
    }

    //根据名字获取需要的组件信息
    public static string getHandlerHit(string key) {
        // Casts a ray from the named object's transform along its forward axis, with no distance
        // limit, and returns the first object hit as ItemInfo JSON. Lookup and miss failures come
        // back as ErrorInfo JSON, a null key as plain text, and exceptions as "fail".
        try {
            if (key == null) {
                return "key is null";
            }

            GameObject gameObject = null;

            if (!key.Equals("")) {
                gameObject = GameObject.Find(key);
            } else {
                gameObject = GameObject.Find("RightController");
            }

            if (gameObject == null) {
                ErrorInfo errorItem = new ErrorInfo();
                errorItem.error = "handler not found";
                return JsonUtility.ToJson(errorItem);
            }

            RaycastHit hit;
            Transform rayOrignal = gameObject.transform;

            // TransformDirection(Vector3.forward) is the object's local +Z axis expressed in world
            // space.
            if (Physics.Raycast(rayOrignal.position, rayOrignal.TransformDirection(Vector3.forward), out hit)) {
                ItemInfo hitItem = writeJson(hit.transform);
                return JsonUtility.ToJson(hitItem);
            } else {
                ErrorInfo errorItem = new ErrorInfo();
                errorItem.error = "object not hit";
                return JsonUtility.ToJson(errorItem);
            }
        } catch (System.Exception e) {
            HVRCORE.HVRLogCore.LOGE(TAG, e.Message);
            HVRCORE.HVRLogCore.LOGE(TAG, e.StackTrace);
            return "fail";
        }
    }

    /// <summary>
    /// Works depth-first. It skips null or inactive objects, registers each visited object with the
    /// game object manager, and renders its active children into child as JSON array text. Each
    /// child's own child text is turned back into an array by the same Regex as in
    /// getAllGameObjects before it is appended, so every nesting level stays an array.
    /// </summary>
    internal static ItemInfo getChild(Transform tf) {
        if (tf == null) return null;

        if (!tf.gameObject.activeInHierarchy) return null;

        // 加入GameObjectManager
        HVRCORE.HVRGameObjectManager.getManagerInstance().addGameObject(tf.gameObject);
        ItemInfo item = writeJson(tf);

        // Leaf objects return with child still null.
        if (tf.childCount == 0) {
            return item;
        }

        List<ItemInfo> items = new List<ItemInfo>();

        for (int i = 0; i < tf.childCount; i++) {
            ItemInfo childItem = getChild(tf.GetChild(i));

            if (childItem != null)
                items.Add(childItem);
        }

        // When every child is inactive, items is empty and child becomes "[]".
        item.child = "[";

        foreach (ItemInfo entry in items) {
            item.child += Regex.Replace(JsonUtility.ToJson(entry), ",\"child\":\"((?:[^\"\\\\]|\\\\.)*)\"",
                                m => m.Groups[1].Length == 0 ? "" : ",\"child\":" + Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"));

            // IndexOf finds the entry by reference, because ItemInfo does not override Equals, so
            // only the last entry is written without a trailing comma.
            if (items.IndexOf(entry) != (items.Count() - 1)) {
                item.child += ",";
            }
        }

        item.child += "]";
        return item;
    }

    /// <summary>
    /// Chooses the most specific record type: when both components are present, the Image record
    /// replaces the Text record and the text fields are dropped. The shared fields are then filled
    /// for every type.
    /// </summary>
    internal static ItemInfo writeJson(Transform tf) {
        if (tf == null) {
            return null;
        }

        ItemInfo itemInfo = null;

        UnityEngine.UI.Text textInfo = tf.GetComponent<UnityEngine.UI.Text>();

        if (textInfo != null) {
            itemInfo = new TextItemInfo();
            ((TextItemInfo)itemInfo).text = textInfo.text;
            ((TextItemInfo)itemInfo).scale = vector2String(tf.localScale);
            ((TextItemInfo)itemInfo).fontSize = textInfo.fontSize;
        }

        UnityEngine.UI.Image imageInfo = tf.GetComponent<UnityEngine.UI.Image>();

        if (imageInfo != null) {
            itemInfo = new ImageItemInfo();
            ((ImageItemInfo)itemInfo).image = imageInfo.mainTexture.name;
        }

        if (itemInfo == null) {
            itemInfo = new ItemInfo();
        }

        itemInfo.name = tf.name;
        itemInfo.instanceID = tf.gameObject.GetInstanceID().ToString();
        itemInfo.layer = tf.gameObject.layer.ToString();
        Vector3 targetPos = new Vector3();

        // Layer 5 objects take the world point at their rect centre from getUIPositionVector3, and
        // other objects use their transform position; the same point also feeds screenPos.
        if (tf.gameObject.layer == 5) { // layer为5时
            targetPos = getUIPositionVector3(tf.gameObject);
        } else {
            targetPos = tf.position;
        }

        itemInfo.position = vector2String(targetPos);
        Quaternion q = tf.rotation;
        // Stored in x,y,z,w order; the rotation field below holds the Euler angles.
        itemInfo.quaternion = string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", q.x, q.y, q.z, q.w);
        itemInfo.screenPos = vector2String(world2ScreenPos(targetPos));
        itemInfo.rotation = vector2String(tf.eulerAngles);
        // When reached through getChild this is always True, because inactive objects are skipped
        // there.
        itemInfo.visible = tf.gameObject.activeInHierarchy.ToString();
        itemInfo.collider = hasCollider(tf.gameObject).ToString();
        return itemInfo;
    }

    /// <summary>
    /// Shifts from the pivot to the rect centre in local space, then converts to world space. For
    /// example, pivot (0,1) with size 100×40 gives a local offset of (50,-20,0). Without a
    /// RectTransform the access throws, and the plain position is returned instead.
    /// </summary>
    internal static Vector3 getUIPositionVector3(GameObject go) {
        if (go == null) {
            return new Vector3();
        }

        try {
            float x = go.GetComponent<RectTransform>().pivot.x;
            float y = go.GetComponent<RectTransform>().pivot.y;
            float width = go.GetComponent<RectTransform>().rect.width;
            float height = go.GetComponent<RectTransform>().rect.height;
            return go.transform.TransformPoint((0.5f - x) * width, (0.5f - y) * height, 0);
        } catch (System.Exception) {
            return go.transform.position;
        }
    }

    /// <summary>
    /// For example, (1.23456, -2) is written as (1.235,-2.000).
    /// </summary>
    internal static string vector2String(Vector2 vec) {
        // F3 with the invariant culture: no group separators and a point for decimals, so the
        // only commas inside the parentheses are those between the values.
        return string.Format(CultureInfo.InvariantCulture, "({0:F3},{1:F3})", vec.x, vec.y);
    }

    internal static string vector2String(Vector3 vec) {
        return string.Format(CultureInfo.InvariantCulture, "({0:F3},{1:F3},{2:F3})", vec.x, vec.y, vec.z);
    }

    /// <summary>
    /// Writes w first, unlike the x,y,z,w order that writeJson uses for the quaternion field.
    /// </summary>
    internal static string vector2String(Quaternion qua) {
        return string.Format(CultureInfo.InvariantCulture, "({0:F3},{1:F3},{2:F3},{3:F3})", qua.w, qua.x, qua.y, qua.z);
    }

    //世界坐标转屏幕坐标
    internal static Vector2 world2ScreenPos(Vector3 pos) {
        // Projects through both eye cameras and averages the two screen positions, so left x 400
        // and right x 480 give 440. Otherwise it uses the single camera, and failing that returns
        // (0,0) with an error log. The cached cameras are looked up again whenever any of the
        // three is null, and the Vector2 conversion drops the depth.
        if (leftCamera == null || rightCamera == null || singleCamera == null) {
            GameObject leftGameObject = GameObject.Find("Left Camera");
            GameObject rightGameObject = GameObject.Find("Right Camera");
            GameObject singleGameObject = GameObject.Find("Single Camera");

            if (leftGameObject != null) {
                leftCamera = leftGameObject.GetComponent<Camera>();
            }

            if (rightGameObject != null) {
                rightCamera = rightGameObject.GetComponent<Camera>();
            }

            if (singleGameObject != null) {
                singleCamera = singleGameObject.GetComponent<Camera>();
            }
        }

        if (leftCamera != null && rightCamera != null) {
            Vector2 leftVec = leftCamera.WorldToScreenPoint(pos);
            Vector2 rightVec = rightCamera.WorldToScreenPoint(pos);
            leftVec.x = (leftVec.x + rightVec.x) / 2;
            leftVec.y = (leftVec.y + rightVec.y) / 2;
            return leftVec;
        } else if (singleCamera != null) {
            return singleCamera.WorldToScreenPoint(pos);
        } else {
            HVRCORE.HVRLogCore.LOGE(TAG, "world2ScreenPos camera null");
            return new Vector2();
        }
    }

    //碰撞体判断
    internal static bool hasCollider(GameObject obj) {
        // Enabled 3D colliders are checked first, and 2D colliders only when none is found;
        // disabled colliders count as absent.
        Collider[] col = obj.GetComponents<Collider>();
        bool isCol = col.Any(c => c.enabled);

        if (isCol) return isCol;

        Collider2D[] col2d = obj.GetComponents<Collider2D>();
        isCol = col2d.Any(c2 => c2.enabled);
        return isCol;
    }
};
