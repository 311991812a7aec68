// Stands in for the Universal Media Player (UMP) internals that its MediaPlayer (src/Dev/UMediaPlayer/pt.cs) and
// logger (ps.cs) call: the platform players (px desktop, pw iOS, pu Android) with their options, listeners, tracks
// and log. The players keep what is set on them (source, targets, volume, time ...) and play nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

// The core player.
public interface ow
{
    GameObject[] mpk();
    void mpl(GameObject[] targets);
    pq mpm();
    py mpn();
    pp mpo();
    object mpp();
    void mpq(oy listener);
    void mpr(oy listener);
    void mps();
    void mpt();
    string mpu();
    void mpv(string path);
    bool mpw();
    bool mpx();
    bool mpy();
    string mpz(bool value);
    float mqa();
    int mqb();
    byte[] mqc();
    long mqd();
    void mqe(long value);
    float mqf();
    void mqg(float value);
    float mqh();
    void mqi(float value);
    int mqj();
    void mqk(int value);
    bool mql();
    void mqm(bool value);
    int mqn();
    int mqo();
    bool Play();
    void Pause();
    void Stop(bool resetTexture);
    long Length { get; }
}

// The audio tracks.
public interface ox
{
    qn[] mqq();
    qn mqr();
    void mqs(qn track);
}

// The subtitles.
public interface pn
{
    qn[] mra();
    qn mrb();
    void mrc(qn track);
    bool mrd(Uri uri);
}

// A listener of the player's events.
public interface oy
{
}

// A track (audio or subtitle).
public class qn
{
}

// The player's state.
public class pp
{
}

// The player's event manager: msd takes another's listeners.
public class pq
{
    internal readonly List<object> listeners = new List<object>();

    public void msd(pq source)
    {
        if (source != null)
        {
            listeners.AddRange(source.listeners);
        }
    }
}

// Player options: the base, desktop (qb), iOS (qa) and Android (pz).
public class py
{
    public string[] Args { get; private set; }

    public py(string[] args)
    {
        Args = args;
    }
}

public class qb : py
{
    public qb(string[] args) : base(args) { }
}

public class qa : py
{
    public qa(string[] args) : base(args) { }
}

public class pz : py
{
    public pz(string[] args) : base(args) { }
}

// The log levels.
public enum pr
{
    Debug,
    Warning,
    Error,
}

// The desktop player; pw (iOS) and pu (Android) are the same here.
public class px : ow, ox, pn
{
    private GameObject[] targets;
    private readonly py options;
    private readonly pq events = new pq();
    private string path;
    private bool playing;
    private long time;
    private float position;
    private float rate = 1f;
    private int volume = 100;
    private bool mute;
    private qn audioTrack;
    private qn subtitle;

    public px(MonoBehaviour monoObject, GameObject[] renderTargets, py playerOptions)
    {
        targets = renderTargets;
        options = playerOptions;
    }

    public string mwj() { return null; }
    public int mwk() { return 0; }

    public GameObject[] mpk() { return targets; }
    public void mpl(GameObject[] value) { targets = value; }
    public pq mpm() { return events; }
    public py mpn() { return options; }
    public pp mpo() { return new pp(); }
    public object mpp() { return null; }
    public void mpq(oy listener) { events.listeners.Add(listener); }
    public void mpr(oy listener) { events.listeners.Remove(listener); }
    public void mps() { playing = false; }
    public void mpt() { playing = false; path = null; }
    public string mpu() { return path; }
    public void mpv(string value) { path = value; }
    public bool mpw() { return false; }
    public bool mpx() { return !string.IsNullOrEmpty(path); }
    public bool mpy() { return playing; }
    public string mpz(bool value) { return string.Empty; }
    public float mqa() { return 0f; }
    public int mqb() { return 0; }
    public byte[] mqc() { return new byte[0]; }
    public long mqd() { return time; }
    public void mqe(long value) { time = value; }
    public float mqf() { return position; }
    public void mqg(float value) { position = value; }
    public float mqh() { return rate; }
    public void mqi(float value) { rate = value; }
    public int mqj() { return volume; }
    public void mqk(int value) { volume = value; }
    public bool mql() { return mute; }
    public void mqm(bool value) { mute = value; }
    public int mqn() { return 0; }
    public int mqo() { return 0; }
    public bool Play() { playing = !string.IsNullOrEmpty(path); return playing; }
    public void Pause() { playing = false; }
    public void Stop(bool resetTexture) { playing = false; time = 0; position = 0f; }
    public long Length { get { return 0; } }

    public qn[] mqq() { return new qn[0]; }
    public qn mqr() { return audioTrack; }
    public void mqs(qn track) { audioTrack = track; }
    public qn[] mra() { return new qn[0]; }
    public qn mrb() { return subtitle; }
    public void mrc(qn track) { subtitle = track; }
    public bool mrd(Uri uri) { return false; }
}

public class pw : px
{
    public pw(MonoBehaviour monoObject, GameObject[] renderTargets, qa playerOptions) : base(monoObject, renderTargets, playerOptions) { }
}

public class pu : px
{
    public pu(MonoBehaviour monoObject, GameObject[] renderTargets, pz playerOptions) : base(monoObject, renderTargets, playerOptions) { }
}

namespace UMP
{
    // The platform UMP runs on.
    public class UMPSettings
    {
        public enum a
        {
            Win,
            Mac,
            Linux,
            iOS,
            Android,
        }

        public static a ndk()
        {
            if (OperatingSystem.IsWindows()) return a.Win;
            if (OperatingSystem.IsMacOS()) return a.Mac;
            return a.Linux;
        }
    }
}
