/*
 * Drives an on-screen diagnostics panel that follows the main camera and, every ten frames,
 * refreshes its text readouts and two scrolling frame-rate graphs. Start binds to scene objects by
 * name and to the SDK's controller, helmet and render handles. LateUpdate moves the panel on every
 * frame, then on refresh frames reads process memory, sysfs values, render statistics and yaw
 * angles. Each sysfs reader shows a zero reading when its file is missing or cannot be parsed. On
 * platforms other than Android, the frame rates are fixed at 60 and the version label is a fixed
 * string.
 */
using HVRCORE;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class HVRPerformanceCore : MonoBehaviour {
    private static readonly string TAG = "Unity_HVRPerformanceCore";
    private IRenderHandle mrenderHandle;
    /// <summary>
    /// Reused across refreshes; GetRenderStatics fills it by reference.
    /// </summary>
    private RenderStatistics renderStatistics = new RenderStatistics();

    private GameObject LineRenderGameObject, LineRenderGameObject2;//提交帧，渲染帧
    private LineRenderer lineSubmit, lineRenderer;
    /// <summary>
    /// Number of points in each graph line; it also sets the spacing deltax.
    /// </summary>
    private int lineLength = 40;
    private List<Vector3> lineSubmitPoints = new List<Vector3>();//存储渲染顶点
    private List<Vector3> lineRenderPoints = new List<Vector3>();//存储渲染顶点
    /// <summary>
    /// x-coordinates of the next submit and render points before the whole line shifts left.
    /// </summary>
    private float x = 0.0f;
    private float x2 = 0.0f;
    /// <summary>
    /// Graph height and width in line space: a full-scale reading is drawn length units high, and
    /// the lines span width units.
    /// </summary>
    private float length = 100;
    private float width = 200;
    private GameObject myCamera;
    private float deltax;

    /// <summary>
    /// Frame numbers of the last refresh and the current frame; a refresh needs a gap of deltaFrame
    /// frames.
    /// </summary>
    private float lateFrame = 0f;
    private float currentFrame = 0f;
    private const float deltaFrame = 10f;

    /// <summary>
    /// Bytes per mebibyte, used to scale the process memory reading.
    /// </summary>
    private const float Mb = 1024f * 1024.0f;

    private UnityEngine.UI.Text submitFrame, renderFrame, atwFrame;
    private UnityEngine.UI.Text processMemory, phoneTemp, cpuFreq, gpuFreq, batteryCurrent;
    private UnityEngine.UI.Text version;
    private UnityEngine.UI.Text controllerText, helmetText;
    private IController mController;
    private IHelmetHandle mHelmet;
    private UnityEngine.UI.Text priRes, secRes;
    private UnityEngine.UI.Text thermalLevel;

    /// <summary>
    /// Each lookup below uses an exact object name and throws if the object or component is
    /// missing, since Start has no catch; an empty controller index array would also throw on the
    /// last-index access.
    /// </summary>
    void Start() {
        // Takes the last valid index: the second one when both controllers are connected, the
        // only one when a single controller is.
        int[] c_indices = HvrApi.GetControllerHandle().GetValidIndices();
        mController = HvrApi.GetControllerHandle().GetControllerByIndex(c_indices[c_indices.Length - 1]);
        mHelmet = HvrApi.GetHelmetHandle();
        mrenderHandle = HvrApi.GetRenderHandle();
        myCamera = HVRLayoutCore.m_CamCtrObj.gameObject;

        LineRenderGameObject = GameObject.Find("submitline");
        LineRenderGameObject2 = GameObject.Find("renderline");
        lineSubmit = LineRenderGameObject.GetComponent("LineRenderer") as LineRenderer; //线段数据
        lineRenderer = LineRenderGameObject2.GetComponent("LineRenderer") as LineRenderer;
        // Lines start transparent and get their colours at the first refresh, so the flat starting
        // points are never shown.
        lineSubmit.startColor = Color.clear;
        lineSubmit.endColor = Color.clear;
        lineRenderer.startColor = Color.clear;
        lineRenderer.endColor = Color.clear;
        // With width 200 and 40 points, deltax is 5.
        deltax = width / lineLength;
        lineSubmit.positionCount = lineLength;//设置线段顶点数目
        lineRenderer.positionCount = lineLength;//设置线段顶点数目
        // Sets the baseline so the first refresh comes ten frames after Start.
        lateFrame = UnityEngine.Time.frameCount;

        submitFrame = GameObject.Find("submitFrame").GetComponent<UnityEngine.UI.Text>();
        submitFrame.color = UnityEngine.Color.blue;
        renderFrame = GameObject.Find("renderFrame").GetComponent<UnityEngine.UI.Text>();
        renderFrame.color = UnityEngine.Color.green;
        atwFrame = GameObject.Find("atwFrame").GetComponent<UnityEngine.UI.Text>();
        atwFrame.color = UnityEngine.Color.yellow;
        processMemory = GameObject.Find("processMemory").GetComponent<UnityEngine.UI.Text>();
        processMemory.color = new UnityEngine.Color(1.0f, 0.3f, 0.5f, 1.0f);
        phoneTemp = GameObject.Find("cpuTemp").GetComponent<UnityEngine.UI.Text>();
        phoneTemp.color = UnityEngine.Color.yellow;
        cpuFreq = GameObject.Find("cpuFreq").GetComponent<UnityEngine.UI.Text>();
        cpuFreq.color = new UnityEngine.Color(1.0f, 0.5f, 0.0f, 1.0f);
        gpuFreq = GameObject.Find("gpuFreq").GetComponent<UnityEngine.UI.Text>();
        gpuFreq.color = new UnityEngine.Color(0.5f, 1.0f, 0.0f, 1.0f);
        batteryCurrent = GameObject.Find("batteryCurrent").GetComponent<UnityEngine.UI.Text>();
        batteryCurrent.color = new UnityEngine.Color(0f, 0.5f, 1.0f, 1.0f);
        controllerText = GameObject.Find("controller").GetComponent<UnityEngine.UI.Text>();
        controllerText.color = UnityEngine.Color.white;
        helmetText = GameObject.Find("helmet").GetComponent<UnityEngine.UI.Text>();
        helmetText.color = UnityEngine.Color.white;
        version = GameObject.Find("version").GetComponent<UnityEngine.UI.Text>();
        priRes = GameObject.Find("priResolution").GetComponent<UnityEngine.UI.Text>();
        priRes.color = new UnityEngine.Color(1f, 0.54f, 0f, 1f);
        secRes = GameObject.Find("secResolution").GetComponent<UnityEngine.UI.Text>();
        secRes.color = UnityEngine.Color.cyan;
        thermalLevel = GameObject.Find("thermalLevel").GetComponent<UnityEngine.UI.Text>();
        thermalLevel.color = UnityEngine.Color.cyan;

        if (Application.platform == RuntimePlatform.Android) {
            version.text = "Version: " + HvrApi.GetHvrSdkVersion();
        } else {
            version.text = "Version: v2.0.0.*";
        }

        // Every point starts at (width,0,0), stacked at the right edge of the graph.
        for (int i = 0; i < lineLength; i++) {
            lineSubmitPoints.Add(new Vector3(width, 0, 0));
            lineRenderPoints.Add(new Vector3(width, 0, 0));
        }
    }

    void LateUpdate() {
        // Keeps the panel 600 units ahead of the camera and 50 units below its up axis, facing the
        // same way.
        gameObject.transform.position = myCamera.transform.position + 600.0f * myCamera.transform.forward - 50.0f * myCamera.transform.up;
        gameObject.transform.rotation = myCamera.transform.rotation;

        currentFrame = UnityEngine.Time.frameCount;
        // Only refreshes once at least deltaFrame frames have passed since the last refresh.
        if ((currentFrame - lateFrame) < deltaFrame) {
            return;
        }
        lateFrame = currentFrame;

        // Private memory is read in bytes, and the process handle is released right after reading
        // it.
        Process proc = System.Diagnostics.Process.GetCurrentProcess();
        long usedMemory = proc.PrivateMemorySize64;
        proc.Dispose();

        // For example, 524288000 bytes is shown as "500.0 MB".
        processMemory.text = "Process Memory: " + (usedMemory / Mb).ToString("f1") + " MB";
        getCPUtemp(phoneTemp);
        getCPUfreq(cpuFreq);
        getGPUfreq(gpuFreq);
        getBatteryCurrent(batteryCurrent);
        getControllerYaw(controllerText);
        getHelmetYaw(helmetText);

        if (Application.platform == RuntimePlatform.Android) {
            // The ATW count comes only from this call; off Android it keeps whatever the struct
            // already holds.
            mrenderHandle.GetRenderStatics(ref renderStatistics);
        } else {
            renderStatistics.SubmitFrameRate = 60;
            renderStatistics.RenderFrameRate = 60;
        }

        submitFrame.text = "Submit: " + renderStatistics.SubmitFrameRate.ToString("f1") + "f/s";
        renderFrame.text = "Render: " + renderStatistics.RenderFrameRate.ToString("f1") + "f/s";
        atwFrame.text = "ATW: " + renderStatistics.ATWFrameCnt.ToString("f1");

        priRes.text = "PriRes: " + HVRRenderMgrCore.m_UpdateWidth + "×" + HVRRenderMgrCore.m_UpdateHeight;
        secRes.text = "SecRes: " + Screen.width + "×" + Screen.height;
        thermalLevel.text = "ThermalLevel: " + HVRNoticeCore.mThermalLevel;

        //渲染相关
        lineSubmit.startColor = Color.green;
        lineSubmit.endColor = Color.green;
        lineRenderer.startColor = Color.blue;
        lineRenderer.endColor = Color.blue;

        //实时删除第一个点，添加一个点
        lineSubmitPoints.Remove(lineSubmitPoints[0]);
        x = lineSubmitPoints[lineSubmitPoints.Count - 1].x + deltax;
        lineRenderPoints.Remove(lineRenderPoints[0]);
        x2 = lineRenderPoints[lineRenderPoints.Count - 1].x + deltax;

        // Submit rate is scaled against 80 f/s and render rate against 100 f/s, over a graph
        // height of 100; 60 f/s therefore plots at 75 and 60.
        var submitYpos = yPosition(renderStatistics.SubmitFrameRate, 80, length, 0);
        var renderYpos = yPosition(renderStatistics.RenderFrameRate, 100, length, 0);

        lineSubmitPoints.Add(new Vector3(x, submitYpos, 0));
        lineRenderPoints.Add(new Vector3(x2, renderYpos, 0));
        //将顶点设置给线段
        for (int i = 0; i < lineSubmitPoints.Count; i++) {
            Vector3 Pos = lineSubmitPoints[i];
            Pos.x -= deltax;
            lineSubmitPoints[i] = Pos;
            lineSubmit.SetPosition(i, Pos);
        }
        for (int i = 0; i < lineRenderPoints.Count; i++) {
            Vector3 Pos = lineRenderPoints[i];
            Pos.x -= deltax;
            lineRenderPoints[i] = Pos;
            lineRenderer.SetPosition(i, Pos);
        }
    }

    /// <summary>
    /// Maps a value onto the graph's y-axis as value / axisLen × height − offset; values above
    /// axisLen plot above height.
    /// </summary>
    private float yPosition(double renderAim, float axisLen, float height, float offset) {
        return ((float)(renderAim / axisLen * height - offset));
    }

    private void getCPUtemp(UnityEngine.UI.Text phoneTemp) {
        try {
            string t = System.IO.File.ReadAllText("/sys/class/thermal/thermal_zone0/temp");
            t = t.Trim();
            // Integer division by 1000 truncates the value, so "45000" shows 45 and "45999" also
            // shows 45.
            phoneTemp.text = "CPU Temp: " + (Int32.Parse(t) / 1000) + " °C";
        } catch (Exception) {
            phoneTemp.text = "CPU Temp:0 °C";
        }
    }

    private void getCPUfreq(UnityEngine.UI.Text cpuFreq) {
        try {
            string f = System.IO.File.ReadAllText("/sys/devices/system/cpu/cpu0/cpufreq/scaling_cur_freq");
            f = f.Trim();
            // Divided by 1000 and rounded, so "1804800" shows 1805 MHz.
            cpuFreq.text = "CPU Freq: " + (float.Parse(f) / 1000.0f).ToString("f0") + " MHz";
        } catch (Exception) {
            cpuFreq.text = "CPU Freqq: 0 MHz";
        }
    }

    private void getGPUfreq(UnityEngine.UI.Text gpuFreq) {
        try {
            string f = System.IO.File.ReadAllText("/sys/class/devfreq/gpufreq/cur_freq");
            f = f.Trim();
            // Divided by 1024 twice rather than by a million, so "600000000" shows 572 MHz.
            gpuFreq.text = "GPU Freq: " + (float.Parse(f) / 1024.0f / 1024.0f).ToString("f0") + " MHz";
        } catch (Exception) {
            gpuFreq.text = "GPU Freqq: 0 MHz";
        }
    }

    private void getBatteryCurrent(UnityEngine.UI.Text batteryCurrent) {
        try {
            string c = System.IO.File.ReadAllText("/sys/class/power_supply/Battery/current_now");
            c = c.Trim();
            // The value is shown exactly as read, with no scaling.
            batteryCurrent.text = "BattCurrent: " + Int32.Parse(c) + " mA";
        } catch (Exception) {
            batteryCurrent.text = "BattCurrent: 0 mA";
        }
    }

    private void getControllerYaw(UnityEngine.UI.Text controller) {
        // Yaw is the Euler y angle of the controller's rotation, which Unity reports in the range
        // 0 to 360.
        if ((mController != null) && mController.IsAvailable()) {
            Posture controllerPosture = new Posture();
            mController.GetPosture(ref controllerPosture);
            float controllerYaw = controllerPosture.rotation.eulerAngles.y;
            controller.text = "Controller: " + controllerYaw.ToString("f1") + "°";
        } else {
            controller.text = "Controller: null";
        }
    }

    private void getHelmetYaw(UnityEngine.UI.Text helmet) {
        // Only checks for a null handle; unlike the controller, helmet availability is not
        // queried.
        if (mHelmet != null) {
            // Get Helmet Posture
            Posture p_helmet = new Posture();
            mHelmet.GetPosture(ref p_helmet);
            float helmetYaw = p_helmet.rotation.eulerAngles.y;
            helmet.text = "Helmet: " + helmetYaw.ToString("f1") + "°";
        } else {
            helmet.text = "Helmet: null";
        }
    }
};
