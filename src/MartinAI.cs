/*
 * Drives a computer-controlled fighter by writing parameters into its own Animator every frame,
 * based on its own and the opponent's Animator state, their squared distance and their "hp"
 * floats. Start pairs this object with the other player, picks the nearer clamp object as the wall
 * to watch, and schedules two timers that keep refreshing the random numbers Update uses as dice.
 * Update samples state first, then sets the forward-speed float. When the fighters are close or a
 * block window is open, it chooses attacks, flips and blocks gated by Difficult. It then chooses
 * forward, backward or stopping movement on actionTime, and finally asks Combo for a follow-up
 * whenever the current state changes. Most helpers only set Animator parameters, smoothMove or the
 * timers.
 */
using System;
using UnityEngine;
using System.Threading;

public class MartinAI : MonoBehaviour
{
    /// <summary>
    /// Own salterfalls supplies hitState, PodnojkaStateOp and bone_dist; failInfoop is the
    /// opponent's, and only its hitState is read.
    /// </summary>
    salterfalls failInfo;
    salterfalls failInfoop;
    blok blochara;

    /// <summary>
    /// Squared distance between the fighters, so a threshold of 4 means 2 units and 2.5 means about
    /// 1.58 units.
    /// </summary>
    float dist;

    Animator anim;
    Animator animop;

    /// <summary>
    /// RND is 1 to 3 and is refreshed every 0.5 s by Randoms. RND2 is 0 to 9 and is refreshed every
    /// 0.3 s by Randoms2. RNDMoveForward's range depends on the hp gap.
    /// </summary>
    int RND;
    int RND2;
    int RNDMoveForward;
    Transform my;
    Transform op;
    /// <summary>
    /// Countdown that gates movement choices; starting at 3 holds back timer-driven moves for the
    /// first seconds.
    /// </summary>
    float actionTime = 3.0f;
    /// <summary>
    /// Countdown for the block window; while it is positive, the close-range logic in Update keeps
    /// running even beyond 2 units.
    /// </summary>
    float blokTime = 0f;
    bool blok = false;
    AnimatorStateInfo state;
    AnimatorStateInfo Nextstate;
    AnimatorStateInfo stateop;
    AnimatorStateInfo Nextstateop;
    /// <summary>
    /// Raised by Ill and cleared once the opponent reports hitState after FastAttack has run.
    /// </summary>
    int hitcount = 0;
    bool FailStateOp;

    Transform clampobj;
    /// <summary>
    /// Squared distance to the chosen clamp; the threshold of 7 is about 2.65 units of room.
    /// </summary>
    float DistanceToClamp;

    float HP;
    float HPop;
    /// <summary>
    /// Target for the vperedfl float: BackwardMove sets 0, stopSlow 0.5 and ForwardMove 1.
    /// </summary>
    float smoothMove;

    /// <summary>
    /// Hash of the last non-Idle state seen, used to detect a state change for Combo and to stop
    /// Difficult 1 and 2 from attacking again in the same state.
    /// </summary>
    int CurrentState;

    int Difficult;
    
    // Use this for initialization
    void Start()
    {
        failInfo = GetComponent<salterfalls>();
        blochara = GetComponent<blok>();
        anim = GetComponent<Animator>();
        // For player1, or in "mult" mode, the opponent is player2 and the component disables
        // itself so Update will not run, but the rest of Start still executes.
        if (name == "player1" || Viborpers.rejim == "mult")
        {
            animop = GameObject.Find("player2").GetComponent<Animator>();
            enabled = false;
        }
        else
        {
            animop = GameObject.Find("player1").GetComponent<Animator>();
        }
        
        failInfoop = animop.GetComponent<salterfalls>();
        my = transform;
        op = animop.transform;

        InvokeRepeating("Randoms", 0f, 0.5f);
        InvokeRepeating("Randoms2", 0f, 0.3f);
        // The nearer clamp is chosen once here and is not re-evaluated later.
        if (Vector3.Distance(anim.transform.position, GameObject.Find("clamp1").transform.position) < Vector3.Distance(anim.transform.position, GameObject.Find("clamp2").transform.position))
        {
            clampobj = GameObject.Find("clamp1").transform;
        }
        else
        {
            clampobj = GameObject.Find("clamp2").transform;
        }

        Difficult = Viborpers.Difficult;
    }

    // Update is called once per frame
    void Update()
    {

        state = anim.GetCurrentAnimatorStateInfo(0);
        Nextstate = anim.GetNextAnimatorStateInfo(0);
        stateop = animop.GetCurrentAnimatorStateInfo(0);
        Nextstateop = animop.GetNextAnimatorStateInfo(0);


        dist = (my.position - op.position).sqrMagnitude;
        actionTime -= Time.deltaTime;
        blokTime -= Time.deltaTime;
        

        DistanceToClamp = (clampobj.position - my.position).sqrMagnitude;

        HP = anim.GetFloat("hp");
        HPop = animop.GetFloat("hp");

        // FailStateOp stops Blok from opening a new block window while the opponent is down, in
        // Ulet, or heading into blok, low or idle.
        if (stateop.IsTag("low") || stateop.IsTag("Ulet") || Nextstateop.IsTag("blok") || Nextstateop.IsTag("low") || Nextstateop.IsTag("idle"))
        {
            FailStateOp = true;
        }
        else
        {
            FailStateOp = false;
        }

        // Each branch eases vperedfl toward smoothMove at a rate of 15 × deltaTime, with a clamp.
        // Within about 1.41 units the target is capped at 0.5, so a smoothMove of 1 becomes 0.5
        // and the fighter stops advancing. Near the wall the target is floored at 0.5, so a
        // smoothMove of 0 becomes 0.5 and the fighter cannot back into the wall.
        if (dist < 2f)
        {            
            anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), Mathf.Clamp(smoothMove, 0, 0.5f), Time.deltaTime * 15));
        }
        else if (DistanceToClamp <= 7f)
        {
            anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), Mathf.Clamp(smoothMove, 0.5f, 1), Time.deltaTime * 15));
        }
        else
        {
            anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), smoothMove, Time.deltaTime * 15));
        }
        



        if (dist < 4f || blokTime > 0f)
        {
            // && binds tighter than ||, so this reads ((own hitState and opponent hits ≠ 0 within
            // 1.58 units) or (opponent blocking within 1.58 units)), and then requires Difficult
            // above 1.
            if ((failInfo.hitState && (!animop.GetInteger("hits").Equals(0) && dist < 2.5f) || stateop.IsTag("blok") && dist < 2.5f) && Difficult > 1)
            {
                anim.SetInteger("hits2", 5);
            }
            else if ((stateop.IsTag("low") || stateop.IsTag("idle") || stateop.IsTag("Ulet")) && !animop.IsInTransition(0) && blokTime < 0f)
            {
                // Difficult 3 attacks on every frame the opponent is open. Difficult 2 needs a new
                // state and RND2 below 15, which every value 0 to 9 satisfies. Difficult 1 also
                // needs RND2 equal to 3, one value in ten.
                if (Difficult.Equals(3) || (Difficult.Equals(2) && CurrentState != state.nameHash && RND2 < 15) || (Difficult.Equals(1) && CurrentState != state.nameHash && RND2.Equals(3)))
                {
                    Attack();
                    // AddionalAttack runs after Attack and may overwrite the hits or hits2 value
                    // that Attack just set.
                    if (!Difficult.Equals(3))
                    {
                        AddionalAttack();
                    }
                }
                else
                {
                    anim.SetInteger("hits", 0);
                    anim.SetInteger("hits2", 0);
                }
            }
            else if (dist > 3 || blokTime >= 0f)
            {
                // Clears both attack parameters when farther than about 1.73 units or while the
                // block timer has not gone negative.
                anim.SetInteger("hits", 0);
                anim.SetInteger("hits2", 0);
            }

            // Only Difficult 3 chains FastAttack after being hit, and it stops once the opponent
            // registers its own hitState.
            if (hitcount > 0 && !failInfo.PodnojkaStateOp && !stateop.IsTag("blok") && Difficult.Equals(3))
            {
                FastAttack();

                if (failInfoop.hitState)
                {
                    hitcount = 0;
                }
            }

            if (failInfo.PodnojkaStateOp && !gamemanage.Lock)
            {
                if (Difficult.Equals(3) || (Difficult.Equals(2) && RND >= 4))
                {
                    // Backflip only when RND is 1 and there is more than about 2.65 units behind;
                    // otherwise frontflip.
                    if (RND.Equals(1) && DistanceToClamp > 7f)
                    {
                        backflip();
                    }
                    else
                    {
                        frontflip();
                    }
                }

            }

            // Difficult 3 calls Blok on every close frame, and Difficult 2 does so when RND is 2
            // or 3.
            if (Difficult.Equals(3) || (Difficult.Equals(2) && RND >= 2))
            {
                Blok();
            }

            if (!stateop.IsTag("blok") && dist < 3f && state.IsName("Base.perednee") && Difficult >= 2)
            {
                anim.SetInteger("hits2", 3);
            }
            

            
            

        }



        // Advance when the timer has run out, RNDMoveForward is at most 2 and the gap exceeds
        // about 1.48 units. Within 2 units, an RNDMoveForward of at most 1 also advances, ignoring
        // the timer.
        if ((RNDMoveForward <= 2 && actionTime <= 0 && dist > 2.2f) || (dist < 4f && RNDMoveForward <= 1))
        {
            actionTime = 0.5f + UnityEngine.Random.Range(0f, 1f);
            ForwardMove();



            // Below Difficult 3, an RND2 of 0 to 2 adds a frontflip and 3 to 5 a frontroll, but
            // only beyond about 1.58 units.
            if (Difficult < 3 && RND2 < 6 && dist > 2.5)
            {
                if (RND2 < 3)
                {
                    frontflip();
                }
                else
                {
                    frontroll();
                }
            }


        }
        else
        {
            // When the timer has run out, a coin flip may start a 1.5 to 2.5 s pause and ease to a
            // stop unless blocking.
            if (actionTime <= 0f)
            {
                if(UnityEngine.Random.Range(0, 2).Equals(0))
                {
                    actionTime = 1.5f + UnityEngine.Random.Range(0f, 1f);

                    if (!blok)
                    {
                        stopSlow();
                    }
                }
            }


            // Reached with the timer still at or below 0 only if the coin flip above did not reset
            // it; it retreats only when the wall is more than about 2.65 units away.
            if (RNDMoveForward > 2 && DistanceToClamp > 7f && actionTime <= 0f)
            {
                actionTime = 0.2f + UnityEngine.Random.Range(0f, 1f);
                BackwardMove();
            }
            
            
        }

        // Any expired timer outside a block leaves smoothMove at 0.5, so the fighter eases to a
        // halt.
        if (actionTime <= 0 && !blok)
        {
            stopSlow();
        }

        // While gamemanage.Lock is set, stop runs last, so it overrides every movement choice made
        // earlier in this frame.
        if (gamemanage.Lock)
        {
            stop();
            smoothMove = 0.5f;
        }

        // Combo fires once per entry into a new non-Idle state, because CurrentState is updated
        // right after the call.
        if (!state.IsName("Idle") && CurrentState != state.nameHash)
        {
            Combo();
            CurrentState = state.nameHash;
        }
    }
    /// <summary>
    /// Within about 1.58 units, an RND of 1 sets hits to 1; an RND of 2 or 3 sets hits2 to 3.
    /// </summary>
    void FastAttack()
    {
        
        if (dist < 2.5f)
        {
            if(RND <= 1)
            {
                anim.SetInteger("hits", 1);
            }
            else
            {
                anim.SetInteger("hits2", 3);
            }
        }  
    }
    /// <summary>
    /// Opens a block window of 0.5 to 1.5 s when bone_dist is under 3 or the opponent is
    /// transitioning. While the window lasts and the next state is not idle2, it calls blochara
    /// every frame; otherwise blok is cleared.
    /// </summary>
    void Blok()
    {
        if (failInfo.bone_dist < 3f || animop.IsInTransition(0))
        {
            if (blokTime <= 0f && !FailStateOp)
            {
                blokTime = 0.5f + UnityEngine.Random.Range(0f, 1f);
                blok = true;
            }
                
        }
            
        if (blok && blokTime > 0f && !Nextstate.IsTag("idle2"))
        {
            blochara.blochara();
        }
        else
        {
            blok = false;
        }
        
    }
    /// <summary>
    /// The roll and flip helpers hold their direction floats until this fighter's own state is
    /// tagged idle2. Then they zero both timers and call stop.
    /// </summary>
    void backroll()
    {
        anim.SetFloat("vperedfl", 0f);
        anim.SetFloat("vniz", 1f);
        if (state.IsTag("idle2"))
        {
            actionTime = 0.0f;
            blokTime = 0f;
            stop();
        }
    }
    void backflip()
    {
        anim.SetFloat("vperedfl", 0f);
        anim.SetFloat("vniz", -1f);
        if (state.IsTag("idle2") && !anim.IsInTransition(0))
        {
            actionTime = 0.0f;
            blokTime = 0f;
            stop();
        }
    }
    void BackwardMove()
    {
        smoothMove = 0f;
        anim.SetFloat("vniz", 0f);
    }
    /// <summary>
    /// Unlike stopSlow, this writes vperedfl directly instead of easing through smoothMove, and it
    /// cancels the block.
    /// </summary>
    void stop()
    {
        anim.SetFloat("vperedfl", 0.5f);
        anim.SetFloat("vniz", 0f);
        blok = false;
    }
    void stopSlow()
    {
        smoothMove = 0.5f;
        anim.SetFloat("vniz", 0f);
    }
    void frontroll()
    {
        anim.SetFloat("vperedfl", 1f);
        anim.SetFloat("vniz", 1f);
        if (state.IsTag("idle2"))
        {
            actionTime = 0f;
            blokTime = 0f;
            stop();
        }
    }
    void frontflip()
    {
        anim.SetFloat("vperedfl", 1f);
        anim.SetFloat("vniz", -1f);
        if(state.IsTag("idle2") && !anim.IsInTransition(0))
        {
            actionTime = 0f;
            blokTime = 0f;
            stop();
        }
    }
    void ForwardMove()
    {
        smoothMove = 1f;
        anim.SetFloat("vniz", 0f);
    }
    void Ill()
    {
        hitcount++;
    }
    void Randoms()
    {
        RND = UnityEngine.Random.Range(1, 4);
        // Example: HPop 100 and HP 60 give 40 / 10 = 4, so Range(0, 7) yields 0 to 6 and three of
        // seven values allow advancing. With equal hp the term clamps to 1, so Range(0, 4) yields
        // 0 to 3 and three of four values allow it.
        RNDMoveForward = UnityEngine.Random.Range(0, 3 + Mathf.Clamp(((int)HPop - (int)HP) / 10, 1, 10));
    }
    void Randoms2()
    {
        RND2 = UnityEngine.Random.Range(0, 10);
    }
    /// <summary>
    /// With a 4-in-10 roll and within about 1.58 units, hits becomes 1 or 2, since the integer
    /// Range excludes 3. Otherwise, within about 1.73 units, hits2 takes one of 3, 4, 5 or 6
    /// through RNDEngine.Value. If neither applies and the next state is Idle, both parameters are
    /// cleared.
    /// </summary>
    void Attack()
    {
        if (UnityEngine.Random.Range(0, 10) < 4 && dist < 2.5f)
        {

            if (!anim.IsInTransition(0))
            {
                anim.SetInteger("hits", UnityEngine.Random.Range(1, 3));
            }
        }
        else if (dist < 3f)
        {
            if (!anim.IsInTransition(0))
            {
                anim.SetInteger("hits2", RNDEngine.Value(3, 4, 5, 6));
            }
        }
        else if (Nextstate.IsName("Idle"))
        {
            anim.SetInteger("hits", 0);
            anim.SetInteger("hits2", 0);
        }
    }
    /// <summary>
    /// Like Attack but with a reach of about 2.24 units for hits2 and a different value list, and
    /// it never clears the parameters.
    /// </summary>
    void AddionalAttack()
    {
        if (UnityEngine.Random.Range(0, 10) < 4 && dist < 2.5f)
        {

            if (!anim.IsInTransition(0))
            {
                anim.SetInteger("hits", UnityEngine.Random.Range(1, 3));
            }
        }
        else if (dist < 5f)
        {
            if (!anim.IsInTransition(0))
            {
                anim.SetInteger("hits2", RNDEngine.Value(5,6,8,9));
            }
        }
    }
    /// <summary>
    /// Maps the state just entered to a list of candidate follow-ups for hits2. A 0 in a list
    /// writes the same value that Update uses to clear attacks.
    /// </summary>
    void Combo()
    {
        if (state.IsName("Base.roundat-v2"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(8,4,8,4,0,4,4));
        }
        else if (state.IsName("Base.flyak-orig2"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(3,3,3,3,0));
        }
        else if (state.IsName("Base.flyak-orig3"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(4,4,4,4,0));
        }
        else if (state.IsName("Base.flyak-orig"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(0,8,9,9,5,8,9,9,5));
        }
        else if (state.IsName("Base.zadnee-na stoyku"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(3,3,3,0));
        }
        else if (state.IsName("Base.s-razvorota"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(3,3,3,3,0));
        }
        else if (state.IsName("Base.raiz"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(6,6,6,6,0));
        }
        else if (state.IsName("Base.Cartwheel"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(3,4,3,4,0));
        }
        else if (state.IsName("Base.raiz-touch"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(3,4,8,8,3,4,8,8,0));
        }
        else if (state.IsName("Base.backstab"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(3,4,8,3,4,8,0));
        }
        else if (state.IsName("Base.zahod-s-flayera"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(5,5,6,7,5,5,6,7,0));
        }
        else if (state.IsName("Base.kork"))
        {
            anim.SetInteger("hits2", RNDEngine.Value(6,6,0));
        }
        else if (state.IsName("Base.sprite-pra"))
        {
            // In these two states, an RND of 1 picks a hits2 follow-up; otherwise hits is set to
            // 0, 1 or 2.
            if(RND < 2)
            {
                anim.SetInteger("hits2", RNDEngine.Value(5,7,5));
            }
            else
            {
                anim.SetInteger("hits", RNDEngine.Value(0, 1, 2));
            }
        }
        else if (state.IsName("Base.flikflyak"))
        {
            if (RND < 2)
            {
                anim.SetInteger("hits2", RNDEngine.Value(5, 7, 5));
            }
            else
            {
                anim.SetInteger("hits", RNDEngine.Value(0, 1, 2));
            }
        }

    }
}
