/*
 * Creates one marker image for each registered MapMarker and moves the images in LateUpdate, after
 * the frame's movement, so markers follow where tanks ended up. A marker is hidden when its tank
 * object is destroyed or its isActive flag is false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The mini map: one marker per tank in its team's colour, hidden while the tank's MapMarker is inactive.
/// </summary>
public class MapCanvasController : MonoBehaviour
{
    [SerializeField]
    private GameObject markerPrefab;
    [SerializeField]
    private RectTransform mapTr;
    // 월드 좌표 1 당 미니맵 좌표
    [SerializeField]
    private float mapScale = 1f;
    [SerializeField]
    private Color blueColor = Color.blue;
    [SerializeField]
    private Color redColor = Color.red;
    private Dictionary<MapMarker, Image> markers = new Dictionary<MapMarker, Image>();

    public void SetMarker(MapMarker marker, Team team)
    {
        Image markerImage = Instantiate(markerPrefab, mapTr).GetComponent<Image>();
        markerImage.color = (team == Team.BLUE) ? blueColor : redColor;
        // The dictionary is keyed by MapMarker, so the image is found again each frame from the
        // tank it tracks.
        markers[marker] = markerImage;
    }

    private void LateUpdate()
    {
        foreach (KeyValuePair<MapMarker, Image> pair in markers)
        {
            bool isShow = pair.Key && pair.Key.isActive;
            pair.Value.gameObject.SetActive(isShow);
            if (isShow)
            {
                Vector3 pos = pair.Key.transform.position;
                // World x and z map to the marker's anchored x and y, and height is ignored: with
                // mapScale 0.5, a tank at world (10, y, -4) sits at (5, -2).
                pair.Value.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x * mapScale, pos.z * mapScale);
            }
        }
    }
}
