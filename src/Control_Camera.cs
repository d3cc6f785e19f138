/*
 * Drives the camera object's animations. On start it forwards the saved camera-effect setting to
 * any Set_Bloom receiver on the same object. Play_PvP runs a PvP clip once. SetShake and
 * ReleaseShake start and stop numbered clips through the legacy animation component.
 */
using UnityEngine;

public class Control_Camera : MonoBehaviour
{
    public FollowTrackingCameraSimple	TrackingCamera;
    public Animator						Avatar;
    public Transform					transform;
	
	private long[][]					Patterns = 	{	new long[]{0, 300, 50, 200, 50, 10},
                                                        new long[]{0, 100, 100, 100, 50, 5},
                                                        new long[]{0, 100, 10, 50, 5, 1},
                                                        new long[]{0, 300, 50, 200, 50, 10},
                                                        new long[]{0, 300, 50, 200, 50, 10},
                                                        new long[]{0, 300, 50, 200, 50, 10},
                                                        new long[]{0, 300, 50, 200, 50, 10},
				                                    };

    /// <summary>
    /// Starts true and is cleared by the first Play_PvP call, so later calls play nothing.
    /// </summary>
    private bool state = true;

	private void Awake()
	{
		TrackingCamera = GetComponent<FollowTrackingCameraSimple>();
		Avatar = GetComponent<Animator>();
        transform = GetComponent<Transform>();
	}

    private void Start()
    {
        SendMessage("Set_Bloom", Document.UserData.Setup.OnCamera_Effect);
    }

    public void Play_PvP()
    {
        if (state)
        {
            Debug.Log("Play PVP");

            state = false;
            animation.Play("ani_cam_PVPcam02");
        }
    }

    public void ReleaseShake()
    {
        animation.Stop();
    }

	public void SetShake( int nAnimationIndex)
	{
        if (animation != null)
        {
            // The index is zero-padded to three digits, e.g. 7 plays ani_cam_007 and 123 plays
            // ani_cam_123.
            animation.Play(string.Format("ani_cam_{0:000}", nAnimationIndex));
        }
	}
}
