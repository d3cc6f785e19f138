/*
 * Deactivates this object on Awake when the platform index is 2 and the review flag is set.
 */
using UnityEngine;

public class Version_Control : MonoBehaviour
{
	void Awake()
	{
		if(Util.Get_Platform_Index() == 2 && Global.IsIOSReviewVersion) {
			gameObject.SetActive(false);
		}
	}
}
