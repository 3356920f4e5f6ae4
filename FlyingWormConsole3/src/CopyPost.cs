/*
 * Adds a post-processing layer to two cameras shortly after start. Each layer is triggered by its
 * own camera, filters volumes on the "Post" layer and is initialised from one PostProcessResources
 * asset loaded from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
public class CopyPost : MonoBehaviour
{
    public Camera cameraRight;
    public Camera cameraLeft;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("RunPost");
    }

    private IEnumerator RunPost()
    {
        // All camera work happens after this 0.1-second wait, not within Start itself.
        yield return new WaitForSeconds(.1f);
        if (cameraRight == null)
        {
            // Only cameraRight is checked. If it is unset, both cameras are taken from child
            // indexes 2 (right) and 1 (left), replacing any cameraLeft assigned in the inspector.
            cameraRight = transform.GetChild(2).GetComponent<Camera>();
            cameraLeft = transform.GetChild(1).GetComponent<Camera>();
        }

        PostProcessLayer postProcessLayerRight = cameraRight.gameObject.AddComponent<PostProcessLayer>();
        // Using each camera's own transform as trigger blends volumes by that camera's position.
        postProcessLayerRight.volumeTrigger = cameraRight.transform;
        postProcessLayerRight.volumeLayer = LayerMask.GetMask("Post");

        PostProcessLayer postProcessLayerLeft = cameraLeft.gameObject.AddComponent<PostProcessLayer>();
        postProcessLayerLeft.volumeTrigger = cameraLeft.transform;
        postProcessLayerLeft.volumeLayer = LayerMask.GetMask("Post");

        PostProcessResources postProcessResources = Resources.Load<PostProcessResources>("PostProcessResources");

        // Init runs after the layer's trigger and mask are set, with the same shared resources for
        // both cameras.
        postProcessLayerRight.Init(postProcessResources);
        postProcessLayerLeft.Init(postProcessResources);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
