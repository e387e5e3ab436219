/*
 * Turns the robot 180 degrees each time the device flips between upright (y above 0.9) and upside
 * down (y below -0.9). The _isReserve flag makes sure each flip rotates it only once.
 */
using UnityEngine;

namespace Models.Robot
{
    public class RobotGravityController : MonoBehaviour
    {
        private bool _isReserve;
        
        private void Update()
        {
            RotateSelfAroundCenter();
        }
        
        private void RotateSelfAroundCenter()
        {
            var reserve = false;
            var y = Input.acceleration.y;
            if (y > 0.9f && !_isReserve) {
                reserve = true;
                _isReserve = true;
                KLog.Debug("--- 当前正 ---");
            }
            if (y < -0.9f && _isReserve) {
                reserve = true;
                _isReserve = false;
                KLog.Debug("--- 当前倒 ---");
            }
            if (reserve) {
                KLog.Debug("--- rotate robot = " + _isReserve);
                // Rotates about the world z axis through the point (0,0,1), which lies over the
                // world origin in x and y.
                transform.RotateAround(Vector3.forward, Vector3.forward, 180);
            }
        }
    }
}
