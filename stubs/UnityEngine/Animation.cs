// Stands in for Unity's legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent): named clips with
// a length, a wrap mode and events; states keep time, speed, weight, layer and enabled; curves are not sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // the default clip (Play(), playAutomatically)
        public AnimationClip clip;
        public bool playAutomatically = true;

        List<AnimationState> states = new List<AnimationState>();
        // playAutomatically is done at the first Tick unless a script played or stopped before
        bool started;

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public bool Play()
        {
            foreach (AnimationState s in states)
            {
                if (s.clip == clip)
                {
                    return Play(s.name);
                }
            }
            return false;
        }

        // PlayMode.StopSameLayer: the other states of the state's layer stop; a stopped state starts from its beginning
        public bool Play(string animation)
        {
            started = true;
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states)
            {
                if (s != state && s.layer == state.layer)
                {
                    s.enabled = false;
                    s.time = 0;
                }
            }
            if (!state.enabled)
            {
                state.time = 0;
            }
            state.enabled = true;
            state.weight = 1;
            return true;
        }

        // no blending here: a cross fade is a Play
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        // plays the state with the weight, the others go on
        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f)
        {
            started = true;
            AnimationState state = this[animation];
            if (!state.enabled)
            {
                state.time = 0;
            }
            state.enabled = true;
            state.weight = targetWeight;
        }

        public void Stop()
        {
            started = true;
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0;
            }
        }

        // once a frame after Update: advance the enabled states of enabled Animations on active objects
        internal static void Tick(float dt)
        {
            foreach (Animation a in Engine.Live<Animation>())
            {
                if (!a.enabled)
                {
                    continue;
                }
                if (!a.started)
                {
                    a.started = true;
                    if (a.playAutomatically)
                    {
                        a.Play();
                    }
                }
                for (int i = 0; i < a.states.Count; i++)
                {
                    if (a.states[i].enabled)
                    {
                        a.states[i].advance(a, dt);
                    }
                }
            }
        }
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1;
        public float weight;
        public int layer;
        public bool enabled;

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }

        // moves time on by dt * speed, sends the events passed; at the end Loop/PingPong wrap, ClampForever holds,
        // the others (Once, Clamp, Default) stop and rewind
        internal void advance(Animation animation, float dt)
        {
            float from = time;
            time += dt * speed;
            if (time < length)
            {
                fire(animation, from, time, false);
                return;
            }
            fire(animation, from, length, from < length);
            WrapMode wrap = clip.wrapMode;
            if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong)
            {
                time %= length;
                fire(animation, 0, time, false);
            }
            else if (wrap == WrapMode.ClampForever)
            {
                time = length;
            }
            else
            {
                enabled = false;
                time = 0;
            }
        }

        // events with from <= time < to (or == to when toIncluded)
        void fire(Animation animation, float from, float to, bool toIncluded)
        {
            foreach (AnimationEvent e in clip.events)
            {
                if (e.time >= from && (e.time < to || toIncluded && e.time == to))
                {
                    Engine.Send(animation.gameObject, e.functionName, e.stringParameter);
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
        public WrapMode wrapMode;
        internal List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }
}
