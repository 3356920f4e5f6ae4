/*
 * Holds the shared projection matrix and the per-eye view matrices in one lazily created instance.
 * Each view matrix stored through setViewMatrix is multiplied by a Z flip first, and getVPMatrix
 * returns the projection times that stored view.
 */
using UnityEngine;

public class HVRMatrixCompute {
    private static HVRMatrixCompute _instance = null;
    private Matrix4x4 viewHelpMatrix;
    private Matrix4x4 projectionMatrix;
    private Matrix4x4 leftVMatrix;
    private Matrix4x4 rightVMatrix;

    public static HVRMatrixCompute getMatrixInstance() {
        if (_instance == null) {
            _instance = new HVRMatrixCompute();
            _instance.projectionMatrix = Matrix4x4.identity;
            // Scale (1,1,-1) negates Z, so each stored view matrix flips Z after applying the
            // given view transform.
            _instance.viewHelpMatrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, -1));
        }

        return _instance;
    }

    public Matrix4x4 getVPMatrix(bool isLeftCam) {
        if (isLeftCam) {
            // Until setViewMatrix runs, the view matrices hold the all-zero struct default, so
            // this product is zero.
            return projectionMatrix * leftVMatrix;
        } else {
            return projectionMatrix * rightVMatrix;
        }
    }

    public Matrix4x4 getVMatrix(bool isLeftCam) {
        if (isLeftCam) {
            return leftVMatrix;
        } else {
            return rightVMatrix;
        }
    }

    public void setPorjectionMatrix(Matrix4x4 matrix) {
        projectionMatrix = matrix;
    }

    public Matrix4x4 getProjectionMatrix() {
        return projectionMatrix;
    }

    public void setViewMatrix(bool isLeftCam, Matrix4x4 matrix) {
        if (isLeftCam) {
            leftVMatrix = viewHelpMatrix * matrix;
        } else {
            rightVMatrix = viewHelpMatrix * matrix;
        }
    }
};
