/*
 * Holds group-move flags and a NavMeshAgent; its LateUpdate is empty.
 */
using UnityEngine;

public class Control_Group_Move : MonoBehaviour
{
    public bool IsGroupMove;
    public bool IsStart;
    public UnityEngine.NavMeshAgent NavAgent;

    void LateUpdate()
    {
    }

  
}
