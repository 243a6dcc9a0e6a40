using UnityEngine;
using System.Collections;

public class CameraSwitch : MonoBehaviour
{
    public Camera[] cameras;

    /// <summary>
    /// Static, so the chosen camera carries over to the next scene that has a CameraSwitch.
    /// </summary>
    static int activeCamIndex = 0;

    /// <summary>
    /// Cameras other than the first are kept off for one frame, then switched back on before the
    /// active one is chosen.
    /// </summary>
    protected IEnumerator Start()
    {
        for (int i = 1; i < cameras.Length; i++)
        {
            cameras[i].enabled = false;
        }

        // workaround to ensure that the camera controlling the viewport within the masking is enabled
        yield return new WaitForEndOfFrame();

        for ( int i=1; i<cameras.Length; i++ )
        {
            cameras[i].enabled = true;
        }

        UpdateCam();
    }

    void UpdateCam()
    {
        // disable old cams
        for ( int i=0; i<cameras.Length; i++ )
        {
            cameras[i].gameObject.SetActive(false);
        }

        // enable new cam
        if ( activeCamIndex >= cameras.Length )
        {
            activeCamIndex = 0;
        }
        Camera newCam = cameras[activeCamIndex];
        newCam.gameObject.SetActive(true);

        Game.SetRenderDistances();

        // disable player ridings for toadbox cam since it results in a text artifact
        RidingHorse horse = (RidingHorse) FindObjectOfType(typeof(RidingHorse));
        if (horse != null)
        {
            // The rider is shown only for camera index 1.
            horse.SetRiderEnabled(activeCamIndex == 1);
        }
    }

    public void OnNextCam( EventInfo _info )
    {
        activeCamIndex++;
        UpdateCam();
    }
}
