/*
 * Wraps one pooled GameObject with an in-use flag. activate moves it under a given parent, and
 * deactivate returns it under Stage.shared.pPool_ and hides it. Both constructors with an object
 * call deactivate, so Stage.shared and its pPool_ must already be set.
 */
using UnityEngine;


[System.Serializable]
public class Prefab
{
    public bool bIsUsing_;
    public GameObject pGameObject_;
    /// <summary>
    /// The local position is captured once and reapplied on every move, so it stays the same under
    /// any parent.
    /// </summary>
    Vector3 vLocalPos_;

    public Prefab()
    {
        bIsUsing_ = false;
    }

    public Prefab(GameObject pPrefab)
    {
        pGameObject_ = Object.Instantiate(pPrefab) as GameObject;
        pGameObject_.name = pPrefab.name;
        vLocalPos_ = pGameObject_.transform.localPosition;
        deactivate();
    }

    public void init(GameObject pGameObject)
    {
        pGameObject_ = pGameObject;
        vLocalPos_ = pGameObject_.transform.localPosition;
        deactivate();
    }

    public void activate(Transform pParent)
    {
        // Assigning the parent keeps the world position, so the local position has to be restored
        // right after.
        pGameObject_.transform.parent = pParent;
        pGameObject_.transform.localPosition = vLocalPos_;
        pGameObject_.SetActive(true);
        bIsUsing_ = true;
    }

    public void deactivate()
    {
        pGameObject_.transform.parent = Stage.shared.pPool_;
        pGameObject_.transform.localPosition = vLocalPos_;
        pGameObject_.SetActive(false);
        bIsUsing_ = false;
    }
}
