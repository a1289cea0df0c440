/*
 * Adds an Inverse/GamePlay menu entry for a component whose Start and Update are empty.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/GamePlayComponent")]
    public class GamePlayComponent : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
