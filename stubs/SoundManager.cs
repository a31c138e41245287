// Stand-in for the sound manager: plays nothing, records and prints each sound.
using System;
using System.Collections.Generic;

public class SMSound {
    public readonly string name;
    public bool looped, stopped;
    public float volume = 1;
    public SMSound(string name) { this.name = name; }
    public void SetLooped(bool value) { looped = value; }
    public void SetVolume(float value) { volume = value; }
    public void Stop() { stopped = true; Console.WriteLine("[sound] stop " + name); }
}

public static class SoundManager {
    public static readonly List<SMSound> Played = new List<SMSound>();

    public static SMSound PlaySound(string name) {
        var sound = new SMSound(name);
        Played.Add(sound);
        Console.WriteLine("[sound] " + name);
        return sound;
    }
}
