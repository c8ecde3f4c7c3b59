/*
 * Moves this object once, at Start, to the bottom-left corner of the orthographic guiCam's view
 * plus offset, keeping its own z.
 */
using UnityEngine;

public class AlignToScreen : MonoBehaviour {

    public enum Alignment
    {
        BOTTOMLEFT
    }

    public Alignment alignment;

    public Camera guiCam;

    public Vector2 offset;

    // Use this for initialization
    void Start () {
        float maxWidth = guiCam.GetScreenWidth();
        float maxHeight = guiCam.GetScreenHeight();

        // World units per screen unit, so half the screen size times this gives the half-extents
        // of the view.
        float worldUnits = ((guiCam.orthographicSize / (maxHeight / 2f)));

        Vector3 camPosition = guiCam.transform.position;

        transform.position = new Vector3(camPosition.x + offset.x + ((-maxWidth/2) * worldUnits), 
                                         camPosition.y + offset.y + ((-maxHeight/2) * worldUnits), 
                                         transform.position.z);
	}
}
