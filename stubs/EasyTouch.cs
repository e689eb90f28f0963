// Stand-in for EasyTouch (asset-store touch gestures): the events that the scripts subscribe to and
// its picking rules (auto-select, auto-update of the picked object, the 3D pickable layers). There is
// no camera: the host says which object, if any, is under a finger.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public Vector2 position;
    public GameObject pickedObject;

    /// <summary>Screen units taken as world units at depth z.</summary>
    public Vector3 GetTouchToWorldPoint(float z)
    {
        return new Vector3(position.x, position.y, z);
    }
}

public static class EasyTouch
{
    public static event Action<Gesture> On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap;

    static bool autoSelect, autoUpdate;
    static LayerMask pickableLayers;
    static readonly Dictionary<int, Gesture> fingers = new Dictionary<int, Gesture>();

    static EasyTouch()
    {
        Reset();
    }

    internal static void Reset()
    {
        autoSelect = autoUpdate = true;
        pickableLayers = -1;
        fingers.Clear();
        On_TouchStart = On_TouchDown = On_TouchUp = On_SimpleTap = null;
    }

    public static void SetEnableAutoSelect(bool enable) { autoSelect = enable; }

    public static void SetAutoUpdatePickedObject(bool value) { autoUpdate = value; }

    public static LayerMask Get3DPickableLayer() { return pickableLayers; }

    public static void Set3DPickableLayer(LayerMask mask) { pickableLayers = mask; }

    /// <summary>An object is picked only while auto-select is on and its layer is pickable.</summary>
    static GameObject Pick(GameObject over)
    {
        return over != null && autoSelect && (pickableLayers & 1 << over.layer) != 0 ? over : null;
    }

    // Host side: a finger starts, moves and lifts over an object or none; a tap.

    public static void TouchStart(int finger, Vector2 position, GameObject over)
    {
        Gesture gesture = new Gesture { fingerIndex = finger, position = position, pickedObject = Pick(over) };
        fingers[finger] = gesture;
        On_TouchStart?.Invoke(gesture);
    }

    /// <summary>With auto-update off, the finger keeps the object it picked at its start.</summary>
    public static void TouchMove(int finger, Vector2 position, GameObject over)
    {
        Gesture gesture = fingers[finger];
        gesture.position = position;
        if (autoUpdate)
            gesture.pickedObject = Pick(over);
        On_TouchDown?.Invoke(gesture);
    }

    public static void TouchEnd(int finger)
    {
        Gesture gesture = fingers[finger];
        fingers.Remove(finger);
        On_TouchUp?.Invoke(gesture);
    }

    public static void Tap(Vector2 position, GameObject over)
    {
        TouchStart(0, position, over);
        Gesture gesture = fingers[0];
        TouchEnd(0);
        On_SimpleTap?.Invoke(gesture);
    }
}
