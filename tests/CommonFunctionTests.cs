/*
 * Checks that GetNearestEnermyObject skips the asking team's tanks and dead tanks, returns the
 * transform of the nearest remaining enemy, and gives null when none is left or the dictionary is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CommonFunctionTests : GameTest
{
    [Fact]
    public void NearestEnemyIsOfAnotherTeamAndAlive()
    {
        TankControllerAI Tank(Team team, float z, TankStatus status = TankStatus.isAlive)
        {
            var tc = new GameObject("t").AddComponent<TankControllerAI>();
            tc.tank = new Tank { team = team, tankStatus = status };
            tc.transform.localPosition = new Vector3(0, 0, z);
            return tc;
        }
        var far = Tank(Team.RED, 30);
        var dic = new Dictionary<int, TankController> { [1] = Tank(Team.BLUE, 1), [2] = far, [3] = Tank(Team.RED, 2, TankStatus.isDead) };
        // The blue tank at z 1 and the dead red tank at z 2 are both closer, yet the live red tank
        // at z 30 is the one returned.
        Assert.Same(far.transform, CommonFunction.GetNearestEnermyObject(Team.BLUE, Vector3.zero, dic));
        dic.Remove(2);
        Assert.Null(CommonFunction.GetNearestEnermyObject(Team.BLUE, Vector3.zero, dic));
        Assert.Null(CommonFunction.GetNearestEnermyObject(Team.BLUE, Vector3.zero, null));
    }
}
