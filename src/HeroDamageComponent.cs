using UnityEngine;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Plain data holder: damage amount and the monster it targets.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/HeroDamageComponent")]
    public class HeroDamageComponent : MonoBehaviour {
        public int Damage = 1;
        // Use this for initialization
        void Start () {

        }

        public GameObject TargetMonster;

        // Update is called once per frame
        void Update () {

        }
    }
}
