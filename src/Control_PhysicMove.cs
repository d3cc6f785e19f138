/*
 * Holds per-frame movement vectors for a named animation, editable in Unity's inspector through
 * the serializable Data_PhysicMove list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Data_PhysicMove
{
    public int Frame;
    public Vector3 Physic = Vector3.zero;
}
public class Control_PhysicMove : MonoBehaviour {

    public string AnimationName;
    public Vector3 Physic = Vector3.zero;
    public List<Data_PhysicMove> ListPhysic = new List<Data_PhysicMove>();
}
