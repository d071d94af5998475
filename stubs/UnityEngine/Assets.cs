// Stand-in for the Unity engine: textures, audio, the animator and Resources loading.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No sound device: Play writes "play clip volume", Stop writes "stop clip" when it was
    /// playing.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        bool m_Playing;

        public void Play()
        {
            m_Playing = true;
            Engine.Out.WriteLine("play " + clip.name + " " + volume.ToString("0.##", CultureInfo.InvariantCulture));
        }

        public void Stop()
        {
            if (m_Playing)
            {
                Engine.Out.WriteLine("stop " + clip.name);
            }
            m_Playing = false;
        }
    }

    /// <summary>
    /// Keeps the state last played and the integer parameters.
    /// </summary>
    public class Animator : Component
    {
        Dictionary<string, int> m_Integers = new Dictionary<string, int>();

        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }

        public int GetInteger(string name)
        {
            return m_Integers.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            m_Integers[name] = value;
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.m_Integers = new Dictionary<string, int>(m_Integers);
            return copy;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// One Texture2D per file in Resources/path beside the program, named after the file
        /// without its extension; its size is read from the PNG header.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (systemTypeInstance != typeof(Texture2D) || !Directory.Exists(folder))
            {
                return new Object[0];
            }
            return Directory.GetFiles(folder).Select(file =>
            {
                byte[] bytes = File.ReadAllBytes(file);
                Texture2D texture = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
                texture.name = Path.GetFileNameWithoutExtension(file);
                return (Object)texture;
            }).ToArray();
        }
    }
}
