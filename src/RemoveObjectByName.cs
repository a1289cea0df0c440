/*
 * Destroys children of a parent object, either all of them or those whose names match a list. When
 * no parent is set it falls back to a fixed scene path.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("Inverse")]
    [Tooltip("Remove objects by name list")]
    public class RemoveObjectByName : FsmStateAction
    {
        public FsmGameObject ParentObject;
        public FsmString[] NameArray;
        public FsmBool RemoveAll = false;

        public RemoveObjectByName()
        {

        }

        public override void Reset()
        {
            ParentObject = null;
        }

        public override void OnEnter()
        {
            if (ParentObject.IsNone || null == ParentObject.Value)
            {
                // The fallback object is written back into the variable, so later uses of that
                // variable see it as well.
                ParentObject.Value = GameObject.Find("TutorialObjectList/ObjectList");
            }
            if (null != ParentObject.Value)
            {
                if (RemoveAll.Value)
                {
                    // Object.Destroy takes effect later in the frame, so destroying children while
                    // iterating over them does not disturb the loop.
                    foreach (Transform cd in ParentObject.Value.transform)
                    {
                        Object.Destroy(cd.gameObject);
                    }
                }
                else
                {
                    for (int i = 0; i < NameArray.Length; i++)
                    {
                        // Only the first child with each name is destroyed; a name listed twice
                        // finds that same child again, since it still exists until the frame ends.
                        foreach (Transform cd in ParentObject.Value.transform)
                        {
                            if (cd.name.Equals(NameArray[i].Value))
                            {
                                Object.Destroy(cd.gameObject);
                                break;
                            }
                        }
                    }
                }
            }
            Finish();
        }
    }
}
