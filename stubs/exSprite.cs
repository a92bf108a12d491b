// Stand-in for the sprite animation plug-in (exSprite, exSpriteAnimation): named clips that the
// level gives, each of a length and with at most one end event sent to its own object.
using System.Collections.Generic;
using UnityEngine;

public class exSprite : MonoBehaviour
{
    public exSpriteAnimation spanim;
}

public class exSpriteAnimation : MonoBehaviour
{
    private class Clip
    {
        public float length;
        public string method;
        public string argument;
    }

    private Dictionary<string, Clip> mClips = new Dictionary<string, Clip>();
    internal string mPlaying;
    private float mEnd;

    public void AddClip(string name, float length, string method = null, string argument = null)
    {
        mClips[name] = new Clip { length = length, method = method, argument = argument };
    }

    public void Play(string name)
    {
        mEnd = Time.time + mClips[name].length;
        mPlaying = name;
    }

    public void Stop()
    {
        mPlaying = null;
    }

    // A clip plays once; at its end it sends its event, if it has one.
    void Update()
    {
        if (mPlaying != null && Time.time >= mEnd)
        {
            Clip clip = mClips[mPlaying];
            mPlaying = null;
            if (clip.method != null)
            {
                gameObject.SendMessage(clip.method, clip.argument);
            }
        }
    }
}
