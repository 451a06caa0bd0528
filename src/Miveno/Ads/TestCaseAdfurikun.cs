/*
 * A MonoBehaviour in Miveno.Ads whose Start does nothing.
 */
using UnityEngine;

namespace Miveno.Ads
{
    public class TestCaseAdfurikun : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
        }

    }
}
