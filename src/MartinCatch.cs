/*
 * Performs a grab for this fighter while its Animator is in Base.catch[plechi-blansh]-salt1. If
 * the move is early enough, the fighters are within 2 units, and the opponent is more than 7 units
 * from the far clamp, it matches the left foot to the opponent's head and crossfades the opponent
 * into catches.catch[plechi-blansh]-salt2. It also switches both colliders and playersclam.clamp
 * off. Reaching either recovery state switches them back on, and the rotation is pinned every
 * frame to its starting value.
 */
using UnityEngine;

public class MartinCatch : MonoBehaviour
{
    Animator anim;
    Animator animop;
    Quaternion st;
    bool block = false;
    bool ham = false;
    AnimatorStateInfo sta;
    Transform clamp1;
    Transform clamp2;
    Transform clamp3;
    Transform clamp4;



    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();

        if (anim.name == "player1")
        {
            animop = GameObject.Find("player2").GetComponent<Animator>();
        }
        else
        {
            animop = GameObject.Find("player1").GetComponent<Animator>();
        }

        // Rotation captured at start and written back each frame, so animations cannot turn the
        // fighter.
        st = anim.transform.rotation;

        clamp1 = GameObject.Find("clamp1").transform;
        clamp2 = GameObject.Find("clamp2").transform;
        // clamp3 becomes the clamp farther from this fighter at start; the grab requires the
        // opponent to be more than 7 units from it.
        if (Vector3.Distance(anim.transform.position, clamp1.position) < Vector3.Distance(anim.transform.position, clamp2.position))
        {
            clamp3 = clamp2;
            clamp4 = clamp1;
        }
        else
        {
            clamp3 = clamp1;
            clamp4 = clamp2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        sta = anim.GetCurrentAnimatorStateInfo(0);
        anim.transform.rotation = st;
        // ham blocks a second grab within the same move. MatchTarget blends from the current
        // normalizedTime up to 0.42, inside the 0.45 limit checked here.
        if (sta.IsName("Base.catch[plechi-blansh]-salt1") && Vector3.Distance(anim.transform.position, animop.transform.position) <= 2 && sta.normalizedTime <= 0.45f && !ham && !anim.IsInTransition(0) && Vector3.Distance(animop.transform.position, clamp3.position) > 7f)
        {
            anim.MatchTarget(
                              animop.GetBoneTransform(HumanBodyBones.Head).position,
                              anim.transform.rotation,
                              AvatarTarget.LeftFoot,
                              new MatchTargetWeightMask(new Vector3(1f, 1f, 1f), 1f),
                              sta.normalizedTime, 0.42f);
            // The opponent starts salt2 at this fighter's normalizedTime so that both clips stay
            // in step.
            animop.CrossFade("catches.catch[plechi-blansh]-salt2", 0.1f, 0, sta.normalizedTime);
            anim.collider.enabled = false;
            animop.collider.enabled = false;
            playersclam.clamp = false;
            anim.SetInteger("catches", 0);
            block = true;
            ham = true;
            animop.SetBool("vzglyad", false);
        }
        else if(!ham && sta.IsName("Base.catch[plechi-blansh]-salt1"))
        {
            // The salt1 state was entered, but the grab conditions were not met, so catches is set
            // to 180 instead.
            anim.SetInteger("catches", 180);
            block = true;
        }

        // The Minus key starts the salt1 state for player1 only.
        if (Input.GetKeyDown(KeyCode.Minus) && name == "player1")
        {
            anim.CrossFade("Base.catch[plechi-blansh]-salt1", 0.1f, 0, 0.1f);
        }

        if (sta.IsName("Base.zadnee-na stoyku") || sta.IsName("Base.change-step2"))
        {
            // block limits this restore to cases where salt1 was reached at least once; clearing
            // ham allows the next grab.
            if (block)
            {
                anim.collider.enabled = true;
                animop.collider.enabled = true;
                playersclam.clamp = true;
                ham = false;
                animop.SetBool("vzglyad", true);
            }
        }

    }
}
