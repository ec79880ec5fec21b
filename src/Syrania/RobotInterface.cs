/*
 * Holds one robot pose: the target angle and holding force for each joint, the per-joint P and D
 * gains, and whether the gripper is closed.
 */
using UnityEngine;

namespace Syrania
{
    /// <summary>
    /// Represents the robot with its current angles, gripper info, and how strong the forces will be used to hold its position
    /// </summary>
    public class RobotInterface
    {
        /// <summary>
        /// Every per-joint array has this length, and setAngles rejects input of any other length.
        /// </summary>
        public static int jointCount = 5;
        public static float[] defaultP_array = new float[] { 0.6f, 0.75f, 0.6f, 1.2f, 0.6f };
        public static float[] defaultD_array = new float[] { 0.08f, 0.06f, 0.03f, 0.06f, 0.03f };
        public static float defaultForce = 20f;
        private string name;

        public float[] p_array;
        public float[] d_array;
        public float[] angle;
        public float[] force;
        public bool gripper;
        public RobotInterface()
        {
            angle = new float[jointCount];
            force = new float[jointCount];
            for (int i = 0; i < jointCount; i++)
            {
                force[i] = defaultForce;
            }

            // These are references to the static arrays, not copies. Changing an element through a
            // new instance changes the defaults for every instance that still shares them.
            p_array = defaultP_array;
            d_array = defaultD_array;

            gripper = false;
        }

        public bool setAngles(float[] angles)
        {
            // On a length mismatch the method returns false and leaves angle unchanged.
            if(angles.Length!=jointCount)
            {
                return false;
            }
            // The clone keeps later changes to the caller's array from reaching this pose.
            angle = angles.Clone() as float[];
            return true;
        }

        public RobotInterface Copy()
        {
            // The initializer runs after the constructor, so the constructor's arrays are replaced
            // by clones. The copy therefore shares no array with this instance or with the static
            // defaults.
            return new RobotInterface()
            {
                angle = (float[])angle.Clone(),
                force = (float[])force.Clone(),
                p_array = p_array.Clone() as float[],
                d_array = d_array.Clone() as float[],
                gripper = gripper
            };
            
       
        }
    }
}
