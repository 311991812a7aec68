/*
 * Loads every AudioClip under the Resources folder "AudioClip" into a name-keyed dictionary and
 * plays them through the AudioSource components found on this object and its parents. Source index
 * 0 is used for background music, and indices 1 and 2 are used for effects. Init must run first,
 * because it builds both dictionaries, collects the sources and calls LoadSoundMaps, and the other
 * methods index those arrays and dictionaries directly. The generic overloads turn an enum value
 * into its member name, look it up in _soundToClipName and pass the resulting clip name to the
 * string overloads. Mute settings are read from PlayerPrefs on each call, where 0 means sound on.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class SoundManager : LMMonoSingleton<SoundManager> {
    /// <summary>
    /// Maps an enum member name to a clip name in _AudioClipDic; the generic overloads and
    /// UnloadSounds read it.
    /// </summary>
    private Dictionary<string, string> _soundToClipName;

    private Dictionary<string, AudioClip> _AudioClipDic;

    /// <summary>
    /// Index 0 carries background music and indices 1 and 2 carry effects, so at least three
    /// sources must be found.
    /// </summary>
    private AudioSource[] _AudioSources;

    /// <summary>
    /// Stays -1 until the first PlayBgm call, then is fixed to 0 or 1 for the life of the instance.
    /// </summary>
    private int _eventType = -1;
    
    public void Init() {
        _soundToClipName = new Dictionary<string, string>();
        _AudioClipDic = new Dictionary<string, AudioClip>();
        var soundClips = Resources.LoadAll<AudioClip>("AudioClip");
        for (int i = 0; i < soundClips.Length; i ++) 
        {
            // Two clips with the same name make Add throw; the exception is logged and the first
            // clip stays in the dictionary.
            try {
                _AudioClipDic.Add(soundClips[i].name, soundClips[i]);
            }catch (Exception e) {
                Debug.Log(e);
            }
        }
        // GetComponentsInParent searches this GameObject first and then its ancestors.
        _AudioSources = GetComponentsInParent<AudioSource>();
        LoadSoundMaps();
    }

    public void LoadSoundMaps() {
        LoadSoundMap1();
        LoadSoundMap2();
        LoadSoundMap3();
        LoadSoundMap4();
        LoadSoundMap5();
        LoadSoundMap6();
        LoadSoundMap7();
        LoadSoundMap8();
    }

    /// <summary>
    /// For every member of enumType, removes its name mapping and the clip it points at, so any
    /// other name mapped to the same clip stops finding it afterwards. Failures are logged, not
    /// thrown.
    /// </summary>
    internal void UnloadSounds(OptionPref.SoundType soundType, Type enumType) {
        try {
            Array values = Enum.GetValues(enumType);
            for (int i = 0; i < values.Length; i ++) {
                string soundName = values.GetValue(i).ToString();
                if (_soundToClipName.ContainsKey(soundName)) {
                    string clipName = _soundToClipName[soundName];
                    if (_AudioClipDic.ContainsKey(clipName)) {
                        _AudioClipDic.Remove(clipName);
                    }
                    _soundToClipName.Remove(soundName);
                }
            }
        } catch (Exception e) {
            Debug.LogError(e.Message);
        }
    }

    public void PlayBgm(string bgName, bool forceNotUseCrownSound = false) {
        AudioClip crownClip = null;
        // The region check runs once: _eventType becomes 0 when LoginManager reports the JP type
        // and 1 otherwise.
        if(_eventType == -1)
        {
            string identifier = Application.identifier;
            _eventType = 1;
            if(LMMonoSingleton<LoginManager>.GetInstance().isJpType())
            {
                _eventType = 0;
            }
        }
        
        // The crown clip is only requested in type 0 or in the Windows editor, and
        // forceNotUseCrownSound skips it; a null result falls back to the named clip.
        if(_eventType == 0 || Application.platform == RuntimePlatform.WindowsEditor)
        {
            crownClip = forceNotUseCrownSound ? null :  LMMonoSingleton<LoginManager>.GetInstance().getCrownClip();
        }
        
        int nBGM = PlayerPrefs.GetInt (OptionPref.S_Bgm, 0);
        if(crownClip != null)
        {
            _AudioSources[0].clip = crownClip;
            _AudioSources[0].loop = true;
            // S_Bgm of 0, which is also the default when unset, plays unmuted; any other value
            // mutes the source while it keeps running, so MuteBGM can restore sound without
            // restarting.
            _AudioSources[0].mute = nBGM == 0 ? false : true;
            _AudioSources[0].Play();
        }else{
            // Before Init the dictionary is null, and the call returns without playing.
            if(_AudioClipDic == null)
            {
                return;
            }
            if (_AudioClipDic.ContainsKey(bgName)) {
                _AudioSources[0].clip = _AudioClipDic[bgName];
                _AudioSources[0].loop = true;
                _AudioSources[0].mute = nBGM == 0 ? false : true;
                _AudioSources[0].Play();
            }else{
                Debug.LogError("bgName : " + bgName + " is not exist !!!");
                
            }
        }
    }

    public void ChangeBgm(string bgName) {
        if (string.IsNullOrEmpty(bgName)) {
            return;
        }
        if (!_AudioClipDic.ContainsKey(bgName)) {
            return;
        }
        // Nothing happens when the clip is already assigned, so the current track does not
        // restart.
        if (_AudioSources[0].clip != _AudioClipDic[bgName]) {
            bool isPlaying = _AudioSources[0].isPlaying;
            int nBGM = PlayerPrefs.GetInt (OptionPref.S_Bgm, 0);
            _AudioSources[0].clip = _AudioClipDic[bgName];
            _AudioSources[0].loop = true;
            _AudioSources[0].mute = nBGM == 0 ? false : true;
            // Play restarts from the beginning, and the Pause or UnPause after it restores the
            // earlier state, so a paused or stopped BGM receives the new clip but stays silent.
            _AudioSources[0].Play();
            if (isPlaying) {
                _AudioSources[0].UnPause();
            } else {
                _AudioSources[0].Pause();
            }
        }
    }
    
    public void PlayEffect(string soundName)
    {
        int nEffect = PlayerPrefs.GetInt (OptionPref.S_Effect, 0);
        // Effects play only when S_Effect is 0, so the mute lines below always set false.
        if(nEffect == 0)
        {
            if (_AudioClipDic.ContainsKey(soundName)) {
                
                // Source 1 is used when it is idle; otherwise source 2 takes the clip and cuts off
                // whatever it was playing. For example, three quick effects fired while the first
                // is still running end up on sources 1, 2 and then 2 again.
                if(!_AudioSources[1].isPlaying){
                    _AudioSources[1].clip = _AudioClipDic[soundName];
                    _AudioSources[1].loop = false;
                    _AudioSources[1].mute = nEffect > 0 ? true : false;
                    _AudioSources[1].Play();
                }else{
                    _AudioSources[2].clip = _AudioClipDic[soundName];
                    _AudioSources[2].loop = false;
                    _AudioSources[2].mute = nEffect > 0 ? true : false;
                    _AudioSources[2].Play();
                }
            }else{
                Debug.LogError("soundName : " + soundName + " is not exist !!!");
            }
        }
    }

    /// <summary>
    /// Uses the same setting and lookup as above but plays on the caller's source, leaving sources
    /// 1 and 2 alone.
    /// </summary>
    public void PlayEffect(AudioSource source, string soundName)
    {
        int nEffect = PlayerPrefs.GetInt (OptionPref.S_Effect, 0);
        if(nEffect == 0)
        {
            if (_AudioClipDic.ContainsKey(soundName)) {
                source.clip = _AudioClipDic[soundName];
                source.loop = false;
                source.mute = nEffect > 0 ? true : false;
                source.Play();
            }else{
                Debug.LogError("soundName : " + soundName + " is not exist !!!");
            }
        }
    }
    
    /// <summary>
    /// Static, so the count is shared by every SoundManager; each successful loop start adds one
    /// and PlayEffectLoopEnd subtracts one.
    /// </summary>
    private static int _loopSoundCnt = 0;
    public void PlayEffectLoopStart(string soundName)
    {
        int nEffect = PlayerPrefs.GetInt (OptionPref.S_Effect, 0);
        if(nEffect == 0)
        {
            if (_AudioClipDic.ContainsKey(soundName)) {
                
                // Channel choice matches PlayEffect, so a loop can replace a one-shot effect on
                // source 2.
                if(!_AudioSources[1].isPlaying){
                    _AudioSources[1].clip = _AudioClipDic[soundName];
                    _AudioSources[1].loop = true;
                    _AudioSources[1].mute = nEffect > 0 ? true : false;
                    _AudioSources[1].Play();
                    _loopSoundCnt ++;
                }else{
                    _AudioSources[2].clip = _AudioClipDic[soundName];
                    _AudioSources[2].loop = true;
                    _AudioSources[2].mute = nEffect > 0 ? true : false;
                    _AudioSources[2].Play();
                    _loopSoundCnt ++;
                }
            }else{
                Debug.LogError("soundName : " + soundName + " is not exist !!!");
            }
        }
    }
    
    public void PlayEffectLoopEnd(){
        _loopSoundCnt --;
        // Loops stop only when every started loop has ended: two starts and one end leave the
        // count at 1 and both sources playing, and the second end brings it to 0 and stops them.
        // Extra ends push the count below zero, and it is then reset to 0.
        if(_loopSoundCnt <= 0)
        {
            // Only sources still flagged as looping are stopped, so a one-shot effect on the other
            // channel keeps playing.
            if(_AudioSources[1].loop ){
                _AudioSources[1].Stop();
                _AudioSources[1].clip = null;
                _AudioSources[1].loop = false;
            }
            if(_AudioSources[2].loop ){
                _AudioSources[2].Stop();
                _AudioSources[2].clip = null;
                _AudioSources[2].loop = false;
            }
            
            _loopSoundCnt = 0;
        }
    }
    
    public void StopSound(string soundName) {
        
        if (_AudioClipDic.ContainsKey(soundName)) 
        {
            // A source is stopped only if it is currently playing this exact clip object.
            if(_AudioSources[1].isPlaying  && _AudioSources[1].clip == _AudioClipDic[soundName] )
            {
                _AudioSources[1].Stop();
                _AudioSources[1].clip = null;
            }
            if(_AudioSources[2].isPlaying  && _AudioSources[2].clip == _AudioClipDic[soundName] )
            {
                _AudioSources[2].Stop();
                _AudioSources[2].clip = null;
            }
        }
    }
    
    /// <summary>
    /// Stops both effect sources whatever they play and clears the loop count, so earlier loop
    /// starts need no matching ends.
    /// </summary>
    public void StopSoundLoopEffect() {
        _AudioSources[1].Stop();
        _AudioSources[1].clip = null;
        _AudioSources[1].loop = false;
        _AudioSources[2].Stop();
        _AudioSources[2].clip = null;
        _AudioSources[2].loop = false;
        _loopSoundCnt = 0;
    }
    
    public void StopBGM() {
        _AudioSources[0].Stop();
    }
    
    public void MuteBGM() {
        int nBGM = PlayerPrefs.GetInt (OptionPref.S_Bgm, 0);
        // Reapplies the stored S_Bgm value, so a settings change takes effect without restarting
        // the track.
        _AudioSources[0].mute = nBGM == 0 ? false : true;
    }
    
    private void OnDestroy() {
    }
    
    public bool IsPlayingBgm() {
        return _AudioSources[0].isPlaying;
    }
    
    /// <summary>
    /// Reports whether clipName matches any entry of GameManager's SelectInfo array, where a
    /// CompareTo result of 0 counts as a match.
    /// </summary>
    private bool IsExistNoneOverlapClipInList(string clipName) {
        string [] _noneOverlapClip =  LMMonoSingleton<GameManager>.GetInstance().SelectInfo;
        int _i = 0;
        int _length = _noneOverlapClip.Length;
        bool _isExist = false;
        if( _noneOverlapClip != null){
            for(int i = 0; i < _noneOverlapClip.Length; i ++){
                if(_noneOverlapClip[i].CompareTo(clipName) == 0) {
                    _isExist = true;
                    break;
                }
            }
        }
        return _isExist;
    }
    
    /// <summary>
    /// ToString gives the enum member name; a name with no mapping is ignored without a log, unlike
    /// in the string overloads.
    /// </summary>
    public void PlayEffectLoopStart<E>(E eNum)
    {
        string soundName = eNum.ToString();
        if(_soundToClipName.ContainsKey(soundName))
        {
            PlayEffectLoopStart(_soundToClipName[soundName]);
        }
    }
    
    public void PlayEffect<E>(E eNum)
    {
        string soundName = eNum.ToString();
        if(_soundToClipName.ContainsKey(soundName))
        {
            PlayEffect(_soundToClipName[soundName]);
        }
    }

    public void StopSound<E>(E eNum) {
        string soundName = eNum.ToString();
        if(_soundToClipName.ContainsKey(soundName))
        {
            StopSound(_soundToClipName[soundName]);
        }
    }

    internal void PlayBgm<E>(E eNum, bool forceNotUseCrownSound = false) {
        string soundName = eNum.ToString();
        if(_soundToClipName.ContainsKey(soundName))
        {
            PlayBgm(_soundToClipName[soundName], forceNotUseCrownSound);
        }
    }

    public void ChangeBgm<E>(E eNum) {
        string soundName = eNum.ToString();
        if(_soundToClipName.ContainsKey(soundName))
        {
            ChangeBgm(_soundToClipName[soundName]);
        }
    }

    /// <summary>
    /// Pause keeps the playback position, so ResumeBgm continues where it left off; StopBGM resets
    /// the position instead.
    /// </summary>
    public void PauseBgm() {
        _AudioSources[0].Pause();
    }

    public void ResumeBgm() {
        _AudioSources[0].UnPause();
    }
}
