/*
 * Plays sound effects and randomly timed ambient clips through a fixed pool of audio sources. When
 * initial data arrives or the fishery changes, resetAmbients rebuilds the ambient list from the
 * sound model. A once-per-second tick starts any entry whose end time has passed, downloading one
 * of its clips from an asset bundle and scheduling it with a random delay and stereo pan. Fast
 * sounds are fetched once by id, cached, and played as one-shots on a separate source. Settings
 * changes mute or unmute the pool by volume, and play does nothing while music is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class SoundSystem : AGameSystem {
    public AudioClip SNAP;
    public AudioClip PULL_FISH;
    public AudioClip THROW;
    public AudioClip PLUM;
    public AudioClip WATER_SOUND_WHEN_PULLING;
    public AudioClip FLOAT_UNDER_WATER;
    public AudioClip FISH_OUT;
    public AudioClip SNAP_WHEN_PULLING;

    /// <summary>
    /// Pool shared by ambient clips and every play call.
    /// </summary>
    public AudioSource[] sources;
    /// <summary>
    /// Separate source for one-shot fast sounds, outside the pool.
    /// </summary>
    public AudioSource fastSource;

    SettingsSystem settings;

    /// <summary>
    /// settings must be fetched here before any play call, since play reads it.
    /// </summary>
    void Start(){
        settings = GetSystem<SettingsSystem>();
        FisherySystem.onFisheryChanged += onFisheryChanged;
        _.Timer.onEachSecondWithTime += onTick;
        SettingsSystem.onSettingsChange += onSettingsChange;
    }

    /// <summary>
    /// Rebuilds the ambient list only when music is on, then sets every pooled source to full
    /// volume or silence; fastSource is left as it is.
    /// </summary>
    private void onSettingsChange(SettingsSystem ss){
		if(settings.MusicEnabled) resetAmbients();
		foreach(AudioSource a in sources){
            a.volume = ss.MusicEnabled ? 1 : 0;
        }
    }

    /// <summary>
    /// Stops every pooled source, then stops the source holding each ambient clip, and empties the
    /// list so onTick starts nothing until resetAmbients refills it.
    /// </summary>
    public override void Restart(){
        foreach(AudioSource a in sources){
            a.Stop();
        }
        foreach(var item in nowPlaying){
            if(item.clip != null){
                stop(item.clip);
            }
        }
        nowPlaying.Clear();
    }

    /// <summary>
    /// Runs once per second against wall-clock time; a fresh entry's endTime of 0 makes it start on
    /// the first tick.
    /// </summary>
    void onTick(double dt){
        foreach(var item in nowPlaying){
            if(item.endTime < Time.realtimeSinceStartup){
                StartRandomAmbient(item);
            }
        }
    }

    /// <summary>
    /// endTime is pushed 20 seconds ahead before the download starts, so later ticks do not request
    /// again while it is pending; if no clip arrives, the entry is tried again after those 20
    /// seconds.
    /// </summary>
    void StartRandomAmbient(AmbientSound ambient){
        ambient.endTime = Time.realtimeSinceStartup + 20;
        var sound = ambient.dto;
        var soundPath = sound.sounds[UnityEngine.Random.Range(0, sound.sounds.Length)];
        DownloadBundle<AudioClip>(soundPath, "mp3").then((x) => {
			if(x != null){
			    // Uniform delay between the DTO bounds: min 5, max 15 and a random value of 0.5
			    // give 10 seconds, so the entry is due again after 10 seconds plus the clip
			    // length.
			    var delay = sound.getDelayMin() + UnityEngine.Random.value * (sound.getDelayMax() - sound.getDelayMin());
                ambient.endTime = Time.realtimeSinceStartup + delay + x.length; 
                if(x.loadState != AudioDataLoadState.Loaded && x.loadState != AudioDataLoadState.Loading){
                    x.LoadAudioData();
                }
                ambient.clip = x;
                // Random pan in [-1, 1], from full left to full right.
                var pan = UnityEngine.Random.value * 2 - 1;
                play(x, false, delay, pan);
			}
        });
    }

    // AMBIENT 

    class AmbientSound {
        /// <summary>
        /// Wall-clock time after which onTick may start this ambient again; 0 until the first
        /// start.
        /// </summary>
        public float endTime;
        public AudioClip clip;
        public SoundDTO dto;
        
        public AmbientSound(SoundDTO dto){
            this.dto = dto;
        }

        /// <summary>
        /// Used for fast sounds: audio data is requested as soon as the clip is cached.
        /// </summary>
        public AmbientSound(SoundDTO dto, AudioClip clip){
            this.dto = dto;
            clip.LoadAudioData();
            this.clip = clip;
        }
    }

    List<AmbientSound> nowPlaying = new List<AmbientSound>();
    /// <summary>
    /// Downloaded fast-sound clips by id; these entries use only clip and dto.
    /// </summary>
    Dictionary<string, AmbientSound> fastSounds = new Dictionary<string, AmbientSound>();

    void onFisheryChanged(int fisheryId){
        resetAmbients();
    }
    
    /// <summary>
    /// Returns at once; the coroutine fills the future later, and only when the asset loads.
    /// </summary>
    Future<T> DownloadBundle<T>(string path, string fileExtension) where T : UnityEngine.Object{
        var f = new Future<T>();
        _.AsyncCall(DownloadBundle<T>(path, fileExtension, f));
        return f;
    }
    
    /// <summary>
    /// The path must end in ':hash', which selects the cached bundle version; a path without ':'
    /// makes the length difference -1, so nothing is requested.
    /// </summary>
    static System.Collections.IEnumerator DownloadBundle<T>(string path, string fileExtension, Future<T> future) where T : UnityEngine.Object {
        var fileHash = path.Split(':').Last();
        if((path.Length - fileHash.Length - 1) > 0){
            // Everything up to and including '/sns/' (5 characters) is dropped, so the rest is
            // relative to the asset root.
            int snsIx = path.IndexOf("/sns/");
            if(snsIx >= 0){
                path = path.Substring(snsIx+5);
            }
			// Example: 'Amb/Wind.mp3:<hash>' becomes 'amb/wind' followed by the platform's bundle
			// extension, all lowercased.
			var pathWithoutHash = path.Substring(0, path.Length - fileHash.Length - 1).Replace("." + fileExtension, _.Platform.Extension).ToLower();
            var url = _.BuildParams.AssetUrl() + "/" + pathWithoutHash;
			using(WWW www = WWW.LoadFromCacheOrDownload(url, Hash128.Parse(fileHash))) {
                yield return www;
                if(string.IsNullOrEmpty(www.error) && www.assetBundle != null){
					try{
                    	// The clip is taken as the bundle's first asset; an empty bundle throws
                    	// here and ends in the warning below.
                    	string[] names = www.assetBundle.GetAllAssetNames();
                    	T o = www.assetBundle.LoadAsset<T>(names[0]);
                    	future.finish(o);
                    // Unload all assets from memory, except active ones
                    // If you do not release the memory, when you reload a new scene your assets will remain in memory
                    	www.assetBundle.Unload(false);
					}catch{
					    Debug.LogWarning(string.Format("Cannot load file, the bundle may be corrupted: {0}", url));
					}
                }else{
                    Debug.LogWarning(string.Format("Can't download: {0}\n{1}", url, www.error));
                }
            }
        }
    }

    /// <summary>
    /// First idle source wins; null when all are busy, and play then drops the clip.
    /// </summary>
    AudioSource getFreeSource(){
        foreach(AudioSource source in sources){
            if(!source.isPlaying) return source;
        }
        return null;
    }
    
    public void play(AudioClip clip, bool loop = false, float delay = 0, float pan = 0){
        if(!settings.MusicEnabled){
            return;
        }
        var source = getFreeSource();
        if(source == null) return;
        source.loop = loop;
        source.clip = clip;
        source.panStereo = pan;
        source.PlayDelayed(delay);
    }

    /// <summary>
    /// Stops only the first source holding this clip.
    /// </summary>
    public void stop(AudioClip clip){
        foreach(AudioSource source in sources){
            if(source.clip == clip){
                source.Stop();
                return;
            }
        }
    }

    /// <summary>
    /// With no sound model the current list is kept; with no profile the list is left empty.
    /// </summary>
    void resetAmbients(){
        if(_.Model.SoundModel == null){
            return;
        }
        nowPlaying.Clear();
        if(_.Model.Profile == null) return; 
        var sounds = _.Model.SoundModel.getFisherySounds().Select(dto => new AmbientSound(dto));

        nowPlaying.AddRange(sounds);
    }

    [SubscribeTo(typeof(InitialDataDTO))] 
    public void onInitalData(BRARIMEX.MessageType mt, InitialDataDTO msg, JS.Data json = null, object data = null) {
        _.Model.SoundModel = new SoundModel(msg.sounds);
        resetAmbients();
    }

    /// <summary>
    /// The first call for an id downloads sounds[0], caches it, then calls itself again to play
    /// from the cache; ids unknown to the sound model do nothing.
    /// </summary>
    public void PlayFastSound(string id){
        if(fastSounds.ContainsKey(id)){
            var sound = fastSounds[id];
            fastSource.PlayOneShot(sound.clip);
        }else{
            var sound = _.Model.SoundModel.getSound(id);    
            if(sound != null){
                Debug.LogWarning("SOUND: " + sound.sounds[0]);
                DownloadBundle<AudioClip>(sound.sounds[0], "mp3").then((x) => {
                    if(x != null){
                        fastSounds[id] = new AmbientSound(sound, x);
                        PlayFastSound(id);
                    }
                });
            }
        }
    }

}
