/*
 * Holds one error message string as a serializable class with a public field.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using System;



[Serializable]
public class ErrorInfo
{
    public string error;
}
