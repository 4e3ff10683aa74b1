// Stand-in for the Qarth framework's device services (float message, audio, analytics, config, rating), written for this project from its callers: each prints what it was asked.
using System;

namespace Qarth
{
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Console.WriteLine("[FloatMessage] " + msg);
        }
    }

    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySound(string name)
        {
            Console.WriteLine("[Audio] PlaySound " + name);
        }

        public void PlaySoundShoot(string name)
        {
            Console.WriteLine("[Audio] PlaySoundShoot " + name);
        }
    }

    public static class SoundButton
    {
        public static string defaultClickSound = "sound_click";
    }

    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventId, string label)
        {
            Console.WriteLine("[Analytics] " + eventId + " " + label);
        }
    }

    public class ConfigMgr : TSingleton<ConfigMgr>
    {
        /// <summary>
        /// From env QARTH_APP_ONLINE ("1" or "true") when made; false otherwise.
        /// </summary>
        public bool isAppOnline;

        public ConfigMgr()
        {
            string value = Environment.GetEnvironmentVariable("QARTH_APP_ONLINE");
            isAppOnline = value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    public class RateMgr : TMonoSingleton<RateMgr>
    {
        public void RequestReview()
        {
            Console.WriteLine("[Rate] RequestReview");
        }
    }
}
