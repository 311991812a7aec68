/*
 * Puts a platform-specific player behind one object that implements ow, ox and pn by forwarding
 * calls. The three-argument constructor picks a player type from UMP.UMPSettings.ndk() and builds
 * options of the matching type when the caller did not pass them. It then stores the same object
 * in up to three typed fields, depending on which interfaces it implements. Core calls go straight
 * to corePlayer without a null check, while track and subtitle calls check their field and fall
 * back to null, false or doing nothing. Many members come in pairs with different names that
 * forward to the same call.
 */
using System;

public class pt : ow, ox, pn
{
    /// <summary>
    /// The platform object itself, typed as object. corePlayer, trackPlayer and subtitlePlayer each
    /// refer to it when it implements the matching interface, and stay null otherwise.
    /// </summary>
    private object platformPlayer;

    private ow corePlayer;

    private ox trackPlayer;

    private pn subtitlePlayer;

    /// <summary>
    /// Forwards the value unchanged; blqr makes the same call.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void mqe(long value)
    {
        this.corePlayer.mqe(value);
    }

    /// <summary>
    /// Registers the listener on the core player; blpy forwards to the same method, and mpr and
    /// blpz both go to mpr.
    /// </summary>
    public void mpq(oy listener)
    {
        this.corePlayer.mpq(listener);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mqk(int value)
    {
        // blqx forwards the same value to the same method.
        this.corePlayer.mqk(value);
    }

    /// <summary>
    /// Forwards to mpv, the same call as the mpv member of this class.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void blqh(string value)
    {
        this.corePlayer.mpv(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool mql()
    {
        return this.corePlayer.mql();
    }

    /// <summary>
    /// blpt passes the targets to the same method, and mpk and blps both read them back.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void mpl(UnityEngine.GameObject[] targets)
    {
        this.corePlayer.mpl(targets);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string mpu()
    {
        return this.corePlayer.mpu();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public py mpn()
    {
        return this.corePlayer.mpn();
    }

    /// <summary>
    /// Returns the core player's mpp result, not platformPlayer; use mut or blpr for the raw
    /// platform object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public object blpx()
    {
        return this.corePlayer.mpp();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.GameObject[] mpk()
    {
        return this.corePlayer.mpk();
    }

    public void mps()
    {
        this.corePlayer.mps();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blqt(float value)
    {
        this.corePlayer.mqg(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int mqj()
    {
        return this.corePlayer.mqj();
    }

    /// <summary>
    /// Reads the same value as mqj.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int blqw()
    {
        return this.corePlayer.mqj();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blqv(float value)
    {
        this.corePlayer.mqi(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool mpy()
    {
        return this.corePlayer.mpy();
    }

    /// <summary>
    /// The parameterless Stop and blqe both pass true to Stop(bool).
    /// </summary>
    public void Stop()
    {
        this.Stop(true);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float mqh()
    {
        return this.corePlayer.mqh();
    }

    /// <summary>
    /// blqc makes the same call.
    /// </summary>
    public void Pause()
    {
        this.corePlayer.Pause();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool blqi()
    {
        return this.corePlayer.mpw();
    }

    /// <summary>
    /// Reads mpy, the same as mpy itself; blqi reads mpw.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool blqk()
    {
        return this.corePlayer.mpy();
    }

    public void blqc()
    {
        this.corePlayer.Pause();
    }

    /// <summary>
    /// The chained constructor runs first, so corePlayer exists before the body copies settings.
    /// Every read dereferences source, so it must be non-null and have its own corePlayer set.
    /// </summary>
    public pt(UnityEngine.MonoBehaviour monoObject, pt source) : this(monoObject, source.mpk(), source.mpn())
    {
        // Copied only when source's mpu is non-null and non-empty, so an empty value leaves the
        // new player's own value untouched.
        bool hasDataSource = source.mpu() != null && !string.IsNullOrEmpty(source.mpu().ToString());
        if (hasDataSource)
        {
            this.corePlayer.mpv(source.mpu());
        }

        // Passes source's mpm object to msd on the new player's mpm object. It then copies mql
        // into mqm, mqj into mqk and mqh into mqi, the same getter and setter pairs that
        // blqy/blqz, blqw/blqx and blqu/blqv forward to.
        this.corePlayer.mpm().msd(source.mpm());
        this.corePlayer.mqm(source.mql());
        this.corePlayer.mqk(source.mqj());
        this.corePlayer.mqi(source.mqh());
    }

    /// <summary>
    /// blql returns the same value.
    /// </summary>
    public long Length
    {
        get
        {
            return this.corePlayer.Length;
        }
    }

    /// <summary>
    /// Passes null options, so the main constructor builds default options for the detected
    /// platform.
    /// </summary>
    public pt(UnityEngine.MonoBehaviour monoObject, UnityEngine.GameObject[] renderTargets) : this(monoObject, renderTargets, null)
    {
    }

    public void mpr(oy listener)
    {
        this.corePlayer.mpr(listener);
    }

    /// <summary>
    /// Returns the raw platform object; blpr is identical.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public object mut()
    {
        return this.platformPlayer;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool mpx()
    {
        return this.corePlayer.mpx();
    }

    /// <summary>
    /// Returns null instead of throwing when the platform player does not implement ox; blrd
    /// behaves the same.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public qn[] mqq()
    {
        bool hasTrackPlayer = this.trackPlayer != null;
        qn[] result;
        if (hasTrackPlayer)
        {
            result = this.trackPlayer.mqq();
        }
        else
        {
            result = null;
        }
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool blqy()
    {
        return this.corePlayer.mql();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float mqf()
    {
        return this.corePlayer.mqf();
    }

    /// <summary>
    /// Forwards to mqm, the same as mqm itself; blqy and mql read the value back.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void blqz(bool value)
    {
        this.corePlayer.mqm(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public pp mpo()
    {
        return this.corePlayer.mpo();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float blqn()
    {
        return this.corePlayer.mqa();
    }

    /// <summary>
    /// Builds the vector from mqn as x and mqo as y, both converted from int to float. For example,
    /// mqn 640 and mqo 360 give (640, 360). mqp is identical.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Vector2 blrc()
    {
        return new UnityEngine.Vector2(this.mqn(), this.mqo());
    }

    /// <summary>
    /// Returns false when the platform player lacks pn, so callers cannot tell that case apart from
    /// pn's own mrd returning false; blrj is identical.
    /// </summary>
    public bool mrd(Uri uri)
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        bool result;
        if (hasSubtitlePlayer)
        {
            result = this.subtitlePlayer.mrd(uri);
        }
        else
        {
            result = false;
        }
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.GameObject[] blps()
    {
        return this.corePlayer.mpk();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mqm(bool value)
    {
        this.corePlayer.mqm(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long mqd()
    {
        return this.corePlayer.mqd();
    }

    /// <summary>
    /// Same result as mqr: the track player's mqr, or null without one.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public qn blre()
    {
        bool hasTrackPlayer = this.trackPlayer != null;
        qn result;
        if (hasTrackPlayer)
        {
            result = this.trackPlayer.mqr();
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Returns the core player's own result; blqb makes the same call.
    /// </summary>
    public bool Play()
    {
        return this.corePlayer.Play();
    }

    public bool blqb()
    {
        return this.corePlayer.Play();
    }

    /// <summary>
    /// Reads the same value as mqo, which blrc and mqp use as the y component.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int blrb()
    {
        return this.corePlayer.mqo();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int mqb()
    {
        return this.corePlayer.mqb();
    }

    /// <summary>
    /// Has no default case: when ndk() returns a value other than the five listed, platformPlayer
    /// stays null and so do all three interface fields.
    /// </summary>
    public pt(UnityEngine.MonoBehaviour monoObject, UnityEngine.GameObject[] renderTargets, py options)
    {
        switch (UMP.UMPSettings.ndk())
        {
            case UMP.UMPSettings.a.Win:
            case UMP.UMPSettings.a.Mac:
            case UMP.UMPSettings.a.Linux:
                {
                    // Options of another platform's type are not converted; like null options,
                    // they are replaced by a new qb built with null. For example, a qa passed on
                    // Windows is ignored.
                    qb desktopOptions = null;
                    bool isDesktopOptions = options is qb;
                    if (isDesktopOptions)
                    {
                        desktopOptions = (qb)options;
                    }
                    else
                    {
                        desktopOptions = new qb(null);
                    }
                    this.platformPlayer = new px(monoObject, renderTargets, desktopOptions);
                    break;
                }

            case UMP.UMPSettings.a.iOS:
                {
                    // Same rule for iOS: anything other than a qa, including null, is replaced by
                    // new qa(null) before pw is built.
                    qa iosOptions = null;
                    bool isIosOptions = options is qa;
                    if (isIosOptions)
                    {
                        iosOptions = (qa)options;
                    }
                    else
                    {
                        iosOptions = new qa(null);
                    }
                    this.platformPlayer = new pw(monoObject, renderTargets, iosOptions);
                    break;
                }

            case UMP.UMPSettings.a.Android:
                {
                    // Same rule for Android: anything other than a pz is replaced by new pz(null)
                    // before pu is built.
                    pz androidOptions = null;
                    bool isAndroidOptions = options is pz;
                    if (isAndroidOptions)
                    {
                        androidOptions = (pz)options;
                    }
                    else
                    {
                        androidOptions = new pz(null);
                    }
                    this.platformPlayer = new pu(monoObject, renderTargets, androidOptions);
                    break;
                }

        }
        // Each interface is tested separately, so one object can fill any combination of the three
        // fields. The corePlayer forwarders have no null check and need the platform type to
        // implement ow.
        bool isCorePlayer = this.platformPlayer is ow;
        if (isCorePlayer)
        {
            this.corePlayer = (this.platformPlayer as ow);
        }
        bool isTrackPlayer = this.platformPlayer is ox;
        if (isTrackPlayer)
        {
            this.trackPlayer = (this.platformPlayer as ox);
        }
        bool isSubtitlePlayer = this.platformPlayer is pn;
        if (isSubtitlePlayer)
        {
            this.subtitlePlayer = (this.platformPlayer as pn);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string blqg()
    {
        return this.corePlayer.mpu();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public qn mqr()
    {
        bool hasTrackPlayer = this.trackPlayer != null;
        qn result;
        if (hasTrackPlayer)
        {
            result = this.trackPlayer.mqr();
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Does nothing when there is no track player; blrf is identical.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void mqs(qn track)
    {
        bool hasTrackPlayer = this.trackPlayer != null;
        if (hasTrackPlayer)
        {
            this.trackPlayer.mqs(track);
        }
    }

    /// <summary>
    /// Returns the subtitle player's mrb, or null without pn, exactly like mrb.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public qn blrh()
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        qn result;
        if (hasSubtitlePlayer)
        {
            result = this.subtitlePlayer.mrb();
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Returns the same array as mqc.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] blqp()
    {
        return this.corePlayer.mqc();
    }

    public void blqe()
    {
        this.Stop(true);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object blpr()
    {
        return this.platformPlayer;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mqi(float value)
    {
        this.corePlayer.mqi(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mpv(string value)
    {
        this.corePlayer.mpv(value);
    }

    /// <summary>
    /// blqf makes the same call.
    /// </summary>
    public void mpt()
    {
        this.corePlayer.mpt();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float blqu()
    {
        return this.corePlayer.mqh();
    }

    /// <summary>
    /// Forwards to the core player's mpr, the same as mpr itself.
    /// </summary>
    public void blpz(oy listener)
    {
        this.corePlayer.mpr(listener);
    }

    public void blqa()
    {
        this.corePlayer.mps();
    }

    /// <summary>
    /// blqd is the same call; both parameterless stop members pass true here.
    /// </summary>
    public void Stop(bool value)
    {
        this.corePlayer.Stop(value);
    }

    /// <summary>
    /// Reads the same value as mqn, which blrc and mqp use as the x component.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int blra()
    {
        return this.corePlayer.mqn();
    }

    /// <summary>
    /// Returns the subtitle player's mra, or null without pn; mra is identical.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public qn[] blrg()
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        qn[] result;
        if (hasSubtitlePlayer)
        {
            result = this.subtitlePlayer.mra();
        }
        else
        {
            result = null;
        }
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] mqc()
    {
        return this.corePlayer.mqc();
    }

    /// <summary>
    /// Forwards the flag to mpz, the same as mpz itself.
    /// </summary>
    public string blqm(bool value)
    {
        return this.corePlayer.mpz(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public qn mrb()
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        qn result;
        if (hasSubtitlePlayer)
        {
            result = this.subtitlePlayer.mrb();
        }
        else
        {
            result = null;
        }
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int mqo()
    {
        return this.corePlayer.mqo();
    }

    /// <summary>
    /// Returns the same object as mpn; the copy constructor passes it on as the new instance's
    /// options.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public py blpv()
    {
        return this.corePlayer.mpn();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool blqj()
    {
        return this.corePlayer.mpx();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public pp blpw()
    {
        return this.corePlayer.mpo();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int mqn()
    {
        return this.corePlayer.mqn();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object mpp()
    {
        return this.corePlayer.mpp();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blqr(long value)
    {
        this.corePlayer.mqe(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void mqg(float value)
    {
        this.corePlayer.mqg(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blqx(int value)
    {
        this.corePlayer.mqk(value);
    }

    /// <summary>
    /// blpu returns the same object; the copy constructor reads it on the source and passes it to
    /// msd on the new player's.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public pq mpm()
    {
        return this.corePlayer.mpm();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public qn[] mra()
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        qn[] result;
        if (hasSubtitlePlayer)
        {
            result = this.subtitlePlayer.mra();
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Reads the same value as mqf.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public float blqs()
    {
        return this.corePlayer.mqf();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long blql()
    {
        return this.corePlayer.Length;
    }

    /// <summary>
    /// Reads the same value as mqd.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public long blqq()
    {
        return this.corePlayer.mqd();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int blqo()
    {
        return this.corePlayer.mqb();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public qn[] blrd()
    {
        bool hasTrackPlayer = this.trackPlayer != null;
        qn[] result;
        if (hasTrackPlayer)
        {
            result = this.trackPlayer.mqq();
        }
        else
        {
            result = null;
        }
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blpt(UnityEngine.GameObject[] targets)
    {
        this.corePlayer.mpl(targets);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blrf(qn track)
    {
        bool hasTrackPlayer = this.trackPlayer != null;
        if (hasTrackPlayer)
        {
            this.trackPlayer.mqs(track);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public UnityEngine.Vector2 mqp()
    {
        return new UnityEngine.Vector2(this.mqn(), this.mqo());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool mpw()
    {
        return this.corePlayer.mpw();
    }

    /// <summary>
    /// Same call as mpt.
    /// </summary>
    public void blqf()
    {
        this.corePlayer.mpt();
    }

    public void blqd(bool value)
    {
        this.corePlayer.Stop(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public pq blpu()
    {
        return this.corePlayer.mpm();
    }

    /// <summary>
    /// Does nothing without a subtitle player; blri is identical.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void mrc(qn track)
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        if (hasSubtitlePlayer)
        {
            this.subtitlePlayer.mrc(track);
        }
    }

    public void blpy(oy listener)
    {
        this.corePlayer.mpq(listener);
    }

    /// <summary>
    /// Returns whatever the core player's mpz returns for the flag; blqm is identical.
    /// </summary>
    public string mpz(bool value)
    {
        return this.corePlayer.mpz(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float mqa()
    {
        return this.corePlayer.mqa();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void blri(qn track)
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        if (hasSubtitlePlayer)
        {
            this.subtitlePlayer.mrc(track);
        }
    }

    /// <summary>
    /// Forwards to pn's mrd, or returns false when the platform player lacks pn, exactly like mrd.
    /// </summary>
    public bool blrj(Uri uri)
    {
        bool hasSubtitlePlayer = this.subtitlePlayer != null;
        bool result;
        if (hasSubtitlePlayer)
        {
            result = this.subtitlePlayer.mrd(uri);
        }
        else
        {
            result = false;
        }
        return result;
    }
}
