/*
 * Plays the names in animationNameList in list order as looping animations on track 0, holding
 * each for animaitonInterval seconds and starting over forever. It works with either
 * SkeletonAnimation or SkeletonGraphic on the same object, preferring SkeletonAnimation. With
 * neither present it logs an error and does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SpineRandomAnimator : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    private SkeletonGraphic skeletonGraphic;
    private Spine.AnimationState spineAnimationState;
    [SpineAnimation]
    public List<string> animationNameList = new List<string>();

    public float animaitonInterval = 2.0f;

    void Start()
    {
        this.skeletonAnimation = this.GetComponent<SkeletonAnimation>();
        this.skeletonGraphic = this.GetComponent<SkeletonGraphic>();
        if (skeletonAnimation != null)
        {
            spineAnimationState = this.skeletonAnimation.AnimationState;
        }
        else if (this.skeletonGraphic != null)
        {
            spineAnimationState = this.skeletonGraphic.AnimationState;
        }
        else
        {
            Debug.LogError("Spine component not found.");
            return;
        }

        StartCoroutine(DoRoutine());
    }

    IEnumerator DoRoutine()
    {
        while (true)
        {
            // Checked at the start of each pass, so an empty list ends the coroutine; with 3 names
            // and a 2 s interval, one pass takes 6 s.
            if (animationNameList.Count == 0)
            {
                yield break;
            }

            foreach (string animationName in animationNameList)
            {
                this.spineAnimationState.SetAnimation(0, animationName, true);

                yield return new WaitForSeconds(this.animaitonInterval);
            }
        }
    }
}
