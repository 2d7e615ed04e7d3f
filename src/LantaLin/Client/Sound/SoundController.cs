/*
 * Plays pooled sound effects and music from a SoundData asset and controls mixer volumes. On Awake
 * it is kept across scene loads and builds one AudioPlayer per category, each owning a fixed
 * number of AudioSource objects parented under the controller. Callers identify a sound by one
 * integer: its thousands part picks the category and the remainder picks the sound within it,
 * matching the SFX and Matn enum values. Master volume goes through an exposed mixer parameter,
 * while category volume goes through a parameter named after the category.
 */
using LantaLin.Helper.Singleton;
using UnityEngine;
using UnityEngine.Audio;
namespace LantaLin.Client.Sound
{
    public class SoundController : Singleton<SoundController>
    {
        #region Variables
        public AudioMixer mainMixer;
        public SoundData Data;
        public AudioPlayer[] players;
        [HideInInspector] public int length;
        public int indexCategory;
        public int indexItem;


        #endregion
        #region Main




        /// <summary>
        /// base.Awake registers the singleton before the object is kept across scenes. Init then
        /// needs Data to be assigned, since it reads Data.categories and Data.maxPlay.
        /// </summary>
        public virtual void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(this);
            Init();
        }
        public void Start()
        {

        }



        public void Update()
        {
            // These keyboard shortcuts mute (-80 dB), reset (0 dB) and boost (+20 dB) the master on
            // the scale that SetVolumeMaster applies.
            if (Input.GetKeyDown(KeyCode.A))
            {
                SetVolumeMaster(0);

            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                SetVolumeMaster(1.6f);
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                SetVolumeMaster(2);
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {

            }
            else if (Input.GetKeyDown(KeyCode.E))
            {

            }
        }

        #endregion
        public void Init()
        {
            // Player i serves Data.categories[i], so the category order must match the Category
            // enum values used by SetMixer and the volume methods.
            length = Data.categories.Length;
            players = new AudioPlayer[length];
            for (int i = 0; i < length; i++)
            {
                players[i] = new AudioPlayer();
                players[i].Init(Data.categories[i], Data.maxPlay, this.transform);
            }
        }
        public void Play(int _index)
        {
            // For example, SFX.Hint is 1004: the category is 1004 / 1000 = 1 and the item is 1004
            // % 1000 = 4, the fifth sound of the second category.
            indexCategory = _index / 1000;
            indexItem = _index % 1000;
            players[indexCategory].Play(indexItem);
        }
        /// <summary>
        /// Splits the id the same way as Play, but the given pitch overrides the sound's own pitch.
        /// </summary>
        public void Play(int _index, float _pitch)
        {
            indexCategory = _index / 1000;
            indexItem = _index % 1000;
            players[indexCategory].Play(indexItem, _pitch);
        }
        /// <summary>
        /// Stops every source of that category that is currently named after the sound.
        /// </summary>
        public void Stop(int _index)
        {
            indexCategory = _index / 1000;
            indexItem = _index % 1000;
            players[indexCategory].Stop(indexItem);
        }

        public void SetMixer(SpecialData.Sound.Category _category, AudioMixerGroup _mixer)
        {
            players[(int)_category].SetMixer(_mixer);
        }

        #region Functions
        public void SetVolumeMaster(float _volume = 0)
        {
            // Maps a linear value to decibels: 1 gives -30 dB and 1.6 gives 0 dB. The result is
            // written to the mixer parameter exposed as Master.
            _volume = _volume * 50 - 80;
            print("Set Volume_" + _volume.ToString());
            mainMixer.SetFloat("Master", _volume);
        }
        public void MuteMasterMixer()
        {
            SetVolumeMaster(0);
        }
        public void UnMuteMasterMixer()
        {
            SetVolumeMaster(1.6f);
        }

        /// <summary>
        /// Unlike the master, this value is passed straight through as decibels, which is why mute
        /// uses -80 and unmute 0.
        /// </summary>
        public void SetVolumeCategoryMixer(SpecialData.Sound.Category _category, int _volume = 0)
        {
            players[(int)_category].SetVolume(_volume);
        }
        public void MuteCategoryMixer(SpecialData.Sound.Category _category)
        {
            SetVolumeCategoryMixer(_category, -80);
        }

        public void UnMuteCategoryMixer(SpecialData.Sound.Category _category)
        {
            SetVolumeCategoryMixer(_category, 0);
        }
        #endregion








        /// <summary>
        /// One group of sounds routed to a shared mixer group; Init caches the sound count and
        /// calls Init on each Sound.
        /// </summary>
        [System.Serializable]
        public class SoundCategory
        {
            public string name;
            public AudioMixerGroup mixer;
            [HideInInspector] public int length;
            [NonReorderable] public Sound[] sounds;
            public void Init()
            {
                length = sounds.Length;
                for (int i = 0; i < length; i++)
                {
                    sounds[i].Init();
                }
            }




        }

        [System.Serializable]
        public class Sound
        {
            public string name;
            /// <summary>
            /// Picks one of the first length clips at random on every read. Random.Range with
            /// integers excludes the upper bound, so with three clips the index is 0, 1 or 2.
            /// length comes from Init.
            /// </summary>
            public AudioClip clip { get { return clips[UnityEngine.Random.Range(0, length)]; } }
            [Range(0f, 1f)]
            public float volume = 1;
            [Range(1f, 3f)]
            public float pitch = 1;
            public bool loop;
            [HideInInspector] public int length;

            public AudioClip[] clips;
            public void Init()
            {
                length = clips.Length;
            }
        }
        /// <summary>
        /// A fixed pool of AudioSources for one category. A source is reused whenever it is not
        /// playing, and it is renamed after the sound it plays so that Stop can find it.
        /// </summary>
        [System.Serializable]
        public class AudioPlayer
        {
            public string name;
            public AudioMixerGroup mixer;
            public SoundCategory category;
            public AudioSource audioSource;
            public AudioSource[] audioSources;
            private int length;
            /// <summary>
            /// Returns the first idle source, or null when all are busy; in that case Play drops
            /// the request silently.
            /// </summary>
            public AudioSource audioSourceEmpety
            {
                get
                {
                    for (int i = 0; i < length; i++)
                    {
                        if (!audioSources[i].isPlaying)
                        {
                            return audioSources[i];
                        }
                    }
                    return null;
                }
            }
            private GameObject gameObject;
            public void Init(SoundCategory _category, int _max, Transform _parent)
            {
                mixer = _category.mixer;
                length = _max;
                category = _category;
                // A category's sources live on their own GameObjects under one named after the
                // category, so each source carries the name of the sound it plays.
                gameObject = new GameObject();
                gameObject.transform.parent = _parent;
                name = gameObject.name = category.name;
                audioSources = new AudioSource[length];
                for (int i = 0; i < length; i++)
                {
                    audioSources[i] = new GameObject().AddComponent<AudioSource>();
                    audioSources[i].transform.parent = gameObject.transform;
                    audioSources[i].outputAudioMixerGroup = category.mixer;
                }
            }
            /// <summary>
            /// A pitch of -1 means the sound's own pitch is used; any other value overrides it.
            /// </summary>
            public void Play(int _index, float _pitch = -1f)
            {
                audioSource = audioSourceEmpety;
                if (audioSource == null)
                {
                    return;
                }
                audioSource.playOnAwake = false;
                // Naming the source after the sound is what lets Stop find it later.
                audioSource.name = category.sounds[_index].name;
                audioSource.volume = category.sounds[_index].volume;
                if (_pitch != -1)
                {
                    audioSource.pitch = _pitch;
                }
                else
                {
                    audioSource.pitch = category.sounds[_index].pitch;
                }
                audioSource.clip = category.sounds[_index].clip;
                audioSource.loop = category.sounds[_index].loop;
                audioSource.Play();
            }
            public void Stop(int _index)
            {
                for (int i = 0; i < length; i++)
                {
                    // Matches by name, so every source playing that same sound is stopped
                    // together.
                    if (audioSources[i].name == category.sounds[_index].name)
                    {
                        audioSources[i].Stop();
                    }
                }
            }
            /// <summary>
            /// Reroutes every source of the category and remembers the group, which SetVolume uses
            /// to reach its mixer.
            /// </summary>
            public void SetMixer(AudioMixerGroup _mixer)
            {
                mixer = _mixer;
                for (int i = 0; i < length; i++)
                {
                    audioSources[i].outputAudioMixerGroup = mixer;
                }
            }
            public void SetVolume(float _Volume)
            {
                // Sets the exposed parameter whose name equals the category name, on the mixer
                // that owns the current group.
                mixer.audioMixer.SetFloat(name, _Volume);

            }
        }
    }
}
