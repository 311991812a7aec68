using UnityEngine;

public partial class LobbyManager
{
    // The sound looping while the table waits: -1 stops it (the new-table tip does, before the quick seat).
    public void PlayingSoundManager(int sound)
    {
        if (sound < 0)
        {
            LMMonoSingleton<SoundManager>.GetInstance().StopSoundLoopEffect();
        }
    }
}
