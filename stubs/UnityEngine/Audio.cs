// Stand-in for Unity's AudioClip and AudioSource: no sound device, playback time only (engine stand-in; not Unity's source).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A sound clip: its name and length.
    /// </summary>
    public class AudioClip : Object
    {
        /// <summary>
        /// Length in seconds.
        /// </summary>
        public float length { get; private set; }

        /// <summary>
        /// A placeholder clip of that many samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        /// <summary>
        /// A clip whose length is read from a .wav file's header.
        /// </summary>
        internal static AudioClip FromWave(string file)
        {
            var header = new byte[44];
            using (var stream = File.OpenRead(file))
            {
                stream.ReadExactly(header, 0, 44);
            }

            var byteRate = BitConverter.ToInt32(header, 28);
            var dataSize = BitConverter.ToInt32(header, 40);
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)dataSize / byteRate };
        }
    }

    /// <summary>
    /// Plays a clip: playback time runs in scaled time; a clip that doesn't loop stops at its end.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float volumeValue = 1f;

        private bool paused;

        /// <summary>
        /// The clip to play.
        /// </summary>
        public AudioClip clip { get; set; }

        /// <summary>
        /// Volume from 0 to 1.
        /// </summary>
        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Whether the clip starts again at its end.
        /// </summary>
        public bool loop { get; set; }

        /// <summary>
        /// 0 for 2D sound, 1 for 3D.
        /// </summary>
        public float spatialBlend { get; set; }

        /// <summary>
        /// Playback position in seconds.
        /// </summary>
        public float time { get; set; }

        /// <summary>
        /// Whether the clip is playing.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Whether the clip plays by itself each time the source becomes enabled and active.
        /// </summary>
        public bool playOnAwake { get; set; } = true;

        /// <summary>
        /// Plays the clip from the start, or on from where Pause left it.
        /// </summary>
        public void Play()
        {
            if (clip == null)
            {
                return;
            }

            if (!paused)
            {
                time = 0f;
            }

            paused = false;
            isPlaying = true;
        }

        /// <summary>
        /// Pauses, keeping the position.
        /// </summary>
        public void Pause()
        {
            paused = isPlaying || paused;
            isPlaying = false;
        }

        /// <summary>
        /// Plays on from where Pause left it; does nothing unless paused.
        /// </summary>
        public void UnPause()
        {
            if (paused)
            {
                Play();
            }
        }

        /// <summary>
        /// Stops and rewinds.
        /// </summary>
        public void Stop()
        {
            isPlaying = paused = false;
            time = 0f;
        }

        /// <summary>
        /// Plays a clip once at a point, on an object that goes away at the clip's end.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(gameObject, clip.length);
        }

        /// <summary>
        /// Plays each of these sources that is enabled and plays on awake: their objects have just become active.
        /// </summary>
        internal static void Awaken(IEnumerable<AudioSource> sources)
        {
            foreach (var source in sources)
            {
                if (source.enabled && source.playOnAwake)
                {
                    source.Play();
                }
            }
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying || !enabled)
            {
                return;
            }

            time += deltaTime;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
