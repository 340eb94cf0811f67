/*
 * Handles the local fighter's input and the grab sequence by writing Animator parameters on this
 * fighter and its opponent. Update fixes the root rotation, advances timers, maps stick values
 * from peredvijv2 and keys onto "vperedfl" and "vniz", and maps sensupravruki with Y/U onto "hits"
 * and sensupravnogi with H/J onto "hits2". When this fighter is in catch-fire next to a suitable
 * opponent, Update starts catches on a 0.03 s repeat; catches pulls the opponent in and ends by
 * setting pr5 or cancel, which Update then turns into a hand-over or the break-free animation.
 * Input is read only for the fighter controlled on this machine, while the grab and zadral logic
 * run for both.
 */
using UnityEngine;

public class Appolon : MonoBehaviour
{
    /// <summary>
    /// Seconds spent in "low" states before "zadral" is set; public, so it can be changed in the
    /// Unity inspector.
    /// </summary>
    public float Vremya_dlya_zadral = 3f;

    private float time;
    private Animator anim;
    private Animator animop;
    private float vpered;
    private float vniz;

    private int combo1 = 0;
    private int CurrentStateName;
    /// <summary>
    /// catchtime counts from the end or break of a grab; Update times the hand-over (0.5 s) and the
    /// break-free (0.3 s) from it.
    /// </summary>
    private float bloktime = 0f, zadraltime = 0f, catchtime = 0f;
    /// <summary>
    /// catched is true while no grab runs; catched2 lets catches set the grab pair only on its
    /// first tick; pr5 marks a finished grab awaiting hand-over; cancel marks a broken one.
    /// </summary>
    private bool pr5 = false, cb11 = true, cb12 = true, cb13 = true, Catch = true, cancel = false, catched = true, catched2 = true;
    private AnimatorStateInfo state;
    /// <summary>
    /// Captured once and re-applied every frame, so root motion cannot turn the fighter.
    /// </summary>
    private Quaternion startrot;

    private void Start()
    {
        anim = GetComponent<Animator>();
        if (anim.name == "player1")
            animop = GameObject.Find("player2").GetComponent<Animator>();
        else
            animop = GameObject.Find("player1").GetComponent<Animator>();
        state = anim.GetCurrentAnimatorStateInfo(0);
        CurrentStateName = state.nameHash;
        startrot = anim.rootRotation;
    }

    /// <summary>
    /// Invoked every 0.03 s from Update; each tick drags the opponent toward this fighter.
    /// Time.deltaTime*40 is about 0.67 at 60 fps, and Vector3.Lerp clamps t at 1, so on slow frames
    /// the opponent jumps the whole way.
    /// </summary>
    private void catches()
    {
        animop.transform.position = Vector3.Lerp(animop.transform.position, anim.transform.position, Time.deltaTime * 40f);
        if (catched2 == true)
        {
            // First tick only: 2 on this fighter, 3 on the opponent.
            anim.SetInteger("catches", 2);
            animop.SetInteger("catches", 3);
            catched2 = false;
        }

        // time is reset when the grab starts, so the snap cannot complete within the first 0.5 s.
        if (time > 0.5f)
        {
            if (Vector3.Distance(animop.transform.position, anim.transform.position) < 0.1 && Vector3.Distance(animop.transform.position, anim.transform.position) >= 0f)
            {
                // Within 0.1 units the opponent is placed exactly, both "catches" are cleared, the
                // flags freed and the hand-over timer started through pr5.
                animop.transform.position = anim.transform.position;
                anim.SetInteger("catches", 0);
                animop.SetInteger("catches", 0);
                catched = true;
                catched2 = true;
                catchtime = 0;
                pr5 = true;

                CancelInvoke("catches");
            }
        }
        else if (animop.GetBool("catch") || animop.GetInteger("hits") > 0)
        {
            // Before 0.5 s, the opponent's own catch or any "hits" value breaks the grab; Update
            // acts on cancel once catchtime reaches 0.3 s.
            catchtime = 0;
            cancel = true;
            CancelInvoke("catches");
        }
    }

    private void Update()
    {
        anim.rootRotation = startrot;
        state = anim.GetCurrentAnimatorStateInfo(0);
        bloktime += Time.deltaTime;
        time += Time.deltaTime;
        catchtime += Time.deltaTime;
       

        if (state.IsTag("low"))
            zadraltime += Time.deltaTime;

        // A finished grab is handed to the throw script 0.5 s after the snap. A broken one waits
        // 0.3 s, then plays the break-free pair 90/91; the opponent grabbing or hitting before
        // the hand-over breaks it too.
        if (catchtime >= 0.5f && pr5)
        {
            SendMessage("Catch");
            pr5 = false;
        }
        if (cancel && catchtime >= 0.3f)
        {
            animop.transform.position = anim.transform.position;
            anim.SetInteger("catches", 90);
            animop.SetInteger("catches", 91);
            catched = true;
            catched2 = true;
            cancel = false;
        }
        else if (pr5 && (animop.GetBool("catch") || animop.GetInteger("hits") > 0))
        {
            // cancel set here is handled by the block above on a later frame, once catchtime has
            // reached 0.3 s.
            cancel = true;
            pr5 = false;
        }
        // The opponent's cancel state restores the colliders and clamp switched off for the grab.
        if (animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel"))
        {
            anim.SetInteger("catches", 0);
            animop.SetInteger("catches", 0);
            anim.collider.enabled = true;
            animop.collider.enabled = true;
            playersclam.clamp = true;
        }

        // "vstaet" is never cleared here; any held key keeps it true.
        if (Input.anyKey)
            anim.SetBool("vstaet", true);

        // True for player1 on the host or in single play, and for player2 on a network client.
        if ((name == "player1" && !Network.isClient) || (Network.isClient && name == "player2"))
        {
            if (!gamemanage.Lock)
            {

                //input с джойстика
                float x = peredvijv2.osx;
                // osx is neutral at 0.5 and osy at 0, as the nothing-pressed check shows; 0.49 to
                // 0.51 is a dead zone.
                float y = peredvijv2.osy;

                //input с клавы
                if (x > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.D))
                {
                    // Lerp t of Time.deltaTime*15 is 0.25 at 60 fps. Several of these blocks can
                    // fire in one frame and each starts from the last result; D aims at 1.5, A at
                    // -0.5, and 0.5 is neutral.
                    vpered = Mathf.Lerp(vpered, 1.5f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }
                if (x < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.A))
                {
                    vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }

                // Q and Z ease "vperedfl" to -0.5, E and C to 2; Q and E ease "vniz" to -1, Z and
                // C to 1.
                if (y < -0.2f && x < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Q))
                {
                    vniz = Mathf.Lerp(vniz, -1f, Time.deltaTime * 15);
                    anim.SetFloat("vniz", vniz);
                    vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }

                if (y < -0.2f && x > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.E))
                {
                    vniz = Mathf.Lerp(vniz, -1f, Time.deltaTime * 15);
                    anim.SetFloat("vniz", vniz);
                    vpered = Mathf.Lerp(vpered, 2f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }


                if (y > 0.2f && x < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Z))
                {
                    vniz = Mathf.Lerp(vniz, 1f, Time.deltaTime * 15);
                    anim.SetFloat("vniz", vniz);
                    vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }

                if (y > 0.2f && x > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.C))
                {
                    vniz = Mathf.Lerp(vniz, 1f, Time.deltaTime * 15);
                    anim.SetFloat("vniz", vniz);
                    vpered = Mathf.Lerp(vpered, 2f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }

                //если ничего не жмешь
                if (x == 0.5f && y == 0f)
                {
                    // Exact float compare, so this eases only when the stick is exactly centered.
                    vpered = Mathf.Lerp(vpered, 0.5f, Time.deltaTime * 15);
                    anim.SetFloat("vperedfl", vpered);
                }

                if (y == 0f && !Input.GetKey(KeyCode.Z) && !Input.GetKey(KeyCode.X) && !Input.GetKey(KeyCode.Q) && !Input.GetKey(KeyCode.E) && !Input.GetKey(KeyCode.C))
                {
                    // vniz relaxes toward 0 only while y is exactly 0 and none of Z, X, Q, E or C is
                    // held.
                    vniz = Mathf.Lerp(vniz, 0f, Time.deltaTime * 5);
                    anim.SetFloat("vniz", vniz);
                }


                // Attack input is read only when at least one of the two sensors is not attached.
                if (!sensupravnogi.attach || !sensupravruki.attach)
                {
#region "Гарды"
                    //если обе кнопки жмешь или берешь штык - блок
                    if (!sensupravruki.usl || Input.anyKey)
                    {
                        //если не был в анимации блока с прошлого раза
                        if (!anim.GetAnimatorTransitionInfo(0).IsUserName("off"))
                        {
                            if (sensupravruki.right || Input.GetKeyDown(KeyCode.Y))
                            {
                                // Recording the hash at the input lets the clear below wait until
                                // the animator has left this state.
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits", 1);
                            }

                            if (sensupravruki.left || Input.GetKeyDown(KeyCode.U))
                            {
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits", 2);
                            }

                        }
                    }

                    //если был в анимации блока с прошлого раза и сейчас с нее вышел
                    if (anim.GetAnimatorTransitionInfo(0).IsUserName("off") && (CurrentStateName != anim.GetCurrentAnimatorStateInfo(0).nameHash) || anim.GetAnimatorTransitionInfo(0).IsUserName("of"))
                    {
                        // && binds before ||: parameters are cleared on an "off" transition after
                        // the state changed, or on any "of" transition.
                        anim.SetInteger("hits", 0);
                        anim.SetInteger("hits2", 0);
                    }
#endregion

                    //если сенсоры бездействия не сработали или ты жмешь на кнопку
                    if (!sensupravnogi.usl || Input.anyKey)
                    {
                        //если не был в анимации блока с прошлого раза
                        if (!anim.GetAnimatorTransitionInfo(0).IsUserName("off"))
                        {
                            // Plain 3 and 4 need x between 0.4 and 0.6; the blocks below run
                            // later, so a matching direction overwrites them.
                            if ((sensupravnogi.right || Input.GetKeyDown(KeyCode.H)) && x > 0.4f && x < 0.6f)
                            {
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits2", 3);
                            }
                            if ((sensupravnogi.left || Input.GetKeyDown(KeyCode.J)) && x > 0.4f && x < 0.6f)
                            {
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits2", 4);
                            }

                            // && binds first: stick left with the left sensor, or H pressed while
                            // A is held.
                            if (x < 0.5f && sensupravnogi.left || Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.A))
                            {
                                CurrentStateName = state.nameHash;
                                // 7 is chosen when the opponent is in one of three listed states
                                // or this fighter is in Ulet; otherwise 5.
                                if (animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3") || state.IsTag("Ulet"))
                                    anim.SetInteger("hits2", 7);
                                else anim.SetInteger("hits2", 5);
                            }

                            // Same pattern: 6 for back with the right sensor or J+A, then 8 for
                            // forward with the right sensor or J+D, 9 for forward with the left
                            // sensor or H+D.
                            if (x < 0.5f && sensupravnogi.right || Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.A))
                            {
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits2", 6);
                            }
                            if (x > 0.5f && sensupravnogi.right || Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.D))
                            {
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits2", 8);
                            }
                            if (x > 0.5f && sensupravnogi.left || Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.D))
                            {
                                CurrentStateName = state.nameHash;
                                anim.SetInteger("hits2", 9);
                            }
                        }

                    }

                }
            }
        }


        // A grab starts only from catch-fire, with the opponent idle, low or blocking within 1
        // unit, and no grab already running (catched true).
        if (state.IsName("catches.catch-fire") && (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") || animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
            && Vector3.Distance(anim.transform.position, animop.transform.position) <= 1f && catched)
        {
            // Both colliders go off so the pull is not blocked; the cancel-state branch restores
            // them along with playersclam.clamp.
            anim.collider.enabled = false;
            animop.collider.enabled = false;
            playersclam.clamp = false;
            catched = false;
            // The first call is immediate (delay 0), then every 0.03 s until catches cancels
            // itself; resetting time makes its 0.5 s wait count from here.
            InvokeRepeating("catches", 0, 0.03f);
            time = 0f;
        }
        // Only the local fighter sets catch, from R or both right pads.
        anim.SetBool("catch", (Input.GetKey(KeyCode.R) || sensupravruki.right && sensupravnogi.right) && ((name == "player1" && !Network.isClient) || (Network.isClient && name == "player2")));

        // zadraltime only grows while in a "low" state, and an "off" transition sets it back.
        if (state.IsTag("low") && zadraltime >= Vremya_dlya_zadral)
        {
            // Low spells add up until an "off" transition: two 1.5 s spells reach the default 3 s.
            anim.SetBool("zadral", true);
        }
        else
        {
            anim.SetBool("zadral", false);
        }
        // The reset comes after the bool is written, so the transition frame still uses the old
        // total.
        if (anim.GetAnimatorTransitionInfo(0).IsUserName("off"))
            zadraltime = 0f;

    }

}
