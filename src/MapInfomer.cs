/*
 * Holds four inspector-set positions and returns one as a starting point, picked by Team for
 * multiplayer or by AIType for single play.
 */
using UnityEngine;

public class MapInfomer : MonoBehaviour
{
    [SerializeField]
    private Vector3 singleUserPoint;

    [SerializeField]
    private Vector3 singleAIPoint;

    [SerializeField]
    private Vector3 multiReadPoint;

    [SerializeField]
    private Vector3 multiBluePoint;

    public Vector3 GetMultiZeroPoint(Team team)
    {
        Vector3 point = Vector3.zero;

        // Every Team value other than BLUE gets multiReadPoint.
        if(team == Team.BLUE)
        {
            point = multiBluePoint;
        }
        else
        {
            point = multiReadPoint;
        }

        return point;
    }

    public Vector3 GetSinglezeroPoint(AIType aiType)
    {
        Vector3 point = Vector3.zero;

        // Every AIType other than USER gets singleAIPoint, so the zero start value is always
        // overwritten.
        if (aiType == AIType.USER)
        {
            point = singleUserPoint;
        }
        else
        {
            point = singleAIPoint;
        }

        return point;
    }
}
