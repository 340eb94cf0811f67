/*
 * Plays scripted paired animations for this fighter and steers the cutscene camera rig during
 * them. Catch, star and win each set a mode flag plus pr, and FixedUpdate runs the active modes.
 * While pr is set, a mode writes catches values until the watched Animator reaches a state tagged
 * catch. At that point it snaps the fighters into place, resets camtime and sets pr2 and awake.
 * awake jumps the camera to a start point once, and pr2 keeps stnd2 aimed and drifting toward
 * another point. Afterwards each mode ends when its catch state or its camtime limit runs out,
 * restoring colliders, the camera or cutscenes.poryadok.
 */
using System;
using UnityEngine;

public class saltcatch : MonoBehaviour
{
    Animator anim;
    Animator animop;

    Transform cam1;
    Transform cam2;
    Transform cam3;
    Transform cam4;

    Transform player1;
    Transform player2;

    Transform stnd2;
    Transform centre;


    bool pr = false;
    bool pr2 = false;
    bool pr3 = false;
    bool pr4 = false;
    bool ef = false;
    bool ef2 = false;

    float camtime = 0f;
    Transform camm;

    int rnd;

    bool starr = false;

    Transform cutplace;

    bool winn = false;
    bool awake = false;

    // Use this for initialization
    void Start()
    {
        camm = GameObject.FindGameObjectWithTag("MainCamera").transform;
        stnd2 = GameObject.Find("stnd2").transform;
        player1 = GameObject.Find("player1/Bip01").transform;
        player2 = GameObject.Find("player2/Bip01").transform;
        centre = GameObject.Find("centre").transform;
        anim = GetComponent<Animator>();

        if (anim.name == "player1")
        {
            animop = GameObject.Find("player2").GetComponent<Animator>();
            cutplace = GameObject.Find("cut1").transform;
        }
        else
        {
            animop = GameObject.Find("player1").GetComponent<Animator>();
            cutplace = GameObject.Find("cut2").transform;
        }

        // Camera anchor points are looked up under this fighter's own Bip01 hierarchy by its name,
        // so each fighter uses its own set.
        cam1 = GameObject.Find(anim.name + "/Bip01/cameras/camclose6").transform;
        cam2 = GameObject.Find(anim.name + "/Bip01/cameras/camclose1").transform;
        cam3 = GameObject.Find(anim.name + "/Bip01/cameras/camtop1").transform;
        cam4 = GameObject.Find(anim.name + "/Bip01/cameras/camtop22").transform;
    }
    void FixedUpdate()
    {
        rnd = UnityEngine.Random.Range(1, 3);

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so camtime counts
        // simulated seconds.
        camtime += Time.deltaTime;
        // Mode chosen by Catch when cutscenes.rnd is 1: it writes catches 30 and 31 and moves the
        // camera from cam1 toward cam4.
        if (pr3)
        {
            if (pr2)
            {
                // One-time jump of both stnd2 and the main camera, aimed at the midpoint between
                // the two Bip01 transforms.
                if (awake)
                {
                    stnd2.position = cam1.position;
                    camm.position = cam1.position;
                    camm.LookAt((player1.position + player2.position) / 2);
                    awake = false;
                }
                stnd2.LookAt((player1.position + player2.position) / 2);
                // A lerp factor of 0.5 × deltaTime gives a slow glide; the pr4 mode uses 2 ×
                // deltaTime.
                stnd2.position = Vector3.Lerp(stnd2.position, cam4.position, Time.deltaTime * 0.5f);
            }
            if (pr)
            {
                anim.SetInteger("catches", 30);
                animop.SetInteger("catches", 31);
                // Snapping waits for the opponent's state and places both fighters on centre so
                // that the paired clips line up.
                if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    anim.transform.position = centre.transform.position;
                    animop.transform.position = anim.transform.position;
                    pr = false;
                    pr2 = true;
                    camtime = 0f;
                    animop.SetBool("vzglyad", false);
                    awake = true;
                }
            }
            else
            {
                // Once this fighter leaves its catch-tagged state, the mode ends and both
                // colliders and playersclam.clamp are switched on.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    pr2 = false;
                    pr3 = false;
                    anim.collider.enabled = true;
                    animop.collider.enabled = true;
                    playersclam.clamp = true;
                }
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle") || anim.GetCurrentAnimatorStateInfo(0).IsName("Base2.Idle"))
                {
                    CCamera.Reset = true;
                    animop.SetBool("vzglyad", true);
                }
                // After the snap, catches is zeroed on every step so the trigger value is not
                // held.
                anim.SetInteger("catches", 0);
                animop.SetInteger("catches", 0);
            }
        }

        // Mode chosen by Catch for any other cutscenes.rnd: it writes catches 42 and 43, moves the
        // camera from cam3 toward cam2, and plays hit effects.
        if (pr4)
        {
            if (pr2)
            {
                if (awake)
                {
                    stnd2.position = cam3.position;
                    camm.position = cam3.position;
                    camm.LookAt((player1.position + player2.position) / 2);
                    awake = false;
                }
                stnd2.LookAt((player1.position + player2.position) / 2);
                stnd2.position = Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime * 2);
            }
            if (pr)
            {
                anim.SetInteger("catches", 42);
                animop.SetInteger("catches", 43);
                if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    anim.transform.position = centre.transform.position;
                    animop.transform.position = anim.transform.position;
                    pr = false;
                    pr2 = true;
                    camtime = 0f;
                    animop.SetBool("vzglyad", false);
                    awake = true;
                }
            }
            else
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    pr2 = false;
                    pr4 = false;
                    anim.collider.enabled = true;
                    animop.collider.enabled = true;
                    playersclam.clamp = true;
                    animop.SetBool("vzglyad", true);
                }
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("catches.sprite2"))
                {
                    CCamera.Reset = true;
                }
                anim.SetInteger("catches", 0);
                animop.SetInteger("catches", 0);
            }

            // ef and ef2 make each contact fire once per Catch. The right foot within 0.3 of the
            // opponent's head, or the left foot within 0.3 of the hips, spawns blood and sends
            // "message" with 0.3 to the camera.
            if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightFoot).position, animop.GetBoneTransform(HumanBodyBones.Head).position) <= 0.3f && ef)
            {
                Effect.blood(anim.GetBoneTransform(HumanBodyBones.RightFoot).position);
                camm.SendMessage("message", 0.3f);
                ef = false;
            }
            if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftFoot).position, animop.GetBoneTransform(HumanBodyBones.Hips).position) <= 0.3f && ef2)
            {
                Effect.blood(anim.GetBoneTransform(HumanBodyBones.LeftFoot).position);
                camm.SendMessage("message", 0.3f);
                ef2 = false;
            }
        }

        // Solo sequence at cutplace (cut1 for player1, cut2 otherwise). It switches off CCamera
        // and turns on every child Renderer. The camera heads toward cam2 for 3 s, then back
        // toward cam3.
        if (starr)
        {
            if(pr2)
            {
                if(awake)
                {
                    CCamera.Enabled = false;
                    stnd2.position = cam3.position;
                    camm.position = cam3.position;
                    camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
                    awake = false;
                    foreach (Renderer a in anim.GetComponentsInChildren<Renderer>())
                    {
                        a.renderer.enabled = true;
                    }
                }
                stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
                if(camtime <= 3f)
                {
                    stnd2.position = Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime * 2f);
                }
                if(camtime > 3f)
                {
                    stnd2.position = Vector3.Lerp(stnd2.position, cam3.position, Time.deltaTime * 2f);
                }
            }
            if(pr)
            {
                anim.SetInteger("catches", 44);
                if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    anim.transform.position = cutplace.position;
                    anim.transform.forward = cutplace.forward;
                    pr = false;
                    pr2 = true;
                    camtime = 0f;
                    animop.SetBool("vzglyad", false);
                    awake = true;
                }
            }
            else
            {
                if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    pr2 = false;
                }
                // After 8 s the sequence ends and hands over to the next cutscene step by bumping
                // cutscenes.poryadok.
                if(camtime >= 8f)
                {
                    starr = false;
                    cutscenes.poryadok++;
                }
                anim.SetInteger("catches", 0);
            }

            // player1 finishes once poryadok reaches 2 and player2 once it reaches 3. Removing
            // this component stops every mode for that fighter, and salterfalls.ruki is set first.
            if (name == "player1")
            {
                if (cutscenes.poryadok >= 2)
                {
                    anim.SetInteger("catches", 0);
                    pr2 = false;
                    salterfalls.ruki = true;
                    starr = false;
                    Destroy(GetComponent<saltcatch>());
                }
            }
            else
            {
                if (cutscenes.poryadok >= 3)
                {
                    anim.SetInteger("catches", 0);
                    pr2 = false;
                    salterfalls.ruki = true;
                    starr = false;
                    Destroy(GetComponent<saltcatch>());
                }
            }
            
        }

        // Victory sequence: catches 54 on this fighter and 100 on the opponent, both placed on
        // centre, with this fighter facing opposite to cutplace. The camera sits at cam2 and only
        // turns to follow the hips.
        if(winn)
        {
            if(pr2)
            {
                if(awake)
                {
                    animop.SetBool("vzglyad", false);
                    CCamera.Enabled = false;
                    stnd2.position = cam2.position;
                    camm.position = cam2.position;
                    camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
                    awake = false;
                }
                stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);

                // After 1.5 s of camera time this fighter's vzglyad is switched off.
                if(camtime > 1.5)
                {
                    anim.SetBool("vzglyad", false);
                }
            }
            if(pr)
            {
                anim.SetInteger("catches", 54);
                animop.SetInteger("catches", 100);
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    anim.transform.position = centre.position;
                    anim.transform.forward = -cutplace.forward;
                    animop.transform.position = centre.position;
                    pr = false;
                    pr2 = true;
                    camtime = 0f;
                    awake = true;
                }
            }
            else
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
                {
                    pr2 = false;
                }

                // camtime keeps counting after pr2 clears, so control returns to CCamera 7 s after
                // the snap regardless of when the catch state ended.
                if (camtime >= 7f)
                {
                    animop.SetBool("vzglyad", true);
                    CCamera.Reset = true;
                    CCamera.Enabled = true;
                    anim.SetBool("vzglyad", true);
                    winn = false;
                }
                anim.SetInteger("catches", 0);
            }
        }
        
    }

    /// <summary>
    /// cutscenes.rnd picks the mode; only the pr4 mode arms both hit-effect flags.
    /// </summary>
    void Catch()
    {
        if(cutscenes.rnd == 1)
        {
            pr3 = true;
        }
        else
        {
            pr4 = true;
            ef = true;
            ef2 = true;
        }
        pr = true;
    }
    /// <summary>
    /// Arms ef alone; the contact checks that read it run only in the pr4 mode.
    /// </summary>
    void star()
    {
        starr = true;
        pr = true;
        ef = true;
    }
    void win()
    {
        winn = true;
        pr = true;
    }
}
