// Stand-in of the Unity engine: the Animator of layer 0 with its parameters, states, cross-fades
// and the rig's bones. The host fills in the states, tags and transitions that the controller
// asset would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum HumanBodyBones { Hips, Spine, Chest, Head, LeftHand, RightHand, LeftFoot, RightFoot, LeftLowerLeg, RightLowerLeg }

    public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }

    public struct MatchTargetWeightMask
    {
        public Vector3 positionXYZWeight;
        public float rotationWeight;
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight; this.rotationWeight = rotationWeight;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string fullName, shortName, tagName;
        public int nameHash;
        public int tagHash;
        public float normalizedTime;
        public float length;
        public bool loop;
        public bool IsName(string name) { return name == fullName || name == shortName; }
        public bool IsTag(string tag) { return tag == tagName; }
    }

    public struct AnimatorTransitionInfo
    {
        internal string userName;
        public float normalizedTime;
        public bool IsUserName(string name) { return userName != null && userName == name; }
    }

    public class Animator : Behaviour
    {
        /// <summary>A state of the controller: its full name ("Base.Idle"), tag, loop and length in seconds.</summary>
        class State
        {
            public string name, tag;
            public bool loop;
            public float length;
            public Func<Animator, Vector3> motion;
        }

        class Rule
        {
            public string from, to, userName;
            public Func<Animator, bool> when;
            public float duration;
        }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<State> states = new List<State>();
        readonly List<Rule> rules = new List<Rule>();
        State current, next;
        float time, nextTime, fadeTime, fadeLength;
        string fadeName;
        Vector3 matchPosition;
        Transform matchBone;
        float matchEnd = -1;

        public float speed = 1f;

        public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>
        /// Host: adds a state as the controller asset defines it; the first is the default. Motion is
        /// the root motion of its clip: the velocity, in the object's own axes, it moves the object by.
        /// </summary>
        public void AddState(string fullName, string tag = "", bool loop = false, float length = 1f, Func<Animator, Vector3> motion = null)
        {
            State s = Find(fullName);
            if (s == null) { s = new State { name = fullName }; states.Add(s); }
            s.tag = tag; s.loop = loop; s.length = length; s.motion = motion;
            if (current == null) current = s;
        }

        /// <summary>
        /// Host: a transition of the controller, from a state (null for any state) to another,
        /// taken when the condition holds.
        /// </summary>
        public void AddTransition(string from, string to, Func<Animator, bool> when, float duration = 0.1f, string userName = "")
        {
            rules.Add(new Rule { from = from, to = to, when = when, duration = duration, userName = userName });
        }

        /// <summary>Host: the full name of the current state.</summary>
        public string CurrentState { get { return Current.name; } }

        /// <summary>The parameters by name, as the host shows them.</summary>
        public IDictionary<string, object> Parameters { get { return parameters; } }

        State Find(string name)
        {
            return states.FirstOrDefault(s => s.name == name) ?? states.FirstOrDefault(s => ShortName(s.name) == name);
        }

        State FindOrAdd(string name)
        {
            State s = Find(name);
            if (s == null) { AddState(name.Contains(".") ? name : "Base." + name); s = Find(name); }
            return s;
        }

        static string ShortName(string full) { int dot = full.IndexOf('.'); return dot < 0 ? full : full.Substring(dot + 1); }

        State Current
        {
            // With no state added, this stub makes a looping Base.Idle tagged idle and plays it;
            // Unity has no such fallback state.
            get { if (current == null) AddState("Base.Idle", "idle", true); return current; }
        }

        /// <summary>
        /// Setting a parameter the controller lacks adds it here, while Unity leaves the Animator
        /// unchanged and logs a warning.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

        static AnimatorStateInfo Info(State s, float t)
        {
            if (s == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                fullName = s.name, shortName = ShortName(s.name), tagName = s.tag,
                nameHash = StringToHash(s.name), tagHash = StringToHash(s.tag),
                normalizedTime = s.length > 0 ? t / s.length : 0, length = s.length, loop = s.loop
            };
        }

        /// <summary>
        /// The layer argument is ignored here and the one set of states is read, unlike Unity,
        /// which reads the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return Info(Current, time); }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return Info(next, nextTime); }
        public bool IsInTransition(int layer) { return next != null; }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer)
        {
            if (next == null) return new AnimatorTransitionInfo();
            return new AnimatorTransitionInfo { userName = fadeName, normalizedTime = fadeLength > 0 ? fadeTime / fadeLength : 1 };
        }

        public void Play(string name) { Play(name, -1, float.NegativeInfinity); }

        public void Play(string name, int layer, float normalizedTime)
        {
            // A state name the controller lacks is added here as a new state under Base and
            // played, where Unity logs a warning and the state stays as it was.
            State s = FindOrAdd(name);
            next = null;
            Enter(s);
            current = s;
            time = float.IsInfinity(normalizedTime) ? 0 : normalizedTime * s.length;
        }

        public void CrossFade(string name, float transitionDuration, int layer, float normalizedTime)
        {
            StartFade(FindOrAdd(name), transitionDuration, "", float.IsInfinity(normalizedTime) ? 0 : normalizedTime);
        }

        public void CrossFade(string name, float transitionDuration) { CrossFade(name, transitionDuration, -1, float.NegativeInfinity); }

        void StartFade(State s, float duration, string userName, float normalizedTime)
        {
            Enter(s);
            next = s;
            nextTime = normalizedTime * s.length;
            fadeTime = 0;
            fadeLength = duration * Current.length;
            fadeName = userName;
            if (fadeLength <= 0) Finish();
        }

        void Enter(State s) { Host.Print(name + " plays " + s.name); }

        void Finish()
        {
            current = next;
            time = nextTime;
            next = null;
        }

        /// <summary>Host: moves time on by one frame and takes the transitions whose condition holds.</summary>
        internal void Advance(float dt)
        {
            dt *= speed;
            State cur = Current;
            float before = time / cur.length;
            time += dt;
            if (cur.motion != null) transform.position += transform.rotation * cur.motion(this) * dt;
            if (next != null)
            {
                nextTime += dt;
                fadeTime += dt;
                if (fadeTime >= fadeLength) Finish();
            }
            else
            {
                Rule r = rules.FirstOrDefault(x => (x.from == null ? x.to != cur.name : x.from == cur.name) && x.when(this));
                if (r != null) StartFade(FindOrAdd(r.to), r.duration, r.userName, 0);
            }
            if (matchEnd >= 0)
            {
                float n = time / cur.length;
                float left = matchEnd - before;
                if (current != cur || n >= matchEnd || left <= 0) { if (current == cur) transform.position += matchPosition - matchBone.position; matchEnd = -1; }
                else transform.position += (matchPosition - matchBone.position) * ((n - before) / left);
            }
        }

        static readonly Dictionary<HumanBodyBones, string> boneNames = new Dictionary<HumanBodyBones, string>
        {
            { HumanBodyBones.Hips, "Bip01 Pelvis" }, { HumanBodyBones.Spine, "Bip01 Spine" },
            { HumanBodyBones.Chest, "Bip01 Spine2" }, { HumanBodyBones.Head, "Bip01 Head" },
            { HumanBodyBones.LeftHand, "Bip01 L Hand" }, { HumanBodyBones.RightHand, "Bip01 R Hand" },
            { HumanBodyBones.LeftFoot, "Bip01 L Foot" }, { HumanBodyBones.RightFoot, "Bip01 R Foot" },
            { HumanBodyBones.LeftLowerLeg, "Bip01 L Calf" }, { HumanBodyBones.RightLowerLeg, "Bip01 R Calf" }
        };

        /// <summary>The rig's bone for a body part, found by its Bip01 name.</summary>
        public Transform GetBoneTransform(HumanBodyBones bone)
        {
            string n = boneNames[bone];
            return transform.Walk().FirstOrDefault(t => t.name == n);
        }

        /// <summary>True while a MatchTarget moves the body.</summary>
        internal bool Matching { get { return matchEnd >= 0; } }

        /// <summary>Moves the body so that the target part reaches the point by targetNormalizedTime.</summary>
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget target, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
        {
            // Unlike Unity, this stub ignores matchRotation, weightMask and startNormalizedTime
            // and moves only the position. Root and Body name no bone here, so they match the
            // object's own position, where Unity uses the body centre for Body.
            HumanBodyBones bone;
            matchBone = Enum.TryParse(target.ToString(), out bone) ? GetBoneTransform(bone) ?? transform : transform;
            this.matchPosition = matchPosition;
            matchEnd = targetNormalizedTime;
        }

        /// <summary>Unity's hash of a state or parameter name (CRC-32 of its text).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }
}
