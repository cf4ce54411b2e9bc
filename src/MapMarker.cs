using UnityEngine;

// 미니맵에 표시되는 탱크 (숨겨진 동안은 isActive = false)
public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}
