// Stand-in for the MasterAudio sound package (namespace DarkTonic.MasterAudio). There is no audio
// device: each sound that would be heard is recorded and logged, and none while muted.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        /// <summary>The sounds heard, in order.</summary>
        public static readonly List<string> Heard = new List<string>();
        public static bool MixerMuted { get; private set; }

        public static void PlaySoundAndForget(string sType) => Play(sType, "");
        public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans) => Play(sType, " at " + sourceTrans.position);
        public static void PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition) => Play(sType, " at " + sourcePosition);

        public static void MuteEverything() => MixerMuted = true;
        public static void UnmuteEverything() => MixerMuted = false;

        static void Play(string sType, string where)
        {
            if (MixerMuted) return;
            Heard.Add(sType);
            Debug.Log("Sound: " + sType + where);
        }

        internal static void Clear()
        {
            Heard.Clear();
            MixerMuted = false;
        }
    }
}
