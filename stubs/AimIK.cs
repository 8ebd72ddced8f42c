// Stand-in for Final IK's AimIK (namespace RootMotion.FinalIK): the solver only holds the target
// the character aims at; there is no skeleton to bend.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();

        internal override Component Clone(GameObject owner)
        {
            var clone = (AimIK)base.Clone(owner);
            clone.solver = new IKSolverAim { target = solver.target };
            return clone;
        }
    }

    public class IKSolverAim
    {
        public Transform target;
    }
}
