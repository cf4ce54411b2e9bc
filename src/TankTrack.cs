/*
 * Scrolls a track mesh's texture each frame along V in the direction of the gear set by SetGear,
 * and holds still in Neutral.
 */
using UnityEngine;

// 탱크 궤도: 기어에 따라 텍스처를 스크롤함
public class TankTrack : MonoBehaviour
{
    public enum GearStatus { Neutral, Forward, Backward }

    [SerializeField]
    private float scrollSpeed = 1.0f;
    private MeshRenderer trackRenderer;
    private GearStatus gear = GearStatus.Neutral;

    private void Awake()
    {
        trackRenderer = GetComponent<MeshRenderer>();
    }

    public void SetGear(GearStatus gearStatus)
    {
        gear = gearStatus;
    }

    private void Update()
    {
        float direction = (gear == GearStatus.Forward) ? 1 : (gear == GearStatus.Backward) ? -1 : 0;
        Vector2 offset = trackRenderer.material.mainTextureOffset;
        // The offset moves by scrollSpeed per second: Forward at 1.0 advances 0.5 in half a
        // second, and Backward goes the other way.
        offset.y += direction * scrollSpeed * Time.deltaTime;
        trackRenderer.material.mainTextureOffset = offset;
    }
}
