/*
 * Holds a reference to the tree's animator and has no behaviour of its own.
 */
using UnityEngine;

public class FruitTreeLogic: MonoBehaviour {
    public Animator treeAnimator;

}
