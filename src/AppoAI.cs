/*
 * Drives a computer fighter by writing Animator parameters each frame instead of reading input.
 * Update measures the distance to the opponent's Animator. Inside a randomly rolled reach it picks
 * attacks through "hits" and "hits2"; outside it, vpered or nazad steer "vperedfl" and "vniz" from
 * health and a movement roll. Later writes in Update override earlier ones in the same frame, so
 * the per-state follow-up table at the end has the last word. zapret and action_time pace fresh
 * attacks from Idle, and CurrentState keeps the state hash used to clear queued attacks once a
 * move has started.
 */
using UnityEngine;

public class AppoAI : MonoBehaviour {
    private Animator anim;
    /// <summary>
    /// Animator of the other fighter, found by name in Start; its position and states steer every
    /// choice below.
    /// </summary>
    private Animator animop;
    private float dist;
    /// <summary>
    /// Seconds since the last attack choice; it gates new picks and, once past a 1 to 2 s roll,
    /// lifts zapret.
    /// </summary>
    private float action_time;
    private AnimatorStateInfo state;
    private AnimatorStateInfo stateOp;
    private int CurrentState;
    private int CurrentStateOp;
    private int RND;
    /// <summary>
    /// While true, Idle starts no new attack; it is cleared by the timer, by an Ulet or low state,
    /// or by a state change.
    /// </summary>
    private bool zapret;
    /// <summary>
    /// Follow-up choice from 0 to 9, read by the switch in Update; 0 matches no case and adds
    /// nothing.
    /// </summary>
    private int combo;
    private int povtor;
    private float timetorep;
    private float movetime;
    /// <summary>
    /// Movement roll from 0 to 14, redrawn every 1.5 s as counted by movetime; vpered, nazad and
    /// the advance test all read it.
    /// </summary>
    private int RNDmove;
    /// <summary>
    /// Nearer of clamp1 and clamp2 at Start; nazad backs away only while the fighter is at least 4
    /// units from it.
    /// </summary>
    private Transform clampobj;

    private void Start () {
        anim = GetComponent<Animator>();
        if(name == "player2")
            animop = GameObject.Find("player1").GetComponent<Animator>();
        else 
            animop = GameObject.Find("player2").GetComponent<Animator>();
        state = anim.GetCurrentAnimatorStateInfo(0);
        CurrentState = state.nameHash;
    
        // The AI switches itself off for player1 and in "mult" mode, so it drives only player2 in
        // other modes; the clamp choice below still runs.
        if( (name == "player1") || (Viborpers.rejim == "mult" ))
            enabled = false;
        
        // Distances are compared once, so later movement never changes which clamp is used.
        if(Vector3.Distance(anim.transform.position, GameObject.Find("clamp1").transform.position) < Vector3.Distance(anim.transform.position, GameObject.Find("clamp2").transform.position))
            clampobj=GameObject.Find("clamp1").transform;
        else 
            clampobj=GameObject.Find("clamp2").transform;
    }

    /// <summary>
    /// Returns a reach between 1.2 and 2.2 units; each call rolls anew, so two checks in one frame
    /// can disagree.
    /// </summary>
    private float Reach()
    {
        return 1.2f + Random.Range(0f, 1f);
    }

    private void Update () {
        // Under the lock the fighter is set to neutral 0.5 and 0 and the approach/retreat branch
        // is skipped, but attacks within reach still run.
        if(gamemanage.Lock)
        { anim.SetFloat("vperedfl",0.5f); anim.SetFloat("vniz",0); }
        anim.SetBool("vstaet",true);
        timetorep+= Time.deltaTime;
        state = anim.GetCurrentAnimatorStateInfo(0);
        stateOp = animop.GetCurrentAnimatorStateInfo(0);
        action_time+= Time.deltaTime;
        movetime+= Time.deltaTime;
        // RND is 0 to 14 each frame because the integer Random.Range excludes its upper bound.
        RND = Random.Range(0, 15);

        if (movetime > 1.5f)
        {
            RNDmove = Random.Range(0, 15);
            movetime = 0;
        }

        dist = Vector3.Distance(transform.position, animop.transform.position);

        // The threshold is redrawn every frame somewhere between 1 and 2 s.
        if (action_time > Random.Range(0f, 1f) + 1f)
            zapret = false;

        if (state.IsTag("Ulet"))
        {
            // Holding action_time at 1 s means the 0.2 s Idle delay is already met when the
            // fighter recovers.
            action_time = 1f;
            zapret = false;
        }

        if (state.IsTag("low") && action_time > 0.2f)
        {
            // While low and past 0.2 s, "hits" is rewritten with 0 or 1 every frame.
            anim.SetInteger("hits", Random.Range(0, 2));
            zapret = false;
        }

        if (dist < Reach())
        {
            if (state.IsName("Idle") && action_time > 0.2f + Random.Range(0f, 0.15f) && !anim.IsInTransition(0))
            {
                if (!stateOp.IsTag("Ulet") && !zapret)
                {
                    // 13 of the 15 RND values (0 to 12) pick "hits2" 2 to 8; 13 and 14 pick "hits"
                    // 0 or 1.
                    if (RND < 13)
                        anim.SetInteger("hits2", Random.Range(2, 9));
                    else
                        anim.SetInteger("hits", Random.Range(0, 2));
                    CurrentState = state.nameHash;
                    action_time = 0;
                    zapret = true;
                    // A rolled 7 becomes 5, so from Idle a 7 is set only in the branch below, when
                    // the opponent is in an Ulet state.
                    if (anim.GetInteger("hits2") == 7)
                        anim.SetInteger("hits2", 5);
                }
                else if (!zapret && stateOp.IsTag("Ulet"))
                {
                    anim.SetInteger("hits2", 7);
                    CurrentState = state.nameHash;
                    zapret = true;
                }
                combo = Random.Range(0, 10);
            }

            // Mid-move, every 0.1 s outside transitions, a new "hits2" from 2 to 8 is queued and
            // the timer reset, chaining attacks.
            if (!state.IsName("Idle") && action_time > 0.1f && !anim.IsInTransition(0))
            {
                anim.SetInteger("hits2", Random.Range(2, 9));
                CurrentState = state.nameHash;
                action_time = 0;
            }

            // Lerp with Time.deltaTime*5 closes about 8% of the gap per frame at 60 fps, easing
            // toward neutral 0.5 and 0.
            anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), 0.5f, Time.deltaTime * 5));
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), 0f, Time.deltaTime * 10));
        }
        else if (!gamemanage.Lock)
        {
            // Advances if hp is over 40, or not more than 5 below the opponent's, or RNDmove is 11
            // to 14. Example: own 30 vs 34 gives 30 > 29, so advance; own 30 vs 50 gives 30 > 45
            // false, so it backs off when 4 or more units from clampobj and otherwise eases to
            // neutral.
            if (anim.GetFloat("hp") > 40 ||
                anim.GetFloat("hp") > animop.GetFloat("hp") - 5 ||
                RNDmove > 10)
                vpered();
            else if (Vector3.Distance(clampobj.position, anim.transform.position) >= 4f)
            {
                nazad();
            }
            else
            {
                anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), 0.5f, Time.deltaTime * 5));
                anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), 0f, Time.deltaTime * 10));
            }
        }

        // && binds tighter, so this reads: state changed, or (capo-niz-dvij and beyond a fresh
        // reach roll). Clearing both parameters stops the same attack re-firing, and recording the
        // hash makes the clear happen once per state.
        if (CurrentState != state.nameHash || state.IsName("Base.capo-niz-dvij") && dist > Reach())
        {
            anim.SetInteger("hits", 0);
            anim.SetInteger("hits2", 0);
            zapret = false;
            CurrentState = state.nameHash;
        }

        if (!anim.IsInTransition(0))
        {
            if (dist <= Reach())
            {
                // Runs after the clear above, so within reach and outside transitions "hits2" is
                // rewritten every frame from combo; case 8 gives 8 or 9 and case 9 gives 2 or 3.
                switch (combo)
                {
                    case 1: anim.SetInteger("hits2", 3); break;
                    case 2: anim.SetInteger("hits2", 4); break;
                    case 3: anim.SetInteger("hits2", 6); break;
                    case 4: anim.SetInteger("hits2", 5); break;
                    case 5: anim.SetInteger("hits2", 9); break;
                    case 6: anim.SetInteger("hits2", 9); break;
                    case 7: anim.SetInteger("hits2", 8); break;
                    case 8: anim.SetInteger("hits2", Random.Range(8, 10)); break;
                    case 9: anim.SetInteger("hits2", Random.Range(2, 4)); break;
                }
            }
            else if (dist <= Reach())
            {
                if (combo == 5)
                    anim.SetInteger("hits2", 9);
                else if (combo == 6)
                    anim.SetInteger("hits2", 8);
            }
        }

        // Every 3 s a queued "hits2" is dropped and combo redrawn, so a stale attack does not
        // linger.
        if (timetorep >= 3f)
        {
            if (anim.GetInteger("hits2") != 0)
            {
                anim.SetInteger("hits2", 0);
                combo = Random.Range(0, 10);
            }
            timetorep = 0;
        }

        // combo is redrawn on every Idle frame with nothing queued.
        if (state.IsName("Idle") && anim.GetInteger("hits2") == 0 && anim.GetInteger("hits") == 0 && !anim.IsInTransition(0))
            combo = Random.Range(0, 10);

        // These are the last writes of the frame, so for the listed states they replace the value
        // set from combo; the candidate values go to RNDEngine.Value.
        if (dist <= Reach() && !anim.IsInTransition(0))
        {
            if (state.IsName("Base.double-capo"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 3, 8, 9 }));
            else if (state.IsName("Base.nedo-vityajka-180-back"))
                anim.SetInteger("hits2", 4);
            else if (state.IsName("Base.backstab"))
                anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 1 }));
            else if (state.IsName("Base.capo-niz-dvij") && dist < 1.2f)
                anim.SetInteger("hits", 1);
            else if (state.IsName("Base.s-razmahu-mahoviy-capo"))
                anim.SetInteger("hits2", Random.Range(3, 6));
            else if (state.IsName("Base.kulbit"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 3, 5, 6, 7, 9 }));
            else if (state.IsName("Base.maya"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 8, 9, 8, 9 }));
            else if (state.IsName("Base.perednee"))
                anim.SetInteger("hits2", 3);
            else if (state.IsName("Base.s ponojki2"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 4, 4 }));
            else if (state.IsName("Base.s ponojki"))
                anim.SetInteger(RNDEngine.Value(new string[] { "hits", "hits2" }), RNDEngine.Value(new int[] { 0, 1, 3 }));
            else if (state.IsName("Base.s ponojki3"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 3, 4, 3, 4 }));
            else if (state.IsName("Base.Butterfly_Kick"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 3, 3 }));
            else if (state.IsName("Base.double-capo3"))
                anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 1, 1 }));
            else if (state.IsName("Base.Cartwheel3"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 9, 9 }));
            else if (state.IsName("Base.flajok"))
                anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 2, 2, 2 }));
            else if (state.IsName("Base.arab2"))
                anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 2, 2 }));
            else if (state.IsName("Base.double-capo4"))
                anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 2, 2, 2 }));
            else if (state.IsName("Base.Cartwheel"))
                anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 2, 2, 2 }));
            else if (state.IsName("Base.backflip-krivoy"))
            {
                // A coin flip between a "hits2" and a "hits" follow-up.
                if (Random.Range(0, 2) == 0)
                    anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 3, 4, 3, 4 }));
                else
                    anim.SetInteger("hits", RNDEngine.Value(new int[] { 0, 1, 2 }));
            }
            else if (state.IsName("Base.zahod-s-flayera"))
                anim.SetInteger("hits2", RNDEngine.Value(new int[] { 0, 4 }));
        }
    }


    /// <summary>
    /// Steps forward: "vperedfl" eases toward 1, and "vniz" by RNDmove, with 8 to 14 toward -1, 0
    /// to 3 toward 2, and 4 to 7 toward 0 only in an idle2-tagged state, otherwise left as is.
    /// </summary>
    private void vpered()
    {
        anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), 1f, Time.deltaTime * 5));
        if (RNDmove >= 8)
        {
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), -1f, Time.deltaTime * 5));
        }
        else if (RNDmove <= 3)
        {
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), 2f, Time.deltaTime * 5));
        }
        else if (state.IsTag("idle2"))
        {
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), 0f, Time.deltaTime * 10));
        }
    }

    /// <summary>
    /// Same "vniz" rules as vpered, but "vperedfl" eases toward 0, backing away.
    /// </summary>
    private void nazad()
    {
        anim.SetFloat("vperedfl", Mathf.Lerp(anim.GetFloat("vperedfl"), 0f, Time.deltaTime * 5));
        if (RNDmove >= 8)
        {
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), -1f, Time.deltaTime * 5));
        }
        else if (RNDmove <= 3)
        {
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), 2f, Time.deltaTime * 5));
        }
        else if (state.IsTag("idle2"))
        {
            anim.SetFloat("vniz", Mathf.Lerp(anim.GetFloat("vniz"), 0f, Time.deltaTime * 10));
        }
    }
}
